-- DG.DB.Utils (Core, DGProtectedData): counters, rights, record check-out, saved list filters, protected values,
-- GL account protection, and the registry procedure Co_GetRegValue. Loaded after the parts' files: a table a part
-- already made keeps its definition and gains only the columns read here (ADD COLUMN IF NOT EXISTS).

-- Core.GetCounter: the last number given per table and column.
CREATE TABLE IF NOT EXISTS CoCounters (
    TableName VARCHAR(128) NOT NULL,
    ColumnName VARCHAR(128) NOT NULL,
    Counter INT NOT NULL,
    PRIMARY KEY (TableName, ColumnName)
);

-- Core.HasRights / CheckRights. Rights bits: read 1, insert 2, update 4, delete 8, approve 16.
-- An object without a CoSecuredObjects row is not secured.
CREATE TABLE IF NOT EXISTS CoSecuredObjects (
    SecuredObjectID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    ObjectName VARCHAR(128) NOT NULL UNIQUE,
    Description VARCHAR(255) NULL
);
ALTER TABLE CoSecuredObjects ADD COLUMN IF NOT EXISTS ObjectName VARCHAR(128) NULL;
CREATE TABLE IF NOT EXISTS CoUserGroups (
    UserID VARCHAR(50) NOT NULL,
    GroupID VARCHAR(50) NOT NULL,
    PRIMARY KEY (UserID, GroupID)
);
ALTER TABLE CoUserGroups ADD COLUMN IF NOT EXISTS UserID VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS GroupID VARCHAR(50) NULL;
CREATE TABLE IF NOT EXISTS CoGroupPermissions (
    GroupID VARCHAR(50) NOT NULL,
    SecuredObjectID INT NOT NULL,
    Rights INT NOT NULL DEFAULT 0,
    PRIMARY KEY (GroupID, SecuredObjectID)
);
ALTER TABLE CoGroupPermissions ADD COLUMN IF NOT EXISTS GroupID VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS SecuredObjectID INT NULL, ADD COLUMN IF NOT EXISTS Rights INT NULL;
CREATE TABLE IF NOT EXISTS CoUserPermissions (
    UserID VARCHAR(50) NOT NULL,
    SecuredObjectID INT NOT NULL,
    Rights INT NOT NULL DEFAULT 0,
    PRIMARY KEY (UserID, SecuredObjectID)
);
ALTER TABLE CoUserPermissions ADD COLUMN IF NOT EXISTS UserID VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS SecuredObjectID INT NULL, ADD COLUMN IF NOT EXISTS Rights INT NULL;

-- Core.CheckOut / CheckIn: records held by a user (TableID: Core.CHECKEDOUT_ENUM / CO_TABLE_ENUM).
CREATE TABLE IF NOT EXISTS CoCheckedOut (
    TableID INT NOT NULL,
    RecordID INT NOT NULL,
    UserID VARCHAR(50) NOT NULL,
    CheckOutDate DATETIME NOT NULL,
    PRIMARY KEY (TableID, RecordID)
);

-- Core.AddListFilter and the other list filter calls: a user's named filters per list dialog.
CREATE TABLE IF NOT EXISTS CoListFilters (
    DialogType VARCHAR(100) NOT NULL,
    UserID VARCHAR(50) NOT NULL,
    FilterName VARCHAR(100) NOT NULL,
    WhereClause TEXT NULL,
    FilterXML TEXT NULL,
    PRIMARY KEY (DialogType, UserID, FilterName)
);

-- DGProtectedData: salted SHA-256 hashes (hex of SHA2(Salt + value)) and failed tests.
CREATE TABLE IF NOT EXISTS ProtectedData (
    Category INT NOT NULL,
    Name VARCHAR(100) NOT NULL,
    Salt VARCHAR(64) NOT NULL,
    Hash VARCHAR(64) NOT NULL,
    PRIMARY KEY (Category, Name)
);
CREATE TABLE IF NOT EXISTS ProtectedDataFailures (
    FailureID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    Name VARCHAR(100) NOT NULL,
    FailedName VARCHAR(100) NOT NULL,
    FailDate DATETIME NOT NULL,
    EnabledAfter DATETIME NOT NULL
);
ALTER TABLE ProtectedDataFailures ADD COLUMN IF NOT EXISTS FailDate DATETIME NULL, ADD COLUMN IF NOT EXISTS EnabledAfter DATETIME NULL;

-- Core.CoGLAcctProtection: the account types a table's GL account column accepts.
CREATE TABLE IF NOT EXISTS GLAccountTypes (
    AccountTypeID INT NOT NULL PRIMARY KEY,
    AccountType VARCHAR(50) NOT NULL
);
ALTER TABLE GLAccountTypes ADD COLUMN IF NOT EXISTS AccountType VARCHAR(50) NULL;
CREATE TABLE IF NOT EXISTS GLAccounts (
    GLAccountID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    AccountTypeID INT NULL
);
ALTER TABLE GLAccounts ADD COLUMN IF NOT EXISTS AccountTypeID INT NULL;
CREATE TABLE IF NOT EXISTS GLAcctProtections (
    TableName VARCHAR(128) NOT NULL,
    ColumnName VARCHAR(128) NOT NULL,
    AcctProtectionTypeID INT NOT NULL,
    Prompt INT NOT NULL DEFAULT 1,
    PRIMARY KEY (TableName, ColumnName)
);
CREATE TABLE IF NOT EXISTS GLAcctProtectionAccountTypes (
    AcctProtectionTypeID INT NOT NULL,
    AccountTypeID INT NOT NULL,
    PRIMARY KEY (AcctProtectionTypeID, AccountTypeID)
);

-- Co_GetRegValue: one registry value and its type (as Core.GetRegValue reads it).
DELIMITER //
CREATE PROCEDURE Co_GetRegValue(IN vi_ParentID INT, IN vs_SubKey VARCHAR(255), IN vs_Name VARCHAR(255),
                                OUT rs_Type VARCHAR(2), OUT rs_Value VARCHAR(255))
BEGIN
    SET rs_Type = NULL, rs_Value = NULL;
    SELECT Type, Value INTO rs_Type, rs_Value FROM CoRegValues
     WHERE ParentID = IFNULL(vi_ParentID, 0) AND SubKey = vs_SubKey AND Name = vs_Name LIMIT 1;
END //
DELIMITER ;
