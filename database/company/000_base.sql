-- The company database: registry values and users.
CREATE TABLE CoRegValues (
    SubKey VARCHAR(255) NOT NULL DEFAULT '',
    Name VARCHAR(255) NOT NULL,
    Value TEXT NULL,
    PRIMARY KEY (SubKey, Name)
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
