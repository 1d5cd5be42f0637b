-- A few sample rows of OnlineFloralShop.

INSERT INTO Categories (CategoryId, Name) VALUES (1, 'Roses'), (2, 'Tulips'), (3, 'Orchids');

INSERT INTO Products (ProductId, CategoryId, Name, Price, Description) VALUES
    (1, 1, 'Red Rose Bouquet', 45.50, 'Twelve red roses'),
    (2, 1, 'White Rose Basket', 60.00, 'Twenty white roses in a basket'),
    (3, 1, 'Pink Rose Vase', 38.25, 'Nine pink roses in a glass vase'),
    (4, 2, 'Yellow Tulips', 29.90, 'Fifteen yellow tulips'),
    (5, 2, 'Mixed Tulips', 34.00, 'Twenty tulips of mixed colours'),
    (6, 3, 'White Orchid', 79.00, 'A white orchid in a pot');

INSERT INTO Locations (LocationId, Name) VALUES (1, 'Hanoi'), (2, 'Ho Chi Minh City'), (3, 'Da Nang');

INSERT INTO Messages (MessageId, CategoryId, Content) VALUES
    (1, 1, 'Happy birthday!'), (2, 1, 'With all my love'), (3, 2, 'Congratulations!'), (4, 3, 'Get well soon');

INSERT INTO Customers (UserId, UserName, Email, IsApproved) VALUES
    ('6f1c2a10-0000-4000-8000-000000000001', 'anna', 'anna@example.com', TRUE),
    ('6f1c2a10-0000-4000-8000-000000000002', 'binh', 'binh@example.com', TRUE),
    ('6f1c2a10-0000-4000-8000-000000000003', 'chris', 'chris@example.com', FALSE);
