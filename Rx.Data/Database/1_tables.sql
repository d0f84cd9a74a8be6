-- The tables the stored procedures keep their data in (PostgreSQL; see README).
create schema users;
create schema payment;
create schema product;
create schema transaction;

create table product.pharmacy (
    pharmacyid uuid primary key default gen_random_uuid(),
    pharmacyname text not null,
    logo text
);

create table product.category (
    categoryid uuid primary key default gen_random_uuid(),
    categoryname text not null
);

create table product.product (
    productid uuid primary key default gen_random_uuid(),
    categoryid uuid not null references product.category,
    pharmacyid uuid not null references product.pharmacy,
    productname text not null,
    productdescription text,
    minimumprice numeric(18, 2) not null,
    maximumprice numeric(18, 2) not null,
    productlogoname_small text,
    productlogoname_big text
);

create table product.subproduct (
    subproductid uuid primary key default gen_random_uuid(),
    productid uuid not null references product.product,
    subproductname text not null,
    isactive boolean not null default true
);

create table users.users (
    userid uuid primary key default gen_random_uuid(),
    firstname text,
    lastname text,
    emailid text not null,
    password text,
    mobilenumber text,
    gender text,
    dob date,
    profileimage text,
    emailtempkey text,
    isemailverified boolean not null default false,
    createddate timestamp not null default now()
);
create unique index users_emailid on users.users (lower(emailid));

-- A gift card sent to someone by e-mail.
create table users.cardreceiverdetails (
    receiverid uuid primary key default gen_random_uuid(),
    emailid text not null,
    firstname text,
    lastname text,
    mobilenumber text,
    message text,
    sentby uuid references users.users,
    productid uuid references product.product,
    subproductid uuid references product.subproduct,
    price numeric(18, 2) not null,
    createddate timestamp not null default now()
);

create table payment.usercarddetails (
    usercarddetailsid uuid primary key default gen_random_uuid(),
    userid uuid not null references users.users,
    customerid text not null,
    cardid text,
    last4 text,
    expirationmonth int,
    expirationyear int,
    cardholdername text,
    isactive boolean not null default true
);

create table payment.paymentlog (
    paymentlogid uuid primary key default gen_random_uuid(),
    userid uuid,
    status text,
    paid boolean,
    failuremessage text,
    seller_message text,
    amount numeric(18, 2),
    refunded text,
    currency text,
    receiverid uuid,
    refid text,
    outcome_network_status text,
    outcome_risk_level text,
    outcome_type text,
    createddate timestamp not null default now()
);
