-- 017 DG.Controls / 004 DG.Utils.UI: lookup and list definitions the controls load, field-level
-- security, and the A/P and cash-book tables the EFT file is built from. Tables other parts may
-- also create are made with IF NOT EXISTS and get their columns added.

-- Lookup field definitions (CoLookupCtrlType, DGLookup; DGDBDropdown reads them when
-- CtrlDBDropdownTypes is absent). ColumnString: "Header,Align" pairs after the ID column.
CREATE TABLE IF NOT EXISTS LookupCtrlTypes (
    Type VARCHAR(100) NOT NULL PRIMARY KEY
);
ALTER TABLE LookupCtrlTypes
    ADD COLUMN IF NOT EXISTS SQLSelect TEXT NULL,
    ADD COLUMN IF NOT EXISTS SQLFrom TEXT NULL,
    ADD COLUMN IF NOT EXISTS SQLWhere TEXT NULL,
    ADD COLUMN IF NOT EXISTS StaticBaseConstraints TEXT NULL,
    ADD COLUMN IF NOT EXISTS SelectionConstraints TEXT NULL,
    ADD COLUMN IF NOT EXISTS SearchCriteria TEXT NULL,
    ADD COLUMN IF NOT EXISTS `Grouping` VARCHAR(200) NULL,
    ADD COLUMN IF NOT EXISTS ColumnString TEXT NULL,
    ADD COLUMN IF NOT EXISTS BranchFilter VARCHAR(200) NULL,
    ADD COLUMN IF NOT EXISTS HideSystemCodes BIT NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS InterfaceObjectID INT NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS InterfaceObjectMode INT NOT NULL DEFAULT 0;

-- Field-level security: a form's rights bits granted per group (FieldLevelSecurity).
CREATE TABLE IF NOT EXISTS SHInterfaceObjects (
    InterfaceObjectID INT NOT NULL PRIMARY KEY
);
ALTER TABLE SHInterfaceObjects
    ADD COLUMN IF NOT EXISTS ResourceStringID VARCHAR(100) NOT NULL DEFAULT '',
    ADD COLUMN IF NOT EXISTS FormName VARCHAR(100) NOT NULL DEFAULT '',
    ADD COLUMN IF NOT EXISTS IsFieldLevelSecurityEnabled BIT NOT NULL DEFAULT 0;
CREATE TABLE IF NOT EXISTS SHGroupDialogRights (
    GroupID VARCHAR(50) NOT NULL,
    InterfaceObjectID INT NOT NULL,
    Rights BIGINT NOT NULL DEFAULT 0,
    PRIMARY KEY (GroupID, InterfaceObjectID)
);

-- Cash-book accounts and account types (EFT header and codes).
CREATE TABLE IF NOT EXISTS CBAccountTypes (
    AccountTypeID INT NOT NULL PRIMARY KEY
);
ALTER TABLE CBAccountTypes
    ADD COLUMN IF NOT EXISTS Description VARCHAR(100) NOT NULL DEFAULT '',
    ADD COLUMN IF NOT EXISTS EFTCreditCode CHAR(2) NULL,
    ADD COLUMN IF NOT EXISTS EFTDebitCode CHAR(2) NULL,
    ADD COLUMN IF NOT EXISTS EFTCreditPrenoteCode CHAR(2) NULL,
    ADD COLUMN IF NOT EXISTS EFTDebitPrenoteCode CHAR(2) NULL;
CREATE TABLE IF NOT EXISTS CBAccounts (
    AccountID INT NOT NULL PRIMARY KEY
);
ALTER TABLE CBAccounts
    ADD COLUMN IF NOT EXISTS AccountTypeID INT NULL,
    ADD COLUMN IF NOT EXISTS BankRouterNumber VARCHAR(20) NULL,
    ADD COLUMN IF NOT EXISTS BankAccountNumber VARCHAR(30) NULL,
    ADD COLUMN IF NOT EXISTS EFTCompanyID VARCHAR(10) NULL,
    ADD COLUMN IF NOT EXISTS EFTCompanyName VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS EFTIncludeSelfDebit BIT NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS EFTDestination VARCHAR(10) NULL,
    ADD COLUMN IF NOT EXISTS EFTOrigin VARCHAR(10) NULL,
    ADD COLUMN IF NOT EXISTS EFTDestinationName VARCHAR(23) NULL,
    ADD COLUMN IF NOT EXISTS EFTOriginName VARCHAR(23) NULL;

