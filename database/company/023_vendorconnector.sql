-- 019 POProcessorPOExport and 023-026 seller.importexport (the VendorConnector export/import module).
--
-- The code names the module's procedures and tables with the SQL Server schema "vendorexport". Its
-- procedures (vendorexport.Order_Get, ...) are the procedures vendorexport_Order_Get, ... of the company
-- database (MariaDbAdapter calls schema.proc as schema_proc); its tables (vendorexport.mapping_vendorseller,
-- vendorexport.StagedShippingReceipts, ...), which SQL text also names, are in the database `vendorexport`,
-- one for the server. dbo.WS_POUpdateSent is WS_POUpdateSent. Procedure parameters keep the names the code
-- binds (without '@'); inside the procedures every column is qualified so that no parameter hides it.

-- Company tables and columns the module reads (shared ones are created only when absent).
CREATE TABLE IF NOT EXISTS SHExportModules (SHExportModuleID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SHExportModules
    ADD COLUMN IF NOT EXISTS ModuleName VARCHAR(100) NULL,
    ADD COLUMN IF NOT EXISTS Name VARCHAR(100) NULL,
    ADD COLUMN IF NOT EXISTS ConfigString VARCHAR(1000) NULL;

CREATE TABLE IF NOT EXISTS APVendors (VendorID INT NOT NULL PRIMARY KEY);
ALTER TABLE APVendors
    ADD COLUMN IF NOT EXISTS VendorNumber VARCHAR(20) NULL,
    ADD COLUMN IF NOT EXISTS VendorName VARCHAR(100) NULL,
    ADD COLUMN IF NOT EXISTS VendorAccountNumber VARCHAR(30) NULL,
    ADD COLUMN IF NOT EXISTS ExportModuleId INT NULL;

CREATE TABLE IF NOT EXISTS SHShipMethods (ShipMethodID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SHShipMethods
    ADD COLUMN IF NOT EXISTS ShipMethod VARCHAR(50) NOT NULL DEFAULT '',
    ADD COLUMN IF NOT EXISTS Description VARCHAR(100) NOT NULL DEFAULT '';

CREATE TABLE IF NOT EXISTS GLBranches (BranchID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE GLBranches
    ADD COLUMN IF NOT EXISTS BranchNameExternal VARCHAR(100) NULL,
    ADD COLUMN IF NOT EXISTS Address VARCHAR(255) NULL,
    ADD COLUMN IF NOT EXISTS City VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS State VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS Zip VARCHAR(20) NULL;

CREATE TABLE IF NOT EXISTS SHAgents (AgentID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SHAgents
    ADD COLUMN IF NOT EXISTS WorkPhone VARCHAR(30) NULL,
    ADD COLUMN IF NOT EXISTS Email VARCHAR(100) NULL;

CREATE TABLE IF NOT EXISTS ICItems (ItemID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE ICItems ADD COLUMN IF NOT EXISTS Item VARCHAR(50) NULL;

CREATE TABLE IF NOT EXISTS ICItemVendors (ItemVendorID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE ICItemVendors
    ADD COLUMN IF NOT EXISTS ItemID INT NULL,
    ADD COLUMN IF NOT EXISTS VendorID INT NULL,
    ADD COLUMN IF NOT EXISTS mfgNumber VARCHAR(50) NULL;

-- Purchase orders: the ship-to (the end user on a drop shipment), the sales order and customer PO it was
-- raised for, and the state and confirmation of its transmission to the vendor.
CREATE TABLE IF NOT EXISTS POOrders (POID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE POOrders
    ADD COLUMN IF NOT EXISTS PONumber VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS Date DATETIME NULL,
    ADD COLUMN IF NOT EXISTS ReqDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS RemitBranchID INT NULL,
    ADD COLUMN IF NOT EXISTS VendorID INT NULL,
    ADD COLUMN IF NOT EXISTS ShipMethodID INT NULL,
    ADD COLUMN IF NOT EXISTS PurchaserID INT NULL,
    ADD COLUMN IF NOT EXISTS Remarks TEXT NOT NULL DEFAULT '',
    ADD COLUMN IF NOT EXISTS SONumber VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS CustomerPONumber VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS DropShip BIT NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS ShipToName VARCHAR(100) NULL,
    ADD COLUMN IF NOT EXISTS ShipToAttn VARCHAR(100) NULL,
    ADD COLUMN IF NOT EXISTS ShipToAddress VARCHAR(255) NULL,
    ADD COLUMN IF NOT EXISTS ShipToAddress2 VARCHAR(255) NULL,
    ADD COLUMN IF NOT EXISTS ShipToCity VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS ShipToState VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS ShipToZip VARCHAR(20) NULL,
    ADD COLUMN IF NOT EXISTS ShipToCountry VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS ShipToPhone VARCHAR(30) NULL,
    ADD COLUMN IF NOT EXISTS ShipToEmail VARCHAR(100) NULL,
    ADD COLUMN IF NOT EXISTS CommunicationStateID INT NULL,
    ADD COLUMN IF NOT EXISTS ConfirmationNumber VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS SentDate DATETIME NULL;

CREATE TABLE IF NOT EXISTS POOrderDetails (DetailID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE POOrderDetails
    ADD COLUMN IF NOT EXISTS POID INT NULL,
    ADD COLUMN IF NOT EXISTS ItemID INT NULL,
    ADD COLUMN IF NOT EXISTS Quantity DECIMAL(19,4) NULL,
    ADD COLUMN IF NOT EXISTS Price DECIMAL(19,4) NULL,
    ADD COLUMN IF NOT EXISTS Description VARCHAR(255) NULL,
    ADD COLUMN IF NOT EXISTS Remarks TEXT NOT NULL DEFAULT '';

-- 019's settings row ("pipUrl,vcUrl,token,key,log") and its two mapping tables.
INSERT INTO SHExportModules (ModuleName, Name, ConfigString) VALUES ('POProcessorPOExport', 'PO Processor Export', ',,,,0');
CREATE TABLE SHExportModulePOProcessorVendorMap (
    eautomateVendorID INT NOT NULL,
    POProcessorVendor VARCHAR(100) NOT NULL
);
CREATE TABLE SHExportModulePOProcessorShipMethodMap (
    eautomateShipMethodID INT NOT NULL,
    POProcessorShipViaCode VARCHAR(50) NOT NULL,
    POProcessorCarrier VARCHAR(100) NOT NULL,
    POProcessorVendor VARCHAR(100) NOT NULL
);

-- The module 023 as the host loads it (ModuleName = its assembly).
INSERT INTO SHExportModules (ModuleName, Name, ConfigString) VALUES ('seller.importexport.ExportMod', 'Vendor Connector', '');

DELIMITER //
-- Records that a purchase order was sent, with the vendor's order number.
CREATE PROCEDURE WS_POUpdateSent(IN POID INT, IN ConfirmationNr VARCHAR(50))
BEGIN
    UPDATE POOrders p SET p.ConfirmationNumber = ConfirmationNr, p.SentDate = NOW() WHERE p.POID = POID;
END //
DELIMITER ;

-- The schema vendorexport's tables.
CREATE DATABASE IF NOT EXISTS vendorexport;

-- Company vendor -> VendorConnector vendor (seller), and company ship method -> vendor ship method.
CREATE TABLE IF NOT EXISTS vendorexport.mapping_vendorseller (
    VendorID INT NOT NULL,
    SellerId VARCHAR(100) NOT NULL
);
CREATE TABLE IF NOT EXISTS vendorexport.mapping_shipmethod (
    ShipMethodID INT NOT NULL,
    Vendor VARCHAR(100) NOT NULL,
    Carrier VARCHAR(100) NOT NULL,
    ShipVia VARCHAR(50) NOT NULL
);

-- The module's VendorConnector settings, one row per export module.
CREATE TABLE IF NOT EXISTS vendorexport.configuration (
    ExportModuleId INT NOT NULL PRIMARY KEY,
    VendorConnectorUrl VARCHAR(255) NOT NULL,
    DealerAuthToken VARCHAR(100) NOT NULL,
    DealerPassKey VARCHAR(100) NOT NULL,
    DefaultFreightItem VARCHAR(50) NOT NULL,
    DefaultMiscItem VARCHAR(50) NOT NULL
);

-- Shipping receipts and invoices pulled from the vendors, waiting to become PO receipts and AP vouchers.
CREATE TABLE IF NOT EXISTS vendorexport.StagedShippingReceipts (
    Id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    SellerId VARCHAR(100) NOT NULL,
    Number VARCHAR(50) NOT NULL,
    Date DATETIME NOT NULL,
    PoNumber VARCHAR(50) NOT NULL
);
CREATE TABLE IF NOT EXISTS vendorexport.StagedShippingReceiptItems (
    Id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    ShippingReceiptId INT NOT NULL,
    ItemNumber VARCHAR(50) NOT NULL,
    Quantity INT NOT NULL,
    QtyReceived INT NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS vendorexport.stagedinvoices (
    Id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    SellerId VARCHAR(100) NOT NULL,
    Number VARCHAR(50) NOT NULL,
    Date DATETIME NOT NULL
);
CREATE TABLE IF NOT EXISTS vendorexport.stagedinvoicetaxdetails (
    Id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    InvoiceId INT NOT NULL,
    TaxCode VARCHAR(20) NOT NULL,
    Amount DECIMAL(19,4) NOT NULL
);
CREATE TABLE IF NOT EXISTS vendorexport.stagedinvoiceitems (
    Id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    InvoiceId INT NOT NULL,
    PoNumber VARCHAR(50) NOT NULL,
    LineNumber INT NOT NULL,
    ItemNumber VARCHAR(50) NOT NULL,
    Description VARCHAR(255) NULL,
    Quantity INT NOT NULL,
    UnitCost DECIMAL(19,4) NOT NULL,
    Freight DECIMAL(19,4) NOT NULL,
    TaxCode VARCHAR(20) NOT NULL,
    QtyInvoiced INT NOT NULL DEFAULT 0
);

DELIMITER //
-- A purchase order with one row per line. Bill-to and buyer are the dealer's branch (the buyer's
-- e-mail and phone are the purchaser's), the consumer and ship-to are the PO's ship-to. Items are
-- ordered by the each under the vendor's item number; the ship method goes out as the vendor's
-- ship-via code where it is mapped.
CREATE PROCEDURE vendorexport_Order_Get(IN orderid INT)
BEGIN
    SELECT p.POID, IFNULL(p.PONumber, '') AS PONumber, IFNULL(p.SONumber, '') AS BuyerSONumber,
           IFNULL(b.BranchNameExternal, '') AS BillToName, IFNULL(b.Address, '') AS BillToAddress,
           IFNULL(b.City, '') AS BillToCity, IFNULL(b.State, '') AS BillToState, IFNULL(b.Zip, '') AS BillToZip,
           '' AS BillToCountry, '' AS BillToPhone,
           IFNULL(v.VendorAccountNumber, '') AS BuyerSellerReference,
           IFNULL(b.BranchNameExternal, '') AS BuyerName, IFNULL(b.Address, '') AS BuyerAddress,
           IFNULL(b.City, '') AS BuyerCity, IFNULL(b.State, '') AS BuyerState, IFNULL(b.Zip, '') AS BuyerZip,
           '' AS BuyerCountry, IFNULL(a.Email, '') AS BuyerEmail, IFNULL(a.WorkPhone, '') AS BuyerPhone,
           '' AS BuyerTaxNumber, '' AS BuyerRemarks,
           IFNULL(p.CustomerPONumber, '') AS ConsumerBuyerReference, IFNULL(p.ShipToName, '') AS ConsumerName,
           IFNULL(p.ShipToAddress, '') AS ConsumerAddress, IFNULL(p.ShipToCity, '') AS ConsumerCity,
           IFNULL(p.ShipToState, '') AS ConsumerState, IFNULL(p.ShipToZip, '') AS ConsumerZip,
           IFNULL(p.ShipToCountry, '') AS ConsumerCountry, IFNULL(p.ShipToEmail, '') AS ConsumerEmail,
           IFNULL(p.ShipToPhone, '') AS ConsumerPhone, '' AS ConsumerTaxNumber, '' AS ConsumerRemarks,
           p.Date, IFNULL(p.ReqDate, p.Date) AS ExpectedDate,
           TRUE AS AllowBackorder, FALSE AS AllowCostChanges, TRUE AS AllowPartialShipments, FALSE AS AllowSubstitutions,
           p.DropShip AS Dropship,
           IFNULL(p.ShipToName, '') AS ShipToName, IFNULL(p.ShipToAttn, '') AS ShipToATTN,
           IFNULL(p.ShipToAddress, '') AS ShipToAddress, IFNULL(p.ShipToAddress2, '') AS ShipToAlternate,
           IFNULL(p.ShipToCity, '') AS ShipToCity, IFNULL(p.ShipToState, '') AS ShipToState,
           IFNULL(p.ShipToZip, '') AS ShipToZip, IFNULL(p.ShipToCountry, '') AS ShipToCountry,
           IFNULL(p.ShipToPhone, '') AS ShipToPhone,
           CAST(COUNT(*) OVER () AS INT) AS ItemCount, IFNULL(p.Remarks, '') AS OrderRemarks,
           IFNULL(ms.ShipVia, IFNULL(s.ShipMethod, '')) AS ShipVia,
           'EA' AS OrderItemUOMTextID, CAST(1 AS DECIMAL(19,4)) AS OrderItemUOMQuantity, 'Each' AS OrderItemUOMDescription,
           IFNULL(i.Item, '') AS OrderItemBuyerReference, IFNULL(iv.mfgNumber, IFNULL(i.Item, '')) AS OrderItemSellerReference,
           IFNULL(d.Description, '') AS OrderItemDescription, d.DetailID AS OrderItemLineId,
           '' AS OrderItemMake, '' AS OrderItemModel, IFNULL(d.Quantity, 0) AS OrderItemQuantity,
           IFNULL(d.Remarks, '') AS OrderItemRemarks, IFNULL(d.Price, 0) AS OrderItemCost
    FROM POOrders p
    INNER JOIN POOrderDetails d ON d.POID = p.POID
    LEFT JOIN ICItems i ON i.ItemID = d.ItemID
    LEFT JOIN ICItemVendors iv ON iv.ItemID = d.ItemID AND iv.VendorID = p.VendorID
    LEFT JOIN APVendors v ON v.VendorID = p.VendorID
    LEFT JOIN GLBranches b ON b.BranchID = p.RemitBranchID
    LEFT JOIN SHAgents a ON a.AgentID = p.PurchaserID
    LEFT JOIN SHShipMethods s ON s.ShipMethodID = p.ShipMethodID
    LEFT JOIN vendorexport.mapping_vendorseller mv ON mv.VendorID = p.VendorID
    LEFT JOIN vendorexport.mapping_shipmethod ms ON ms.ShipMethodID = p.ShipMethodID AND ms.Vendor = mv.SellerId
    WHERE p.POID = orderid
    ORDER BY d.DetailID;
END //

CREATE PROCEDURE vendorexport_Order_Set_State(IN orderid INT, IN state INT)
BEGIN
    UPDATE POOrders p SET p.CommunicationStateID = state WHERE p.POID = orderid;
END //

CREATE PROCEDURE vendorexport_Seller_Get_ByPoid(IN poid INT)
BEGIN
    SELECT m.SellerId AS seller_id
    FROM POOrders p INNER JOIN vendorexport.mapping_vendorseller m ON m.VendorID = p.VendorID
    WHERE p.POID = poid;
END //

CREATE PROCEDURE vendorexport_Seller_Get_ByVendorid(IN vendorid INT)
BEGIN
    SELECT m.SellerId AS seller_id FROM vendorexport.mapping_vendorseller m WHERE m.VendorID = vendorid;
END //

-- The items bought from the vendors mapped to a seller, under the vendor's item number.
CREATE PROCEDURE vendorexport_Item_Get_All(IN sellerid VARCHAR(100))
BEGIN
    SELECT iv.mfgNumber AS item_id, 'EA' AS item_unit, CAST(1 AS INT) AS item_unitquantity, 'Each' AS item_unitdescription,
           i.ItemID AS item_dbid, IFNULL(i.Item, '') AS item_name
    FROM vendorexport.mapping_vendorseller m
    INNER JOIN ICItemVendors iv ON iv.VendorID = m.VendorID
    INNER JOIN ICItems i ON i.ItemID = iv.ItemID
    WHERE m.SellerId = sellerid AND iv.mfgNumber IS NOT NULL
    ORDER BY i.ItemID;
END //

CREATE PROCEDURE vendorexport_Item_Get(IN itemid INT, IN sellerid VARCHAR(100))
BEGIN
    SELECT iv.mfgNumber AS item_id, 'EA' AS item_unit, CAST(1 AS INT) AS item_unitquantity, 'Each' AS item_unitdescription,
           i.ItemID AS item_dbid, IFNULL(i.Item, '') AS item_name
    FROM vendorexport.mapping_vendorseller m
    INNER JOIN ICItemVendors iv ON iv.VendorID = m.VendorID
    INNER JOIN ICItems i ON i.ItemID = iv.ItemID
    WHERE m.SellerId = sellerid AND i.ItemID = itemid AND iv.mfgNumber IS NOT NULL;
END //

-- The company vendors that use this export module.
CREATE PROCEDURE vendorexport_ErpVendor_Get(IN exportmoduleid INT)
BEGIN
    SELECT v.VendorID AS vendor_id, IFNULL(v.VendorNumber, '') AS vendor_name, IFNULL(v.VendorName, '') AS vendor_description
    FROM APVendors v WHERE v.ExportModuleId = exportmoduleid ORDER BY v.VendorNumber;
END //

CREATE PROCEDURE vendorexport_VendorMapping_Get()
BEGIN
    SELECT v.VendorID AS vendor_id, IFNULL(v.VendorNumber, '') AS vendor_name, IFNULL(v.VendorName, '') AS vendor_description,
           m.SellerId AS seller_id
    FROM vendorexport.mapping_vendorseller m INNER JOIN APVendors v ON v.VendorID = m.VendorID
    ORDER BY v.VendorNumber;
END //

CREATE PROCEDURE vendorexport_VendorMapping_Save(IN eautomateVendorid INT, IN poProcessorVendor VARCHAR(100))
BEGIN
    INSERT INTO vendorexport.mapping_vendorseller (VendorID, SellerId) VALUES (eautomateVendorid, poProcessorVendor);
END //

CREATE PROCEDURE vendorexport_VendorMapping_Reset()
BEGIN
    DELETE FROM vendorexport.mapping_vendorseller;
END //

CREATE PROCEDURE vendorexport_ErpShipmethod_Get()
BEGIN
    SELECT s.ShipMethodID AS shipmethod_id, IFNULL(s.ShipMethod, '') AS shipmethod_name, IFNULL(s.Description, '') AS shipmethod_description
    FROM SHShipMethods s ORDER BY s.ShipMethod;
END //

CREATE PROCEDURE vendorexport_ShipmethodMapping_Get()
BEGIN
    SELECT s.ShipMethodID AS shipmethod_id, IFNULL(s.ShipMethod, '') AS shipmethod_name, IFNULL(s.Description, '') AS shipmethod_description,
           m.Vendor AS vendorshipmethod_vendor, m.Carrier AS vendorshipmethod_carrier, m.ShipVia AS vendorshipmethod_shipvia
    FROM vendorexport.mapping_shipmethod m INNER JOIN SHShipMethods s ON s.ShipMethodID = m.ShipMethodID
    ORDER BY s.ShipMethod, m.Vendor;
END //

CREATE PROCEDURE vendorexport_ShipmethodMapping_Save(IN eautomateShipMethodID INT, IN poProcessorVendor VARCHAR(100), IN poProcessorCarrier VARCHAR(100), IN poProcessorShipVia VARCHAR(50))
BEGIN
    INSERT INTO vendorexport.mapping_shipmethod (ShipMethodID, Vendor, Carrier, ShipVia)
    VALUES (eautomateShipMethodID, poProcessorVendor, IFNULL(poProcessorCarrier, ''), IFNULL(poProcessorShipVia, ''));
END //

CREATE PROCEDURE vendorexport_ShipmethodMapping_Reset()
BEGIN
    DELETE FROM vendorexport.mapping_shipmethod;
END //

-- Stages a receipt's order and returns its id, or NULL when that receipt of that order is already staged.
CREATE PROCEDURE vendorexport_ShippingReceipt_Save_Header(IN vendor VARCHAR(100), IN shippingreceiptnumber VARCHAR(50), IN shippingreceiptdate DATETIME, IN ponumber VARCHAR(50))
BEGIN
    IF EXISTS (SELECT 1 FROM vendorexport.StagedShippingReceipts r
               WHERE r.SellerId = vendor AND r.Number = shippingreceiptnumber AND r.PoNumber = ponumber) THEN
        SELECT NULL AS Id;
    ELSE
        INSERT INTO vendorexport.StagedShippingReceipts (SellerId, Number, Date, PoNumber) VALUES (vendor, shippingreceiptnumber, shippingreceiptdate, ponumber);
        SELECT r.Id FROM vendorexport.StagedShippingReceipts r WHERE r.Id = LAST_INSERT_ID();
    END IF;
END //

CREATE PROCEDURE vendorexport_ShippingReceipt_Save_Item(IN shippingreceiptid INT, IN itemnumber VARCHAR(50), IN quantity DECIMAL(19,4))
BEGIN
    INSERT INTO vendorexport.StagedShippingReceiptItems (ShippingReceiptId, ItemNumber, Quantity) VALUES (shippingreceiptid, itemnumber, quantity);
END //

-- Stages an invoice and returns its id, or NULL when the seller's invoice is already staged.
CREATE PROCEDURE vendorexport_Invoice_Save_Header(IN seller VARCHAR(100), IN invoicenumber VARCHAR(50), IN invoicedate DATETIME)
BEGIN
    IF EXISTS (SELECT 1 FROM vendorexport.stagedinvoices i WHERE i.SellerId = seller AND i.Number = invoicenumber) THEN
        SELECT NULL AS Id;
    ELSE
        INSERT INTO vendorexport.stagedinvoices (SellerId, Number, Date) VALUES (seller, invoicenumber, invoicedate);
        SELECT i.Id FROM vendorexport.stagedinvoices i WHERE i.Id = LAST_INSERT_ID();
    END IF;
END //

CREATE PROCEDURE vendorexport_Invoice_Save_Tax(IN invoiceid INT, IN taxcode VARCHAR(20), IN amount DECIMAL(19,4))
BEGIN
    INSERT INTO vendorexport.stagedinvoicetaxdetails (InvoiceId, TaxCode, Amount) VALUES (invoiceid, taxcode, amount);
END //

CREATE PROCEDURE vendorexport_Invoice_Save_Item(IN invoiceid INT, IN ponumber VARCHAR(50), IN linenumber INT, IN itemnumber VARCHAR(50), IN description VARCHAR(255),
                                   IN quantity DECIMAL(19,4), IN unitcost DECIMAL(19,4), IN freight DECIMAL(19,4), IN taxcode VARCHAR(20))
BEGIN
    INSERT INTO vendorexport.stagedinvoiceitems (InvoiceId, PoNumber, LineNumber, ItemNumber, Description, Quantity, UnitCost, Freight, TaxCode)
    VALUES (invoiceid, ponumber, linenumber, itemnumber, description, quantity, unitcost, freight, taxcode);
END //

CREATE PROCEDURE vendorexport_Configuration_Get(IN exportmoduleid INT)
BEGIN
    SELECT c.VendorConnectorUrl, c.DealerAuthToken, c.DealerPassKey, c.DefaultFreightItem, c.DefaultMiscItem
    FROM vendorexport.configuration c WHERE c.ExportModuleId = exportmoduleid;
END //

CREATE PROCEDURE vendorexport_Configuration_Save(IN exportmoduleid INT, IN vendorconnectorurl VARCHAR(255), IN dealerauthtoken VARCHAR(100),
                                    IN dealerpasskey VARCHAR(100), IN defaultfreightitem VARCHAR(50), IN defaultmiscitem VARCHAR(50))
BEGIN
    DELETE FROM vendorexport.configuration WHERE vendorexport.configuration.ExportModuleId = exportmoduleid;
    INSERT INTO vendorexport.configuration (ExportModuleId, VendorConnectorUrl, DealerAuthToken, DealerPassKey, DefaultFreightItem, DefaultMiscItem)
    VALUES (exportmoduleid, vendorconnectorurl, dealerauthtoken, dealerpasskey, defaultfreightitem, defaultmiscitem);
END //

CREATE PROCEDURE vendorexport_Configuration_Reset(IN exportmoduleid INT)
BEGIN
    DELETE FROM vendorexport.configuration WHERE vendorexport.configuration.ExportModuleId = exportmoduleid;
END //
DELIMITER ;
