-- 001 eAgent: the Autotask invoice import (task type 28, clsImportAutotaskInvoices). Each Autotask invoice becomes a
-- work order ("AT<invoice id>") of the customer linked to the Autotask account (ARCustomers.ATAccountID, else the
-- account number = CustomerNumber), with service calls, their reports and the labor of the invoice's time entries.
-- Tables shared with 001_eagent_business_invoicing.sql are written as CREATE IF NOT EXISTS (key only) + ADD COLUMN IF NOT EXISTS.

ALTER TABLE ARCustomers
    ADD COLUMN IF NOT EXISTS ATAccountID INT NULL,
    ADD COLUMN IF NOT EXISTS TermID INT NULL,
    ADD COLUMN IF NOT EXISTS BranchID INT NULL,
    ADD COLUMN IF NOT EXISTS TechnicianID INT NULL;
-- The service side of a customer: its tax code.
CREATE TABLE IF NOT EXISTS SCCustomers (CustomerID INT NOT NULL PRIMARY KEY);
ALTER TABLE SCCustomers ADD COLUMN IF NOT EXISTS TaxCodeID INT NULL;
-- The Autotask contract whose labor a contract takes ('*': any contract of the customer).
ALTER TABLE SCContracts ADD COLUMN IF NOT EXISTS ATContractName VARCHAR(100) NULL;
CREATE TABLE IF NOT EXISTS SCContractDetails (ContractDetailID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SCContractDetails
    ADD COLUMN IF NOT EXISTS ContractID INT NULL,
    ADD COLUMN IF NOT EXISTS EquipmentID INT NULL,
    ADD COLUMN IF NOT EXISTS LocationID INT NULL;

-- Labor: activity codes (with their default tax flag), the call type's activity code and priority, the bill code's
-- labor code and rate, and the activity code overrides of a labor code.
CREATE TABLE IF NOT EXISTS PRActivityCodes (ActivityCodeID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE PRActivityCodes
    ADD COLUMN IF NOT EXISTS ActivityCode VARCHAR(20) NULL,
    ADD COLUMN IF NOT EXISTS Description VARCHAR(100) NULL,
    ADD COLUMN IF NOT EXISTS TaxFlag INT NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS TaxFlagID INT NULL,
    ADD COLUMN IF NOT EXISTS Active BIT NOT NULL DEFAULT 1;
ALTER TABLE SCCallTypes
    ADD COLUMN IF NOT EXISTS ActivityCodeID INT NULL,
    ADD COLUMN IF NOT EXISTS PriorityID INT NULL;
ALTER TABLE SCBillCodes
    ADD COLUMN IF NOT EXISTS LaborCodeID INT NULL,
    ADD COLUMN IF NOT EXISTS LaborRate DECIMAL(19,4) NULL;
CREATE TABLE IF NOT EXISTS SCBillingLaborCodeOverrides (BillingLaborCodeOverrideID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SCBillingLaborCodeOverrides
    ADD COLUMN IF NOT EXISTS BillingLaborCodeID INT NOT NULL,
    ADD COLUMN IF NOT EXISTS ActivityCodeID INT NOT NULL,
    ADD COLUMN IF NOT EXISTS LaborRate DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS OvertimeRate DECIMAL(19,4) NOT NULL DEFAULT 0;

-- Work orders, calls, reports and labor as a new work order saves them (CoSCWorkOrder.Save).
CREATE TABLE IF NOT EXISTS SCWorkOrders (WorkOrderID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SCWorkOrders
    ADD COLUMN IF NOT EXISTS WorkOrderNumber VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS CustomerID INT NULL,
    ADD COLUMN IF NOT EXISTS BillToID INT NULL,
    ADD COLUMN IF NOT EXISTS BranchID INT NULL,
    ADD COLUMN IF NOT EXISTS ARBranchID INT NULL,
    ADD COLUMN IF NOT EXISTS TransDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS TermID INT NULL,
    ADD COLUMN IF NOT EXISTS TaxCodeID INT NULL,
    ADD COLUMN IF NOT EXISTS Taxable BIT NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS Remarks TEXT NULL,
    ADD COLUMN IF NOT EXISTS MailToAttn VARCHAR(100) NULL, ADD COLUMN IF NOT EXISTS MailToName VARCHAR(100) NULL,
    ADD COLUMN IF NOT EXISTS MailToAddress VARCHAR(255) NULL, ADD COLUMN IF NOT EXISTS MailToCity VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS MailToState VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS MailToZip VARCHAR(20) NULL,
    ADD COLUMN IF NOT EXISTS MailToCountry VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS ShipToAttn VARCHAR(100) NULL, ADD COLUMN IF NOT EXISTS ShipToName VARCHAR(100) NULL,
    ADD COLUMN IF NOT EXISTS ShipToAddress VARCHAR(255) NULL, ADD COLUMN IF NOT EXISTS ShipToCity VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS ShipToState VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS ShipToZip VARCHAR(20) NULL,
    ADD COLUMN IF NOT EXISTS ShipToCountry VARCHAR(50) NULL;
ALTER TABLE SCCalls
    ADD COLUMN IF NOT EXISTS WorkOrderID INT NULL,
    ADD COLUMN IF NOT EXISTS BillToID INT NULL,
    ADD COLUMN IF NOT EXISTS ItemID INT NULL,
    ADD COLUMN IF NOT EXISTS BillCodeID INT NULL,
    ADD COLUMN IF NOT EXISTS TaxCodeID INT NULL,
    ADD COLUMN IF NOT EXISTS LocationID INT NULL,
    ADD COLUMN IF NOT EXISTS TransDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS EstStartDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS Notes TEXT NULL,
    ADD COLUMN IF NOT EXISTS TempStatus VARCHAR(3) NULL,
    ADD COLUMN IF NOT EXISTS AddressAttention VARCHAR(100) NULL,
    ADD COLUMN IF NOT EXISTS AddressCountry VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS EquipSerialNumber VARCHAR(30) NULL,
    ADD COLUMN IF NOT EXISTS EquipItemDescription VARCHAR(255) NULL,
    ADD COLUMN IF NOT EXISTS EquipWarrantyDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS EquipLocation VARCHAR(128) NULL;
CREATE TABLE IF NOT EXISTS SCQReports (CallID INT NOT NULL PRIMARY KEY);
ALTER TABLE SCQReports
    ADD COLUMN IF NOT EXISTS ContractID INT NULL,
    ADD COLUMN IF NOT EXISTS BillCodeID INT NULL,
    ADD COLUMN IF NOT EXISTS TaxCodeID INT NULL,
    ADD COLUMN IF NOT EXISTS TravelBase DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS TravelAmount DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS MiscAmount DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS LaborAmount DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS MaterialAmount DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS TaxAmount DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS MileageAmount DECIMAL(19,4) NOT NULL DEFAULT 0;
CREATE TABLE IF NOT EXISTS SCQReportLabor (LaborID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SCQReportLabor
    ADD COLUMN IF NOT EXISTS CallID INT NOT NULL,
    ADD COLUMN IF NOT EXISTS TechnicianID INT NULL,
    ADD COLUMN IF NOT EXISTS ActivityCodeID INT NULL,
    ADD COLUMN IF NOT EXISTS TaxFlagID INT NULL,
    ADD COLUMN IF NOT EXISTS TaxFlag INT NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS LaborHours DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS ActualHours DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS LaborRate DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS OvertimeRate DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS Amount DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS Cost DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS Assist BIT NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS DispatchDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS ArrivalDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS DepartureDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS Remarks TEXT NULL,
    ADD COLUMN IF NOT EXISTS Notes TEXT NULL;

DELIMITER //

-- The work order header of an Autotask invoice: the customer that vs_Match (a condition on ARCustomers c) finds (within
-- the task's customer filter), billed to itself, its address, terms, branch and service tax code. No row: no such customer.
CREATE OR REPLACE PROCEDURE agnt_ATHeaderData(IN vs_Match TEXT, IN vs_CustomerWhere TEXT)
BEGIN
    SET @agnt_sql = CONCAT(
        'SELECT c.CustomerID, c.CustomerID AS BillToID, '''' AS MailToAttn, c.CustomerName AS MailToName, c.Address AS MailToAddress,
                c.City AS MailToCity, c.State AS MailToState, c.Zip AS MailToZip, '''' AS MailToCountry,
                '''' AS ShipToAttn, c.CustomerName AS ShipToName, c.Address AS ShipToAddress, c.City AS ShipToCity, c.State AS ShipToState,
                c.Zip AS ShipToZip, '''' AS ShipToCountry, c.TermID, c.BranchID, s.TaxCodeID
         FROM ARCustomers c LEFT JOIN SCCustomers s ON s.CustomerID = c.CustomerID
         WHERE c.Active = 1 AND ', vs_Match,
        agnt_FilterIn('c.CustomerID', 'ARCustomers', 'CustomerID', vs_CustomerWhere),
        ' ORDER BY c.CustomerID LIMIT 1');
    EXECUTE IMMEDIATE @agnt_sql;
END //

-- The header for the customer linked to the Autotask account.
CREATE OR REPLACE PROCEDURE agnt_ATServiceCallHeaderData(IN vi_ATCustomerID INT, IN vi_InvoiceID INT, IN vs_CustomerWhere TEXT)
BEGIN
    CALL agnt_ATHeaderData(CONCAT('c.ATAccountID = ', IFNULL(vi_ATCustomerID, 0)), vs_CustomerWhere);
END //

-- The same header for the customer whose number is the Autotask account number.
CREATE OR REPLACE PROCEDURE agnt_ATByAccountNumberData(IN vs_ATAccountNumber VARCHAR(50), IN vs_CustomerWhere TEXT)
BEGIN
    CALL agnt_ATHeaderData(CONCAT('c.CustomerNumber = ', QUOTE(vs_ATAccountNumber)), vs_CustomerWhere);
END //

-- The customer's active contracts linked to an Autotask contract name ('*': any), with their bill codes.
CREATE OR REPLACE PROCEDURE agnt_ATServiceCallContractData(IN vi_EACustomerID INT)
BEGIN
    SELECT ContractID, BillCodeID, ATContractName AS CustomContract
    FROM SCContracts
    WHERE CustomerID = vi_EACustomerID AND Active = 1 AND IFNULL(ATContractName, '') <> ''
    ORDER BY ContractID;
END //

DELIMITER ;

INSERT INTO VWTaskTypes (TaskTypeID, TaskType, ClassName, TaskCategoryID, Description) VALUES
    (28, 'clsImportAutotaskInvoices', 'AutoTask.clsImportAutotaskInvoices', 1, 'Imports the Autotask invoices made since the last run as work orders.');
INSERT INTO VWTaskTypeParams (ParamID, TaskTypeID, Name, DisplayKey, ParamTypeID, DefaultValue, TabGroup, [Group], Ordinal, Tag) VALUES
    (2801, 28, 'Email', 'Email', 5, '', 'General', 'A', 1, NULL),
    (2802, 28, 'TestMode', 'TestMode', 4, '1', 'General', 'A', 2, NULL),
    (2803, 28, 'AutotaskUserName', 'AutotaskUserName', 2, '', 'General', 'B', 1, NULL),
    (2804, 28, 'AutotaskPassword', 'AutotaskPassword', 19, '', 'General', 'B', 2, NULL),
    (2805, 28, 'LastRequestDate', 'LastRequestDate', 14, '', 'General', 'B', 3, NULL),
    (2806, 28, 'CallTypeID', 'CallTypeID', 11, '', 'General', 'C', 1, 'SCCallTypes'),
    (2807, 28, 'BillCodeID', 'BillCodeID', 11, '', 'General', 'C', 2, 'SCBillCodes'),
    (2808, 28, 'OnHoldCodeID', 'OnHoldCodeID', 11, '', 'General', 'C', 3, 'SCOnHoldCodes'),
    (2809, 28, 'CustomerFilterState', 'CustomerFilterState', 10, '', 'General', 'D', 1, 'ARCustomers');