-- A/P vendors (bank numbers kept encrypted, see DG.Utils.CoProcess), checks, vouchers.
CREATE TABLE IF NOT EXISTS APVendors (
    VendorID INT NOT NULL PRIMARY KEY
);
ALTER TABLE APVendors
    ADD COLUMN IF NOT EXISTS VendorNumber VARCHAR(20) NULL,
    ADD COLUMN IF NOT EXISTS VendorName VARCHAR(100) NULL,
    ADD COLUMN IF NOT EXISTS City VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS VendorAccountNumber VARCHAR(30) NULL,
    ADD COLUMN IF NOT EXISTS EFTEnabled BIT NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS EFTAccountTypeID INT NULL,
    ADD COLUMN IF NOT EXISTS EFTBNAccountNumber VARBINARY(64) NULL,
    ADD COLUMN IF NOT EXISTS EFTBNRoutingNumber VARBINARY(64) NULL,
    ADD COLUMN IF NOT EXISTS EFTNotificationEmail VARCHAR(200) NULL,
    ADD COLUMN IF NOT EXISTS EFTNotificationBcc VARCHAR(200) NULL,
    ADD COLUMN IF NOT EXISTS PendingPrenote BIT NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS ActivePrenoteDate DATETIME NULL;
CREATE TABLE IF NOT EXISTS APChecks (
    CheckID INT NOT NULL PRIMARY KEY
);
ALTER TABLE APChecks
    ADD COLUMN IF NOT EXISTS VendorID INT NULL,
    ADD COLUMN IF NOT EXISTS Description VARCHAR(100) NULL,
    ADD COLUMN IF NOT EXISTS Name VARCHAR(100) NULL,
    ADD COLUMN IF NOT EXISTS Amount DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS EFT BIT NOT NULL DEFAULT 0;
CREATE TABLE IF NOT EXISTS APVouchers (
    VoucherID INT NOT NULL PRIMARY KEY
);
ALTER TABLE APVouchers
    ADD COLUMN IF NOT EXISTS InvoiceNumber VARCHAR(30) NULL,
    ADD COLUMN IF NOT EXISTS VoucherNumber VARCHAR(30) NULL,
    ADD COLUMN IF NOT EXISTS `Date` DATETIME NULL,
    ADD COLUMN IF NOT EXISTS Total DECIMAL(19,4) NULL;
CREATE TABLE IF NOT EXISTS APCheckDetails (
    CheckDetailID INT NOT NULL AUTO_INCREMENT PRIMARY KEY
);
ALTER TABLE APCheckDetails
    ADD COLUMN IF NOT EXISTS CheckID INT NULL,
    ADD COLUMN IF NOT EXISTS VoucherID INT NULL,
    ADD COLUMN IF NOT EXISTS TermDiscount DECIMAL(19,4) NULL,
    ADD COLUMN IF NOT EXISTS Amount DECIMAL(19,4) NULL;

-- EFT registry values: today's last batch (none yet), prenote wait, file format (NACHA unless "UK").
INSERT IGNORE INTO CoRegValues (ParentID, SubKey, Name, Type, Value) VALUES
 (0, '', 'EFTLastBatchNumber', 'S', ''),
 (0, '', 'PrenoteWaitDays', 'N', '10'),
 (0, 'Config\\A/P', 'EFTFormat', 'S', 'NACHA');

