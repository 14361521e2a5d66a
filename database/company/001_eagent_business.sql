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

INSERT INTO VWTaskTypes (TaskTypeID, TaskType, ClassName, TaskCategoryID, Description) VALUES
    (19, 'clsAutoPostAPRecurringVouchers', 'AutoTask.clsAutoPostAPRecurringVouchers', 1, 'Posts the recurring vendor invoices that are due.'),
    (20, 'clsAutoPostJournalEntries', 'AutoTask.clsAutoPostJournalEntries', 1, 'Posts the recurring journal entries that are due.'),
    (21, 'clsDocumentQueue', 'AutoTask.clsDocumentQueue', 1, 'Prints, mails, faxes or exports the queued customer documents.'),
    (22, 'clsDocumentQueueVendor', 'AutoTask.clsDocumentQueueVendor', 1, 'Prints, mails, faxes or exports the queued vendor documents.');
INSERT INTO VWTaskTypeParams (ParamID, TaskTypeID, Name, DisplayKey, ParamTypeID, DefaultValue, TabGroup, [Group], Ordinal, Tag) VALUES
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

DELIMITER ;
