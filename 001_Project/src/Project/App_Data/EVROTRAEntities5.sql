-- EVROTRAEntities5: the tables of the contexts that connect under this name, as their entity classes map them.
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
