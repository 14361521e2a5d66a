-- 006 eaAddIns: accessory transfer (frmAccTransferWarehouses, frmAccTransfers, CoICTransfer) and contract
-- accrual amortization (SCContractAccrualAmortizations).

-- T-SQL's dbo.ObjectExists(name, type): 1 when the company database holds the table ('U'), procedure ('P') or
-- function ('FN') of that name.
DROP FUNCTION IF EXISTS ObjectExists;
DELIMITER //
CREATE FUNCTION ObjectExists(vs_Name VARCHAR(300), vs_Type VARCHAR(2)) RETURNS BIT READS SQL DATA
BEGIN
    DECLARE s VARCHAR(300) DEFAULT LOWER(SUBSTRING_INDEX(REPLACE(REPLACE(vs_Name, '[', ''), ']', ''), '.', -1));
    IF vs_Type = 'U' THEN
        RETURN EXISTS (SELECT 1 FROM information_schema.TABLES WHERE TABLE_SCHEMA = DATABASE() AND LOWER(TABLE_NAME) = s);
    END IF;
    RETURN EXISTS (SELECT 1 FROM information_schema.ROUTINES WHERE ROUTINE_SCHEMA = DATABASE() AND LOWER(ROUTINE_NAME) = s
        AND ROUTINE_TYPE = CASE vs_Type WHEN 'P' THEN 'PROCEDURE' ELSE 'FUNCTION' END);
END //
DELIMITER ;

-- Stock by bin: a warehouse's bins each hold one stock type; the quantity of an item in a bin.
ALTER TABLE ICWarehouses
    ADD COLUMN IF NOT EXISTS WarehouseTypeID INT NULL,
    ADD COLUMN IF NOT EXISTS BranchID INT NULL;
CREATE TABLE IF NOT EXISTS ICBins (BinID INT NOT NULL AUTO_INCREMENT PRIMARY KEY, WarehouseID INT NOT NULL, Bin VARCHAR(50) NOT NULL,
    StockTypeID INT NULL);
CREATE TABLE IF NOT EXISTS ICItemBins (ItemBinID INT NOT NULL AUTO_INCREMENT PRIMARY KEY, ItemID INT NOT NULL, WarehouseID INT NOT NULL,
    BinID INT NOT NULL, QtyOnHand DECIMAL(19,4) NOT NULL DEFAULT 0);
ALTER TABLE ICItemWarehouses ADD COLUMN IF NOT EXISTS QtyOnHand DECIMAL(19,4) NOT NULL DEFAULT 0;
ALTER TABLE ICItems ADD COLUMN IF NOT EXISTS InventoryGLID INT NULL;

-- Transfer lines (the header is ICTransfers, 015) and the source bins of each line.
CREATE TABLE IF NOT EXISTS ICTransferDetails (TransferDetailID INT NOT NULL AUTO_INCREMENT PRIMARY KEY, TransferID INT NOT NULL,
    ItemID INT NOT NULL, SerialNumber VARCHAR(50) NULL, Quantity DECIMAL(19,4) NOT NULL DEFAULT 0, WarehouseID INT NULL,
    WarehouseTypeID INT NULL, BinID INT NULL, StockTypeID INT NULL, SourceStockTypeID INT NULL, BranchID INT NULL, DivisionID INT NULL,
    BalanceSheetGroupID INT NULL, AssetID INT NULL, GLID INT NULL);
CREATE TABLE IF NOT EXISTS ICTransferDetailBins (TransferDetailBinID INT NOT NULL AUTO_INCREMENT PRIMARY KEY, TransferDetailID INT NOT NULL,
    WarehouseID INT NOT NULL, BinID INT NOT NULL, Quantity DECIMAL(19,4) NOT NULL DEFAULT 0);

