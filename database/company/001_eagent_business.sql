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

-- Inventory management: item vendors with their cost, purchase and transfer orders of a logistics batch.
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
CREATE TABLE IF NOT EXISTS ICTransferOrders (TransferOrderID INT NOT NULL AUTO_INCREMENT PRIMARY KEY, BatchNumber VARCHAR(64) NULL,
    TransDate DATETIME NOT NULL, ItemID INT NOT NULL, FromWarehouseID INT NOT NULL, ToWarehouseID INT NOT NULL,
    Quantity DECIMAL(19,4) NOT NULL, Transfered DECIMAL(19,4) NOT NULL DEFAULT 0, CreatorID VARCHAR(50) NULL);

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
    (2609, 26, 'DoSales', 'DoSales', 4, '0', 'General', 'B', 2, NULL),
    (2610, 26, 'DoService', 'DoService', 4, '0', 'General', 'B', 3, NULL),
    (2611, 26, 'DoRequests', 'DoRequests', 4, '0', 'General', 'B', 4, NULL),
    (2612, 26, 'StopAtTransferOrder', 'StopAtTransferOrder', 4, '0', 'General', 'B', 5, NULL),
    (2613, 26, 'SetPreferredVendor', 'SetPreferredVendor', 4, '1', 'General', 'B', 6, NULL),
    (2614, 26, 'SOFilterItems', 'SOFilterItems', 4, '0', 'General', 'C', 3, NULL),
    (2615, 26, 'SCCallFilterItems', 'SCCallFilterItems', 4, '0', 'General', 'C', 4, NULL),
    (2616, 26, 'OrderFilterState', 'OrderFilterState', 10, '', 'General', 'C', 5, 'SOOrders'),
    (2617, 26, 'ServiceCallFilterState', 'ServiceCallFilterState', 10, '', 'General', 'C', 6, 'SCCalls'),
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

-- Inventory logistics run, all it makes stamped with a new batch number. Needed per item and warehouse (within the
-- warehouse filter; within the item filter for stock levels and requests, and with vb_SOFilterItems / vb_SCCallFilterItems
-- for order lines / call parts), against what the warehouse has free (on hand less allocated plus ordered, transfers
-- included): with vb_DoSales, the unfulfilled quantity of the lines of the open sales orders vs_SOWhere selects; with
-- vb_DoService, the parts of the open calls vs_SCCallWhere selects, in their technician's warehouse; with vb_DoRequests,
-- the open quantity of the inventory request lines; with vb_DoStockLevels, a warehouse left below its minimum is filled
-- up to its maximum (or minimum, when that is higher). A need is transfer-ordered first from the other warehouse with
-- the most free stock above its minimum: with vb_StopAtTransferOrder the transfer stays ordered (TransferOrdered at
-- the destination, TransferAllocated at the source), else it is made at once (logged in ICTransfers). The rest is
-- purchase-ordered, one order per vendor and warehouse: with vb_SetPreferredVendor from the item's first vendor (items
-- without one are left), else without a vendor; the quantity goes onto the warehouse's Ordered. Request lines note
-- what was transfer- and purchase-ordered for them, in line order. Returns the batch (one row), then the lines made
-- (TransactionType 'PO', then 'TO', with the documents they serve as LinkedTransactionNumber).
CREATE OR REPLACE PROCEDURE IC_Logistics_Auto(IN vs_UserID VARCHAR(20), IN vs_ItemWhere TEXT, IN vs_BinWhere TEXT, IN vs_WarehouseWhere TEXT,
    IN vs_BranchWhere TEXT, IN vs_SOWhere TEXT, IN vs_SCCallWhere TEXT, IN vb_DoSales BIT, IN vb_DoService BIT, IN vb_DoRequests BIT,
    IN vb_DoStockLevels BIT, IN vb_SetPreferredVendor BIT, IN vb_SOFilterItems BIT, IN vb_SOIncludeDropship BIT, IN vb_SOIncludeSpecialOrder BIT,
    IN vb_SOIncludeBackOrderedQtys BIT, IN vb_SCCallFilterItems BIT, IN vb_SCIncludeSCCallNeeded BIT, IN vb_StopAtTransferOrder BIT,
    OUT rs_BatchNumber VARCHAR(64))
