-- EVROTRAEntities8: the tables of the contexts that connect under this name, as their entity classes map them.
CREATE TABLE [attendances] (
    [studentId] TEXT NOT NULL,
    [courseId] TEXT NOT NULL,
    [presents] INT NOT NULL,
    [absents] INT NOT NULL,
    [tName] TEXT,
    [course_courseName] TEXT,
    [Teacher_usrName] TEXT,
    PRIMARY KEY ([studentId], [courseId])
);
CREATE TABLE [courses] (
    [courseName] TEXT NOT NULL,
    [creditHr] INT NOT NULL,
    [season] TEXT NOT NULL,
    [isLab] INT NOT NULL,
    PRIMARY KEY ([courseName])
);
CREATE TABLE [enrolledStudents] (
    [courseName] TEXT NOT NULL,
    [userName] TEXT NOT NULL,
    [mid] REAL NOT NULL,
    [final] REAL NOT NULL,
    [sessional] REAL NOT NULL,
    [tName] TEXT,
    [Teacher_usrName] TEXT,
    PRIMARY KEY ([courseName], [userName])
);
CREATE TABLE [studentcourses] (
    [student_studentId] TEXT NOT NULL,
    [course_courseName] TEXT NOT NULL,
    PRIMARY KEY ([student_studentId], [course_courseName])
);
CREATE TABLE [students] (
    [studentId] TEXT NOT NULL,
    [semester] INT NOT NULL,
    PRIMARY KEY ([studentId])
);
CREATE TABLE [Tables] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT
);
CREATE TABLE [TeacherCourses] (
    [courseName] TEXT NOT NULL,
    [teacherName] TEXT NOT NULL,
    [semester] TEXT NOT NULL,
    [type] TEXT,
    [Teacher_usrName] TEXT,
    PRIMARY KEY ([courseName], [teacherName], [semester])
);
CREATE TABLE [Teachers] (
    [usrName] TEXT NOT NULL,
    PRIMARY KEY ([usrName])
);
CREATE TABLE [users1] (
    [userName] TEXT NOT NULL,
    [pwd] TEXT,
    [type] TEXT,
    [name] TEXT,
    PRIMARY KEY ([userName])
);
-- Seed rows: a teacher with a course and two enrolled students.
INSERT INTO [users1] ([userName], [pwd], [type], [name]) VALUES ('tahir', 'teach1', 'teacher', 'Tahir Khan'), ('s101', 'pass1', 'student', 'Ali'), ('s102', 'pass2', 'student', 'Sara');
INSERT INTO [Teachers] ([usrName]) VALUES ('tahir');
INSERT INTO [courses] ([courseName], [creditHr], [season], [isLab]) VALUES ('OOP', 3, 'Fall', 0);
INSERT INTO [students] ([studentId], [semester]) VALUES ('s101', 3), ('s102', 3);
INSERT INTO [TeacherCourses] ([courseName], [teacherName], [semester], [type]) VALUES ('OOP', 'tahir', 'Fall', 'theory');
INSERT INTO [attendances] ([studentId], [courseId], [presents], [absents], [tName]) VALUES ('s101', 'OOP', 0, 0, 'tahir'), ('s102', 'OOP', 0, 0, 'tahir');
INSERT INTO [enrolledStudents] ([courseName], [userName], [mid], [final], [sessional], [tName]) VALUES ('OOP', 's101', 20, 40, 15, 'tahir'), ('OOP', 's102', 18, 35, 12, 'tahir');
