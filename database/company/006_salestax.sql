-- eaAddIns, AR sales-tax options (frmARSalesTaxOptions): the tables it counts and clears, and its lookups.
CREATE TABLE IF NOT EXISTS APVoucherARTaxDetails (APVoucherARTaxDetailID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
-- The queue of the sales-tax payable utility (CoAPQVoucher, AP_CreateSalesTaxPayableQueue): one voucher per tax vendor,
-- one line per tax authority (the line without one is the adjustment), and the invoice taxes each line pays. The two
-- tax detail tables have the same columns in the same order (CoAPSalesTaxUtility.CreatePayable reads them through a UNION).
CREATE TABLE IF NOT EXISTS APQVouchers (QVoucherID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE APQVouchers
    ADD COLUMN IF NOT EXISTS QVoucherNumber VARCHAR(30) NULL,
    ADD COLUMN IF NOT EXISTS Type VARCHAR(2) NOT NULL DEFAULT 'I',
    ADD COLUMN IF NOT EXISTS TransactionTypeID INT NULL,
    ADD COLUMN IF NOT EXISTS VendorID INT NULL,
    ADD COLUMN IF NOT EXISTS InvoiceNumber VARCHAR(30) NULL,
    ADD COLUMN IF NOT EXISTS Description VARCHAR(255) NULL,
    ADD COLUMN IF NOT EXISTS PrimaryNote TEXT NULL,
    ADD COLUMN IF NOT EXISTS Total DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS CoverageFromDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS CoverageToDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS TaxConsumptionTypeID INT NULL,
    ADD COLUMN IF NOT EXISTS CreatorID VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS CreateDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS UpdatorID VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS LastUpdate DATETIME NULL;
CREATE TABLE IF NOT EXISTS APQVoucherDetails (QVoucherID INT NOT NULL, DetailID INT NOT NULL, PRIMARY KEY (QVoucherID, DetailID));
ALTER TABLE APQVoucherDetails
    ADD COLUMN IF NOT EXISTS TaxAuthorityID INT NULL,
    ADD COLUMN IF NOT EXISTS Amount DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS Description VARCHAR(255) NULL,
    ADD COLUMN IF NOT EXISTS GLID INT NULL,
    ADD COLUMN IF NOT EXISTS DeptID INT NULL,
    ADD COLUMN IF NOT EXISTS BranchID INT NULL,
    ADD COLUMN IF NOT EXISTS DivisionID INT NULL,
    ADD COLUMN IF NOT EXISTS CreatorID VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS CreateDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS UpdatorID VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS LastUpdate DATETIME NULL;
CREATE TABLE IF NOT EXISTS APQVoucherARTaxDetails (QVoucherID INT NOT NULL, DetailID INT NOT NULL, ApplicationReceivablePayableDistID INT NOT NULL,
    DistApplicationAmount DECIMAL(19,4) NOT NULL DEFAULT 0, DistTaxedAmount DECIMAL(19,4) NOT NULL DEFAULT 0,
    DistNonTaxedAmount DECIMAL(19,4) NOT NULL DEFAULT 0, Amount DECIMAL(19,4) NOT NULL DEFAULT 0, InvoiceTaxDetailID INT NULL,
    PRIMARY KEY (QVoucherID, DetailID, ApplicationReceivablePayableDistID));
CREATE TABLE IF NOT EXISTS APQVoucherAPTaxDetails (QVoucherID INT NOT NULL, DetailID INT NOT NULL, ApplicationReceivablePayableDistID INT NOT NULL,
    DistApplicationAmount DECIMAL(19,4) NOT NULL DEFAULT 0, DistTaxedAmount DECIMAL(19,4) NOT NULL DEFAULT 0,
    DistNonTaxedAmount DECIMAL(19,4) NOT NULL DEFAULT 0, Amount DECIMAL(19,4) NOT NULL DEFAULT 0, VoucherTaxDetailID INT NULL,
    PRIMARY KEY (QVoucherID, DetailID, ApplicationReceivablePayableDistID));
CREATE TABLE IF NOT EXISTS GLDivisions (DivisionID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE GLDivisions ADD COLUMN IF NOT EXISTS Division VARCHAR(20) NULL;
ALTER TABLE GLAccounts ADD COLUMN IF NOT EXISTS AccountNumber VARCHAR(50) NULL;
ALTER TABLE GLDepts ADD COLUMN IF NOT EXISTS DeptNumber VARCHAR(20) NULL;
ALTER TABLE GLBranches ADD COLUMN IF NOT EXISTS BranchNumber VARCHAR(20) NULL;

DELETE FROM LookupCtrlTypes WHERE Type IN ('GL_ACCOUNTS_ACTIVE', 'GL_BRANCHES', 'GL_DEPT_ACTIVE', 'GL_DIVISIONS_ACTIVE');
INSERT INTO LookupCtrlTypes (Type, SQLSelect, SQLFrom, StaticBaseConstraints, SelectionConstraints, SearchCriteria, `Grouping`, ColumnString) VALUES
 ('GL_ACCOUNTS_ACTIVE', 'SELECT a.GLAccountID, a.AccountNumber', 'FROM GLAccounts a', '', '', '', '', 'Account,0'),
 ('GL_BRANCHES', 'SELECT b.BranchID, b.BranchNumber', 'FROM GLBranches b', '', '', '', '', 'Branch,0'),
 ('GL_DEPT_ACTIVE', 'SELECT d.DeptID, d.DeptNumber', 'FROM GLDepts d', '', '', '', '', 'Department,0'),
 ('GL_DIVISIONS_ACTIVE', 'SELECT v.DivisionID, v.Division', 'FROM GLDivisions v', '', '', '', '', 'Division,0');

-- The sales-tax payable utility (frmAPQVoucherEdit and its commands): the vouchers it makes (CoAPVoucher.Save(QVoucherID))
-- with their expense lines and the taxes they pay, the tax authorities (each paid to its vendor, into its G/L account,
-- branch and division) and the A/R invoice taxes the queue is made from.
CREATE TABLE IF NOT EXISTS APVouchers (VoucherID INT NOT NULL PRIMARY KEY);
ALTER TABLE APVouchers
    ADD COLUMN IF NOT EXISTS ApplyToID INT NULL,
    ADD COLUMN IF NOT EXISTS TermID INT NULL,
    ADD COLUMN IF NOT EXISTS TermDiscountRate DOUBLE NULL,
    ADD COLUMN IF NOT EXISTS TermDiscountDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS SubType VARCHAR(10) NULL,
    ADD COLUMN IF NOT EXISTS Source VARCHAR(10) NULL,
    ADD COLUMN IF NOT EXISTS Batch VARCHAR(30) NULL,
    ADD COLUMN IF NOT EXISTS NoteID INT NULL,
    ADD COLUMN IF NOT EXISTS CoverageFromDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS CoverageToDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS TaxConsumptionTypeID INT NULL;
CREATE TABLE IF NOT EXISTS APVoucherDetails (VoucherDetailID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    VoucherID INT NOT NULL, GLAccountID INT NOT NULL, Amount DECIMAL(19,4) NOT NULL DEFAULT 0, Description VARCHAR(255) NULL);
ALTER TABLE APVoucherDetails
    ADD COLUMN IF NOT EXISTS DeptID INT NULL,
    ADD COLUMN IF NOT EXISTS BranchID INT NULL,
    ADD COLUMN IF NOT EXISTS DivisionID INT NULL,
    ADD COLUMN IF NOT EXISTS BalanceSheetGroupID INT NULL,
    ADD COLUMN IF NOT EXISTS AssetID INT NULL,
    ADD COLUMN IF NOT EXISTS ExcludeFromTermsDisc BIT NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS TaxAuthorityID INT NULL;
CREATE TABLE IF NOT EXISTS APVoucherNotes (NoteID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE APVoucherNotes
    ADD COLUMN IF NOT EXISTS VoucherID INT NULL,
    ADD COLUMN IF NOT EXISTS Note TEXT NULL,
    ADD COLUMN IF NOT EXISTS CreatorID VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS UpdatorID VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS LastUpdate DATETIME NULL;
ALTER TABLE APVoucherARTaxDetails
    ADD COLUMN IF NOT EXISTS VoucherID INT NULL,
    ADD COLUMN IF NOT EXISTS VoucherDetailID INT NULL,
    ADD COLUMN IF NOT EXISTS ApplicationReceivablePayableDistID INT NULL,
    ADD COLUMN IF NOT EXISTS DistApplicationAmount DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS DistTaxedAmount DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS DistNonTaxedAmount DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS Amount DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS InvoiceTaxDetailID INT NULL;
CREATE TABLE IF NOT EXISTS APVoucherAPTaxDetails (APVoucherAPTaxDetailID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    VoucherID INT NULL, VoucherDetailID INT NULL, ApplicationReceivablePayableDistID INT NULL,
    DistApplicationAmount DECIMAL(19,4) NOT NULL DEFAULT 0, DistTaxedAmount DECIMAL(19,4) NOT NULL DEFAULT 0,
    DistNonTaxedAmount DECIMAL(19,4) NOT NULL DEFAULT 0, Amount DECIMAL(19,4) NOT NULL DEFAULT 0, VoucherTaxDetailID INT NULL);
CREATE TABLE IF NOT EXISTS SHTerms (TermID INT NOT NULL PRIMARY KEY, Description VARCHAR(50) NULL);
ALTER TABLE SHTerms
    ADD COLUMN IF NOT EXISTS DiscountRate DOUBLE NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS DiscountPeriod INT NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS DuePeriod INT NOT NULL DEFAULT 0;
CREATE TABLE IF NOT EXISTS APVendors (VendorID INT NOT NULL PRIMARY KEY);
ALTER TABLE APVendors ADD COLUMN IF NOT EXISTS TermID INT NULL;
CREATE TABLE IF NOT EXISTS SHTaxAuthorities (TaxAuthorityID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SHTaxAuthorities
    ADD COLUMN IF NOT EXISTS TaxAuthority VARCHAR(20) NULL,
    ADD COLUMN IF NOT EXISTS Description VARCHAR(100) NULL,
    ADD COLUMN IF NOT EXISTS VendorID INT NULL,
    ADD COLUMN IF NOT EXISTS TaxBillingCycleID INT NULL,
    ADD COLUMN IF NOT EXISTS GLID INT NULL,
    ADD COLUMN IF NOT EXISTS DeptID INT NULL,
    ADD COLUMN IF NOT EXISTS BranchID INT NULL,
    ADD COLUMN IF NOT EXISTS DivisionID INT NULL;
CREATE TABLE IF NOT EXISTS ARInvoiceTaxDetails (InvoiceTaxDetailID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE ARInvoiceTaxDetails
    ADD COLUMN IF NOT EXISTS InvoiceID INT NOT NULL,
    ADD COLUMN IF NOT EXISTS TaxAuthorityID INT NOT NULL,
    ADD COLUMN IF NOT EXISTS TaxedAmount DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS NonTaxedAmount DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS Amount DECIMAL(19,4) NOT NULL DEFAULT 0;

-- The utility's lists: the queued vouchers (form 100015; CreatePayables reads the list's query, whose select must begin
-- "SELECT v.QVoucherID,"), and the invoice taxes of one queued voucher (filtered "QVoucherID = n").
DELETE FROM ListDialogTypes WHERE DialogType IN ('AP_QUEUE_VOUCHERS_TAXES', 'AP_QUEUE_VOUCHER_TAXES_DET_CASH');
INSERT INTO ListDialogTypes (DialogType, DialogTitle, SQLSelect, SQLFrom, ColumnString, InterfaceObjectID) VALUES
 ('AP_QUEUE_VOUCHERS_TAXES', 'Queued Sales Tax Payables',
  'SELECT v.QVoucherID, v.QVoucherNumber AS Voucher, vn.VendorNumber AS Vendor, vn.VendorName AS Name, v.InvoiceNumber AS Invoice, v.Description, v.Total',
  'FROM APQVouchers v LEFT JOIN APVendors vn ON vn.VendorID = v.VendorID',
  'Voucher,0,Vendor,0,Name,0,Invoice,0,Description,0,Total,1', 100015),
 ('AP_QUEUE_VOUCHER_TAXES_DET_CASH', 'Queued Sales Tax Payable Details',
  'SELECT x.ID, x.Invoice, x.TaxAuthority, x.Applied, x.Taxed, x.NonTaxed, x.Tax',
  'FROM (SELECT td.ApplicationReceivablePayableDistID AS ID, td.QVoucherID, i.InvoiceNumber AS Invoice, ta.TaxAuthority, td.DistApplicationAmount AS Applied, td.DistTaxedAmount AS Taxed, td.DistNonTaxedAmount AS NonTaxed, td.Amount AS Tax FROM APQVoucherARTaxDetails td INNER JOIN APQVoucherDetails d ON d.QVoucherID = td.QVoucherID AND d.DetailID = td.DetailID LEFT JOIN SHTaxAuthorities ta ON ta.TaxAuthorityID = d.TaxAuthorityID LEFT JOIN ARInvoiceTaxDetails it ON it.InvoiceTaxDetailID = td.InvoiceTaxDetailID LEFT JOIN ARInvoices i ON i.InvoiceID = it.InvoiceID) x',
  'Invoice,0,Tax Authority,0,Applied,1,Taxed,1,Non-Taxed,1,Tax,1', NULL);

DELIMITER //
-- The A/R invoice taxes still to pay: those of invoices not voided, dated on or before the cut-off (and, for a period
-- cut-off, in a period up to vi_Period), whose authority has a vendor (and a tax cycle when cycles are used) and
-- passes the authority filter (a WHERE text on SHTaxAuthorities ta), not yet queued or paid. Cash based, only the
-- paid part of an invoice counts (only paid-up invoices when partial payments are ignored). The receivable
-- distribution of a tax is its invoice tax detail.
DROP PROCEDURE IF EXISTS AP_SalesTaxToPay //
CREATE PROCEDURE AP_SalesTaxToPay(IN vs_RecPayIDs TEXT, IN vs_Where TEXT, IN vd_CutoffDate DATETIME, IN vi_Period INT,
    IN vb_CashBased BIT, IN vb_CashBasedIngorePartialPayments BIT, IN vb_TaxCyclesUsed BIT)
BEGIN
    DROP TEMPORARY TABLE IF EXISTS tmpSalesTaxToPay;
    SET @sSQL = CONCAT('CREATE TEMPORARY TABLE tmpSalesTaxToPay AS ',
        'SELECT i.InvoiceID, i.`Date` AS InvoiceDate, td.InvoiceTaxDetailID, td.TaxAuthorityID, ta.VendorID, ',
        'CASE WHEN ? THEN i.Total - i.Due ELSE i.Total END AS ApplicationAmount, ',
        'CASE WHEN ? AND i.Total <> 0 THEN ROUND(td.TaxedAmount * (i.Total - i.Due) / i.Total, 2) ELSE td.TaxedAmount END AS TaxedAmount, ',
        'CASE WHEN ? AND i.Total <> 0 THEN ROUND(td.NonTaxedAmount * (i.Total - i.Due) / i.Total, 2) ELSE td.NonTaxedAmount END AS NonTaxedAmount, ',
        'CASE WHEN ? AND i.Total <> 0 THEN ROUND(td.Amount * (i.Total - i.Due) / i.Total, 2) ELSE td.Amount END AS Amount ',
        'FROM ARInvoices i INNER JOIN ARInvoiceTaxDetails td ON td.InvoiceID = i.InvoiceID ',
        'INNER JOIN SHTaxAuthorities ta ON ta.TaxAuthorityID = td.TaxAuthorityID ',
        'WHERE i.Voided = 0 AND td.Amount <> 0 AND ta.VendorID IS NOT NULL AND i.`Date` <= ? ',
        'AND (? = -1 OR YEAR(i.`Date`) * 100 + MONTH(i.`Date`) <= ?) ',
        'AND (NOT ? OR i.Total - i.Due <> 0) AND (NOT ? OR NOT ? OR i.Due = 0) ',
        'AND (NOT ? OR ta.TaxBillingCycleID IS NOT NULL) ',
        'AND (? IS NULL OR FIND_IN_SET(i.InvoiceID, ?) > 0) ',
        'AND NOT EXISTS (SELECT 1 FROM APQVoucherARTaxDetails q WHERE q.InvoiceTaxDetailID = td.InvoiceTaxDetailID) ',
        'AND NOT EXISTS (SELECT 1 FROM APVoucherARTaxDetails p WHERE p.InvoiceTaxDetailID = td.InvoiceTaxDetailID)',
        IF(IFNULL(vs_Where, '') = '', '', CONCAT(' AND (', vs_Where, ')')));
    PREPARE stmt FROM @sSQL;
    EXECUTE stmt USING vb_CashBased, vb_CashBased, vb_CashBased, vb_CashBased, vd_CutoffDate, vi_Period, vi_Period,
        vb_CashBased, vb_CashBased, vb_CashBasedIngorePartialPayments, vb_TaxCyclesUsed, vs_RecPayIDs, vs_RecPayIDs;
    DEALLOCATE PREPARE stmt;
END //

-- The invoices (receivables) with sales tax to pay, as records for the progress indicator (RecordID).
DROP PROCEDURE IF EXISTS AP_GetARInvoiceRecPayIDsToPaySalesTax //
CREATE PROCEDURE AP_GetARInvoiceRecPayIDsToPaySalesTax(IN vs_TaxAuthorityWhere TEXT, IN vd_CutoffDate DATETIME, IN vi_Period INT,
    IN vb_CashBased BIT, IN vb_CashBasedIngorePartialPayments BIT, IN vb_TaxCyclesUsed BIT)
BEGIN
    CALL AP_SalesTaxToPay(NULL, vs_TaxAuthorityWhere, vd_CutoffDate, vi_Period, vb_CashBased, vb_CashBasedIngorePartialPayments, vb_TaxCyclesUsed);
    SELECT DISTINCT InvoiceID AS RecordID FROM tmpSalesTaxToPay ORDER BY InvoiceID;
    DROP TEMPORARY TABLE IF EXISTS tmpSalesTaxToPay;
END //

-- Queues the sales tax still to pay of the invoices in vs_RecPayIDs (a comma list): one voucher per tax vendor
-- (number ST + its ID, the vendor invoice and description given, covering the invoice dates up to the cut-off), one
-- line per tax authority (its account, branch, department and division) and the invoice taxes each line pays.
DROP PROCEDURE IF EXISTS AP_CreateSalesTaxPayableQueue //
CREATE PROCEDURE AP_CreateSalesTaxPayableQueue(IN vs_RecPayIDs TEXT, IN vd_CutoffDate DATETIME, IN vi_Period INT,
    IN vs_VendorInvoice VARCHAR(30), IN vs_Description VARCHAR(255), IN vs_Where TEXT,
    IN vb_CashBased BIT, IN vb_CashBasedIngorePartialPayments BIT, IN vb_TaxCyclesUsed BIT)
BEGIN
    DECLARE v_LastID INT;
    CALL AP_SalesTaxToPay(IFNULL(vs_RecPayIDs, ''), vs_Where, vd_CutoffDate, vi_Period, vb_CashBased, vb_CashBasedIngorePartialPayments, vb_TaxCyclesUsed);
    SELECT IFNULL(MAX(QVoucherID), 0) INTO v_LastID FROM APQVouchers;
    INSERT INTO APQVouchers (Type, TransactionTypeID, VendorID, InvoiceNumber, Description, PrimaryNote, Total, CoverageFromDate, CoverageToDate,
        TaxConsumptionTypeID, CreateDate, LastUpdate)
    SELECT 'I', 43, s.VendorID, vs_VendorInvoice, vs_Description, '', 0, MIN(s.InvoiceDate),
        CASE WHEN YEAR(vd_CutoffDate) >= 9999 THEN MAX(s.InvoiceDate) ELSE vd_CutoffDate END, 1, NOW(), NOW()
    FROM tmpSalesTaxToPay s GROUP BY s.VendorID ORDER BY s.VendorID;
    UPDATE APQVouchers SET QVoucherNumber = CONCAT('ST', QVoucherID) WHERE QVoucherID > v_LastID;
    INSERT INTO APQVoucherDetails (QVoucherID, DetailID, TaxAuthorityID, Amount, Description, GLID, DeptID, BranchID, DivisionID, CreateDate, LastUpdate)
    SELECT q.QVoucherID, ROW_NUMBER() OVER (PARTITION BY q.QVoucherID ORDER BY a.TaxAuthorityID), a.TaxAuthorityID, a.Amount,
        IFNULL(ta.Description, ta.TaxAuthority), ta.GLID, ta.DeptID, ta.BranchID, ta.DivisionID, NOW(), NOW()
    FROM (SELECT VendorID, TaxAuthorityID, SUM(Amount) AS Amount FROM tmpSalesTaxToPay GROUP BY VendorID, TaxAuthorityID) a
    INNER JOIN APQVouchers q ON q.VendorID = a.VendorID AND q.QVoucherID > v_LastID
    INNER JOIN SHTaxAuthorities ta ON ta.TaxAuthorityID = a.TaxAuthorityID;
    INSERT INTO APQVoucherARTaxDetails (QVoucherID, DetailID, ApplicationReceivablePayableDistID, DistApplicationAmount, DistTaxedAmount,
        DistNonTaxedAmount, Amount, InvoiceTaxDetailID)
    SELECT d.QVoucherID, d.DetailID, s.InvoiceTaxDetailID, s.ApplicationAmount, s.TaxedAmount, s.NonTaxedAmount, s.Amount, s.InvoiceTaxDetailID
    FROM tmpSalesTaxToPay s
    INNER JOIN APQVouchers q ON q.VendorID = s.VendorID AND q.QVoucherID > v_LastID
    INNER JOIN APQVoucherDetails d ON d.QVoucherID = q.QVoucherID AND d.TaxAuthorityID = s.TaxAuthorityID;
    UPDATE APQVouchers q SET q.Total = (SELECT IFNULL(SUM(d.Amount), 0) FROM APQVoucherDetails d WHERE d.QVoucherID = q.QVoucherID)
    WHERE q.QVoucherID > v_LastID;
    DROP TEMPORARY TABLE IF EXISTS tmpSalesTaxToPay;
END //
DELIMITER ;

DELIMITER //
-- The report "Sales Tax by Authority" (RPF/Reports/ARSalesTaxByAuthority.rpt): per tax authority, the tax and the
-- taxed amounts of the queued vouchers the queue list's query selects (vb_QMode; all queued ones when it is empty), or of
-- the vouchers of the batch.
DROP PROCEDURE IF EXISTS AR_SalesTaxByAuthorityReport //
CREATE PROCEDURE AR_SalesTaxByAuthorityReport(IN vs_Batch VARCHAR(30), IN vs_Where TEXT, IN vb_QMode BIT)
BEGIN
    IF vb_QMode THEN
        SET @sSQL = CONCAT('SELECT ta.TaxAuthority, ta.Description, vn.VendorNumber AS Vendor, SUM(td.DistTaxedAmount) AS Taxed, ',
            'SUM(td.DistNonTaxedAmount) AS NonTaxed, SUM(td.Amount) AS Tax ',
            'FROM APQVoucherARTaxDetails td INNER JOIN APQVoucherDetails d ON d.QVoucherID = td.QVoucherID AND d.DetailID = td.DetailID ',
            'INNER JOIN SHTaxAuthorities ta ON ta.TaxAuthorityID = d.TaxAuthorityID LEFT JOIN APVendors vn ON vn.VendorID = ta.VendorID ',
            IF(IFNULL(vs_Where, '') = '', '', CONCAT('WHERE td.QVoucherID IN (SELECT w.QVoucherID FROM (', vs_Where, ') w) ')),
            'GROUP BY ta.TaxAuthority, ta.Description, vn.VendorNumber ORDER BY ta.TaxAuthority');
        PREPARE stmt FROM @sSQL;
        EXECUTE stmt;
        DEALLOCATE PREPARE stmt;
    ELSE
        SELECT ta.TaxAuthority, ta.Description, vn.VendorNumber AS Vendor, SUM(td.DistTaxedAmount) AS Taxed,
            SUM(td.DistNonTaxedAmount) AS NonTaxed, SUM(td.Amount) AS Tax
        FROM APVouchers v INNER JOIN APVoucherARTaxDetails td ON td.VoucherID = v.VoucherID
        INNER JOIN APVoucherDetails d ON d.VoucherDetailID = td.VoucherDetailID
        INNER JOIN SHTaxAuthorities ta ON ta.TaxAuthorityID = d.TaxAuthorityID LEFT JOIN APVendors vn ON vn.VendorID = ta.VendorID
        WHERE v.Batch = vs_Batch
        GROUP BY ta.TaxAuthority, ta.Description, vn.VendorNumber ORDER BY ta.TaxAuthority;
    END IF;
END //
DELIMITER ;
