-- DBEntities9: the tables of the contexts that connect under this name, as their entity classes map them.
CREATE TABLE [Data] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Model] TEXT,
    [Price] TEXT,
    [Ram] TEXT,
    [HD] TEXT,
    [Status] TEXT,
    [Image_path] TEXT,
    [Category] TEXT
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
CREATE TABLE [pages] (
    [pages] TEXT NOT NULL,
    [visits] INT,
    [revenue] INT,
    PRIMARY KEY ([pages])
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
-- Seed rows: the pages whose visits are counted, and computers of each make.
INSERT INTO [pages] ([pages], [visits], [revenue]) VALUES ('Dell', 0, 0), ('HP', 0, 0), ('DInfo', 0, 0), ('HInfo', 0, 0);
INSERT INTO [Data] ([Model], [Price], [Ram], [HD], [Status], [Image_path], [Category]) VALUES
    ('Inspiron 15', '650', '8 GB', '1 TB', 'In stock', '/images/blank.png', 'Dell'),
    ('XPS 13', '1200', '16 GB', '512 GB SSD', 'In stock', '/images/blank.png', 'Dell'),
    ('Pavilion 14', '600', '8 GB', '256 GB SSD', 'In stock', '/images/blank.png', 'HP');
