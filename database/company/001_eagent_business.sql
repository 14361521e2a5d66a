-- 001 eAgent business tasks: document queues, recurring journal entries and vendor invoices.

-- Document queue: what was sent (history), how (SHDocSendMethods), print notes on invoices, e-info contacts, vendors' export modules.
CREATE TABLE IF NOT EXISTS SHDocSendMethods (DocSendMethodID INT NOT NULL PRIMARY KEY, Method VARCHAR(20) NOT NULL);
INSERT IGNORE INTO SHDocSendMethods (DocSendMethodID, Method) VALUES (1, 'Print'), (2, 'Email'), (3, 'Fax'), (4, 'Export');
CREATE TABLE IF NOT EXISTS SHDocumentQueueHistory (
    HistoryID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    DocumentQueueID INT NOT NULL, TypeID INT NOT NULL, Reference VARCHAR(100) NULL, DocumentID INT NULL, ContactID INT NULL,
    DocSendMethodID INT NULL, Address VARCHAR(255) NULL, CustomerID INT NULL, BranchID INT NULL, CreatorID VARCHAR(50) NULL,
    DateSent DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS ARInvoicePrintNotes (
    PrintNoteID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    InvoiceID INT NOT NULL, UserID VARCHAR(8) NULL, Method INT NOT NULL, MethodValue VARCHAR(50) NULL,
    NoteDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP);
ALTER TABLE CMContacts ADD COLUMN IF NOT EXISTS EInfoUser BIT NOT NULL DEFAULT 0;
CREATE TABLE IF NOT EXISTS APVendors (VendorID INT NOT NULL PRIMARY KEY);
ALTER TABLE APVendors
    ADD COLUMN IF NOT EXISTS VendorNumber VARCHAR(20) NULL,
    ADD COLUMN IF NOT EXISTS VendorName VARCHAR(100) NULL,
    ADD COLUMN IF NOT EXISTS ExportModuleID INT NULL;
CREATE TABLE IF NOT EXISTS POOrders (POID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE POOrders
    ADD COLUMN IF NOT EXISTS VendorID INT NULL,
    ADD COLUMN IF NOT EXISTS ExportModuleID INT NULL,
    ADD COLUMN IF NOT EXISTS ExportDate DATETIME NULL;

-- General ledger: periods (yyyyMM), journal entries' period, recurring entries and their lines.
CREATE TABLE IF NOT EXISTS GLPeriods (Period INT NOT NULL PRIMARY KEY, StartDate DATETIME NOT NULL, EndDate DATETIME NOT NULL, Closed BIT NOT NULL DEFAULT 0);
CREATE TABLE IF NOT EXISTS GLJournalEntries (JournalEntryID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE GLJournalEntries
    ADD COLUMN IF NOT EXISTS Reference VARCHAR(50) NOT NULL,
    ADD COLUMN IF NOT EXISTS EntryDate DATETIME NOT NULL,
    ADD COLUMN IF NOT EXISTS Description VARCHAR(255) NULL,
    ADD COLUMN IF NOT EXISTS Period INT NULL,
    ADD COLUMN IF NOT EXISTS RecurringEntryID INT NULL;
CREATE TABLE IF NOT EXISTS GLRecurringEntries (
    RecurringEntryID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    Reference VARCHAR(50) NOT NULL, Description VARCHAR(255) NULL, NextDate DATETIME NOT NULL, FrequencyMonths INT NOT NULL DEFAULT 1,
    EndDate DATETIME NULL, Active BIT NOT NULL DEFAULT 1, LastPostedDate DATETIME NULL);
CREATE TABLE IF NOT EXISTS GLRecurringEntryDetails (
    DetailID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    RecurringEntryID INT NOT NULL, GLAccountID INT NOT NULL, Description VARCHAR(255) NULL,
    Debit DECIMAL(19,4) NOT NULL DEFAULT 0, Credit DECIMAL(19,4) NOT NULL DEFAULT 0);

-- Accounts payable: vouchers' period, recurring vendor invoices (one expense line each).
CREATE TABLE IF NOT EXISTS APVouchers (VoucherID INT NOT NULL PRIMARY KEY);
ALTER TABLE APVouchers
    ADD COLUMN IF NOT EXISTS Period INT NULL,
    ADD COLUMN IF NOT EXISTS RecurringVoucherID INT NULL;
CREATE TABLE IF NOT EXISTS APRecurringVouchers (
    RecurringVoucherID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    VendorID INT NOT NULL, Reference VARCHAR(20) NOT NULL, Description VARCHAR(255) NULL, GLAccountID INT NOT NULL,
    Amount DECIMAL(19,4) NOT NULL, NextDate DATETIME NOT NULL, FrequencyMonths INT NOT NULL DEFAULT 1, EndDate DATETIME NULL,
    Active BIT NOT NULL DEFAULT 1, LastPostedDate DATETIME NULL);

-- Invoice lines: the item usage the warehouse minimums are worked out from.
CREATE TABLE IF NOT EXISTS ARInvoiceDetails (InvoiceDetailID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE ARInvoiceDetails
    ADD COLUMN IF NOT EXISTS InvoiceID INT NOT NULL,
    ADD COLUMN IF NOT EXISTS ItemID INT NULL,
    ADD COLUMN IF NOT EXISTS WarehouseID INT NULL,
    ADD COLUMN IF NOT EXISTS Quantity DECIMAL(19,4) NOT NULL DEFAULT 0;

-- Inventory management: item vendors with their cost, purchase orders of a logistics batch.
CREATE TABLE IF NOT EXISTS ICItemVendors (ItemVendorID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE ICItemVendors
    ADD COLUMN IF NOT EXISTS ItemID INT NULL,
    ADD COLUMN IF NOT EXISTS VendorID INT NULL,
    ADD COLUMN IF NOT EXISTS Cost DECIMAL(19,4) NULL;
ALTER TABLE POOrders
    ADD COLUMN IF NOT EXISTS ShipToID INT NULL,
    ADD COLUMN IF NOT EXISTS ShipToTypeID INT NULL,
    ADD COLUMN IF NOT EXISTS BatchNumber VARCHAR(64) NULL;
CREATE TABLE IF NOT EXISTS POOrderDetails (DetailID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE POOrderDetails
    ADD COLUMN IF NOT EXISTS POID INT NULL,
    ADD COLUMN IF NOT EXISTS ItemID INT NULL,
    ADD COLUMN IF NOT EXISTS Quantity DECIMAL(19,4) NULL,
    ADD COLUMN IF NOT EXISTS Price DECIMAL(19,4) NULL;

-- Contracts: term and renewal, final billing and its events, the cost of the items used.
ALTER TABLE SCContracts
    ADD COLUMN IF NOT EXISTS StartDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS TermMonths INT NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS Renewable BIT NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS FinalBillDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS PreviousContractID INT NULL;
ALTER TABLE SCContractItems ADD COLUMN IF NOT EXISTS UnitCost DECIMAL(19,4) NOT NULL DEFAULT 0;
CREATE TABLE IF NOT EXISTS SCContractEvents (ContractEventID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    ContractID INT NOT NULL, EventDate DATETIME NOT NULL, Description VARCHAR(255) NULL);

-- Documents customers asked for on e-info, waiting to be mailed.
CREATE TABLE IF NOT EXISTS SHeInfoRequests (eInfoRequestID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    TypeID INT NOT NULL, DocumentID INT NOT NULL, Address VARCHAR(255) NOT NULL, CustomerID INT NULL,
    RequestDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP, Taken BIT NOT NULL DEFAULT 0);

-- Technicians' bins: the warehouse and bin each technician stocks from, agents' branches, units of measure.
CREATE TABLE IF NOT EXISTS SCTechnicians (TechnicianID INT NOT NULL PRIMARY KEY, WarehouseID INT NULL, BinID INT NULL, Active BIT NOT NULL DEFAULT 1);
ALTER TABLE ShAgents ADD COLUMN IF NOT EXISTS BranchID INT NULL;
CREATE TABLE IF NOT EXISTS ICUnits (ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY, TextID VARCHAR(20) NOT NULL);
ALTER TABLE ICItems ADD COLUMN IF NOT EXISTS UMID INT NULL;
ALTER TABLE ICItemWarehouses ADD COLUMN IF NOT EXISTS OnHandQty DECIMAL(19,4) NOT NULL DEFAULT 0;

-- Contract accruals: each contract's unearned revenue, accrual cycle and amount; queued and posted accruals.
ALTER TABLE SCContracts
    ADD COLUMN IF NOT EXISTS `Terminated` DATETIME NULL,
    ADD COLUMN IF NOT EXISTS BranchID INT NULL,
    ADD COLUMN IF NOT EXISTS ContractCodeID INT NULL,
    ADD COLUMN IF NOT EXISTS BaseAccrualCycleID INT NULL,
    ADD COLUMN IF NOT EXISTS BaseNextAccrualDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS BaseBilledThruDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS BaseLastBillingDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS BaseArrears BIT NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS BaseAccrualAmount DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS UnearnedBalance DECIMAL(19,4) NOT NULL DEFAULT 0;
CREATE TABLE IF NOT EXISTS SCContractCodes (ContractCodeID INT NOT NULL PRIMARY KEY, Description VARCHAR(100) NULL);
CREATE TABLE IF NOT EXISTS SCBillingCycles (BillingCycleID INT NOT NULL PRIMARY KEY, Description VARCHAR(100) NULL, Months INT NOT NULL DEFAULT 1);
CREATE TABLE IF NOT EXISTS SCBillCodes (BillCodeID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SCBillCodes ADD COLUMN IF NOT EXISTS Description VARCHAR(100) NULL;
CREATE TABLE IF NOT EXISTS ARCustomerTypes (CustomerTypeID INT NOT NULL PRIMARY KEY, Description VARCHAR(100) NULL);
ALTER TABLE ARCustomers ADD COLUMN IF NOT EXISTS CustomerTypeID INT NULL;
CREATE TABLE IF NOT EXISTS SCQAccruals (QAccrualID INT NOT NULL AUTO_INCREMENT PRIMARY KEY, ContractID INT NOT NULL,
    AccrualDate DATETIME NOT NULL, Amount DECIMAL(19,4) NOT NULL DEFAULT 0, AccruedThru DATETIME NULL);
CREATE TABLE IF NOT EXISTS SCAccruals (AccrualID INT NOT NULL AUTO_INCREMENT PRIMARY KEY, AccrualNumber VARCHAR(50) NOT NULL, ContractID INT NULL,
    AccrualDate DATETIME NULL, Amount DECIMAL(19,4) NOT NULL DEFAULT 0, Voided BIT NOT NULL DEFAULT 0, VoidReason VARCHAR(255) NULL);
ALTER TABLE SCAccruals
    ADD COLUMN IF NOT EXISTS Batch VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS AccruedThru DATETIME NULL,
    ADD COLUMN IF NOT EXISTS DatePeriod INT NULL,
    ADD COLUMN IF NOT EXISTS PostPeriod INT NULL;
INSERT INTO CORegValues (ParentID, SubKey, Name, Type, Value)
    SELECT 0, '', 'AccrueOnLastDayOfCycle', 'N', '1' FROM DUAL WHERE NOT EXISTS (SELECT 1 FROM CORegValues WHERE Name = 'AccrueOnLastDayOfCycle');

INSERT INTO VWTaskTypes (TaskTypeID, TaskType, ClassName, TaskCategoryID, Description) VALUES
    (11, 'clsAutoAccrueContracts', 'AutoTask.clsAutoAccrueContracts', 1, 'Accrues the contracts whose accrual is due.'),
    (2, 'clsSendeInfoRequestedInvoices', 'AutoTask.clsSendeInfoRequestedInvoices', 2, 'Mails the invoices customers asked for on e-info.'),
    (3, 'TechBinRequest', 'AutoTask.TechBinRequest', 1, 'Requests the stock the technicians'' bins need.'),
    (10, 'ContractExpirationByCopies', 'AutoTask.ContractExpirationByCopies', 3, 'Final bills the contracts that used up their copies and renews them.'),
    (26, 'InventoryManagement', 'AutoTask.InventoryManagement', 1, 'Orders the stock the warehouses need and mails what it did.'),
    (27, 'WarehouseItemMins', 'AutoTask.WarehouseItemMins', 1, 'Works out the warehouse minimums from item usage and mails the report.'),
    (19, 'clsAutoPostAPRecurringVouchers', 'AutoTask.clsAutoPostAPRecurringVouchers', 1, 'Posts the recurring vendor invoices that are due.'),
    (20, 'clsAutoPostJournalEntries', 'AutoTask.clsAutoPostJournalEntries', 1, 'Posts the recurring journal entries that are due.'),
    (21, 'clsDocumentQueue', 'AutoTask.clsDocumentQueue', 1, 'Prints, mails, faxes or exports the queued customer documents.'),
    (22, 'clsDocumentQueueVendor', 'AutoTask.clsDocumentQueueVendor', 1, 'Prints, mails, faxes or exports the queued vendor documents.');
INSERT INTO VWTaskTypeParams (ParamID, TaskTypeID, Name, DisplayKey, ParamTypeID, DefaultValue, TabGroup, [Group], Ordinal, Tag) VALUES
    (1101, 11, 'Email', 'Email', 5, '', 'General', 'A', 1, NULL),
    (1102, 11, 'TestMode', 'TestMode', 4, '1', 'General', 'A', 2, NULL),
    (1103, 11, 'ContractFilterState', 'ContractFilterState', 10, '', 'General', 'B', 1, 'SCContracts'),
    (1104, 11, 'CustomerFilterState', 'CustomerFilterState', 10, '', 'General', 'B', 2, 'ARCustomers'),
    (201, 2, 'Email', 'Email', 5, '', 'General', 'A', 1, NULL),
    (202, 2, 'Notify on error only', 'NotifyOnErrorOnly', 4, '0', 'General', 'A', 2, NULL),
    (203, 2, 'Subject', 'Subject', 2, '', 'EmailSettings', 'A', 1, NULL),
    (204, 2, 'Message', 'Message', 3, '', 'EmailSettings', 'A', 2, NULL),
    (205, 2, 'EmailFromAddress', 'EmailFromAddress', 5, '', 'EmailSettings', 'A', 3, NULL),
    (206, 2, 'EmailCCAddress', 'EmailCCAddress', 5, '', 'EmailSettings', 'A', 4, NULL),
    (207, 2, 'UseEmailDelay', 'UseEmailDelay', 4, '0', 'EmailSettings', 'A', 5, NULL),
    (208, 2, 'EmailDelay', 'EmailDelay', 7, '0', 'EmailSettings', 'A', 6, NULL),
    (301, 3, 'DaysTillDue', 'DaysTillDue', 7, '1', 'General', 'A', 1, NULL),
    (302, 3, 'Description', 'Description', 2, '', 'General', 'A', 2, NULL),
    (303, 3, 'Remarks', 'Remarks', 3, '', 'General', 'A', 3, NULL),
    (1001, 10, 'Email', 'Email', 5, '', 'General', 'A', 1, NULL),
    (1002, 10, 'AutoRenew', 'AutoRenew', 4, '0', 'General', 'A', 2, NULL),
    (1003, 10, 'UseMinimumProfitPercentage', 'UseMinimumProfitPercentage', 4, '0', 'General', 'A', 3, NULL),
    (1004, 10, 'MinimumProfitPercentage', 'MinimumProfitPercentage', 9, '-1', 'General', 'A', 4, NULL),
    (1005, 10, 'ContractFilterState', 'ContractFilterState', 10, '', 'General', 'B', 1, 'SCContracts'),
    (2601, 26, 'Email', 'Email', 5, '', 'General', 'A', 1, NULL),
    (2602, 26, 'DoStockLevels', 'DoStockLevels', 4, '1', 'General', 'B', 1, NULL),
    (2603, 26, 'ItemFilterState', 'ItemFilterState', 10, '', 'General', 'C', 1, 'ICItems'),
    (2604, 26, 'WarehouseFilterState', 'WarehouseFilterState', 10, '', 'General', 'C', 2, 'ICWarehouses'),
    (2605, 26, 'Printer', 'Printer', 12, '', 'General', 'D', 1, NULL),
    (2606, 26, 'Copies', 'Copies', 7, '1', 'General', 'D', 2, NULL),
    (2607, 26, 'PickingList', 'PickingList', 4, '0', 'General', 'D', 3, NULL),
    (2608, 26, 'PackingList', 'PackingList', 4, '0', 'General', 'D', 4, NULL),
    (2701, 27, 'Email', 'Email', 5, '', 'General', 'A', 1, NULL),
    (2702, 27, 'TestMode', 'TestMode', 4, '1', 'General', 'A', 2, NULL),
    (2703, 27, 'DaysOnHand', 'DaysOnHand', 7, '10', 'General', 'B', 1, NULL),
    (2704, 27, 'RangePeriod', 'RangePeriod', 7, '90', 'General', 'B', 2, NULL),
    (2705, 27, 'WorkWeek', 'WorkWeek', 7, '5', 'General', 'B', 3, NULL),
    (2706, 27, 'UpdateAllWarehouse', 'UpdateAllWarehouse', 4, '0', 'General', 'C', 1, NULL),
    (2707, 27, 'UpdateSingleWarehouse', 'UpdateSingleWarehouse', 4, '0', 'General', 'C', 2, NULL),
    (2708, 27, 'UpdateWarehouseID', 'UpdateWarehouseID', 11, '0', 'General', 'C', 3, 'ICWarehouses'),
    (2709, 27, 'CreateICItemWarehouseEntries', 'CreateICItemWarehouseEntries', 4, '0', 'General', 'C', 4, NULL),
    (2710, 27, 'CountCutOff', 'CountCutOff', 7, '0', 'General', 'D', 1, NULL),
    (2711, 27, 'MaxMinIncrease', 'MaxMinIncrease', 7, '0', 'General', 'D', 2, NULL),
    (2712, 27, 'ItemFilterState', 'ItemFilterState', 10, '', 'General', 'E', 1, 'ICItems'),
    (2713, 27, 'WarehouseFilterState', 'WarehouseFilterState', 10, '', 'General', 'E', 2, 'ICWarehouses'),
    (2714, 27, 'CutoffDate', 'CutoffDate', 21, '', 'General', 'F', 1, NULL),
    (2715, 27, 'GroupByInfo', 'GroupByInfo', 21, '2', 'General', 'F', 2, NULL),
    (1901, 19, 'Email', 'Email', 5, '', 'General', 'A', 1, NULL),
    (2001, 20, 'Email', 'Email', 5, '', 'General', 'A', 1, NULL),
    (2101, 21, 'Email', 'Email', 5, '', 'General', 'A', 1, NULL),
    (2102, 21, 'SendMethod', 'SendMethod', 22, 'Email', 'General', 'A', 2, NULL),
    (2103, 21, 'SalesInvoice', 'SalesInvoice', 4, '0', 'General', 'B', 1, NULL),
    (2104, 21, 'SalesQuote', 'SalesQuote', 4, '0', 'General', 'B', 2, NULL),
    (2105, 21, 'SalesOrder', 'SalesOrder', 4, '0', 'General', 'B', 3, NULL),
    (2106, 21, 'ServiceInvoice', 'ServiceInvoice', 4, '0', 'General', 'B', 4, NULL),
    (2107, 21, 'ContractInvoice', 'ContractInvoice', 4, '0', 'General', 'B', 5, NULL),
    (2108, 21, 'MiscChargeInvoice', 'MiscChargeInvoice', 4, '0', 'General', 'B', 6, NULL),
    (2109, 21, 'CustomerStatement', 'CustomerStatement', 4, '0', 'General', 'B', 7, NULL),
    (2110, 21, 'PeriodLength', 'PeriodLength', 7, '30', 'General', 'B', 8, NULL),
    (2111, 21, 'ShowCreditLimit', 'ShowCreditLimit', 4, '0', 'General', 'B', 9, NULL),
    (2112, 21, 'DetailedServiceInvoice', 'DetailedServiceInvoice', 4, '0', 'General', 'B', 10, NULL),
    (2113, 21, 'CustomerFilterState', 'CustomerFilterState', 10, '', 'General', 'C', 1, 'ARCustomers'),
    (2114, 21, 'BranchFilterState', 'BranchFilterState', 10, '', 'General', 'C', 2, 'GLBranches'),
    (2115, 21, 'Printer', 'Printer', 12, '', 'PrintSettings', 'A', 1, NULL),
    (2116, 21, 'Subject', 'Subject', 2, '', 'EmailSettings', 'A', 1, NULL),
    (2117, 21, 'Message', 'Message', 3, '', 'EmailSettings', 'A', 2, NULL),
    (2118, 21, 'EmailFromAddress', 'EmailFromAddress', 5, '', 'EmailSettings', 'A', 3, NULL),
    (2119, 21, 'EmailCCAddress', 'EmailCCAddress', 5, '', 'EmailSettings', 'A', 4, NULL),
    (2120, 21, 'eInfoURL', 'eInfoURL', 2, '', 'EmailSettings', 'A', 5, NULL),
    (2121, 21, 'eInfoUsersOnly', 'eInfoUsersOnly', 4, '0', 'EmailSettings', 'A', 6, NULL),
    (2122, 21, 'UseEmailDelay', 'UseEmailDelay', 4, '0', 'EmailSettings', 'A', 7, NULL),
    (2123, 21, 'EmailDelay', 'EmailDelay', 7, '0', 'EmailSettings', 'A', 8, NULL),
    (2124, 21, 'FaxSettings', 'FaxSettings', 13, '', 'FaxSettings', 'A', 1, NULL),
    (2125, 21, 'DocTypes', 'DocTypes', 21, '0', 'General', 'B', 11, NULL),
    (2201, 22, 'Email', 'Email', 5, '', 'General', 'A', 1, NULL),
    (2202, 22, 'SendMethod', 'SendMethod', 22, 'Export', 'General', 'A', 2, NULL),
    (2203, 22, 'PurchaseOrder', 'PurchaseOrder', 4, '1', 'General', 'B', 1, NULL),
    (2204, 22, 'VendorFilterState', 'VendorFilterState', 10, '', 'General', 'C', 1, 'APVendors'),
    (2205, 22, 'BranchFilterState', 'BranchFilterState', 10, '', 'General', 'C', 2, 'GLBranches'),
    (2206, 22, 'Printer', 'Printer', 12, '', 'PrintSettings', 'A', 1, NULL),
    (2207, 22, 'Subject', 'Subject', 2, '', 'EmailSettings', 'A', 1, NULL),
    (2208, 22, 'Message', 'Message', 3, '', 'EmailSettings', 'A', 2, NULL),
    (2209, 22, 'EmailFromAddress', 'EmailFromAddress', 5, '', 'EmailSettings', 'A', 3, NULL),
    (2210, 22, 'EmailCCAddress', 'EmailCCAddress', 5, '', 'EmailSettings', 'A', 4, NULL),
    (2211, 22, 'FaxSettings', 'FaxSettings', 13, '', 'FaxSettings', 'A', 1, NULL),
    (2212, 22, 'DocTypes', 'DocTypes', 21, '256', 'General', 'B', 2, NULL);

DELIMITER //

-- The approved queue rows to send by the method (Print 1, Email 2, Fax 3, Export 4) whose type's bit
-- (1 << (TypeID - 1)) is in vs_DocTypes: customer documents for base type 1, purchase orders (TypeID 9)
-- for base type 2, narrowed by the branch, customer and vendor filters. With vb_EInfoUsersOnly only rows
-- for contacts with an e-info login.
CREATE OR REPLACE PROCEDURE agnt_SHDocQSend(IN vs_SendMethod VARCHAR(20), IN vs_DocTypes VARCHAR(20), IN vs_BranchWhere TEXT,
    IN vs_EInfoURL VARCHAR(255), IN vb_EInfoUsersOnly BIT, IN vs_CustomerWhere TEXT, IN vs_VendorWhere TEXT, IN BaseTypeID INT)
BEGIN
    DECLARE iMethod INT DEFAULT (SELECT DocSendMethodID FROM SHDocSendMethods WHERE Method = vs_SendMethod);
    DECLARE iTypes INT DEFAULT CAST(IFNULL(NULLIF(TRIM(vs_DocTypes), ''), '0') AS INT);
    SET @agnt_sql = CONCAT(
        'SELECT q.DocumentQueueID, q.TypeID, q.DocumentID, q.CustomerID, q.Address, q.Reference AS SubjectExt,
                CONCAT(CASE q.TypeID WHEN 1 THEN ''Sales Invoice'' WHEN 2 THEN ''Sales Quote'' WHEN 3 THEN ''Sales Order''
                    WHEN 4 THEN ''Service Invoice'' WHEN 5 THEN ''Contract Invoice'' WHEN 6 THEN ''Misc. Charge Invoice''
                    WHEN 7 THEN ''Customer Statement'' WHEN 8 THEN ''Contract Proposal'' ELSE ''Purchase Order'' END, '' '', IFNULL(q.Reference, '''')) AS Description,
                IFNULL(c.Contact, '''') AS ContactName, IFNULL(c.EInfoUser, 0) AS EInfoUser, v.ExportModuleID
         FROM SHDocumentQueue q
         LEFT JOIN CMContacts c ON c.ContactID = q.ContactID
         LEFT JOIN POOrders p ON q.TypeID = 9 AND p.POID = q.DocumentID
         LEFT JOIN APVendors v ON v.VendorID = p.VendorID
         WHERE q.Approved = 1 AND q.DocSendMethodID = ', IFNULL(iMethod, 0),
        ' AND (', iTypes, ' & (1 << (q.TypeID - 1))) > 0',
        IF(BaseTypeID = 2, ' AND q.TypeID = 9', ' AND q.TypeID <> 9'),
        IF(vb_EInfoUsersOnly = 1, ' AND IFNULL(c.EInfoUser, 0) = 1', ''),
        agnt_FilterIn('q.BranchID', 'GLBranches', 'BranchID', vs_BranchWhere),
        agnt_FilterIn('q.CustomerID', 'ARCustomers', 'CustomerID', vs_CustomerWhere),
        agnt_FilterIn('p.VendorID', 'APVendors', 'VendorID', vs_VendorWhere),
        ' ORDER BY q.DocumentQueueID');
    EXECUTE IMMEDIATE @agnt_sql;
END //

-- Notes on the invoice how (Method: 2 e-mail, 3 fax) and to where it was sent.
CREATE OR REPLACE PROCEDURE SHCreatePrintNote(IN InvoiceID INT, IN UserID VARCHAR(8), IN Method INT, IN MethodValue VARCHAR(50))
BEGIN
    INSERT INTO ARInvoicePrintNotes (InvoiceID, UserID, Method, MethodValue) VALUES (InvoiceID, UserID, Method, MethodValue);
END //

-- Item usage summary: the quantity invoiced in the vi_RangePeriod days up to the cutoff, per item (vi_GroupBy 1)
-- or per item and warehouse (2), over the work days in the range (vi_WorkWeek of each 7), times vi_DaysOnHand
-- gives the suggested minimum (rounded up). Items invoiced on fewer than vi_CountCutoff lines are left out; a
-- rise above the old minimum is capped at vi_MaxMinIncrease when that is above 0. With vi_UpdateDB 1 the
-- minimums that change are written (only in warehouse vi_WarehouseID when it is not 0), and with
-- vi_CreateEntries -1 missing item-warehouse rows are made first. Returns the rows whose minimum changes.
CREATE OR REPLACE PROCEDURE SAItemUsageSummary(IN vd_CutoffDate DATETIME, IN vs_ItemWhere TEXT, IN vs_WarehouseWhere TEXT,
    IN vi_DaysOnHand INT, IN vi_RangePeriod INT, IN vi_WorkWeek INT, IN vi_GroupBy INT, IN vi_UpdateDB INT, IN vi_WarehouseID INT,
    IN vi_CreateEntries INT, IN vi_CountCutoff INT, IN vi_MaxMinIncrease INT)
BEGIN
    DECLARE dCutoff DATETIME DEFAULT IFNULL(vd_CutoffDate, NOW());
    DECLARE dWorkDays DECIMAL(19,4) DEFAULT GREATEST(IFNULL(vi_RangePeriod, 0) * IFNULL(NULLIF(vi_WorkWeek, 0), 7) / 7, 1);
    DROP TEMPORARY TABLE IF EXISTS tmpUsage;
    SET @agnt_sql = CONCAT(
        'CREATE TEMPORARY TABLE tmpUsage AS
         SELECT d.ItemID, ', IF(vi_GroupBy = 1, '0', 'd.WarehouseID'), ' AS WarehouseID, SUM(d.Quantity) AS Used, COUNT(*) AS LineCount
         FROM ARInvoiceDetails d INNER JOIN ARInvoices i ON i.InvoiceID = d.InvoiceID
         WHERE d.ItemID IS NOT NULL AND i.Date > DATE_SUB(?, INTERVAL ', IFNULL(vi_RangePeriod, 0), ' DAY) AND i.Date <= ?',
        agnt_FilterIn('d.ItemID', 'ICItems', 'ItemID', vs_ItemWhere),
        agnt_FilterIn('d.WarehouseID', 'ICWarehouses', 'WarehouseID', vs_WarehouseWhere),
        ' GROUP BY d.ItemID', IF(vi_GroupBy = 1, '', ', d.WarehouseID'));
    EXECUTE IMMEDIATE @agnt_sql USING dCutoff, dCutoff;
    DELETE FROM tmpUsage WHERE LineCount < IFNULL(vi_CountCutoff, 0);
    IF vi_CreateEntries = -1 AND vi_UpdateDB = 1 THEN
        INSERT INTO ICItemWarehouses (ItemID, WarehouseID)
        SELECT u.ItemID, u.WarehouseID FROM tmpUsage u
        WHERE u.WarehouseID <> 0 AND (IFNULL(vi_WarehouseID, 0) = 0 OR u.WarehouseID = vi_WarehouseID)
          AND NOT EXISTS (SELECT 1 FROM ICItemWarehouses x WHERE x.ItemID = u.ItemID AND x.WarehouseID = u.WarehouseID);
    END IF;
    DROP TEMPORARY TABLE IF EXISTS tmpMins;
    CREATE TEMPORARY TABLE tmpMins AS
    SELECT iw.ItemWarehouseID, it.Item, w.Description AS Warehouse, u.Used, iw.StockMin AS OldMin,
           CASE WHEN IFNULL(vi_MaxMinIncrease, 0) > 0 AND CEILING(u.Used / dWorkDays * vi_DaysOnHand) > iw.StockMin + vi_MaxMinIncrease
                THEN iw.StockMin + vi_MaxMinIncrease ELSE CEILING(u.Used / dWorkDays * vi_DaysOnHand) END AS NewMin
    FROM tmpUsage u
    INNER JOIN ICItemWarehouses iw ON iw.ItemID = u.ItemID AND (u.WarehouseID = 0 OR iw.WarehouseID = u.WarehouseID)
    INNER JOIN ICItems it ON it.ItemID = iw.ItemID
    LEFT JOIN ICWarehouses w ON w.WarehouseID = iw.WarehouseID
    WHERE IFNULL(vi_WarehouseID, 0) = 0 OR iw.WarehouseID = vi_WarehouseID;
    DELETE FROM tmpMins WHERE NewMin = OldMin;
    IF vi_UpdateDB = 1 THEN
        UPDATE ICItemWarehouses iw INNER JOIN tmpMins m ON m.ItemWarehouseID = iw.ItemWarehouseID SET iw.StockMin = m.NewMin;
    END IF;
    SELECT Item, Warehouse, Used, OldMin, NewMin FROM tmpMins ORDER BY Item, Warehouse;
    DROP TEMPORARY TABLE tmpMins;
    DROP TEMPORARY TABLE tmpUsage;
END //

-- Inventory logistics run: with vb_DoStockLevels, each item-warehouse (within the item and warehouse filters)
-- whose available quantity (on hand less allocated plus ordered) is below its minimum is ordered up to its
-- maximum (or minimum, when that is higher) from the item's first vendor, one purchase order per vendor and
-- warehouse, all stamped with a new batch number; the quantity ordered goes onto the warehouse's Ordered.
-- Returns the batch (one row), then the lines made (TransactionType 'PO'). Items without a vendor are left.
CREATE OR REPLACE PROCEDURE IC_Logistics_Auto(IN vs_UserID VARCHAR(20), IN vs_ItemWhere TEXT, IN vs_BinWhere TEXT, IN vs_WarehouseWhere TEXT,
    IN vs_BranchWhere TEXT, IN vs_SOWhere TEXT, IN vs_SCCallWhere TEXT, IN vb_DoSales BIT, IN vb_DoService BIT, IN vb_DoRequests BIT,
    IN vb_DoStockLevels BIT, IN vb_SetPreferredVendor BIT, IN vb_SOFilterItems BIT, IN vb_SOIncludeDropship BIT, IN vb_SOIncludeSpecialOrder BIT,
    IN vb_SOIncludeBackOrderedQtys BIT, IN vb_SCCallFilterItems BIT, IN vb_SCIncludeSCCallNeeded BIT, IN vb_StopAtTransferOrder BIT,
    OUT rs_BatchNumber VARCHAR(64))
BEGIN
    DECLARE vBatch VARCHAR(64) DEFAULT CONCAT('IM', DATE_FORMAT(NOW(6), '%Y%m%d%H%i%s%f'));
    DROP TEMPORARY TABLE IF EXISTS tmpNeeds;
    SET @agnt_sql = CONCAT(
        'CREATE TEMPORARY TABLE tmpNeeds AS
         SELECT iw.ItemID, iw.WarehouseID, GREATEST(iw.StockMax, iw.StockMin) - (iw.StandardQty - iw.Allocated + iw.Ordered) AS Quantity,
                (SELECT v.VendorID FROM ICItemVendors v WHERE v.ItemID = iw.ItemID ORDER BY v.ItemVendorID LIMIT 1) AS VendorID,
                (SELECT IFNULL(v.Cost, 0) FROM ICItemVendors v WHERE v.ItemID = iw.ItemID ORDER BY v.ItemVendorID LIMIT 1) AS Cost,
                CAST(NULL AS INT) AS POID
         FROM ICItemWarehouses iw
         WHERE ', IFNULL(vb_DoStockLevels, 0) + 0, ' = 1 AND iw.StandardQty - iw.Allocated + iw.Ordered < iw.StockMin',
        agnt_FilterIn('iw.ItemID', 'ICItems', 'ItemID', vs_ItemWhere),
        agnt_FilterIn('iw.WarehouseID', 'ICWarehouses', 'WarehouseID', vs_WarehouseWhere));
    EXECUTE IMMEDIATE @agnt_sql;
    DELETE FROM tmpNeeds WHERE VendorID IS NULL OR Quantity <= 0;
    INSERT INTO POOrders (PONumber, Date, VendorID, ShipToID, ShipToTypeID, Remarks, BatchNumber)
    SELECT DISTINCT CONCAT(vBatch, '-', VendorID, '-', WarehouseID), NOW(), VendorID, WarehouseID, 1, CONCAT('Stock level order by ', vs_UserID), vBatch FROM tmpNeeds;
    UPDATE tmpNeeds n INNER JOIN POOrders p ON p.BatchNumber = vBatch AND p.VendorID = n.VendorID AND p.ShipToID = n.WarehouseID SET n.POID = p.POID;
    UPDATE POOrders SET PONumber = CAST(POID AS CHAR) WHERE BatchNumber = vBatch;
    INSERT INTO POOrderDetails (POID, ItemID, Quantity, Price) SELECT POID, ItemID, Quantity, Cost FROM tmpNeeds;
    UPDATE ICItemWarehouses iw INNER JOIN tmpNeeds n ON n.ItemID = iw.ItemID AND n.WarehouseID = iw.WarehouseID SET iw.Ordered = iw.Ordered + n.Quantity;
    SET rs_BatchNumber = vBatch;
    SELECT vBatch AS BatchNumber, COUNT(*) AS LineCount FROM tmpNeeds;
    SELECT 'PO' AS TransactionType, p.PONumber AS TransactionNumber, p.Date AS TransDate, IFNULL(v.VendorName, '') AS Source,
           IFNULL(w.Description, '') AS DestinationWarehouse, IFNULL(w.Description, '') AS ShipTo, i.Item, n.Quantity, n.Cost,
           '' AS Notes, '' AS LinkedTransactionNumber
    FROM tmpNeeds n INNER JOIN POOrders p ON p.POID = n.POID INNER JOIN ICItems i ON i.ItemID = n.ItemID
    LEFT JOIN APVendors v ON v.VendorID = n.VendorID LEFT JOIN ICWarehouses w ON w.WarehouseID = n.WarehouseID
    ORDER BY p.POID, i.Item;
    DROP TEMPORARY TABLE tmpNeeds;
END //

-- Active contracts with a copy limit whose equipment's meters (last less first valid reading) reached it, with
-- their gross margin: contract invoices less the cost of the contract items used, in percent of the invoices.
-- GMPass when no minimum is asked (-1) or the margin reaches vd_MinProfPercent (a fraction).
CREATE OR REPLACE PROCEDURE agnt_SCContractExpByCopies(IN vs_Contract_Where TEXT, IN vd_MinProfPercent DOUBLE)
BEGIN
    SET @agnt_sql = CONCAT(
        'SELECT x.*, CASE WHEN ', IFNULL(vd_MinProfPercent, -1), ' = -1 OR x.GMPercent / 100 >= ', IFNULL(vd_MinProfPercent, -1), ' THEN 1 ELSE 0 END AS GMPass
         FROM (SELECT k.ContractID, k.ContractNumber, IFNULL(c.CustomerName, '''') AS Customer, k.ExpCopies, k.ExpDate, k.Renewable,
                  (SELECT IFNULL(SUM(r.Used), 0) FROM (SELECT m.MeterID, e.ContractID, MAX(mr.Display) - MIN(mr.Display) AS Used
                        FROM MTMeters m INNER JOIN SCEquipments e ON e.EquipmentID = m.EquipmentID
                        INNER JOIN MTMeterReadings mr ON mr.MeterID = m.MeterID AND mr.IsValid = 1 GROUP BY m.MeterID, e.ContractID) r
                   WHERE r.ContractID = k.ContractID) AS AccumCopies,
                  (SELECT CASE WHEN IFNULL(SUM(i.Total), 0) = 0 THEN 0
                          ELSE ROUND((SUM(i.Total) - (SELECT IFNULL(SUM(ci.QtyUsed * ci.UnitCost), 0) FROM SCContractItems ci WHERE ci.ContractID = k.ContractID)) / SUM(i.Total) * 100, 2) END
                   FROM ARInvoices i WHERE i.ContractID = k.ContractID) AS GMPercent
               FROM SCContracts k LEFT JOIN ARCustomers c ON c.CustomerID = k.CustomerID
               WHERE k.Active = 1 AND IFNULL(k.ExpCopies, 0) > 0',
        agnt_FilterIn('k.ContractID', 'SCContracts', 'ContractID', vs_Contract_Where),
        ') x WHERE x.AccumCopies >= x.ExpCopies ORDER BY x.ContractNumber');
    EXECUTE IMMEDIATE @agnt_sql;
END //

-- The e-info requests not yet taken, with the document's description and customer; they are taken (so the
-- next run does not mail them again) as they are returned.
CREATE OR REPLACE PROCEDURE agnt_SHeInfoRequestedInvoices()
BEGIN
    DROP TEMPORARY TABLE IF EXISTS tmpeInfo;
    CREATE TEMPORARY TABLE tmpeInfo AS
    SELECT r.eInfoRequestID, r.TypeID, r.DocumentID, r.Address,
           CONCAT(CASE r.TypeID WHEN 1 THEN 'Sales Invoice' WHEN 2 THEN 'Sales Quote' WHEN 3 THEN 'Sales Order' WHEN 4 THEN 'Service Invoice'
                  WHEN 5 THEN 'Contract Invoice' WHEN 6 THEN 'Misc. Charge Invoice' ELSE 'Document' END, ' ', IFNULL(i.InvoiceNumber, r.DocumentID)) AS Description,
           IFNULL(c.CustomerName, '') AS CustomerName
    FROM SHeInfoRequests r
    LEFT JOIN ARInvoices i ON r.TypeID IN (1, 4, 5, 6) AND i.InvoiceID = r.DocumentID
    LEFT JOIN ARCustomers c ON c.CustomerID = IFNULL(r.CustomerID, i.BillToID)
    WHERE r.Taken = 0;
    UPDATE SHeInfoRequests r INNER JOIN tmpeInfo t ON t.eInfoRequestID = r.eInfoRequestID SET r.Taken = 1;
    SELECT TypeID, DocumentID, Address, Description, CustomerName FROM tmpeInfo ORDER BY eInfoRequestID;
    DROP TEMPORARY TABLE tmpeInfo;
END //

DELIMITER ;