-- Seed: one operating account, three vendors (two paid by EFT, one waiting for its prenote).
INSERT INTO CBAccountTypes (AccountTypeID, Description, EFTCreditCode, EFTDebitCode, EFTCreditPrenoteCode, EFTDebitPrenoteCode)
VALUES (1, 'Checking', '22', '27', '23', '28');
INSERT INTO CBAccounts (AccountID, AccountTypeID, BankRouterNumber, BankAccountNumber, EFTCompanyID, EFTCompanyName,
                        EFTDestination, EFTOrigin, EFTDestinationName, EFTOriginName)
VALUES (1, 1, '021000021', '5550001111', '1234567890', 'CONTOSO DEALER', ' 021000021', '1234567890', 'FIRST BANK', 'CONTOSO DEALER');
INSERT INTO APVendors (VendorID, VendorNumber, VendorName, City, VendorAccountNumber, EFTEnabled, EFTAccountTypeID,
                       EFTBNAccountNumber, EFTBNRoutingNumber, EFTNotificationEmail, EFTNotificationBcc, PendingPrenote) VALUES
 (1, 'V0001', 'Acme Paper Supply', 'Springfield', 'C-100', 1, 1,
  0xd5710d561d001b19e5b26f293c7061b2200d32bfd9c6b0211b2dca46269e861f,
  0xbf4365e06096b11ca0d717282ad73d87593aa352af9fb87cbfc430c87509174d, 'ap@acme.example', '', 0),
 (2, 'V0002', 'Bravo Toner Co', 'Shelbyville', 'C-200', 1, 1,
  0x27a95b7d189f2e94b1fe825c749990cd65a40458836df24a0e94d42993adcffd,
  0xbf4365e06096b11ca0d717282ad73d87593aa352af9fb87cbfc430c87509174d, 'billing@bravo.example', 'audit@bravo.example', 0),
 (3, 'V0003', 'Charlie Service Parts', 'Ogdenville', 'C-300', 1, 1,
  0x6fc611c40b3fb7c6ac47ac9213312a3db897bfbef6665a9468c29cf4b0888982,
  0xbf4365e06096b11ca0d717282ad73d87593aa352af9fb87cbfc430c87509174d, 'parts@charlie.example', '', 1);
-- More vendors (no EFT) so the vendor list has pages to scroll.
INSERT INTO APVendors (VendorID, VendorNumber, VendorName, City)
SELECT 3 + seq, CONCAT('V', LPAD(3 + seq, 4, '0')), CONCAT('Vendor ', LPAD(3 + seq, 4, '0')), 'Capital City'
FROM seq_1_to_57;
INSERT INTO APVouchers (VoucherID, InvoiceNumber, VoucherNumber, `Date`, Total) VALUES
 (1, 'INV-881', 'VO-1', '2026-11-02', 1250.00),
 (2, 'INV-882', 'VO-2', '2026-11-09', 300.00),
 (3, 'B-77', 'VO-3', '2026-11-15', 410.25);
INSERT INTO APChecks (CheckID, VendorID, Description, Name, Amount, EFT) VALUES
 (101, 1, 'EFT payment', 'Acme Paper Supply', 1550.00, 1),
 (102, 2, 'EFT payment', 'Bravo Toner Co', 410.25, 1),
 (103, 1, 'Paper check', 'Acme Paper Supply', 99.00, 0);
INSERT INTO APCheckDetails (CheckID, VoucherID, TermDiscount, Amount) VALUES
 (101, 1, 0, 1250.00), (101, 2, 0, 300.00), (102, 3, 0, 410.25);

-- List and lookup definitions over the vendors.
INSERT INTO ListDialogTypes (DialogType, DialogTitle, SQLSelect, SQLFrom, SQLFromEx, ColumnString) VALUES
 ('AP_VENDORS', 'Vendors', 'SELECT v.VendorID, v.VendorNumber, v.VendorName, v.City', 'FROM APVendors v', '',
  'Number,0,Name,0,City,0');
