-- Database1Entities1: the tables of the contexts that connect under this name, as their entity classes map them.
CREATE TABLE [ads] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT
);
CREATE TABLE [AllProducts] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Pid] INT,
    [Name] TEXT,
    [Price] INT,
    [Image] TEXT,
    [Product_Id] INT
);
CREATE TABLE [applicantInfoes] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [fname] TEXT,
    [DisplayName] TEXT,
    [Password] TEXT,
    [email] TEXT,
    [lname] TEXT,
    [address] TEXT,
    [qualfication] TEXT,
    [CV] TEXT,
    [InterestCat] INT NOT NULL,
    [Category_Id] INT
);
CREATE TABLE [Categories] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [category1] TEXT NOT NULL
);
CREATE TABLE [Comments] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [name] TEXT,
    [pid] INT NOT NULL,
    [comment1] TEXT,
    [Product_Id] INT
);
CREATE TABLE [employerInfoes] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [company] TEXT,
    [displayName] TEXT,
    [Name] TEXT,
    [Address] TEXT,
    [email] TEXT,
    [counrty] TEXT,
    [city] TEXT,
    [Password] TEXT
);
CREATE TABLE [JobApplicants] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Aid] INT NOT NULL,
    [Jid] INT NOT NULL,
    [applicantInfo_Id] INT,
    [JobInfo_Id] INT
);
CREATE TABLE [JobInfoes] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [jobTitle] TEXT,
    [salaryOffered] INT NOT NULL,
    [CID] INT NOT NULL,
    [description] TEXT,
    [location] TEXT,
    [Eid] INT NOT NULL,
    [date] DATETIME NOT NULL,
    [IsAdmin] TEXT,
    [deadLine] DATETIME NOT NULL,
    [quanlification] TEXT,
    [company] TEXT,
    [Category_Id] INT,
    [employerInfo_Id] INT
);
CREATE TABLE [Mobiles] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Name] TEXT NOT NULL,
    [Brand] TEXT NOT NULL,
    [OS] TEXT NOT NULL,
    [Processor] TEXT NOT NULL,
    [Color] TEXT NOT NULL,
    [Image] TEXT NOT NULL,
    [RAM] TEXT NOT NULL,
    [InternalMemory] TEXT NOT NULL,
    [Camera] INT NOT NULL,
    [Price] INT NOT NULL,
    [ScreenSize] REAL NOT NULL,
    [IsMp3] TEXT,
    [isMp4] TEXT,
    [IsBluetooth] TEXT,
    [IsWifi] TEXT,
    [IsUsbPort] TEXT,
    [IsDualSim] TEXT,
    [IsLedflash] TEXT,
    [IsSdCardSlot] TEXT,
    [IsRadio] TEXT
);
CREATE TABLE [Notifications] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [EID] INT NOT NULL,
    [AID] INT NOT NULL,
    [applicantInfo_Id] INT,
    [employerInfo_Id] INT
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
CREATE TABLE [UserMobiles] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [UserId] INT NOT NULL,
    [MobileId] INT NOT NULL
);
CREATE TABLE [users] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [author] TEXT,
    [password] TEXT,
    [UserName] TEXT NOT NULL,
    [Email] TEXT,
    [Passward] TEXT,
    [Type] TEXT
);
-- Seed rows: two categories, with eleven laptops (two pages) and two phones.
INSERT INTO [Categories] ([Id], [category1]) VALUES (1, 'Laptops'), (2, 'Phones');
INSERT INTO [Products] ([Name], [Price], [Description], [Image], [Category], [cName]) VALUES
    ('Aspire 3', 400, 'A laptop.', '/images/blank.png', 'Laptops', 'Laptops'),
    ('Aspire 5', 550, 'A laptop.', '/images/blank.png', 'Laptops', 'Laptops'),
    ('Inspiron 15', 650, 'A laptop.', '/images/blank.png', 'Laptops', 'Laptops'),
    ('XPS 13', 1200, 'A laptop.', '/images/blank.png', 'Laptops', 'Laptops'),
    ('Pavilion 14', 600, 'A laptop.', '/images/blank.png', 'Laptops', 'Laptops'),
    ('Envy 13', 900, 'A laptop.', '/images/blank.png', 'Laptops', 'Laptops'),
    ('ThinkPad E14', 700, 'A laptop.', '/images/blank.png', 'Laptops', 'Laptops'),
    ('ThinkPad X1', 1500, 'A laptop.', '/images/blank.png', 'Laptops', 'Laptops'),
    ('IdeaPad 3', 450, 'A laptop.', '/images/blank.png', 'Laptops', 'Laptops'),
    ('MacBook Air', 1000, 'A laptop.', '/images/blank.png', 'Laptops', 'Laptops'),
    ('MacBook Pro', 2000, 'A laptop.', '/images/blank.png', 'Laptops', 'Laptops'),
    ('Galaxy S10', 700, 'A phone.', '/images/blank.png', 'Phones', 'Phones'),
    ('iPhone XR', 750, 'A phone.', '/images/blank.png', 'Phones', 'Phones');
