-- Database1Entities2: the tables of the contexts that connect under this name, as their entity classes map them.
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
CREATE TABLE [UserMobiles] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [UserId] INT NOT NULL,
    [MobileId] INT NOT NULL
);
CREATE TABLE [Users] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [UserName] TEXT NOT NULL,
    [Password] TEXT NOT NULL,
    [Email] TEXT,
    [Passward] TEXT,
    [Type] TEXT
);
-- Seed rows: phones to search, filter and keep as favourites.
INSERT INTO [Mobiles] ([Name], [Brand], [OS], [Processor], [Color], [Image], [RAM], [InternalMemory], [Camera], [Price], [ScreenSize], [IsBluetooth], [IsWifi], [IsDualSim]) VALUES
    ('Galaxy S10', 'Samsung', 'Android', 'Exynos 9820', 'Black', 'blank.png', '8 GB', '128 GB', 16, 700, 6.1, 'yes', 'yes', 'yes'),
    ('Galaxy A10', 'Samsung', 'Android', 'Exynos 7884', 'Blue', 'blank.png', '2 GB', '32 GB', 13, 150, 6.2, 'yes', 'yes', 'yes'),
    ('iPhone XR', 'Apple', 'iOS', 'A12 Bionic', 'White', 'blank.png', '3 GB', '64 GB', 12, 750, 6.1, 'yes', 'yes', 'no'),
    ('Nokia 8.1', 'Nokia', 'Android', 'Snapdragon 710', 'Silver', 'blank.png', '4 GB', '64 GB', 12, 350, 6.18, 'yes', 'yes', 'yes');
