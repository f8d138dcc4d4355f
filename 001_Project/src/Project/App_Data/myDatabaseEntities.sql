-- myDatabaseEntities: the tables of the contexts that connect under this name, as their entity classes map them.
CREATE TABLE [admins] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [username] TEXT,
    [password] TEXT
);
CREATE TABLE [categories] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT
);
CREATE TABLE [customers] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT
);
CREATE TABLE [orders] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT
);
CREATE TABLE [products] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [name] TEXT
);
-- Seed rows: the back office's admin, and a category, a customer and an order to show.
INSERT INTO [admins] ([username], [password]) VALUES ('admin', 'admin1');
INSERT INTO [categories] ([Id]) VALUES (1);
INSERT INTO [customers] ([Id]) VALUES (1);
INSERT INTO [orders] ([Id]) VALUES (1);
