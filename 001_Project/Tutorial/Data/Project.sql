-- Project.accdb: the tutorial's users. Access compares text without regard to case, hence NOCASE.
CREATE TABLE PersonalInformation (
    FirstName TEXT COLLATE NOCASE,
    LastName TEXT COLLATE NOCASE,
    UserName TEXT COLLATE NOCASE,
    Password TEXT COLLATE NOCASE
);
