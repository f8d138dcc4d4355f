-- WheelsEntities: the tables of the contexts that connect under this name, as their entity classes map them.
CREATE TABLE [Admins] (
    [AId] INTEGER PRIMARY KEY AUTOINCREMENT,
    [UserName] TEXT,
    [Password] TEXT,
    [name] TEXT,
    [DisplayName] TEXT,
    [Contact] TEXT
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
CREATE TABLE [Wheelers] (
    [WID] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Password] TEXT,
    [CNIC] INTEGER
);
