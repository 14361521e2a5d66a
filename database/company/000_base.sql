-- The company database: registry values (read and written by DG.DB.Utils.Core) and users.
CREATE TABLE CoRegValues (
    ParentID INT NOT NULL DEFAULT 0,
    SubKey VARCHAR(255) NOT NULL DEFAULT '',
    Name VARCHAR(255) NOT NULL,
    Type VARCHAR(1) NULL,
    Value TEXT NULL,
    PRIMARY KEY (ParentID, SubKey, Name)
);

CREATE TABLE CoUsers (
    UserID VARCHAR(50) NOT NULL PRIMARY KEY,
    UserName VARCHAR(100) NULL,
    Active BIT NOT NULL DEFAULT 1,
    RequireStrongPassword BIT NOT NULL DEFAULT 0,
    RequireLoginPasswordChange BIT NOT NULL DEFAULT 0,
    PasswordExpirationDate DATETIME NULL
);
INSERT INTO CoUsers (UserID, UserName) VALUES ('Admin', 'Administrator');
