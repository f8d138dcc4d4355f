-- StroreEntities2: the tables of the contexts that connect under this name, as their entity classes map them.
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
CREATE TABLE [Brands] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [name] TEXT
);
CREATE TABLE [Categories] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [name] TEXT
);
CREATE TABLE [Comments] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Comment1] TEXT,
    [Announcement_Id] INT NOT NULL,
    [User_Id] INT NOT NULL,
    [Announcement_Id1] INT,
    [User_Id1] INT
);
CREATE TABLE [Contactus] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [name] TEXT NOT NULL,
    [email] TEXT NOT NULL,
    [Message] TEXT NOT NULL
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
CREATE TABLE [Orders] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [customerID] INT NOT NULL,
    [Date] TEXT,
    [total] REAL NOT NULL,
    [comments] TEXT,
    [User_Id] INT
);
CREATE TABLE [Populars] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [pId] INT NOT NULL,
    [soldQuantity] INT NOT NULL,
    [Product_Id] INT
);
CREATE TABLE [Products] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [name] TEXT,
    [brandID] INT,
    [categoryId] INT,
    [price] REAL,
    [subcategoryId] INT,
    [status] TEXT,
    [Desciption] TEXT,
    [Type] TEXT,
    [Manufacturer] TEXT
);
CREATE TABLE [PurchaseProducts] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [productId] INT NOT NULL,
    [subtotal] REAL NOT NULL,
    [quantity] INT NOT NULL,
    [orderId] INT NOT NULL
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
CREATE TABLE [Subcategories] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [name] TEXT,
    [categoryId] INT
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
-- Seed rows: categories with their sub-categories, brands, and products of each.
INSERT INTO [Categories] ([Id], [name]) VALUES (1, 'Mobiles'), (2, 'Laptops');
INSERT INTO [Subcategories] ([Id], [name], [categoryId]) VALUES (1, 'Smartphones', 1), (2, 'Feature phones', 1), (3, 'Gaming laptops', 2);
INSERT INTO [Brands] ([Id], [name]) VALUES (1, 'Samsung'), (2, 'Nokia'), (3, 'Dell');
INSERT INTO [Products] ([name], [brandID], [categoryId], [price], [subcategoryId], [status], [Desciption]) VALUES
    ('Galaxy S10', 1, 1, 500, 1, 'available', 'A smartphone with a 6.1 inch screen.'),
    ('Nokia 3310', 2, 1, 60, 2, 'available', 'A phone whose battery lasts a week.'),
    ('Dell G5', 3, 2, 900, 3, 'available', 'A gaming laptop.');
