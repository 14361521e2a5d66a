-- 027 VendorConnectorImportAddin: turns the staged shipping receipts and invoices (023's vendorexport tables) into PO
-- receipts and AP vouchers.

-- Revisions of a purchase order share POMajor (the first revision's POID); PORevision counts them.
ALTER TABLE POOrders
    ADD COLUMN IF NOT EXISTS POMajor INT NULL,
    ADD COLUMN IF NOT EXISTS PORevision INT NOT NULL DEFAULT 0;
ALTER TABLE APVendors
    ADD COLUMN IF NOT EXISTS TaxCodeId INT NULL,
    ADD COLUMN IF NOT EXISTS TaxExemptCodeId INT NULL;
ALTER TABLE ICItemVendors
    ADD COLUMN IF NOT EXISTS VendorItemNumber VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS MfgNumber VARCHAR(50) NULL;

-- The taxes of a tax code (CoSHConnection.GetTaxDetails): one rate per tax flag.
CREATE TABLE IF NOT EXISTS SHTaxCodeDetails (TaxCodeDetailID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    TaxCodeID INT NOT NULL, TaxFlagID INT NOT NULL, Rate DECIMAL(9,6) NOT NULL DEFAULT 0);

-- vendorexport.GetLatestRevisionPONumber(PONumber): the number of the latest revision of that order (the number itself
-- when it has none). The function lives in the schema database vendorexport and reads this company's POOrders, so it
-- is made for the database this file is loaded into.
SET @sql = CONCAT('CREATE OR REPLACE FUNCTION vendorexport.GetLatestRevisionPONumber(p_PONumber VARCHAR(50)) RETURNS VARCHAR(50) READS SQL DATA ',
    'RETURN COALESCE((SELECT l.PONumber FROM `', DATABASE(), '`.POOrders o INNER JOIN `', DATABASE(), '`.POOrders l ON l.POMajor = o.POMajor ',
    'WHERE o.PONumber = p_PONumber ORDER BY l.PORevision DESC, l.POID DESC LIMIT 1), p_PONumber)');
PREPARE stmt FROM @sql;
EXECUTE stmt;
DEALLOCATE PREPARE stmt;

-- The import screen's lists (keyed by the staged receipt / invoice): those with lines still to receive / invoice.
DELETE FROM ListDialogTypes WHERE DialogType IN ('SH_VC_SHIPPINGRECEIPTS', 'SH_VENDORCONNECTOR_INVOICES');
INSERT INTO ListDialogTypes (DialogType, DialogTitle, SQLSelect, SQLFrom, ColumnString) VALUES
 ('SH_VC_SHIPPINGRECEIPTS', 'Shipping receipts', 'SELECT r.Id, r.Number, r.SellerId, r.Date, r.PoNumber, r.Outstanding',
  'FROM (SELECT ssr.Id, ssr.Number, ssr.SellerId, ssr.Date, ssr.PoNumber, SUM(i.Quantity - i.QtyReceived) AS Outstanding FROM vendorexport.StagedShippingReceipts ssr INNER JOIN vendorexport.StagedShippingReceiptItems i ON i.ShippingReceiptId = ssr.Id WHERE ABS(i.Quantity) > ABS(i.QtyReceived) GROUP BY ssr.Id, ssr.Number, ssr.SellerId, ssr.Date, ssr.PoNumber) r',
  'Receipt,0,Vendor,0,Date,0,PO,0,Outstanding,1'),
 ('SH_VENDORCONNECTOR_INVOICES', 'Vendor invoices', 'SELECT i.Id, i.Number, i.SellerId, i.Date, i.PoNumber, i.Amount',
  'FROM (SELECT si.Id, si.Number, si.SellerId, si.Date, MIN(sii.PoNumber) AS PoNumber, SUM((sii.Quantity - sii.QtyInvoiced) * sii.UnitCost) AS Amount FROM vendorexport.stagedinvoices si INNER JOIN vendorexport.stagedinvoiceitems sii ON sii.InvoiceId = si.Id WHERE ABS(sii.Quantity) > ABS(sii.QtyInvoiced) GROUP BY si.Id, si.Number, si.SellerId, si.Date) i',
  'Invoice,0,Vendor,0,Date,0,PO,0,Amount,1');

-- The pull dialog's vendor lookup (constrained to the export module's vendors).
DELETE FROM LookupCtrlTypes WHERE Type = 'AP_VC_VENDORS';
INSERT INTO LookupCtrlTypes (Type, SQLSelect, SQLFrom, StaticBaseConstraints, SelectionConstraints, SearchCriteria, `Grouping`, ColumnString)
VALUES ('AP_VC_VENDORS', 'SELECT v.VendorID, v.VendorNumber, v.VendorName', 'FROM APVendors v', '', '', '', '', 'Vendor,0,Name,0');
