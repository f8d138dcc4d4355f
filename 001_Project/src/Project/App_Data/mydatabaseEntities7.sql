-- mydatabaseEntities7: the tables of the contexts that connect under this name, as their entity classes map them.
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
CREATE TABLE [Bookings] (
    [B_Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [cus_Name] TEXT,
    [Days] TEXT,
    [nooftrans] TEXT,
    [c_Booking] TEXT
);
CREATE TABLE [Comments] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Comment1] TEXT,
    [Announcement_Id] INT NOT NULL,
    [User_Id] INT NOT NULL,
    [Announcement_Id1] INT,
    [User_Id1] INT
);
CREATE TABLE [Customars] (
    [cus_Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [t_Name] TEXT,
    [cus_Name] TEXT
);
CREATE TABLE [Instructors] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [User_Id] INT,
    [User_Id1] INT
);
CREATE TABLE [Likes] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Ques_Id] INT NOT NULL,
    [User_Id] INT NOT NULL,
    [Status] INT NOT NULL,
    [Question_Id] INT,
    [User_Id1] INT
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
CREATE TABLE [Transports] (
    [T_Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [t_Name] TEXT,
    [Type] TEXT,
    [Rent] INT NOT NULL,
    [Color] TEXT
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
    [type] TEXT
);
