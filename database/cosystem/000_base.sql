-- CoSystem: the companies and their databases. The loader sets @CompanyDB to the company database's name.
CREATE TABLE CoDBTypes (
    DBTypeID INT NOT NULL PRIMARY KEY,
    DBType VARCHAR(50) NOT NULL
);
INSERT INTO CoDBTypes (DBTypeID, DBType) VALUES (1, 'Live'), (2, 'Test');

CREATE TABLE CoCompanies (
    CompanyID VARCHAR(50) NOT NULL PRIMARY KEY,
    CompanyName VARCHAR(100) NULL,
    DBName VARCHAR(128) NOT NULL,
    DBTypeID INT NOT NULL DEFAULT 1
);
INSERT INTO CoCompanies (CompanyID, CompanyName, DBName, DBTypeID) VALUES (@CompanyDB, @CompanyDB, @CompanyDB, 2);

-- System registry values (DG.DB.Utils.CoreDB).
CREATE TABLE CoSystemRegValues (
    Name VARCHAR(255) NOT NULL PRIMARY KEY,
    Value TEXT NULL
);
