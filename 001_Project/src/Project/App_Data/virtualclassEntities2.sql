-- virtualclassEntities2: the tables of the contexts that connect under this name, as their entity classes map them.
CREATE TABLE [admins] (
    [username] TEXT NOT NULL,
    [password] TEXT,
    PRIMARY KEY ([username])
);
CREATE TABLE [books] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [name] TEXT
);
CREATE TABLE [comments] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [comment_text] TEXT,
    [post_fk] INT,
    [UID_FK] INT,
    [username] TEXT,
    [comment_time] DATETIME,
    [post_Id] INT,
    [user_Id] INT
);
CREATE TABLE [posts] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [post_time] DATETIME
);
CREATE TABLE [Tables] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [comment_text] TEXT,
    [post_fk] INT
);
CREATE TABLE [users] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [username] TEXT,
    [password] TEXT
);
CREATE TABLE [videos] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [video_url] TEXT,
    [video_name] TEXT
);
