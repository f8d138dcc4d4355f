-- TutorDbEntities6: the tables of the contexts that connect under this name, as their entity classes map them.
CREATE TABLE [contacts] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [country] TEXT,
    [Phone] TEXT,
    [Email] TEXT,
    [UAN] TEXT
);
CREATE TABLE [Subjects] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [math] TEXT,
    [english] TEXT,
    [science] TEXT,
    [physics] TEXT,
    [chemistry] TEXT,
    [biology] TEXT,
    [computer] TEXT,
    [accounting] TEXT,
    [history] TEXT,
    [android] TEXT,
    [cplus] TEXT,
    [java] TEXT,
    [python] TEXT,
    [mysql] TEXT,
    [csharp] TEXT,
    [oop] TEXT,
    [dsa] TEXT,
    [networking] TEXT
);
CREATE TABLE [Tutors] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [name] TEXT,
    [sname] TEXT,
    [skype] TEXT,
    [email] TEXT,
    [address] TEXT,
    [phone] TEXT,
    [password] TEXT,
    [imagename] TEXT,
    [details] TEXT,
    [about] TEXT,
    [experiance] TEXT,
    [approach] TEXT
);
