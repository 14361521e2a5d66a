-- 001 eAgent auto invoice tasks (12 contracts, 13 service calls, 14 sales orders): the contract billing queue and
-- billings, work orders with their calls' service reports, sales order fulfillments, and the A/R invoices they post.

-- A/R: invoices as posted (bill-to, branch, tax, periods, how the customer receives them), their lines, customers'
-- way of receiving invoices and consolidated billing, contacts.
ALTER TABLE ARInvoices
    ADD COLUMN IF NOT EXISTS CustomerID INT NULL,
    ADD COLUMN IF NOT EXISTS BranchID INT NULL,
    ADD COLUMN IF NOT EXISTS Tax DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS DatePeriod INT NULL,
    ADD COLUMN IF NOT EXISTS PostPeriod INT NULL,
    ADD COLUMN IF NOT EXISTS SendMethodID INT NULL,
    ADD COLUMN IF NOT EXISTS SendContactID INT NULL;
CREATE TABLE IF NOT EXISTS ARInvoiceDetails (InvoiceDetailID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE ARInvoiceDetails
    ADD COLUMN IF NOT EXISTS InvoiceID INT NOT NULL,
    ADD COLUMN IF NOT EXISTS ItemID INT NULL,
    ADD COLUMN IF NOT EXISTS Description VARCHAR(255) NULL,
    ADD COLUMN IF NOT EXISTS Quantity DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS Price DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS Amount DECIMAL(19,4) NOT NULL DEFAULT 0;
ALTER TABLE ARCustomers
    ADD COLUMN IF NOT EXISTS InvoiceMethod INT NOT NULL DEFAULT 1,
    ADD COLUMN IF NOT EXISTS ARContactID INT NULL,
    ADD COLUMN IF NOT EXISTS ConsolidatedBillingEnabled BIT NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS ConsolidatedBillingMinBillingAmount DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS ConsolidatedBillingFlag INT NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS ConsolidatedBillingDefaultMin INT NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS ConsolidatedBillingCycleID INT NULL,
    ADD COLUMN IF NOT EXISTS ConsolidatedBillingNextBillingDate DATETIME NULL;
CREATE TABLE IF NOT EXISTS CMContacts (ContactID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE CMContacts
    ADD COLUMN IF NOT EXISTS PrefFullName VARCHAR(100) NULL,
    ADD COLUMN IF NOT EXISTS Email VARCHAR(255) NULL,
    ADD COLUMN IF NOT EXISTS Fax VARCHAR(50) NULL;
ALTER TABLE SHDocSendMethods ADD COLUMN IF NOT EXISTS DocSendMethod VARCHAR(20) NULL;
UPDATE SHDocSendMethods SET DocSendMethod = Method WHERE DocSendMethod IS NULL;
-- Branches: the default branch, and what its billing runs may queue (bit 1: contract billings) and how.
CREATE TABLE IF NOT EXISTS GLBranches (BranchID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE GLBranches
    ADD COLUMN IF NOT EXISTS IsDefault BIT NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS AllowQueueing INT NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS SendZeroDollarInvoices BIT NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS AutoApproveQueue BIT NOT NULL DEFAULT 0;

-- Contract billing: the base charge per billing cycle from the next billing date, the copies allowed per cycle (all the
-- meters of the contract's equipment together) and the rate of each copy over; meters billed up to a reading.
ALTER TABLE SCContracts
    ADD COLUMN IF NOT EXISTS BaseBillingCycleID INT NULL,
    ADD COLUMN IF NOT EXISTS BaseNextBillingDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS BaseAmount DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS CopiesAllowed DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS OverageRate DECIMAL(19,6) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS ContractStatusID INT NOT NULL DEFAULT 1;
CREATE TABLE IF NOT EXISTS SCBillingCycles (BillingCycleID INT NOT NULL PRIMARY KEY, Description VARCHAR(100) NULL, Months INT NOT NULL DEFAULT 1);
CREATE TABLE IF NOT EXISTS MTMeters (MeterID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE MTMeters
    ADD COLUMN IF NOT EXISTS LastBilledMeter DECIMAL(19,4) NULL,
    ADD COLUMN IF NOT EXISTS LastBilledDate DATETIME NULL;
CREATE TABLE IF NOT EXISTS MTMeterReadingGroups (MeterReadingGroupID INT NOT NULL AUTO_INCREMENT PRIMARY KEY, ReadingDate DATETIME NULL);
ALTER TABLE MTMeterReadingGroups ADD COLUMN IF NOT EXISTS Source VARCHAR(100) NULL;
ALTER TABLE MTMeterReadings ADD COLUMN IF NOT EXISTS IsEstimate BIT NOT NULL DEFAULT 0;
-- The queue (Status NULL/'' not valid, 'W' warning, 'V' validated, 'R' ready), and what posting wrote.
CREATE TABLE IF NOT EXISTS SCQBillings (BillingID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SCQBillings
    ADD COLUMN IF NOT EXISTS CreatorID VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS BillingDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS BranchID INT NULL,
    ADD COLUMN IF NOT EXISTS ProposalID INT NULL;
CREATE TABLE IF NOT EXISTS SCQBillingContracts (BillingContractID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SCQBillingContracts
    ADD COLUMN IF NOT EXISTS BillingID INT NOT NULL,
    ADD COLUMN IF NOT EXISTS ContractID INT NOT NULL,
    ADD COLUMN IF NOT EXISTS ContractDetailID INT NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS CreatorID VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS Status CHAR(1) NULL,
    ADD COLUMN IF NOT EXISTS StatusMsg VARCHAR(1000) NULL,
    ADD COLUMN IF NOT EXISTS Message VARCHAR(1000) NULL,
    ADD COLUMN IF NOT EXISTS ContractStatusID INT NULL,
    ADD COLUMN IF NOT EXISTS BaseAmount DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS OverageAmount DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS BillFrom DATETIME NULL,
    ADD COLUMN IF NOT EXISTS BillThru DATETIME NULL;
CREATE TABLE IF NOT EXISTS SCQBillingEquipments (BillingEquipmentID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SCQBillingEquipments
    ADD COLUMN IF NOT EXISTS BillingID INT NOT NULL,
    ADD COLUMN IF NOT EXISTS ContractDetailID INT NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS EquipmentID INT NOT NULL;
CREATE TABLE IF NOT EXISTS SCQBillingMeters (BillingMeterID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SCQBillingMeters
    ADD COLUMN IF NOT EXISTS BillingEquipmentID INT NOT NULL,
    ADD COLUMN IF NOT EXISTS MeterID INT NOT NULL,
    ADD COLUMN IF NOT EXISTS BeginMeter DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS EndMeter DECIMAL(19,4) NULL,
    ADD COLUMN IF NOT EXISTS EndMeterDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS EndMeterReadingIsEstimate BIT NOT NULL DEFAULT 0;
CREATE TABLE IF NOT EXISTS SCBillings (BillingRecID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SCBillings
    ADD COLUMN IF NOT EXISTS InvoiceID INT NOT NULL,
    ADD COLUMN IF NOT EXISTS Batch VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS BillingDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS DatePeriod INT NULL,
    ADD COLUMN IF NOT EXISTS PostPeriod INT NULL,
    ADD COLUMN IF NOT EXISTS CreatorID VARCHAR(50) NULL;
CREATE TABLE IF NOT EXISTS SCBillingContracts (BillingContractID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SCBillingContracts
    ADD COLUMN IF NOT EXISTS InvoiceID INT NOT NULL,
    ADD COLUMN IF NOT EXISTS ContractID INT NOT NULL,
    ADD COLUMN IF NOT EXISTS BillFrom DATETIME NULL,
    ADD COLUMN IF NOT EXISTS BillThru DATETIME NULL,
    ADD COLUMN IF NOT EXISTS BaseAmount DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS OverageAmount DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS Copies DECIMAL(19,4) NOT NULL DEFAULT 0;

-- Work orders and their calls: a call is billed (closed, Status 'C') once complete, from its service report (travel,
-- misc, materials, mileage, tax) and its labor lines; a report bill group is one work order's invoice (PostID).
-- SendInvoiceToTech: 1 a technician asked for the invoice (RT), 2 failed, 3 sent.
CREATE TABLE IF NOT EXISTS SCWorkOrders (WorkOrderID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SCWorkOrders
    ADD COLUMN IF NOT EXISTS WorkOrderNumber VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS CustomerID INT NULL,
    ADD COLUMN IF NOT EXISTS BillToID INT NULL,
    ADD COLUMN IF NOT EXISTS BranchID INT NULL,
    ADD COLUMN IF NOT EXISTS InvoiceTo VARCHAR(255) NULL,
    ADD COLUMN IF NOT EXISTS InvoiceMethod INT NOT NULL DEFAULT 0;
CREATE TABLE IF NOT EXISTS SCCalls (CallID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SCCalls
    ADD COLUMN IF NOT EXISTS WorkOrderID INT NULL,
    ADD COLUMN IF NOT EXISTS BillCodeID INT NULL,
    ADD COLUMN IF NOT EXISTS TaxCodeID INT NULL,
    ADD COLUMN IF NOT EXISTS InvoiceID INT NULL,
    ADD COLUMN IF NOT EXISTS ReportBillGroupID INT NULL,
    ADD COLUMN IF NOT EXISTS SendInvoiceToTech INT NOT NULL DEFAULT 0;
CREATE TABLE IF NOT EXISTS SCQReports (CallID INT NOT NULL PRIMARY KEY);
ALTER TABLE SCQReports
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
    ADD COLUMN IF NOT EXISTS LaborHours DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS LaborRate DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS Amount DECIMAL(19,4) NOT NULL DEFAULT 0;
CREATE TABLE IF NOT EXISTS SCReportBillGroups (ReportBillGroupID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SCReportBillGroups
    ADD COLUMN IF NOT EXISTS WorkOrderID INT NULL,
    ADD COLUMN IF NOT EXISTS PostID INT NULL,
    ADD COLUMN IF NOT EXISTS BillDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS ConsolidateBill BIT NOT NULL DEFAULT 0;

-- Sales orders and their fulfillments: lines (GroupTypeID 1 a shipped item line) fulfilled into an invoice; a shipment
-- when an item line was fulfilled; messages for those who fulfill (TypeID 1).
CREATE TABLE IF NOT EXISTS SOOrderTypes (OrderTypeID INT NOT NULL PRIMARY KEY);
ALTER TABLE SOOrderTypes
    ADD COLUMN IF NOT EXISTS Description VARCHAR(100) NULL,
    ADD COLUMN IF NOT EXISTS AllowFulfilling BIT NOT NULL DEFAULT 1;
CREATE TABLE IF NOT EXISTS SOOrders (SOID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SOOrders
    ADD COLUMN IF NOT EXISTS SONumber VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS CustomerID INT NULL,
    ADD COLUMN IF NOT EXISTS BillToID INT NULL,
    ADD COLUMN IF NOT EXISTS BranchID INT NULL,
    ADD COLUMN IF NOT EXISTS OrderTypeID INT NULL,
    ADD COLUMN IF NOT EXISTS BaseTypeID INT NOT NULL DEFAULT 1,
    ADD COLUMN IF NOT EXISTS OnHold BIT NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS ApprovedByID INT NULL,
    ADD COLUMN IF NOT EXISTS OrderDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS TaxCodeID INT NULL,
    ADD COLUMN IF NOT EXISTS Freight DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS FreightCost DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS Status CHAR(1) NOT NULL DEFAULT 'O';
CREATE TABLE IF NOT EXISTS SOOrderDetails (SODetailID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SOOrderDetails
    ADD COLUMN IF NOT EXISTS SOID INT NOT NULL,
    ADD COLUMN IF NOT EXISTS ItemID INT NULL,
    ADD COLUMN IF NOT EXISTS Description VARCHAR(255) NULL,
    ADD COLUMN IF NOT EXISTS GroupTypeID TINYINT NOT NULL DEFAULT 1,
    ADD COLUMN IF NOT EXISTS Quantity DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS QtyShipped DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS QtyFulfilled DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS Price DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS TaxFlag INT NOT NULL DEFAULT 0;
CREATE TABLE IF NOT EXISTS SOFulfills (FulfillID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SOFulfills
    ADD COLUMN IF NOT EXISTS SOID INT NOT NULL,
    ADD COLUMN IF NOT EXISTS InvoiceID INT NULL,
    ADD COLUMN IF NOT EXISTS FulfillDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS Freight DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS Tax DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS Total DECIMAL(19,4) NOT NULL DEFAULT 0;
CREATE TABLE IF NOT EXISTS SOFulfillDetails (FulfillDetailID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SOFulfillDetails
    ADD COLUMN IF NOT EXISTS FulfillID INT NOT NULL,
    ADD COLUMN IF NOT EXISTS SODetailID INT NOT NULL,
    ADD COLUMN IF NOT EXISTS ItemID INT NULL,
    ADD COLUMN IF NOT EXISTS Quantity DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS Price DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS BillAmount DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS Freight DECIMAL(19,4) NOT NULL DEFAULT 0;
CREATE TABLE IF NOT EXISTS SOShipments (ShipmentID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SOShipments
    ADD COLUMN IF NOT EXISTS FulfillID INT NULL,
    ADD COLUMN IF NOT EXISTS SOID INT NULL,
    ADD COLUMN IF NOT EXISTS ShipDate DATETIME NULL;
CREATE TABLE IF NOT EXISTS SOMessages (MessageID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SOMessages
    ADD COLUMN IF NOT EXISTS SOID INT NOT NULL,
    ADD COLUMN IF NOT EXISTS TypeID INT NOT NULL DEFAULT 1,
    ADD COLUMN IF NOT EXISTS Message VARCHAR(1000) NULL;

DELIMITER //

-- The active contracts due for billing (next billing date today or before, within the contract), of the filtered
-- customers and contracts; InProcess when the contract already has a queued billing, UserID its creator.
CREATE OR REPLACE PROCEDURE agnt_AutoInvoiceContracts(IN vs_CustomerWhere TEXT, IN vs_ContractWhere TEXT)
BEGIN
    SET @agnt_sql = CONCAT(
        'SELECT k.ContractID, k.ContractNumber, c.CustomerName,
                CASE WHEN q.ContractID IS NULL THEN 0 ELSE 1 END AS InProcess, q.CreatorID AS UserID
         FROM SCContracts k
         INNER JOIN ARCustomers c ON c.CustomerID = k.CustomerID
         LEFT JOIN (SELECT ContractID, MIN(CreatorID) AS CreatorID FROM SCQBillingContracts GROUP BY ContractID) q ON q.ContractID = k.ContractID
         WHERE k.Active = 1 AND k.`Terminated` IS NULL AND k.BaseNextBillingDate IS NOT NULL AND k.BaseNextBillingDate <= CURDATE()
           AND (k.ExpDate IS NULL OR k.BaseNextBillingDate <= k.ExpDate)',
        agnt_FilterIn('k.CustomerID', 'ARCustomers', 'CustomerID', vs_CustomerWhere),
        agnt_FilterIn('k.ContractID', 'SCContracts', 'ContractID', vs_ContractWhere),
        ' ORDER BY k.ContractNumber');
    EXECUTE IMMEDIATE @agnt_sql;
END //

-- Deletes queued billings of the creator (vs_Where on SCQBillings q): vs_FromStatus 'R' the ready ones, 'Q' the
-- others (still queued); with their equipment and meters.
CREATE OR REPLACE PROCEDURE SC_BillingDeleteQueue(IN vs_QueueSource VARCHAR(10), IN vs_FromStatus VARCHAR(10), IN vs_Where TEXT)
BEGIN
    DROP TEMPORARY TABLE IF EXISTS tmpQDelete;
    SET @agnt_sql = CONCAT('CREATE TEMPORARY TABLE tmpQDelete AS SELECT qc.BillingContractID, qc.BillingID FROM SCQBillings q ',
        'INNER JOIN SCQBillingContracts qc ON qc.BillingID = q.BillingID ', vs_Where,
        CASE WHEN vs_FromStatus = 'R' THEN ' AND qc.Status = ''R''' ELSE ' AND IFNULL(qc.Status, '''') <> ''R''' END);
    EXECUTE IMMEDIATE @agnt_sql;
    DELETE FROM SCQBillingContracts WHERE BillingContractID IN (SELECT BillingContractID FROM tmpQDelete);
    DELETE bm FROM SCQBillingMeters bm INNER JOIN SCQBillingEquipments be ON be.BillingEquipmentID = bm.BillingEquipmentID
        WHERE be.BillingID IN (SELECT BillingID FROM tmpQDelete) AND NOT EXISTS (SELECT 1 FROM SCQBillingContracts qc WHERE qc.BillingID = be.BillingID);
    DELETE FROM SCQBillingEquipments WHERE BillingID IN (SELECT BillingID FROM tmpQDelete)
        AND NOT EXISTS (SELECT 1 FROM SCQBillingContracts qc WHERE qc.BillingID = SCQBillingEquipments.BillingID);
    DELETE FROM SCQBillings WHERE BillingID IN (SELECT BillingID FROM tmpQDelete)
        AND NOT EXISTS (SELECT 1 FROM SCQBillingContracts qc WHERE qc.BillingID = SCQBillings.BillingID);
    DROP TEMPORARY TABLE tmpQDelete;
END //

-- The complete, not yet invoiced calls of work orders, by work order: with vb_ProcessRTOnly only those a technician
-- asked the invoice of (SendInvoiceToTech 1); the calls whose report comes to zero when vs_IncludeZeroDollar is '1',
-- the others when vs_IncludeNonZeroDollar is '1'; of the filtered bill codes, call types and customers.
CREATE OR REPLACE PROCEDURE agnt_SCAutoInvoiceCallList(IN vb_ProcessRTOnly BIT, IN vs_IncludeZeroDollar VARCHAR(10), IN vs_IncludeNonZeroDollar VARCHAR(10),
    IN vs_BillCodeWhere TEXT, IN vs_CallTypeWhere TEXT, IN vs_CustomerWhere TEXT)
BEGIN
    SET @agnt_sql = CONCAT(
        'SELECT c.WorkOrderID, c.CallID FROM SCCalls c
         LEFT JOIN SCQReports r ON r.CallID = c.CallID
         LEFT JOIN (SELECT CallID, SUM(ROUND(LaborHours * LaborRate, 2)) AS Labor FROM SCQReportLabor GROUP BY CallID) l ON l.CallID = c.CallID
         WHERE c.WorkOrderID IS NOT NULL AND c.Status <> ''C'' AND c.CompletionDate IS NOT NULL AND c.InvoiceID IS NULL',
        CASE WHEN vb_ProcessRTOnly = 1 THEN ' AND c.SendInvoiceToTech = 1' ELSE '' END,
        ' AND (', CASE WHEN vs_IncludeZeroDollar = '1' THEN '1' ELSE '0' END, ' = 1 AND t.Total = 0 OR ',
        CASE WHEN vs_IncludeNonZeroDollar = '1' THEN '1' ELSE '0' END, ' = 1 AND t.Total <> 0)',
        agnt_FilterIn('c.BillCodeID', 'SCBillCodes', 'BillCodeID', vs_BillCodeWhere),
        agnt_FilterIn('c.CallTypeID', 'SCCallTypes', 'CallTypeID', vs_CallTypeWhere),
        agnt_FilterIn('c.CustomerID', 'ARCustomers', 'CustomerID', vs_CustomerWhere),
        ' ORDER BY c.WorkOrderID, c.CallID');
    SET @agnt_sql = REPLACE(@agnt_sql, 't.Total', '(IFNULL(r.TravelBase, 0) + IFNULL(r.TravelAmount, 0) + IFNULL(r.MiscAmount, 0) + IFNULL(r.MaterialAmount, 0) + IFNULL(r.TaxAmount, 0) + IFNULL(r.MileageAmount, 0) + IFNULL(l.Labor, 0))');
    EXECUTE IMMEDIATE @agnt_sql;
END //

-- The open sales orders with lines left to fulfill, of the filtered orders and customers; with
-- vb_FulfillOnlyCompletelyShipped only those whose item lines (GroupTypeID 1) have all shipped.
CREATE OR REPLACE PROCEDURE agnt_SCAutoInvoiceSOList(IN vb_FulfillOnlyCompletelyShipped BIT, IN vs_OrderWhere TEXT, IN vs_CustomerWhere TEXT)
BEGIN
    SET @agnt_sql = CONCAT(
        'SELECT o.SOID, o.SONumber, c.CustomerName FROM SOOrders o
         INNER JOIN ARCustomers c ON c.CustomerID = o.CustomerID
         WHERE o.Status = ''O'' AND EXISTS (SELECT 1 FROM SOOrderDetails d WHERE d.SOID = o.SOID AND d.Quantity > d.QtyFulfilled)',
        CASE WHEN vb_FulfillOnlyCompletelyShipped = 1
             THEN ' AND NOT EXISTS (SELECT 1 FROM SOOrderDetails d WHERE d.SOID = o.SOID AND d.GroupTypeID = 1 AND d.QtyShipped < d.Quantity)' ELSE '' END,
        agnt_FilterIn('o.SOID', 'SOOrders', 'SOID', vs_OrderWhere),
        agnt_FilterIn('o.CustomerID', 'ARCustomers', 'CustomerID', vs_CustomerWhere),
        ' ORDER BY o.SONumber');
    EXECUTE IMMEDIATE @agnt_sql;
END //

DELIMITER ;

INSERT INTO VWTaskTypes (TaskTypeID, TaskType, ClassName, TaskCategoryID, Description) VALUES
    (12, 'AutoInvoiceContracts', 'AutoTask.clsAutoInvoiceContracts', 1, 'Bills the contracts that are due and queues their invoices.'),
    (13, 'clsAutoInvoiceServiceCalls', 'AutoTask.clsAutoInvoiceServiceCalls', 1, 'Invoices the completed service calls by work order and sends or queues the invoices.'),
    (14, 'clsAutoInvoiceSalesOrders', 'AutoTask.clsAutoInvoiceSalesOrders', 1, 'Fulfills and invoices the sales orders and queues the invoices.');
INSERT INTO VWTaskTypeParams (ParamID, TaskTypeID, Name, DisplayKey, ParamTypeID, DefaultValue, TabGroup, [Group], Ordinal, Tag) VALUES
    (1201, 12, 'Email', 'Email', 5, '', 'General', 'A', 1, NULL),
    (1202, 12, 'EstimateMeters', 'EstimateMeters', 4, '0', 'General', 'A', 2, NULL),
    (1203, 12, 'IgnoreWarnings', 'IgnoreWarnings', 4, '0', 'General', 'A', 3, NULL),
    (1204, 12, 'MoveToReady', 'MoveToReady', 4, '0', 'General', 'A', 4, NULL),
    (1205, 12, 'SendToDocQueue', 'SendToDocQueue', 4, '1', 'General', 'A', 5, NULL),
    (1206, 12, 'ContractFilterState', 'ContractFilterState', 10, '', 'General', 'B', 1, 'SCContracts'),
    (1207, 12, 'CustomerFilterState', 'CustomerFilterState', 10, '', 'General', 'B', 2, 'ARCustomers'),
    (1301, 13, 'Email', 'Email', 5, '', 'General', 'A', 1, NULL),
    (1302, 13, 'ProcessOnlyRT', 'ProcessOnlyRT', 4, '0', 'General', 'A', 2, NULL),
    (1303, 13, 'StopOnWarning', 'StopOnWarning', 4, '0', 'General', 'A', 3, NULL),
    (1304, 13, 'IgnoreCustomerContractWarning', 'IgnoreCustomerContractWarning', 4, '0', 'General', 'A', 4, NULL),
    (1305, 13, 'IncludeZero', 'IncludeZero', 4, '1', 'General', 'A', 5, NULL),
    (1306, 13, 'IncludeNonZero', 'IncludeNonZero', 4, '1', 'General', 'A', 6, NULL),
    (1307, 13, 'SendIncludeZero', 'SendIncludeZero', 4, '0', 'General', 'A', 7, NULL),
    (1308, 13, 'SendIncludeNonZero', 'SendIncludeNonZero', 4, '1', 'General', 'A', 8, NULL),
    (1309, 13, 'DetailedServiceInvoice', 'DetailedServiceInvoice', 4, '0', 'General', 'A', 9, NULL),
    (1310, 13, 'BillCodeFilterState', 'BillCodeFilterState', 10, '', 'General', 'B', 1, 'SCBillCodes'),
    (1311, 13, 'CallTypeFilterState', 'CallTypeFilterState', 10, '', 'General', 'B', 2, 'SCCallTypes'),
    (1312, 13, 'CustomerFilterState', 'CustomerFilterState', 10, '', 'General', 'B', 3, 'ARCustomers'),
    (1313, 13, 'EmailFromAddress', 'EmailFromAddress', 5, '', 'EmailSettings', 'A', 1, NULL),
    (1314, 13, 'EmailCCAddress', 'EmailCCAddress', 5, '', 'EmailSettings', 'A', 2, NULL),
    (1315, 13, 'UseEmailDelay', 'UseEmailDelay', 4, '0', 'EmailSettings', 'A', 3, NULL),
    (1316, 13, 'EmailDelay', 'EmailDelay', 7, '0', 'EmailSettings', 'A', 4, NULL),
    (1317, 13, 'FaxSettings', 'FaxSettings', 13, '', 'FaxSettings', 'A', 1, NULL),
    (1401, 14, 'Email', 'Email', 5, '', 'General', 'A', 1, NULL),
    (1402, 14, 'FulfillOnlyCompletelyShipped', 'FulfillOnlyCompletelyShipped', 4, '0', 'General', 'A', 2, NULL),
    (1403, 14, 'FulfillOnlyShipped', 'FulfillOnlyShipped', 4, '0', 'General', 'A', 3, NULL),
    (1404, 14, 'StopOnWarning', 'StopOnWarning', 4, '0', 'General', 'A', 4, NULL),
    (1405, 14, 'InvoiceDate', 'InvoiceDate', 16, '0', 'General', 'A', 5, NULL),
    (1406, 14, 'SendToDocQueue', 'SendToDocQueue', 4, '1', 'General', 'A', 6, NULL),
    (1407, 14, 'SendZeroToDocQueue', 'SendZeroToDocQueue', 4, '0', 'General', 'A', 7, NULL),
    (1408, 14, 'OrderFilterState', 'OrderFilterState', 10, '', 'General', 'B', 1, 'SOOrders'),
    (1409, 14, 'CustomerFilterState', 'CustomerFilterState', 10, '', 'General', 'B', 2, 'ARCustomers'),
    (1410, 14, 'PrintPackingList', 'PrintPackingList', 4, '0', 'Printing', 'A', 1, NULL),
    (1411, 14, 'PackingPrinter', 'PackingPrinter', 12, '', 'Printing', 'A', 2, NULL),
    (1412, 14, 'PACKINGINCLUDECANCEL', 'PACKINGINCLUDECANCEL', 4, '0', 'Printing', 'A', 3, NULL),
    (1413, 14, 'PACKINGINCLUDEBACKORDER', 'PACKINGINCLUDEBACKORDER', 4, '0', 'Printing', 'A', 4, NULL),
    (1414, 14, 'PACKINGINCLUDEPREVIOUSLYSHIPPED', 'PACKINGINCLUDEPREVIOUSLYSHIPPED', 4, '0', 'Printing', 'A', 5, NULL),
    (1415, 14, 'PrintPickingList', 'PrintPickingList', 4, '0', 'Printing', 'B', 1, NULL),
    (1416, 14, 'PickingPrinter', 'PickingPrinter', 12, '', 'Printing', 'B', 2, NULL),
    (1417, 14, 'PickingIncludeCancel', 'PickingIncludeCancel', 4, '0', 'Printing', 'B', 3, NULL),
    (1418, 14, 'PickingIncludeBackOrder', 'PickingIncludeBackOrder', 4, '0', 'Printing', 'B', 4, NULL),
    (1419, 14, 'PickingIncludePreviouslyShipped', 'PickingIncludePreviouslyShipped', 4, '0', 'Printing', 'B', 5, NULL);
