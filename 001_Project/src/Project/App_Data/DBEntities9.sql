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
