-- A few pharmacies, categories, products and sub-products; no job adds them.
insert into product.pharmacy (pharmacyid, pharmacyname, logo) values
    ('a0000000-0000-0000-0000-000000000001', 'Walmart', 'Walmart.png'),
    ('a0000000-0000-0000-0000-000000000002', 'CVS', 'CVS.png'),
    ('a0000000-0000-0000-0000-000000000003', 'Walgreens', 'Walgreens.png');

insert into product.category (categoryid, categoryname) values
    ('c0000000-0000-0000-0000-000000000001', 'Pharmacy gift cards'),
    ('c0000000-0000-0000-0000-000000000002', 'Health and wellness');

insert into product.product (productid, categoryid, pharmacyid, productname, productdescription, minimumprice, maximumprice,
                             productlogoname_small, productlogoname_big) values
    ('b0000000-0000-0000-0000-000000000001', 'c0000000-0000-0000-0000-000000000001', 'a0000000-0000-0000-0000-000000000001',
     'Walmart Pharmacy Card', 'Prescriptions and pharmacy items at Walmart', 10, 500, 'Walmart_small.png', 'Walmart_big.png'),
    ('b0000000-0000-0000-0000-000000000002', 'c0000000-0000-0000-0000-000000000001', 'a0000000-0000-0000-0000-000000000002',
     'CVS Pharmacy Card', 'Prescriptions and pharmacy items at CVS', 10, 300, 'CVS_small.png', 'CVS_big.png'),
    ('b0000000-0000-0000-0000-000000000003', 'c0000000-0000-0000-0000-000000000002', 'a0000000-0000-0000-0000-000000000003',
     'Walgreens Wellness Card', 'Vitamins, first aid and wellness at Walgreens', 5, 200, 'Walgreens_small.png', 'Walgreens_big.png');

insert into product.subproduct (subproductid, productid, subproductname) values
    ('d0000000-0000-0000-0000-000000000001', 'b0000000-0000-0000-0000-000000000001', 'Walmart $25'),
    ('d0000000-0000-0000-0000-000000000002', 'b0000000-0000-0000-0000-000000000001', 'Walmart $50'),
    ('d0000000-0000-0000-0000-000000000003', 'b0000000-0000-0000-0000-000000000002', 'CVS $25'),
    ('d0000000-0000-0000-0000-000000000004', 'b0000000-0000-0000-0000-000000000003', 'Walgreens $20');
