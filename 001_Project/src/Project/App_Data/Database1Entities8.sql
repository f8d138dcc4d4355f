-- Database1Entities8: the tables of the contexts that connect under this name, as their entity classes map them.
CREATE TABLE [Admins] (
    [AId] INTEGER PRIMARY KEY AUTOINCREMENT,
    [UserName] TEXT,
    [Password] TEXT,
    [name] TEXT,
    [DisplayName] TEXT,
    [Contact] TEXT
);
CREATE TABLE [AllProducts] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Pid] INT,
    [Name] TEXT,
    [Price] INT,
    [Image] TEXT,
    [Product_Id] INT
);
CREATE TABLE [Orders] (
    [OId] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Description] TEXT,
    [Quantity] INT,
    [CId] INT,
    [Address] TEXT,
    [Pid] INT,
    [Amount] INT NOT NULL,
    [CustomerName] TEXT,
    [Date] TEXT,
    [PurchaseProducts] TEXT,
    [Product_Id] INT
);
CREATE TABLE [Products] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Name] TEXT,
    [Price] INT NOT NULL,
    [Description] TEXT,
    [Image] TEXT,
    [Category] TEXT,
    [cName] TEXT
);
CREATE TABLE [Receipts] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Oid] INT,
    [Price] INT,
    [Name] TEXT,
    [Address] TEXT,
    [ProductName] TEXT,
    [Rate] INT,
    [Quantity] INT
);
CREATE TABLE [Registers] (
    [CId] INTEGER PRIMARY KEY AUTOINCREMENT,
    [FirstName] TEXT,
    [LastName] TEXT,
    [Email] TEXT,
    [Password] TEXT
);
-- Seed rows: the jewellery categories (AllProducts.Pid) and a piece of each kind.
INSERT INTO [Products] ([Id], [Name], [Price]) VALUES (1, 'Rings', 0), (2, 'Pendants', 0), (3, 'Bracelets', 0), (4, 'Earrings', 0);
INSERT INTO [AllProducts] ([Pid], [Name], [Price], [Image]) VALUES
    (1, 'Gold ring', 300, 'blank.png'), (1, 'Diamond ring', 900, 'blank.png'),
    (2, 'Silver pendant', 120, 'blank.png'), (3, 'Pearl bracelet', 200, 'blank.png');
-- The jewellery admin, whose sign-in on /User/Login opens the customer list's changes.
INSERT INTO [Admins] ([UserName], [Password], [name], [DisplayName]) VALUES ('admin@example.org', 'jewel1', 'Admin', 'Admin');