INSERT INTO ListDialogTypes (DialogType, DialogTitle, SQLSelect, SQLFrom, ProcName, IsProcType, ColumnString) VALUES
 ('AP_EFT_CHECKS', 'EFT Checks', '', '', 'ApGetEFTChecks', 1, 'Check,1,Vendor,0,Amount,1');
INSERT INTO LookupCtrlTypes (Type, SQLSelect, SQLFrom, StaticBaseConstraints, SelectionConstraints, SearchCriteria, `Grouping`, ColumnString)
VALUES ('AP_VENDOR', 'SELECT v.VendorID, v.VendorNumber, v.VendorName', 'FROM APVendors v', '', '', '', '', 'Number,0,Name,0'),
 ('AP_VENDOR_NUMBER', 'SELECT v.VendorNumber, v.VendorName', 'FROM APVendors v', '', '', '', '', 'Name,0');

-- The EFT checks list as a procedure list: (0, sort list, extra WHERE) as DBCustomVList passes them.
DELIMITER //
CREATE PROCEDURE ApGetEFTChecks(IN vi_Dummy INT, IN vs_SortEx VARCHAR(200), IN vs_Where TEXT)
BEGIN
    SELECT c.CheckID, c.CheckID AS CheckNo, c.Name, c.Amount FROM APChecks c WHERE c.EFT = 1 ORDER BY c.CheckID;
END //
DELIMITER ;

-- sys.objects and OBJECT_ID as SQL Server has them, for the tables of the current database
-- (DGDBDropdown asks whether CtrlDBDropdownTypes exists before it reads LookupCtrlTypes).
CREATE DATABASE IF NOT EXISTS sys;
CREATE OR REPLACE SQL SECURITY INVOKER VIEW sys.objects AS
    SELECT CRC32(LOWER(TABLE_NAME)) AS object_id, TABLE_NAME AS name, 'U' AS type
    FROM information_schema.TABLES WHERE TABLE_SCHEMA = DATABASE();
DELIMITER //
CREATE FUNCTION OBJECT_ID(vs_Name VARCHAR(300)) RETURNS BIGINT READS SQL DATA
BEGIN
    DECLARE s VARCHAR(300) DEFAULT LOWER(SUBSTRING_INDEX(REPLACE(REPLACE(vs_Name, '[', ''), ']', ''), '.', -1));
    IF EXISTS (SELECT 1 FROM information_schema.TABLES WHERE TABLE_SCHEMA = DATABASE() AND LOWER(TABLE_NAME) = s) THEN
        RETURN CRC32(s);
    END IF;
    RETURN NULL;
END //
DELIMITER ;

-- The columns a list dialog can be filtered on (CoListDialogFilterSet, the filter rows of DGFilter).
CREATE TABLE IF NOT EXISTS ListDialogFilterColumns (
    DialogType VARCHAR(100) NOT NULL,
    ColumnKey VARCHAR(100) NOT NULL,
    DisplayName VARCHAR(100) NOT NULL DEFAULT '',
    SQLAlias VARCHAR(200) NOT NULL DEFAULT '',
    DataType VARCHAR(20) NOT NULL DEFAULT 'TEXT',
    UseExtendedFrom BIT NOT NULL DEFAULT 0,
    SortOrder INT NOT NULL DEFAULT 0,
    PRIMARY KEY (DialogType, ColumnKey)
);
INSERT INTO ListDialogFilterColumns (DialogType, ColumnKey, DisplayName, SQLAlias, DataType, SortOrder) VALUES
 ('AP_VENDORS', 'VendorNumber', 'Number', 'v.VendorNumber', 'TEXT', 1),
 ('AP_VENDORS', 'VendorName', 'Name', 'v.VendorName', 'TEXT', 2),
 ('AP_VENDORS', 'City', 'City', 'v.City', 'TEXT', 3),
 ('AP_VENDORS', 'VendorID', 'Vendor ID', 'v.VendorID', 'INTEGER', 4);
