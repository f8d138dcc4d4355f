-- Database1Entities3: the tables of the contexts that connect under this name, as their entity classes map them.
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
CREATE TABLE [Announcements] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Subject] TEXT,
    [Announcement1] TEXT,
    [Class_Id] INT NOT NULL,
    [SClass_Id] INT
);
CREATE TABLE [AnsLikes] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Ans_Id] INT NOT NULL,
    [User_Id] INT NOT NULL,
    [Status] INT NOT NULL,
    [Answer_Id] INT,
    [User_Id1] INT
);
CREATE TABLE [Answers] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Question_Id] INT NOT NULL,
    [Ans] TEXT,
    [User_Id] INT NOT NULL,
    [Question_Id1] INT,
    [User_Id1] INT
);
CREATE TABLE [BBus] (
    [Id] TEXT NOT NULL,
    PRIMARY KEY ([Id])
);
CREATE TABLE [Bookings] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [RouteID] TEXT,
    [Seat_Number] INT,
    [Travel_Date] DATETIME,
    [Status] TEXT
);
CREATE TABLE [Carts] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT
);
CREATE TABLE [Comments] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Comment1] TEXT,
    [Announcement_Id] INT NOT NULL,
    [User_Id] INT NOT NULL,
    [Announcement_Id1] INT,
    [User_Id1] INT
);
CREATE TABLE [Customers] (
    [CNIC] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Name] TEXT NOT NULL,
    [Gender] TEXT NOT NULL,
    [Contact_Number] INTEGER NOT NULL,
    [Email] TEXT NOT NULL,
    [Travel_Times] INT,
    [Booking_Number] INT,
    [Email_ID] TEXT,
    [First_Name] TEXT,
    [Password] TEXT,
    [Booking_Id] INT
);
CREATE TABLE [Fares] (
    [Id] TEXT NOT NULL,
    [Departure_Name] TEXT NOT NULL,
    [Arrival_Name] TEXT NOT NULL,
    [Luxury_Fare] INT NOT NULL,
    [Business_Fare] INT NOT NULL,
    PRIMARY KEY ([Id])
);
CREATE TABLE [Files] (
    [id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [FilePath] TEXT,
    [FileDetail] TEXT
);
CREATE TABLE [Instructors] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [User_Id] INT,
    [User_Id1] INT
);
CREATE TABLE [Items] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Title] TEXT,
    [Description] TEXT,
    [Image] TEXT,
    [Price] INT
);
CREATE TABLE [LBus] (
    [Id] TEXT NOT NULL,
    PRIMARY KEY ([Id])
);
CREATE TABLE [Likes] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Ques_Id] INT NOT NULL,
    [User_Id] INT NOT NULL,
    [Status] INT NOT NULL,
    [Question_Id] INT,
    [User_Id1] INT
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
CREATE TABLE [Posts] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Name] TEXT,
    [Txt] TEXT,
    [Url] TEXT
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
CREATE TABLE [Questions] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Student_Id] INT NOT NULL,
    [Subject] TEXT,
    [Ques] TEXT,
    [Class_Id] INT NOT NULL,
    [SClass_Id] INT,
    [Student_Id1] INT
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
CREATE TABLE [Requests] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [C_Id] INT NOT NULL,
    [Std_Id] INT NOT NULL,
    [Accept] INT NOT NULL,
    [SClass_Id] INT,
    [Student_Id] INT
);
CREATE TABLE [Resources] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Category] TEXT,
    [Data] TEXT,
    [Class_Id] INT NOT NULL,
    [SClass_Id] INT
);
CREATE TABLE [Routes] (
    [Id] TEXT NOT NULL,
    [LBusID] TEXT,
    [BBusID] TEXT,
    [Stops] INT,
    [Status] TEXT,
    [Fare] TEXT,
    [BBu_Id] TEXT,
    [Fare1_Id] TEXT,
    [LBu_Id] TEXT,
    PRIMARY KEY ([Id])
);
CREATE TABLE [SClasses] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [NameOfClass] TEXT,
    [Instructor_Id] INT NOT NULL,
    [Instructor_Id1] INT
);
CREATE TABLE [StudentClasses] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Student_Id] INT NOT NULL,
    [Class_Id] INT NOT NULL,
    [SClass_Id] INT,
    [Student_Id1] INT
);
CREATE TABLE [Students] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [User_Id] INT NOT NULL,
    [User_Id1] INT
);
CREATE TABLE [UserMobiles] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [UserId] INT NOT NULL,
    [MobileId] INT NOT NULL
);
CREATE TABLE [Users] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [FirstN] TEXT,
    [LastN] TEXT,
    [Email] TEXT,
    [Password] TEXT,
    [Gender] TEXT,
    [UserType] TEXT,
    [Image] TEXT,
    [Name] TEXT,
    [Category] TEXT,
    [Profile] TEXT,
    [username] TEXT,
    [type] TEXT,
    [author] TEXT,
    [Passward] TEXT
);
CREATE TABLE [Wheelers] (
    [WID] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Password] TEXT,
    [CNIC] INTEGER
);
-- Seed rows for the electronics shop: catalogue items, a new tablet among the products, and a user.
INSERT INTO [Items] ([Title], [Description], [Image], [Price]) VALUES
    ('Canon EOS 200D', 'Camera', 'blank.png', 550), ('Dell XPS 13', 'Laptop', 'blank.png', 1200), ('Galaxy Tab S6', 'Tablet', 'blank.png', 650);
INSERT INTO [Products] ([Name], [Price], [Description], [Image], [Category]) VALUES
    ('Galaxy Tab S6', 650, 'new', 'blank.png', 'Tablet'), ('iPad 2017', 300, 'used', 'blank.png', 'Tablet');
INSERT INTO [Users] ([Email], [Password]) VALUES ('buyer@example.org', 'buy1');
