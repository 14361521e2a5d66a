-- 002 RPF (report framework): stored report definitions (RP* tables) with their procedures, contract document
-- layouts (report definitions and groups), proposals, and the service documents the SC reports read.
-- Re-runnable into a loaded company database.

CREATE TABLE IF NOT EXISTS RPReports (
    ReportID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    ReportName VARCHAR(100) NOT NULL,
    DisplayName VARCHAR(200) NULL,
    Description VARCHAR(1000) NULL,
    ReportFileName VARCHAR(255) NULL,
    Custom BIT NOT NULL DEFAULT 0,
    TypeID INT NOT NULL DEFAULT 0,
    GroupID INT NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS RPUserReports (
    UserReportID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    ReportID INT NOT NULL,
    ReportUser VARCHAR(50) NOT NULL,
    SourceFormID INT NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS RPReportParamTypesEx (
    ParamTypeID INT NOT NULL PRIMARY KEY,
    ParamType VARCHAR(100) NOT NULL,
    OrderValue INT NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS RPReportParams (
    ReportParamID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    ReportID INT NOT NULL,
    ParamName VARCHAR(100) NOT NULL,
    DisplayName VARCHAR(200) NULL,
    Description VARCHAR(1000) NULL,
    TypeID INT NOT NULL DEFAULT 0,
    TypeValue VARCHAR(1000) NULL,
    TypeValue2 VARCHAR(1000) NULL,
    TypeValue3 VARCHAR(1000) NULL,
    TypeValue4 VARCHAR(1000) NULL,
    Hide BIT NOT NULL DEFAULT 0,
    Required BIT NOT NULL DEFAULT 0,
    OrderValue INT NOT NULL DEFAULT 0,
    DisplayOrderValue INT NOT NULL DEFAULT 0,
    Type2ID INT NOT NULL DEFAULT 0,
    AddSingleQuotes BIT NOT NULL DEFAULT 0,
    NoPreview BIT NOT NULL DEFAULT 0,
    RememberMe BIT NOT NULL DEFAULT 1
);
CREATE TABLE IF NOT EXISTS RPUserReportParams (
    UserReportParamID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    UserReportID INT NOT NULL,
    ReportParamID INT NOT NULL,
    Value VARCHAR(4000) NULL
);
CREATE TABLE IF NOT EXISTS RPCrystalParamTypes (
    ParamTypeID INT NOT NULL PRIMARY KEY,
    ParamType VARCHAR(50) NOT NULL
);
CREATE TABLE IF NOT EXISTS RPReportParamDetails (
    ReportParamDetailID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    ReportParamID INT NOT NULL,
    Name VARCHAR(100) NULL,
    DisplayName VARCHAR(200) NULL,
    Value VARCHAR(4000) NULL,
    UseMe BIT NOT NULL DEFAULT 0,
    UseMeName VARCHAR(100) NULL,
    CrystalParamTypeID INT NOT NULL DEFAULT 0,
    CodeDependent BIT NOT NULL DEFAULT 0,
    CommonlyUsed BIT NOT NULL DEFAULT 0,
    OrderValue INT NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS RPUserReportParamDetails (
    UserReportParamDetailID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    UserReportParamID INT NOT NULL,
    ReportParamDetailID INT NOT NULL,
    Value VARCHAR(4000) NULL,
    FilterState TEXT NULL
);
CREATE TABLE IF NOT EXISTS RPStandardParams (
    StandardParamID INT NOT NULL PRIMARY KEY,
    ParamName VARCHAR(100) NOT NULL,
    DisplayName VARCHAR(200) NULL
);
CREATE TABLE IF NOT EXISTS RPReportStandardParams (
    ReportStandardParamID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    ReportID INT NOT NULL,
    StandardParamID INT NOT NULL,
    UseMe BIT NOT NULL DEFAULT 0,
    UseMeName VARCHAR(100) NULL
);
CREATE TABLE IF NOT EXISTS RPReportSecurity (
    ReportSecurityID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    ReportID INT NOT NULL,
    SecuredObjectID INT NOT NULL
);
CREATE TABLE IF NOT EXISTS RPObjecttypes (
    ObjectTypeID INT NOT NULL PRIMARY KEY,
    ObjectType VARCHAR(100) NOT NULL
);
CREATE TABLE IF NOT EXISTS RPObjects (
    ObjectID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    ObjectName VARCHAR(200) NOT NULL,
    ObjectTypeID INT NULL,
    Object LONGBLOB NULL
);
CREATE TABLE IF NOT EXISTS RPReportObjects (
    ReportObjectID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    ReportID INT NOT NULL,
    ReportObjectName VARCHAR(200) NULL,
    ObjectTypeID INT NOT NULL DEFAULT 0,
    ObjectID INT NULL
);

-- Contract document layouts (CoSHReportDefinition) and their groups; proposals name a group.
CREATE TABLE IF NOT EXISTS RPReportDefinitions (
    ReportDefinitionID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    ReportDefinition VARCHAR(100) NOT NULL,
    ReportFileName VARCHAR(255) NOT NULL,
    UseCustomReportFolder BIT NOT NULL DEFAULT 0,
    IsSystem BIT NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS RPReportDefinitionDetails (
    ReportDefinitionDetailID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    ReportDefinitionID INT NOT NULL,
    ParamName VARCHAR(100) NOT NULL,
    ParamTypeID INT NOT NULL,
    ParamTypeValue VARCHAR(1000) NULL
);
CREATE TABLE IF NOT EXISTS RPReportDefinitionGroups (
    ReportDefinitionGroupID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    ReportDefinitionGroup VARCHAR(100) NOT NULL,
    PrimaryReportDefinitionID INT NULL
);
CREATE TABLE IF NOT EXISTS SCProposals (
    ProposalID INT NOT NULL PRIMARY KEY,
    ReportDefinitionGroupID INT NULL
);
CREATE TABLE IF NOT EXISTS SCContracts (
    ContractID INT NOT NULL PRIMARY KEY
);
ALTER TABLE SCContracts ADD COLUMN IF NOT EXISTS ReportDefinitionGroupID INT NULL;
CREATE TABLE IF NOT EXISTS ARInvoices (
    InvoiceID INT NOT NULL PRIMARY KEY
);
ALTER TABLE ARInvoices ADD COLUMN IF NOT EXISTS ContractID INT NULL;

-- The service calls the call ticket (SCCall) prints.
CREATE TABLE IF NOT EXISTS SCCalls (
    CallID INT NOT NULL PRIMARY KEY
);
ALTER TABLE SCCalls ADD COLUMN IF NOT EXISTS CallNumber VARCHAR(20) NULL;
ALTER TABLE SCCalls ADD COLUMN IF NOT EXISTS Description VARCHAR(255) NULL;

DELIMITER //
-- Gives the user (and source form) a copy of the report's filters with their default values; adds only what
-- the user lacks, so it also fills in filters added later.
DROP PROCEDURE IF EXISTS RP_AddUserReport //
CREATE PROCEDURE RP_AddUserReport(IN vi_ReportID INT, IN vs_User VARCHAR(50), IN vi_SourceFormID INT)
BEGIN
    IF NOT EXISTS (SELECT 1 FROM RPUserReports WHERE ReportID = vi_ReportID AND ReportUser = vs_User AND SourceFormID = vi_SourceFormID) THEN
        INSERT INTO RPUserReports (ReportID, ReportUser, SourceFormID) VALUES (vi_ReportID, vs_User, vi_SourceFormID);
    END IF;
    INSERT INTO RPUserReportParams (UserReportID, ReportParamID, Value)
        SELECT ur.UserReportID, rp.ReportParamID, ''
        FROM RPUserReports ur INNER JOIN RPReportParams rp ON rp.ReportID = ur.ReportID
        WHERE ur.ReportID = vi_ReportID AND ur.ReportUser = vs_User AND ur.SourceFormID = vi_SourceFormID
          AND NOT EXISTS (SELECT 1 FROM RPUserReportParams x WHERE x.UserReportID = ur.UserReportID AND x.ReportParamID = rp.ReportParamID);
    INSERT INTO RPUserReportParamDetails (UserReportParamID, ReportParamDetailID, Value, FilterState)
        SELECT urp.UserReportParamID, rpd.ReportParamDetailID, rpd.Value, ''
        FROM RPUserReports ur INNER JOIN RPUserReportParams urp ON urp.UserReportID = ur.UserReportID
        INNER JOIN RPReportParamDetails rpd ON rpd.ReportParamID = urp.ReportParamID
        WHERE ur.ReportID = vi_ReportID AND ur.ReportUser = vs_User AND ur.SourceFormID = vi_SourceFormID
          AND NOT EXISTS (SELECT 1 FROM RPUserReportParamDetails x WHERE x.UserReportParamID = urp.UserReportParamID AND x.ReportParamDetailID = rpd.ReportParamDetailID);
END //

-- Removes a report with its filters, user copies, objects, standard params and rights. The report script passes a
-- second argument (1), which DeleteReport leaves out (NULL): the removal is the same.
DROP PROCEDURE IF EXISTS RP_DeleteReport //
CREATE PROCEDURE RP_DeleteReport(IN vi_ReportID INT, IN vi_Option INT)
BEGIN
    DELETE urpd FROM RPUserReportParamDetails urpd INNER JOIN RPUserReportParams urp ON urp.UserReportParamID = urpd.UserReportParamID
        INNER JOIN RPReportParams rp ON rp.ReportParamID = urp.ReportParamID WHERE rp.ReportID = vi_ReportID;
    DELETE urp FROM RPUserReportParams urp INNER JOIN RPReportParams rp ON rp.ReportParamID = urp.ReportParamID WHERE rp.ReportID = vi_ReportID;
    DELETE rpd FROM RPReportParamDetails rpd INNER JOIN RPReportParams rp ON rp.ReportParamID = rpd.ReportParamID WHERE rp.ReportID = vi_ReportID;
    DELETE FROM RPReportParams WHERE ReportID = vi_ReportID;
    DELETE FROM RPUserReports WHERE ReportID = vi_ReportID;
    DELETE FROM RPReportObjects WHERE ReportID = vi_ReportID;
    DELETE FROM RPReportStandardParams WHERE ReportID = vi_ReportID;
    DELETE FROM RPReportSecurity WHERE ReportID = vi_ReportID;
    DELETE FROM RPReports WHERE ReportID = vi_ReportID;
END //

-- Data of the service invoice report: the invoices (ARInvoices) the where text (without WHERE) selects, with their lines.
DROP PROCEDURE IF EXISTS SCServiceInvoiceSummary //
CREATE PROCEDURE SCServiceInvoiceSummary(IN vs_Invoice_Where TEXT)
BEGIN
    SET @rp_sql = CONCAT('SELECT i.InvoiceID, i.InvoiceNumber, i.Date AS InvoiceDate, c.CustomerName, d.Description, d.Quantity, d.Price, d.Amount, i.Tax, i.Total
                          FROM ARInvoices i LEFT JOIN ARCustomers c ON c.CustomerID = i.BillToID LEFT JOIN ARInvoiceDetails d ON d.InvoiceID = i.InvoiceID
                          WHERE i.InvoiceID IN (SELECT InvoiceID FROM ARInvoices WHERE ',
                         IF(IFNULL(vs_Invoice_Where, '') = '', '1 = 1', vs_Invoice_Where), ') ORDER BY i.InvoiceNumber, d.InvoiceDetailID');
    PREPARE rp_stmt FROM @rp_sql;
    EXECUTE rp_stmt;
    DEALLOCATE PREPARE rp_stmt;
END //

-- Data of the contract invoice report: the where text (with WHERE) the caller builds on the aliases a (ARInvoices, the
-- invoices with their lines) or, for a proposal or preview (vb_Proposal not 0), b (SCQBillings, the queued billings with
-- their contracts' charges) and q (SCProposals, the proposal a billing belongs to).
DROP PROCEDURE IF EXISTS SCContractInvoice //
CREATE PROCEDURE SCContractInvoice(IN vs_Where TEXT, IN vb_Proposal INT)
BEGIN
    SET @rp_sql = IF(IFNULL(vb_Proposal, 0) = 0,
        CONCAT('SELECT a.InvoiceNumber, a.Date, c.CustomerName, k.ContractNumber, d.Description, d.Quantity, d.Price, d.Amount, a.Total
                FROM ARInvoices a LEFT JOIN ARCustomers c ON c.CustomerID = a.BillToID LEFT JOIN SCContracts k ON k.ContractID = a.ContractID
                LEFT JOIN ARInvoiceDetails d ON d.InvoiceID = a.InvoiceID ', IFNULL(vs_Where, ''), ' ORDER BY a.InvoiceNumber, d.InvoiceDetailID'),
        CONCAT('SELECT b.BillingID, b.BillingDate, c.CustomerName, k.ContractNumber, bc.BillFrom, bc.BillThru, bc.BaseAmount, bc.OverageAmount
                FROM SCQBillings b INNER JOIN SCQBillingContracts bc ON bc.BillingID = b.BillingID LEFT JOIN SCProposals q ON q.ProposalID = b.ProposalID
                LEFT JOIN SCContracts k ON k.ContractID = bc.ContractID LEFT JOIN ARCustomers c ON c.CustomerID = k.CustomerID ',
               IFNULL(vs_Where, ''), ' ORDER BY b.BillingID, bc.BillingContractID'));
    PREPARE rp_stmt FROM @rp_sql;
    EXECUTE rp_stmt;
    DEALLOCATE PREPARE rp_stmt;
END //

-- Data of the sales order picking list: the lines of the shipments the where text (without WHERE, on SOShipments)
-- selects, else of the order's shipments; only the warehouse's lines when one is given.
DROP PROCEDURE IF EXISTS SOPickingList //
CREATE PROCEDURE SOPickingList(IN vi_SOID INT, IN vs_Where TEXT, IN vi_WarehouseID INT)
BEGIN
    SET @rp_sql = CONCAT('SELECT s.ShipmentID, o.SONumber, s.ShipDate, w.Description AS Warehouse, it.Item, IFNULL(d.Description, it.Description) AS Description, fd.Quantity
                          FROM SOShipments s INNER JOIN SOOrders o ON o.SOID = s.SOID INNER JOIN SOFulfillDetails fd ON fd.FulfillID = s.FulfillID
                          LEFT JOIN SOOrderDetails d ON d.SODetailID = fd.SODetailID LEFT JOIN ICItems it ON it.ItemID = fd.ItemID
                          LEFT JOIN ICWarehouses w ON w.WarehouseID = d.WarehouseID
                          WHERE s.ShipmentID IN (SELECT ShipmentID FROM SOShipments WHERE ',
                         IF(IFNULL(vs_Where, '') = '', CONCAT('SOID = ', IFNULL(vi_SOID, 0)), vs_Where), ')',
                         IF(IFNULL(vi_WarehouseID, 0) > 0, CONCAT(' AND d.WarehouseID = ', vi_WarehouseID), ''),
                         ' ORDER BY s.ShipmentID, d.LineNumber, fd.FulfillDetailID');
    PREPARE rp_stmt FROM @rp_sql;
    EXECUTE rp_stmt;
    DEALLOCATE PREPARE rp_stmt;
END //
DELIMITER ;

-- Lookups.
INSERT IGNORE INTO RPReportParamTypesEx (ParamTypeID, ParamType, OrderValue) VALUES
    (1, 'Boolean', 1), (2, 'Date', 2), (3, 'Date Range', 3), (4, 'Period', 4), (5, 'Period Range', 5), (6, 'String', 6),
    (7, 'Number', 7), (8, 'Number Range', 8), (9, 'Number Operator', 9), (10, 'SQL Lookup', 10), (11, 'Report Toggle', 11),
    (12, 'SQL Lookup Range', 12), (13, 'SQL List', 13), (14, 'Multi Check Box', 14), (15, 'Options', 15),
    (16, 'Options with Relations', 16), (17, 'Date or Period', 17), (18, 'Date Range or Period Range', 18),
    (19, 'SQL Lookup Custom', 19), (20, 'SQL Lookup Range Custom', 20), (21, 'System Option Number', 21),
    (22, 'System Option String', 22), (23, 'Drop Down', 23), (24, 'Drop Down Range', 24);
INSERT IGNORE INTO RPCrystalParamTypes (ParamTypeID, ParamType) VALUES
    (0, 'NumberParameter'), (1, 'CurrencyParameter'), (2, 'BooleanParameter'), (3, 'DateParameter'),
    (4, 'StringParameter'), (5, 'DateTimeParameter'), (6, 'TimeParameter');
INSERT IGNORE INTO RPStandardParams (StandardParamID, ParamName, DisplayName) VALUES
    (1, 'CompanyName', 'Company Name'), (2, 'Operator', 'Operator'), (3, 'ReportTitle', 'Report Title');
INSERT IGNORE INTO RPObjecttypes (ObjectTypeID, ObjectType) VALUES (1, 'Table'), (2, 'View'), (3, 'Image');

-- The contract invoice layout and its group.
INSERT IGNORE INTO RPReportDefinitions (ReportDefinitionID, ReportDefinition, ReportFileName, UseCustomReportFolder, IsSystem)
    VALUES (1, 'Contract Invoice', 'SCContractInvoice.rpt', 0, 1);
INSERT IGNORE INTO RPReportDefinitionDetails (ReportDefinitionDetailID, ReportDefinitionID, ParamName, ParamTypeID, ParamTypeValue)
    VALUES (1, 1, 'ShowMeterDetail', 1, '1'), (2, 1, 'InvoiceMessage', 6, 'Thank you for your business');
INSERT IGNORE INTO RPReportDefinitionGroups (ReportDefinitionGroupID, ReportDefinitionGroup, PrimaryReportDefinitionID)
    VALUES (1, 'Standard', 1);
