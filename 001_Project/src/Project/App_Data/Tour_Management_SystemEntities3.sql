-- Tour_Management_SystemEntities3: the tables of the contexts that connect under this name, as their entity classes map them.
CREATE TABLE [BBus] (
    [Id] TEXT NOT NULL,
    PRIMARY KEY ([Id])
);
CREATE TABLE [Bookings] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [RouteID] TEXT,
    [Seat_Number] INT,
    [Travel_Date] DATETIME,
    [Status] TEXT,
    [Hotel_Id] INT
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
CREATE TABLE [Hotels] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Hotel_Name] TEXT NOT NULL,
    [Email_ID] TEXT NOT NULL,
    [Password] TEXT NOT NULL,
    [Confirm_Password] TEXT NOT NULL,
    [Phone_Number] TEXT NOT NULL,
    [Address] TEXT NOT NULL,
    [Customer_ID] INT NOT NULL
);
CREATE TABLE [Images] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Name] TEXT
);
CREATE TABLE [LBus] (
    [Id] TEXT NOT NULL,
    PRIMARY KEY ([Id])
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
CREATE TABLE [Services] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Hotel_ID] INT NOT NULL,
    [Stay] TEXT,
    [Laundary] TEXT,
    [Transport] TEXT,
    [Agent] TEXT
);
CREATE TABLE [Wheelers] (
    [WID] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Password] TEXT,
    [CNIC] INTEGER
);
-- Seed rows: a hotel to log in as, edit and add services to.
INSERT INTO [Hotels] ([Id], [Hotel_Name], [Email_ID], [Password], [Confirm_Password], [Phone_Number], [Address], [Customer_ID]) VALUES (1, 'Pearl Continental', 'pc@example.org', 'hotel1', 'hotel1', '042-111-505-505', 'Shahrah-e-Quaid-e-Azam, Lahore', 0);