-- Divisions (the main one) and the balance sheet group of each branch and division.
CREATE TABLE IF NOT EXISTS GLDivisions (DivisionID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE GLDivisions ADD COLUMN IF NOT EXISTS MainDivision BIT NOT NULL DEFAULT 0;
CREATE TABLE IF NOT EXISTS GLBalanceSheetGroups (BalanceSheetGroupID INT NOT NULL AUTO_INCREMENT PRIMARY KEY, BalanceSheetGroup VARCHAR(50) NOT NULL);
CREATE TABLE IF NOT EXISTS GLBalanceSheetGroupDetails (BalanceSheetGroupDetailID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    BalanceSheetGroupID INT NOT NULL, BranchID INT NOT NULL, DivisionID INT NOT NULL);

-- Equipment in stock (a host and its accessories, SCEquipments.ParentEquipmentID): its warehouse, bin and fixed asset.
ALTER TABLE SCEquipments
    ADD COLUMN IF NOT EXISTS ParentEquipmentID INT NULL,
    ADD COLUMN IF NOT EXISTS WarehouseID INT NULL,
    ADD COLUMN IF NOT EXISTS BinID INT NULL,
    ADD COLUMN IF NOT EXISTS AssetID INT NULL;

-- The accessories of the host equipment in stock in the warehouses of ICAccessoryTransferWarehouses (both tables
-- made by frmAccTransferWarehouses.CreateList) that are not yet in their host's bin: each is to go into the host's
-- bin (AssembledBinID) out of the bin that holds it in the host's warehouse (AvailableBinID): a serialized one's
-- own bin (ICSerialNumbers), else the bin other than the host's with the most of the item.
DELIMITER //
DROP PROCEDURE IF EXISTS IC_AccessoryTransferListCreate //
CREATE PROCEDURE IC_AccessoryTransferListCreate()
BEGIN
    INSERT INTO ICAccessoryTransfer (HostEquipmentID, HostStatusID, HostWarehouseID, HostBinID, AccItemID, AccSerialNumber,
        AssembledBinID, AccQuantity, AvailableBinID, AvailableQty, AssetID, IsFixedAsset, DoTransfer)
    SELECT h.EquipmentID, NULL, h.WarehouseID, h.BinID, a.ItemID, a.SerialNumber, h.BinID, 1, sn.BinID,
           (SELECT COALESCE(SUM(ib.QtyOnHand), 0) FROM ICItemBins ib WHERE ib.ItemID = a.ItemID AND ib.WarehouseID = h.WarehouseID AND ib.BinID = sn.BinID),
           h.AssetID, h.AssetID IS NOT NULL, 0
    FROM SCEquipments h
        INNER JOIN ICAccessoryTransferWarehouses tw ON tw.WarehouseID = h.WarehouseID
        INNER JOIN SCEquipments a ON a.ParentEquipmentID = h.EquipmentID AND a.Active = 1
        INNER JOIN ICSerialNumbers sn ON sn.ItemID = a.ItemID AND sn.SerialNumber = a.SerialNumber AND sn.WarehouseID = h.WarehouseID
    WHERE h.Active = 1 AND COALESCE(a.SerialNumber, '') <> '' AND COALESCE(sn.BinID, 0) <> COALESCE(h.BinID, 0);

    INSERT INTO ICAccessoryTransfer (HostEquipmentID, HostStatusID, HostWarehouseID, HostBinID, AccItemID, AccSerialNumber,
        AssembledBinID, AccQuantity, AvailableBinID, AvailableQty, AssetID, IsFixedAsset, DoTransfer)
    SELECT h.EquipmentID, NULL, h.WarehouseID, h.BinID, a.ItemID, '', h.BinID, 1,
           (SELECT ib.BinID FROM ICItemBins ib WHERE ib.ItemID = a.ItemID AND ib.WarehouseID = h.WarehouseID
                AND ib.BinID <> COALESCE(h.BinID, 0) AND ib.QtyOnHand > 0 ORDER BY ib.QtyOnHand DESC, ib.BinID LIMIT 1),
           (SELECT ib.QtyOnHand FROM ICItemBins ib WHERE ib.ItemID = a.ItemID AND ib.WarehouseID = h.WarehouseID
                AND ib.BinID <> COALESCE(h.BinID, 0) AND ib.QtyOnHand > 0 ORDER BY ib.QtyOnHand DESC, ib.BinID LIMIT 1),
           h.AssetID, h.AssetID IS NOT NULL, 0
    FROM SCEquipments h
        INNER JOIN ICAccessoryTransferWarehouses tw ON tw.WarehouseID = h.WarehouseID
        INNER JOIN SCEquipments a ON a.ParentEquipmentID = h.EquipmentID AND a.Active = 1
    WHERE h.Active = 1 AND COALESCE(a.SerialNumber, '') = '';
END //
DELIMITER ;

-- The list dialogs: the warehouses to build the list from (form 100018), the queued accessories (form 100019).
-- frmAccTransfers reads the aliases at, e, w, a2 (the bin the accessory goes to) and a3 (the bin it comes from), and takes
-- the list's FROM at the first "FROM " of its query: no column alias may hold that word. The accessory list's last column
-- (format hint 1) gives its rows check boxes: the rows checked are the ones Transfer marks (DoTransfer) and transfers.
DELETE FROM ListDialogTypes WHERE DialogType IN ('IC_WAREHOUSES_ACCTRAN', 'IC_ACCESSORY_TRANSFER');
INSERT INTO ListDialogTypes (DialogType, DialogTitle, SQLSelect, SQLFrom, ColumnString, InterfaceObjectID) VALUES
 ('IC_WAREHOUSES_ACCTRAN', 'Accessory Transfer Warehouses',
  'SELECT w.WarehouseID AS ID, w.WarehouseID, w.Warehouse, w.Description',
  'FROM ICWarehouses w', 'Warehouse ID,1,Warehouse,0,Description,0', 100018),
 ('IC_ACCESSORY_TRANSFER', 'Accessory Transfers',
  'SELECT at.AccessoryTransferID AS ID, e.EquipmentNumber AS Equipment, e.SerialNumber AS [Serial Number], w.Warehouse, i.Item AS Accessory, at.AccSerialNumber AS [Accessory Serial], at.AccQuantity AS Quantity, a3.Bin AS [Source Bin], at.AvailableQty AS Available, a2.Bin AS [To Bin], at.Status, at.DoTransfer AS Transfer',
  'FROM ICAccessoryTransfer at INNER JOIN SCEquipments e ON e.EquipmentID = at.HostEquipmentID INNER JOIN ICWarehouses w ON w.WarehouseID = at.HostWarehouseID INNER JOIN ICItems i ON i.ItemID = at.AccItemID LEFT JOIN ICBins a2 ON a2.BinID = at.AssembledBinID LEFT JOIN ICBins a3 ON a3.BinID = at.AvailableBinID',
  'Equipment,0,0,Serial Number,0,0,Warehouse,0,0,Accessory,0,0,Accessory Serial,0,0,Quantity,1,0,Source Bin,0,0,Available,1,0,To Bin,0,0,Status,0,0,Transfer,2,1', 100019);

-- Contract accrual amortization: a contract's lease schedule terms (SHAmortizations, the schedule itself is computed),
-- the contract fields the schedule sets, the accrual account of the contract code, the lease interest misc charge.
CREATE TABLE IF NOT EXISTS SHAmortizations (AmortizationID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SHAmortizations
    ADD COLUMN IF NOT EXISTS FundingDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS PaymentStartDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS PaymentEndDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS LastPaymentDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS NextPaymentDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS TerminationDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS Term INT NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS AmortizationTerminationCodeID INT NULL,
    ADD COLUMN IF NOT EXISTS InterestRate DOUBLE NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS FinancedAmount DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS PaymentAmount DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS InterestTotal DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS PaymentBalance DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS InterestBalance DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS FinancedBalance DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS FinancedGLID INT NULL,
    ADD COLUMN IF NOT EXISTS BuyoutAmount DECIMAL(19,4) NULL,
    ADD COLUMN IF NOT EXISTS BuyoutPrincipalAmount DECIMAL(19,4) NULL,
    ADD COLUMN IF NOT EXISTS BuyoutInterestAmount DECIMAL(19,4) NULL,
    ADD COLUMN IF NOT EXISTS BuyoutGLID INT NULL,
    ADD COLUMN IF NOT EXISTS CreatorID VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS CreateDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS UpdatorID VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS LastUpdate DATETIME NULL;
ALTER TABLE SCContracts
    ADD COLUMN IF NOT EXISTS BillToID INT NULL,
    ADD COLUMN IF NOT EXISTS AccrualAmortizationID INT NULL,
    ADD COLUMN IF NOT EXISTS StartDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS ExpDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS ExpDateInitial DATETIME NULL,
    ADD COLUMN IF NOT EXISTS ContractCodeID INT NULL,
    ADD COLUMN IF NOT EXISTS BaseRate DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS BaseRatePeriod INT NULL,
    ADD COLUMN IF NOT EXISTS BaseRatePeriodType INT NULL,
    ADD COLUMN IF NOT EXISTS BaseArrears BIT NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS BaseBillingCycleID INT NULL,
    ADD COLUMN IF NOT EXISTS BaseLastBillingDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS BaseNextBillingDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS BaseBilledThruDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS BaseLastAccrualDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS BaseNextAccrualDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS BaseAccruedThruDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS BasePreBillingNoDays INT NULL,
    ADD COLUMN IF NOT EXISTS BasePreBillingNoMonths INT NULL,
    ADD COLUMN IF NOT EXISTS UnearnedBalance DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS Taxable BIT NOT NULL DEFAULT 1;
CREATE TABLE IF NOT EXISTS SCContractCodeBases (ContractCodeBaseID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SCContractCodeBases
    ADD COLUMN IF NOT EXISTS ContractCodeID INT NULL,
    ADD COLUMN IF NOT EXISTS AccrualGLID INT NULL,
    ADD COLUMN IF NOT EXISTS AccrualDeptID INT NULL;
CREATE TABLE IF NOT EXISTS SCContractMiscChargeCodes (MiscChargeCodeID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SCContractMiscChargeCodes
    ADD COLUMN IF NOT EXISTS MiscChargeCode VARCHAR(20) NULL,
    ADD COLUMN IF NOT EXISTS Description VARCHAR(100) NULL;
INSERT INTO SCContractMiscChargeCodes (MiscChargeCode, Description)
SELECT 'LEASEINT', 'Lease interest' FROM DUAL WHERE NOT EXISTS (SELECT 1 FROM SCContractMiscChargeCodes WHERE MiscChargeCode = 'LEASEINT');
CREATE TABLE IF NOT EXISTS SCContractMiscCharges (MiscChargeID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SCContractMiscCharges
    ADD COLUMN IF NOT EXISTS ContractID INT NULL,
    ADD COLUMN IF NOT EXISTS ChargeCodeID INT NULL,
    ADD COLUMN IF NOT EXISTS Description VARCHAR(100) NULL,
    ADD COLUMN IF NOT EXISTS Quantity DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS Rate DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS BillFrequencyID INT NULL,
    ADD COLUMN IF NOT EXISTS BillingEnabled BIT NOT NULL DEFAULT 1,
    ADD COLUMN IF NOT EXISTS BillWithID INT NULL,
    ADD COLUMN IF NOT EXISTS CreatorID VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS UpdatorID VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS LastUpdate DATETIME NULL;

-- A buyout ends the lease on the buyout date: the amortization is terminated there with the buyout amounts and
-- account, its balances are settled, and the contract expires on that date.
DELIMITER //
DROP PROCEDURE IF EXISTS SC_ContractAmortization_Accrual_Buyout //
CREATE PROCEDURE SC_ContractAmortization_Accrual_Buyout(IN vi_ContractID INT, IN vd_BuyoutDate DATETIME, IN vd_BuyoutAmount DECIMAL(19,4),
    IN vm_PrincipalAmount DECIMAL(19,4), IN vm_InterestAmount DECIMAL(19,4), IN vs_UserID VARCHAR(50), IN vi_BuyoutGLID INT)
BEGIN
    UPDATE SHAmortizations a INNER JOIN SCContracts c ON c.AccrualAmortizationID = a.AmortizationID
    SET a.TerminationDate = vd_BuyoutDate, a.BuyoutAmount = vd_BuyoutAmount, a.BuyoutPrincipalAmount = vm_PrincipalAmount,
        a.BuyoutInterestAmount = vm_InterestAmount, a.BuyoutGLID = vi_BuyoutGLID, a.LastPaymentDate = vd_BuyoutDate,
        a.NextPaymentDate = NULL, a.PaymentBalance = 0, a.InterestBalance = 0, a.FinancedBalance = 0,
        a.UpdatorID = vs_UserID, a.LastUpdate = NOW()
    WHERE c.ContractID = vi_ContractID;
    UPDATE SCContracts SET ExpDate = vd_BuyoutDate WHERE ContractID = vi_ContractID;
END //
DELIMITER ;

DELETE FROM LookupCtrlTypes WHERE Type = 'SC_CONTRACT';
INSERT INTO LookupCtrlTypes (Type, SQLSelect, SQLFrom, StaticBaseConstraints, SelectionConstraints, SearchCriteria, `Grouping`, ColumnString)
VALUES ('SC_CONTRACT', 'SELECT c.ContractID, c.ContractNumber', 'FROM SCContracts c', '', '', '', '', 'Contract,0');