BEGIN
    DECLARE vBatch VARCHAR(64) DEFAULT CONCAT('IM', DATE_FORMAT(NOW(6), '%Y%m%d%H%i%s%f'));
    DROP TEMPORARY TABLE IF EXISTS tmpDemand;
    CREATE TEMPORARY TABLE tmpDemand (ItemID INT NOT NULL, WarehouseID INT NOT NULL, Quantity DECIMAL(19,4) NOT NULL, Link VARCHAR(50) NULL, RequestDetailID INT NULL);
    IF vb_DoStockLevels = 1 THEN
        SET @agnt_sql = CONCAT('INSERT INTO tmpDemand SELECT iw.ItemID, iw.WarehouseID, 0, NULL, NULL FROM ICItemWarehouses iw WHERE 1 = 1',
            agnt_FilterIn('iw.ItemID', 'ICItems', 'ItemID', vs_ItemWhere));
        EXECUTE IMMEDIATE @agnt_sql;
    END IF;
    IF vb_DoSales = 1 THEN
        SET @agnt_sql = CONCAT('INSERT INTO tmpDemand SELECT d.ItemID, d.WarehouseID, d.Quantity - d.QtyFulfilled, o.SONumber, NULL
             FROM SOOrderDetails d INNER JOIN SOOrders o ON o.SOID = d.SOID
             WHERE o.Status = ''O'' AND d.ItemID IS NOT NULL AND d.WarehouseID IS NOT NULL AND d.Quantity > d.QtyFulfilled',
            agnt_FilterIn('o.SOID', 'SOOrders', 'SOID', vs_SOWhere), IF(vb_SOFilterItems = 1, agnt_FilterIn('d.ItemID', 'ICItems', 'ItemID', vs_ItemWhere), ''));
        EXECUTE IMMEDIATE @agnt_sql;
    END IF;
    IF vb_DoService = 1 THEN
        SET @agnt_sql = CONCAT('INSERT INTO tmpDemand SELECT p.ItemID, t.WarehouseID, p.Quantity, c.CallNumber, NULL
             FROM SCCallParts p INNER JOIN SCCalls c ON c.CallID = p.CallID INNER JOIN SCTechnicians t ON t.TechnicianID = c.TechnicianID
             WHERE c.Status <> ''C'' AND p.AddSub = ''A'' AND t.WarehouseID IS NOT NULL',
            agnt_FilterIn('c.CallID', 'SCCalls', 'CallID', vs_SCCallWhere), IF(vb_SCCallFilterItems = 1, agnt_FilterIn('p.ItemID', 'ICItems', 'ItemID', vs_ItemWhere), ''));
        EXECUTE IMMEDIATE @agnt_sql;
    END IF;
    IF vb_DoRequests = 1 THEN
        SET @agnt_sql = CONCAT('INSERT INTO tmpDemand SELECT d.ItemID, d.WarehouseID, d.Quantity - d.Transfered - d.Canceled - d.TransferOrdered - d.PurchaseOrdered,
                    r.RequestNumber, d.RequestDetailID
             FROM ICRequestDetails d INNER JOIN ICRequests r ON r.RequestID = d.RequestID
             WHERE d.WarehouseID IS NOT NULL AND d.Quantity - d.Transfered - d.Canceled - d.TransferOrdered - d.PurchaseOrdered > 0',
            agnt_FilterIn('d.ItemID', 'ICItems', 'ItemID', vs_ItemWhere));
        EXECUTE IMMEDIATE @agnt_sql;
    END IF;
    DROP TEMPORARY TABLE IF EXISTS tmpNeeds;
    SET @agnt_sql = CONCAT(
        'CREATE TEMPORARY TABLE tmpNeeds AS
         SELECT x.*, CASE WHEN ', vb_DoStockLevels + 0, ' = 1 AND x.Free - x.Demand < x.StockMin
                          THEN GREATEST(x.StockMax, x.StockMin) - (x.Free - x.Demand) ELSE x.Demand - x.Free END AS Quantity,
                CAST(NULL AS INT) AS FromWarehouseID, CAST(0 AS DECIMAL(19,4)) AS TOQty, CAST(0 AS DECIMAL(19,4)) AS POQty,
                CAST(NULL AS INT) AS VendorID, CAST(0 AS DECIMAL(19,4)) AS Cost, CAST(NULL AS INT) AS POID
         FROM (SELECT d.ItemID, d.WarehouseID, SUM(d.Quantity) AS Demand, GROUP_CONCAT(DISTINCT d.Link ORDER BY d.Link SEPARATOR '', '') AS Links,
                      IFNULL(MAX(iw.StandardQty - iw.Allocated - iw.TransferAllocated + iw.Ordered + iw.TransferOrdered), 0) AS Free,
                      IFNULL(MAX(iw.StockMin), 0) AS StockMin, IFNULL(MAX(iw.StockMax), 0) AS StockMax
               FROM tmpDemand d LEFT JOIN ICItemWarehouses iw ON iw.ItemID = d.ItemID AND iw.WarehouseID = d.WarehouseID
               WHERE 1 = 1', agnt_FilterIn('d.WarehouseID', 'ICWarehouses', 'WarehouseID', vs_WarehouseWhere), '
               GROUP BY d.ItemID, d.WarehouseID) x');
    EXECUTE IMMEDIATE @agnt_sql;
    -- What each warehouse can give: its free stock above its minimum and its own demand.
    DROP TEMPORARY TABLE IF EXISTS tmpSources;
    CREATE TEMPORARY TABLE tmpSources AS
    SELECT iw.ItemID, iw.WarehouseID, iw.StandardQty - iw.Allocated - iw.TransferAllocated + iw.Ordered + iw.TransferOrdered - iw.StockMin - IFNULL(n.Demand, 0) AS Surplus
    FROM ICItemWarehouses iw LEFT JOIN tmpNeeds n ON n.ItemID = iw.ItemID AND n.WarehouseID = iw.WarehouseID
    HAVING Surplus > 0;
    DELETE FROM tmpNeeds WHERE Quantity <= 0;
    UPDATE tmpNeeds n SET n.FromWarehouseID = (SELECT s.WarehouseID FROM tmpSources s WHERE s.ItemID = n.ItemID AND s.WarehouseID <> n.WarehouseID
                                               ORDER BY s.Surplus DESC, s.WarehouseID LIMIT 1);
    -- Needs of one item drawing on one source share its surplus in warehouse order.
    DROP TEMPORARY TABLE IF EXISTS tmpTO;
    CREATE TEMPORARY TABLE tmpTO AS
    SELECT n.ItemID, n.WarehouseID, n.FromWarehouseID, n.Links,
           LEAST(n.Quantity, GREATEST(0, s.Surplus - IFNULL(SUM(n.Quantity) OVER (PARTITION BY n.ItemID, n.FromWarehouseID ORDER BY n.WarehouseID
                                                         ROWS BETWEEN UNBOUNDED PRECEDING AND 1 PRECEDING), 0))) AS Quantity
    FROM tmpNeeds n INNER JOIN tmpSources s ON s.ItemID = n.ItemID AND s.WarehouseID = n.FromWarehouseID;
    DELETE FROM tmpTO WHERE Quantity <= 0;
    UPDATE tmpNeeds n INNER JOIN tmpTO t ON t.ItemID = n.ItemID AND t.WarehouseID = n.WarehouseID SET n.TOQty = t.Quantity;
    INSERT INTO ICTransferOrders (BatchNumber, TransDate, ItemID, FromWarehouseID, ToWarehouseID, Quantity, Transfered, CreatorID)
    SELECT vBatch, NOW(), ItemID, FromWarehouseID, WarehouseID, Quantity, IF(vb_StopAtTransferOrder = 1, 0, Quantity), vs_UserID FROM tmpTO;
    IF vb_StopAtTransferOrder = 1 THEN
        UPDATE ICItemWarehouses iw INNER JOIN tmpTO t ON t.ItemID = iw.ItemID AND t.WarehouseID = iw.WarehouseID SET iw.TransferOrdered = iw.TransferOrdered + t.Quantity;
        UPDATE ICItemWarehouses iw INNER JOIN tmpTO t ON t.ItemID = iw.ItemID AND t.FromWarehouseID = iw.WarehouseID SET iw.TransferAllocated = iw.TransferAllocated + t.Quantity;
    ELSE
        UPDATE ICItemWarehouses iw INNER JOIN tmpTO t ON t.ItemID = iw.ItemID AND t.WarehouseID = iw.WarehouseID SET iw.StandardQty = iw.StandardQty + t.Quantity;
        UPDATE ICItemWarehouses iw INNER JOIN tmpTO t ON t.ItemID = iw.ItemID AND t.FromWarehouseID = iw.WarehouseID SET iw.StandardQty = iw.StandardQty - t.Quantity;
        INSERT INTO ICTransfers (TransferDate, ItemID, FromWarehouseID, ToWarehouseID, Quantity, Description, CreatorID, CreateDate)
        SELECT NOW(), ItemID, FromWarehouseID, WarehouseID, Quantity, CONCAT('Inventory management batch ', vBatch), vs_UserID, NOW() FROM tmpTO;
    END IF;
    -- The rest is purchased.
    UPDATE tmpNeeds n SET n.POQty = n.Quantity - n.TOQty,
        n.VendorID = IF(vb_SetPreferredVendor = 1, (SELECT v.VendorID FROM ICItemVendors v WHERE v.ItemID = n.ItemID ORDER BY v.ItemVendorID LIMIT 1), NULL),
        n.Cost = IFNULL((SELECT v.Cost FROM ICItemVendors v WHERE v.ItemID = n.ItemID ORDER BY v.ItemVendorID LIMIT 1), 0);
    UPDATE tmpNeeds SET POQty = 0 WHERE vb_SetPreferredVendor = 1 AND VendorID IS NULL;
    INSERT INTO POOrders (PONumber, Date, VendorID, ShipToID, ShipToTypeID, Remarks, BatchNumber)
    SELECT DISTINCT CONCAT(vBatch, '-', IFNULL(VendorID, 0), '-', WarehouseID), NOW(), VendorID, WarehouseID, 1, CONCAT('Inventory management order by ', vs_UserID), vBatch
    FROM tmpNeeds WHERE POQty > 0;
    UPDATE tmpNeeds n INNER JOIN POOrders p ON p.BatchNumber = vBatch AND p.VendorID <=> n.VendorID AND p.ShipToID = n.WarehouseID SET n.POID = p.POID WHERE n.POQty > 0;
    UPDATE POOrders SET PONumber = CAST(POID AS CHAR) WHERE BatchNumber = vBatch;
    INSERT INTO POOrderDetails (POID, ItemID, Quantity, Price) SELECT POID, ItemID, POQty, Cost FROM tmpNeeds WHERE POQty > 0;
    UPDATE ICItemWarehouses iw INNER JOIN tmpNeeds n ON n.ItemID = iw.ItemID AND n.WarehouseID = iw.WarehouseID SET iw.Ordered = iw.Ordered + n.POQty;
    -- Request lines, in line order, take the transferred and then the purchased quantity of their item and warehouse.
    UPDATE ICRequestDetails rd INNER JOIN (
        SELECT y.RequestDetailID, y.TOPart, LEAST(y.Quantity - y.TOPart, GREATEST(0, y.TOQty + y.POQty - y.Prior - y.TOPart)) AS POPart
        FROM (SELECT x.*, LEAST(x.Quantity, GREATEST(0, x.TOQty - x.Prior)) AS TOPart
              FROM (SELECT d.RequestDetailID, d.Quantity, n.TOQty, n.POQty,
                           IFNULL(SUM(d.Quantity) OVER (PARTITION BY d.ItemID, d.WarehouseID ORDER BY d.RequestDetailID ROWS BETWEEN UNBOUNDED PRECEDING AND 1 PRECEDING), 0) AS Prior
                    FROM tmpDemand d INNER JOIN tmpNeeds n ON n.ItemID = d.ItemID AND n.WarehouseID = d.WarehouseID
                    WHERE d.RequestDetailID IS NOT NULL) x) y) r ON r.RequestDetailID = rd.RequestDetailID
    SET rd.TransferOrdered = rd.TransferOrdered + r.TOPart, rd.PurchaseOrdered = rd.PurchaseOrdered + r.POPart;
    SET rs_BatchNumber = vBatch;
    SELECT vBatch AS BatchNumber, COUNT(*) AS LineCount FROM tmpNeeds WHERE TOQty + POQty > 0;
    SELECT x.* FROM (
        SELECT 'PO' AS TransactionType, p.PONumber AS TransactionNumber, p.Date AS TransDate, IFNULL(v.VendorName, '') AS Source,
               IFNULL(w.Description, '') AS DestinationWarehouse, IFNULL(w.Description, '') AS ShipTo, i.Item, n.POQty AS Quantity, n.Cost,
               '' AS Notes, IFNULL(n.Links, '') AS LinkedTransactionNumber, p.POID AS DocID
        FROM tmpNeeds n INNER JOIN POOrders p ON p.POID = n.POID INNER JOIN ICItems i ON i.ItemID = n.ItemID
        LEFT JOIN APVendors v ON v.VendorID = n.VendorID LEFT JOIN ICWarehouses w ON w.WarehouseID = n.WarehouseID
        UNION ALL
        SELECT 'TO', CAST(t.TransferOrderID AS CHAR), t.TransDate, IFNULL(f.Description, ''), IFNULL(w.Description, ''), IFNULL(w.Description, ''),
               i.Item, t.Quantity, 0, IF(t.Transfered < t.Quantity, 'Transfer ordered', 'Transferred'), IFNULL(x.Links, ''), t.TransferOrderID
        FROM ICTransferOrders t INNER JOIN tmpTO x ON x.ItemID = t.ItemID AND x.WarehouseID = t.ToWarehouseID INNER JOIN ICItems i ON i.ItemID = t.ItemID
        LEFT JOIN ICWarehouses f ON f.WarehouseID = t.FromWarehouseID LEFT JOIN ICWarehouses w ON w.WarehouseID = t.ToWarehouseID
        WHERE t.BatchNumber = vBatch) x
    ORDER BY x.TransactionType, x.DocID, x.Item;
    DROP TEMPORARY TABLE tmpTO;
    DROP TEMPORARY TABLE tmpSources;
    DROP TEMPORARY TABLE tmpNeeds;
    DROP TEMPORARY TABLE tmpDemand;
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
