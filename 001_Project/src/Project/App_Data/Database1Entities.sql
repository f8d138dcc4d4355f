-- Database1Entities: the tables of the contexts that connect under this name, as their entity classes map them.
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
CREATE TABLE [Menus] (
    [MId] INTEGER PRIMARY KEY AUTOINCREMENT,
    [MTitle] TEXT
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
CREATE TABLE [Recipes] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [RTitle] TEXT,
    [Image] TEXT,
    [Ingredients] TEXT,
    [Description] TEXT,
    [SubMenuId] INT,
    [SubMenu_SmId] INT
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
CREATE TABLE [SubMenus] (
    [SmId] INTEGER PRIMARY KEY AUTOINCREMENT,
    [SmTitle] TEXT,
    [mId] INT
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
-- Seed rows: a menu with a sub-menu and its recipe, and the recipe site's admin.
INSERT INTO [Menus] ([MId], [MTitle]) VALUES (1, 'Desserts');
INSERT INTO [SubMenus] ([SmId], [SmTitle], [mId]) VALUES (1, 'Chocolate cake', 1);
INSERT INTO [Recipes] ([RTitle], [Ingredients], [Description], [SubMenuId]) VALUES ('Chocolate cake', 'Flour, sugar, cocoa, eggs, butter', 'Mix everything and bake for 40 minutes.', 1);
INSERT INTO [Users] ([Name], [Email], [Password], [Category], [Profile]) VALUES ('Admin', 'admin@example.org', 'admin1', 'Admin', 'blank.png');
