-- The stored procedures the repositories call: [Schema].[Name] is the function schema.name, each
-- parameter @X is p_x (every one DEFAULT NULL, passed by name), and the columns returned are named
-- as the properties of the entity they fill. An empty Guid, as a query string leaves it, is no
-- filter.

-- [Users]

create function users.adduser(p_firstname text default null, p_lastname text default null, p_emailid text default null,
                              p_password text default null, p_mobilenumber text default null)
returns table(success boolean, message text, userid uuid, emailid text, emailtempkey text)
language sql as $$
    with added as (
        insert into users.users (firstname, lastname, emailid, password, mobilenumber, emailtempkey)
        select p_firstname, p_lastname, p_emailid, p_password, p_mobilenumber, replace(gen_random_uuid()::text, '-', '')
        where not exists (select 1 from users.users u where lower(u.emailid) = lower(p_emailid))
        returning users.userid, users.emailid, users.emailtempkey)
    select true, 'User registered', a.userid, a.emailid, a.emailtempkey from added a
    union all
    select false, 'This e-mail address is already registered', null, p_emailid, null
    where not exists (select 1 from added);
$$;

create function users.changepassword(p_userid uuid default null, p_oldpassword text default null, p_newpassword text default null)
returns table(success boolean, message text)
language sql as $$
    with changed as (
        update users.users set password = p_newpassword
        where userid = p_userid and password = p_oldpassword
        returning 1)
    select exists (select 1 from changed),
           case when exists (select 1 from changed) then 'Password changed' else 'The old password does not match' end;
$$;

create function users.getuserbyuserid(p_userid uuid default null)
returns table(id uuid, firstname text, lastname text, emailid text, mobilenumber text, gender text, dob timestamp, profileimage text)
language sql as $$
    select userid, firstname, lastname, emailid, mobilenumber, gender, dob, profileimage
    from users.users where userid = p_userid;
$$;

create function users.updateuserbyuserid(p_userid uuid default null, p_firstname text default null, p_lastname text default null,
                                         p_mobilenumber text default null, p_gender text default null, p_dob timestamp default null)
returns table(success boolean, message text)
language sql as $$
    with updated as (
        update users.users
        set firstname = p_firstname, lastname = p_lastname, mobilenumber = p_mobilenumber, gender = p_gender, dob = p_dob
        where userid = p_userid
        returning 1)
    select exists (select 1 from updated),
           case when exists (select 1 from updated) then 'User updated' else 'No such user' end;
$$;

create function users.updateuserverificationmailid(p_emailtempkey text default null)
returns table(success boolean, message text)
language sql as $$
    with verified as (
        update users.users set isemailverified = true
        where emailtempkey = p_emailtempkey
        returning 1)
    select exists (select 1 from verified),
           case when exists (select 1 from verified) then 'E-mail address verified' else 'Unknown verification key' end;
$$;

create function users.updateuserprofileimage(p_imagename text default null, p_userid uuid default null)
returns table(success boolean, message text)
language sql as $$
    with updated as (
        update users.users set profileimage = p_imagename
        where userid = p_userid
        returning profileimage)
    select exists (select 1 from updated), coalesce((select profileimage from updated), 'No such user');
$$;

-- Message is the new receiver's id.
create function users.insertcardreceiverdetails(p_emailid text default null, p_firstname text default null, p_lastname text default null,
                                                p_mobilenumber text default null, p_message text default null, p_sentby uuid default null,
                                                p_productid uuid default null, p_subproductid uuid default null, p_price numeric default null)
returns table(success boolean, message text)
language sql as $$
    insert into users.cardreceiverdetails (emailid, firstname, lastname, mobilenumber, message, sentby, productid, subproductid, price)
    values (p_emailid, p_firstname, p_lastname, p_mobilenumber, p_message, p_sentby, p_productid, p_subproductid, p_price)
    returning true, receiverid::text;
$$;

create function users.getsavedcarddetails(p_userid uuid default null)
returns table(customerid text, cardid text, last4 text, expirationmonth int, expirationyear int, cardholdername text)
language sql as $$
    select customerid, cardid, last4, expirationmonth, expirationyear, cardholdername
    from payment.usercarddetails where userid = p_userid and isactive;
$$;

-- [Payment]

create function payment.updatestripecustomerid(p_userid uuid default null, p_customerid text default null, p_cardid text default null,
                                               p_last4 text default null, p_expirationmonth int default null, p_expirationyear int default null)
