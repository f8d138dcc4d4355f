-- Database1Entities4: the tables of the contexts that connect under this name, as their entity classes map them.
CREATE TABLE [Admins] (
    [AId] INTEGER PRIMARY KEY AUTOINCREMENT,
    [UserName] TEXT,
    [Password] TEXT,
    [name] TEXT,
    [DisplayName] TEXT,
    [Contact] TEXT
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
CREATE TABLE [Coments] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Name] TEXT,
    [Email] TEXT,
    [Message] TEXT,
    [contactType] TEXT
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
CREATE TABLE [Notifications] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [EID] INT NOT NULL,
    [AID] INT NOT NULL,
    [applicantInfo_Id] INT,
    [employerInfo_Id] INT
);
-- Seed rows: the site admin and the job categories.
INSERT INTO [Admins] ([name], [Password], [DisplayName], [Contact]) VALUES ('admin@jobs.example.org', 'admin1', 'Site admin', '042-1234567');
INSERT INTO [Categories] ([category1]) VALUES ('IT'), ('Marketing');
