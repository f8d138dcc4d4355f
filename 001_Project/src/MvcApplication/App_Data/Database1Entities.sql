-- Database1Entities of the product catalogue: its products, with the tables their JSON reaches (the
-- context's other sets are the recipe site's, in the Project app).
CREATE TABLE [Products] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [name] TEXT,
    [brandID] INT,
    [categoryId] INT,
    [price] REAL,
    [subcategoryId] INT,
    [status] TEXT,
    [Desciption] TEXT,
    [Type] TEXT,
    [Manufacturer] TEXT
);
CREATE TABLE [Populars] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [pId] INT NOT NULL,
    [soldQuantity] INT NOT NULL,
    [Product_Id] INT
);
CREATE TABLE [PurchaseProducts] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [productId] INT NOT NULL,
    [subtotal] REAL NOT NULL,
    [quantity] INT NOT NULL,
    [orderId] INT NOT NULL
);
-- Seed rows: products of two types and manufacturers, the latest among them.
INSERT INTO [Products] ([name], [price], [status], [Desciption], [Type], [Manufacturer]) VALUES
    ('Galaxy S10', 700, 'Latest', 'Android phone, 128 GB', 'Phone', 'Samsung'),
    ('Galaxy A10', 150, 'Available', 'Android phone, 32 GB', 'Phone', 'Samsung'),
    ('iPhone XR', 750, 'Latest', 'iOS phone, 64 GB', 'Phone', 'Apple'),
    ('MacBook Air', 1000, 'Available', '13 inch laptop', 'Laptop', 'Apple');