returns table(success boolean, message text)
language sql as $$
    insert into payment.usercarddetails (userid, customerid, cardid, last4, expirationmonth, expirationyear)
    values (p_userid, p_customerid, p_cardid, p_last4, p_expirationmonth, p_expirationyear)
    returning true, 'Card saved';
$$;

-- Message is the status of the logged payment.
create function payment.insertpaymentlog(p_userid uuid default null, p_status text default null, p_paid boolean default null,
                                         p_failuremessage text default null, p_seller_message text default null, p_amount numeric default null,
                                         p_refunded text default null, p_currency text default null, p_receiverid uuid default null,
                                         p_refid text default null, p_outcome_network_status text default null,
                                         p_outcome_risk_level text default null, p_outcome_type text default null)
returns table(success boolean, message text)
language sql as $$
    insert into payment.paymentlog (userid, status, paid, failuremessage, seller_message, amount, refunded, currency, receiverid,
                                    refid, outcome_network_status, outcome_risk_level, outcome_type)
    values (p_userid, p_status, p_paid, p_failuremessage, p_seller_message, p_amount, p_refunded, p_currency, p_receiverid,
            p_refid, p_outcome_network_status, p_outcome_risk_level, p_outcome_type)
    returning true, status;
$$;

-- [Product]

create function product.getpharmacylist()
returns table(pharmacyid uuid, pharmacyname text, logo text)
language sql as $$
    select pharmacyid, pharmacyname, logo from product.pharmacy order by pharmacyname;
$$;

create function product.getproductlist(p_categoryid uuid default null, p_excludeproductid uuid default null, p_platform text default null)
returns table(productid uuid, categoryid uuid, productname text, productdescription text, minimumprice numeric, maximumprice numeric,
              productlogoname_small text, productlogoname_big text)
language sql as $$
    select productid, categoryid, productname, productdescription, minimumprice, maximumprice, productlogoname_small, productlogoname_big
    from product.product
    where (nullif(p_categoryid, '00000000-0000-0000-0000-000000000000') is null or categoryid = p_categoryid)
      and (nullif(p_excludeproductid, '00000000-0000-0000-0000-000000000000') is null or productid <> p_excludeproductid)
    order by productname;
$$;

create function product.getsubproductlist(p_categoryid uuid default null, p_excludeproductid uuid default null)
returns table(subproductid uuid, productid uuid, subproductname text)
language sql as $$
    select s.subproductid, s.productid, s.subproductname
    from product.subproduct s join product.product p on p.productid = s.productid
    where s.isactive
      and (nullif(p_categoryid, '00000000-0000-0000-0000-000000000000') is null or p.categoryid = p_categoryid)
      and (nullif(p_excludeproductid, '00000000-0000-0000-0000-000000000000') is null or p.productid <> p_excludeproductid)
    order by s.subproductname;
$$;

-- [Transaction]: the cards addressed to a user's e-mail, by pharmacy.

create function transaction.viewmywallet(p_userid uuid default null, p_emailid text default null)
returns table(userid uuid, pharmacyid uuid, pharmacyname text, totalprice int, pharmacylogo text)
language sql as $$
    select p_userid, ph.pharmacyid, ph.pharmacyname, sum(r.price)::int, ph.logo
    from users.cardreceiverdetails r
    join product.product p on p.productid = r.productid
    join product.pharmacy ph on ph.pharmacyid = p.pharmacyid
    where lower(r.emailid) = lower(p_emailid)
    group by ph.pharmacyid, ph.pharmacyname, ph.logo
    order by ph.pharmacyname;
$$;

create function transaction.viewmyreceivedcards(p_userid uuid default null)
returns table(userid uuid, pharmacyid uuid, pharmacyname text, totalprice int, pharmacylogo text)
language sql as $$
    select w.* from users.users u, transaction.viewmywallet(p_userid => u.userid, p_emailid => u.emailid) w
    where u.userid = p_userid;
$$;

create function transaction.dashboardsummary(p_userid uuid default null, p_emailid text default null)
returns table(noofgiftcardssent int, totalsentvalue numeric, noofgiftcardsreceived int, totalreceivedvalue numeric)
language sql as $$
    select count(*) filter (where sentby = p_userid)::int,
           coalesce(sum(price) filter (where sentby = p_userid), 0),
           count(*) filter (where lower(emailid) = lower(p_emailid))::int,
           coalesce(sum(price) filter (where lower(emailid) = lower(p_emailid)), 0)
    from users.cardreceiverdetails;
$$;
