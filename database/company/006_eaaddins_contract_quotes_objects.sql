-- 006 eaAddIns: the quoted contract (CoSCQContract) with its equipment details, meter
-- groups and meters, its imports from a sales order / sales invoice / DQM quote, and the live contract it converts
-- into (DG.EA.BL.CoSCContract: SCContracts, SCContractDetails, SCContractMeterGroups(+Overages),
-- SCContractDetailMeters, SCContractMiscCharges, SCEquipments, MTMeters and the start meter readings).

-- The quoted contract header (the list's columns are in 006_eaaddins_contract_quotes.sql).
ALTER TABLE SCQContracts
    ADD COLUMN IF NOT EXISTS ContractID INT NULL,
    ADD COLUMN IF NOT EXISTS QContractWarningStatusID INT NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS ContactID INT NULL, ADD COLUMN IF NOT EXISTS Contact VARCHAR(100) NULL,
    ADD COLUMN IF NOT EXISTS Phone VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS Fax VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS BillToID INT NULL, ADD COLUMN IF NOT EXISTS BillToAttn VARCHAR(100) NULL,
    ADD COLUMN IF NOT EXISTS BillToAddress VARCHAR(255) NULL, ADD COLUMN IF NOT EXISTS BillToCity VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS BillToState VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS BillToZip VARCHAR(20) NULL,
    ADD COLUMN IF NOT EXISTS BillToCountry VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS SyncBillToAddress BIT NOT NULL DEFAULT 1,
    ADD COLUMN IF NOT EXISTS UseAlternateOvgBillTo BIT NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS Bill BIT NOT NULL DEFAULT 1,
    ADD COLUMN IF NOT EXISTS OvgBillToID INT NULL, ADD COLUMN IF NOT EXISTS OvgBillToAttn VARCHAR(100) NULL,
    ADD COLUMN IF NOT EXISTS OvgBillToAddress VARCHAR(255) NULL, ADD COLUMN IF NOT EXISTS OvgBillToCity VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS OvgBillToState VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS OvgBillToZip VARCHAR(20) NULL,
    ADD COLUMN IF NOT EXISTS OvgBillToCountry VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS SyncOvgBillToAddress BIT NOT NULL DEFAULT 1,
    ADD COLUMN IF NOT EXISTS OvgBillToTermID INT NULL, ADD COLUMN IF NOT EXISTS OvgBillToChargeMethodID INT NULL,
    ADD COLUMN IF NOT EXISTS OvgBillToChargeAccountID INT NULL, ADD COLUMN IF NOT EXISTS OvgBillToTaxable BIT NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS OvgBillToTaxCodeID INT NULL, ADD COLUMN IF NOT EXISTS OvgBillToTaxExemptCodeID INT NULL,
    ADD COLUMN IF NOT EXISTS OvgBillToUseIndividualTaxCodes BIT NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS OvgBillToReportDefinitionGroupID INT NULL,
    ADD COLUMN IF NOT EXISTS AllowMeterEstimation BIT NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS ContractCodeID INT NULL,
    ADD COLUMN IF NOT EXISTS BillCodeID INT NULL, ADD COLUMN IF NOT EXISTS TaxCodeID INT NULL, ADD COLUMN IF NOT EXISTS Taxable BIT NOT NULL DEFAULT 1,
    ADD COLUMN IF NOT EXISTS TaxExemptCodeID INT NULL, ADD COLUMN IF NOT EXISTS UseIndividualTaxCodes BIT NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS BillGroupID INT NULL, ADD COLUMN IF NOT EXISTS BaseStartBillingDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS BaseBillingCycleID INT NULL, ADD COLUMN IF NOT EXISTS BaseArrears BIT NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS SumIndividualBaseRates BIT NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS BaseRate DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS BaseRatePeriod INT NOT NULL DEFAULT 1, ADD COLUMN IF NOT EXISTS BaseRatePeriodType INT NOT NULL DEFAULT 1,
    ADD COLUMN IF NOT EXISTS BasePreBillingNoDays INT NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS BasePreBillingNoMonths INT NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS OverageStartBillingDate DATETIME NULL, ADD COLUMN IF NOT EXISTS OverageBillingCycleID INT NULL,
    ADD COLUMN IF NOT EXISTS LeaseSchedule VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS GroupInvoices BIT NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS PONumber VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS MiscChargeTaxFlagID INT NOT NULL DEFAULT 1,
    ADD COLUMN IF NOT EXISTS MiscChargeTaxFlag INT NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS BillingEnabled BIT NOT NULL DEFAULT 1,
    ADD COLUMN IF NOT EXISTS MiscChargeBillCycleFlag INT NOT NULL DEFAULT 1, ADD COLUMN IF NOT EXISTS MiscChargeDescription VARCHAR(255) NULL,
    ADD COLUMN IF NOT EXISTS MiscChargeQuantity DOUBLE NULL, ADD COLUMN IF NOT EXISTS MiscChargeRate DOUBLE NULL,
    ADD COLUMN IF NOT EXISTS MiscChargeGLID INT NULL, ADD COLUMN IF NOT EXISTS MiscChargeDeptID INT NULL,
    ADD COLUMN IF NOT EXISTS MiscContinuous BIT NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS BillFrequencyID INT NULL,
    ADD COLUMN IF NOT EXISTS Remarks TEXT NULL, ADD COLUMN IF NOT EXISTS Renewable BIT NOT NULL DEFAULT 1,
    ADD COLUMN IF NOT EXISTS RenewalCycleID INT NULL, ADD COLUMN IF NOT EXISTS BranchID INT NULL, ADD COLUMN IF NOT EXISTS DivisionID INT NULL,
    ADD COLUMN IF NOT EXISTS TermID INT NULL, ADD COLUMN IF NOT EXISTS SalesRepID INT NULL, ADD COLUMN IF NOT EXISTS ReportDefinitionGroupID INT NULL,
    ADD COLUMN IF NOT EXISTS JobID INT NULL, ADD COLUMN IF NOT EXISTS ServiceHourCodeID INT NULL, ADD COLUMN IF NOT EXISTS MiscChargeCodeID INT NULL,
    ADD COLUMN IF NOT EXISTS ChargeMethodID INT NULL, ADD COLUMN IF NOT EXISTS ChargeAccountID INT NULL,
    ADD COLUMN IF NOT EXISTS PooledUsageLimit BIT NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS EnableAgentUsageAlert BIT NOT NULL DEFAULT 1,
    ADD COLUMN IF NOT EXISTS ContractAdjCodeID INT NULL, ADD COLUMN IF NOT EXISTS OneTimeRemark VARCHAR(255) NULL,
    ADD COLUMN IF NOT EXISTS Notes TEXT NULL,
    ADD COLUMN IF NOT EXISTS CreatorID VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS CreateDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS UpdatorID VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS LastUpdate DATETIME NULL;

CREATE TABLE IF NOT EXISTS SCQContractDetails (QContractDetailID INT NOT NULL AUTO_INCREMENT PRIMARY KEY, QContractID INT NOT NULL,
    EquipmentID INT NULL, EquipmentSourceMethod INT NOT NULL DEFAULT 0, EquipmentNumber VARCHAR(50) NULL, EquipmentInstance INT NOT NULL DEFAULT 0,
    SerialNumber VARCHAR(50) NULL, ItemID INT NULL, Item VARCHAR(50) NULL, MakeID INT NULL, Make VARCHAR(50) NULL, ModelID INT NULL,
    Model VARCHAR(50) NULL, Quantity DOUBLE NOT NULL DEFAULT 1, UnitBaseRate DECIMAL(19,4) NOT NULL DEFAULT 0,
    BaseRate DECIMAL(19,4) NOT NULL DEFAULT 0, StartDate DATETIME NULL, BillStartDate DATETIME NULL, LocationID INT NULL,
    LocationNumber VARCHAR(50) NULL, Location VARCHAR(255) NULL, SyncLocationAddress BIT NOT NULL DEFAULT 1, Address VARCHAR(255) NULL,
    City VARCHAR(50) NULL, State VARCHAR(50) NULL, Zip VARCHAR(20) NULL, Country VARCHAR(50) NULL, TaxCodeID INT NULL, Remarks TEXT NULL,
    IPAddress VARCHAR(50) NULL, MACAddress VARCHAR(50) NULL, BillCodeID INT NULL, BaseDistributionCodeID INT NULL, DivisionID INT NULL,
    BranchID INT NULL, BalanceSheetGroupID INT NULL, ServiceHourCodeID INT NULL, ConfigQuoteName VARCHAR(100) NULL, SONumber VARCHAR(50) NULL,
    InvoiceNumber VARCHAR(50) NULL, ConfigQuoteDetailID INT NULL, SODetailBinID INT NULL, FulfillDetailBinID INT NULL,
    CreatorID VARCHAR(50) NULL, CreateDate DATETIME NULL, UpdatorID VARCHAR(50) NULL, LastUpdate DATETIME NULL);
CREATE TABLE IF NOT EXISTS SCQContractMeterGroups (QContractMeterGroupID INT NOT NULL AUTO_INCREMENT PRIMARY KEY, QContractID INT NOT NULL,
    QContractMeterGroup VARCHAR(50) NULL, Description VARCHAR(255) NULL, CoveredCopies DOUBLE NOT NULL DEFAULT 0, CreditRate DOUBLE NOT NULL DEFAULT 0,
    ApplyToExpiration BIT NOT NULL DEFAULT 0, OverageTypeID INT NULL, OverageMethodID INT NULL, UseOverages BIT NOT NULL DEFAULT 1,
    OverageRate DOUBLE NOT NULL DEFAULT 0, BillMeterGroupBaseAmount BIT NOT NULL DEFAULT 0, BaseRatePerCopy DOUBLE NOT NULL DEFAULT 0,
    RoundBaseAmountDigits INT NULL, BaseAmount DOUBLE NOT NULL DEFAULT 0, DistCodeID INT NULL, OverageBillingCycleID INT NULL,
    CreatorID VARCHAR(50) NULL, CreateDate DATETIME NULL, UpdatorID VARCHAR(50) NULL, LastUpdate DATETIME NULL);
CREATE TABLE IF NOT EXISTS SCQContractDetailMeters (QContractDetailMeterID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    QContractDetailID INT NOT NULL, QContractMeterGroupID INT NULL, MeterID INT NULL, MeterTypeID INT NULL, MeterType VARCHAR(50) NULL,
    StartMeterReadingDate DATETIME NULL, StartMeterReadingOverrideBillingDate DATETIME NULL, StartMeterReadingDisplay DOUBLE NOT NULL DEFAULT 0,
    StartMeterReadingActual DOUBLE NOT NULL DEFAULT 0, StartMeterReadingIsEstimate BIT NOT NULL DEFAULT 0,
    ExpectedMonthlyVolume DOUBLE NOT NULL DEFAULT 0,
    CreatorID VARCHAR(50) NULL, CreateDate DATETIME NULL, UpdatorID VARCHAR(50) NULL, LastUpdate DATETIME NULL);
CREATE TABLE IF NOT EXISTS SCContractDetailNotes (NoteID INT NOT NULL AUTO_INCREMENT PRIMARY KEY, Note TEXT NULL,
    CreatorID VARCHAR(50) NULL, CreateDate DATETIME NULL, UpdatorID VARCHAR(50) NULL, LastUpdate DATETIME NULL);

-- What the details show of items, models, makes and locations.
CREATE TABLE IF NOT EXISTS ICModelCategories (ModelCategoryID INT NOT NULL AUTO_INCREMENT PRIMARY KEY, ModelCategory VARCHAR(50) NULL);
CREATE TABLE IF NOT EXISTS ICEquipmentCodes (EquipmentCodeID INT NOT NULL AUTO_INCREMENT PRIMARY KEY, EquipmentCode VARCHAR(50) NULL);
ALTER TABLE ICModels ADD COLUMN IF NOT EXISTS ModelCategoryID INT NULL, ADD COLUMN IF NOT EXISTS MakeID INT NULL, ADD COLUMN IF NOT EXISTS Model VARCHAR(50) NULL;
ALTER TABLE ICMakes ADD COLUMN IF NOT EXISTS Make VARCHAR(50) NULL;
ALTER TABLE ICItems ADD COLUMN IF NOT EXISTS EquipmentCodeID INT NULL, ADD COLUMN IF NOT EXISTS Serialized BIT NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS ModelID INT NULL;
ALTER TABLE ARCustomers ADD COLUMN IF NOT EXISTS LocationID INT NULL, ADD COLUMN IF NOT EXISTS BranchID INT NULL,
    ADD COLUMN IF NOT EXISTS TaxCodeID INT NULL, ADD COLUMN IF NOT EXISTS TaxExemptCodeID INT NULL, ADD COLUMN IF NOT EXISTS Taxable BIT NOT NULL DEFAULT 1,
    ADD COLUMN IF NOT EXISTS TermID INT NULL, ADD COLUMN IF NOT EXISTS SalesRepID INT NULL, ADD COLUMN IF NOT EXISTS Attn VARCHAR(100) NULL,
    ADD COLUMN IF NOT EXISTS Country VARCHAR(50) NULL;
CREATE TABLE IF NOT EXISTS SHTaxCodes (TaxCodeID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SHTaxCodes ADD COLUMN IF NOT EXISTS Description VARCHAR(255) NULL;

-- Equipment, meters, meter types of models, and reading groups as the live contract writes them.
ALTER TABLE SCEquipments
    ADD COLUMN IF NOT EXISTS ContractID INT NULL, ADD COLUMN IF NOT EXISTS LocationID INT NULL, ADD COLUMN IF NOT EXISTS BranchID INT NULL,
    ADD COLUMN IF NOT EXISTS ModelID INT NULL, ADD COLUMN IF NOT EXISTS BillCodeID INT NULL, ADD COLUMN IF NOT EXISTS Location VARCHAR(255) NULL,
    ADD COLUMN IF NOT EXISTS IPAddress VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS MACAddress VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS NoteID INT NULL, ADD COLUMN IF NOT EXISTS NoteFlag INT NOT NULL DEFAULT 0;
ALTER TABLE MTMeters ADD COLUMN IF NOT EXISTS SequentialMeter BIT NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS TargetMonthlyVolume DOUBLE NOT NULL DEFAULT 0;
CREATE TABLE IF NOT EXISTS MTModelMeters (ModelMeterID INT NOT NULL AUTO_INCREMENT PRIMARY KEY, ModelID INT NOT NULL, MeterTypeID INT NOT NULL);
ALTER TABLE MTModelMeters ADD COLUMN IF NOT EXISTS SequentialMeter BIT NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS TargetMonthlyVolume DOUBLE NOT NULL DEFAULT 0;
ALTER TABLE MTMeterTypes ADD COLUMN IF NOT EXISTS Active BIT NOT NULL DEFAULT 1;
ALTER TABLE MTMeterReadingGroups ADD COLUMN IF NOT EXISTS OverrideBillingDate DATETIME NULL, ADD COLUMN IF NOT EXISTS EquipmentID INT NULL,
    ADD COLUMN IF NOT EXISTS Source VARCHAR(100) NULL;
ALTER TABLE MTMeterReadings ADD COLUMN IF NOT EXISTS IsEstimate BIT NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS IsValid BIT NOT NULL DEFAULT 1;
ALTER TABLE SCBillingCycles ADD COLUMN IF NOT EXISTS Years INT NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS Days INT NOT NULL DEFAULT 0;
ALTER TABLE SCContractCodes ADD COLUMN IF NOT EXISTS BaseDistributionCodeID INT NULL;
ALTER TABLE GLBranches ADD COLUMN IF NOT EXISTS BillCodeID INT NULL;
CREATE TABLE IF NOT EXISTS GLBalanceSheetGroups (BalanceSheetGroupID INT NOT NULL AUTO_INCREMENT PRIMARY KEY, BalanceSheetGroup VARCHAR(50) NOT NULL);
ALTER TABLE GLBalanceSheetGroups ADD COLUMN IF NOT EXISTS MainGroup BIT NOT NULL DEFAULT 0;

-- The live contract.
ALTER TABLE SCContracts
    ADD COLUMN IF NOT EXISTS Contact VARCHAR(100) NULL, ADD COLUMN IF NOT EXISTS Phone VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS Fax VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS BillToID INT NULL, ADD COLUMN IF NOT EXISTS BillToAttn VARCHAR(100) NULL,
    ADD COLUMN IF NOT EXISTS BillToAddress VARCHAR(255) NULL, ADD COLUMN IF NOT EXISTS BillToCity VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS BillToState VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS BillToZip VARCHAR(20) NULL,
    ADD COLUMN IF NOT EXISTS BillToCountry VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS SyncBillToAddress BIT NOT NULL DEFAULT 1,
    ADD COLUMN IF NOT EXISTS Bill BIT NOT NULL DEFAULT 1, ADD COLUMN IF NOT EXISTS UseAlternateOvgBillTo BIT NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS OvgBillToID INT NULL, ADD COLUMN IF NOT EXISTS OvgBillToAttn VARCHAR(100) NULL,
    ADD COLUMN IF NOT EXISTS OvgBillToAddress VARCHAR(255) NULL, ADD COLUMN IF NOT EXISTS OvgBillToCity VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS OvgBillToState VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS OvgBillToZip VARCHAR(20) NULL,
    ADD COLUMN IF NOT EXISTS OvgBillToCountry VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS SyncOvgBillToAddress BIT NOT NULL DEFAULT 1,
    ADD COLUMN IF NOT EXISTS OvgBillToTermID INT NULL, ADD COLUMN IF NOT EXISTS OvgBillToChargeAccountID INT NULL,
    ADD COLUMN IF NOT EXISTS OvgBillToChargeMethodID INT NULL, ADD COLUMN IF NOT EXISTS OvgBillToTaxable BIT NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS OvgBillToTaxCodeID INT NULL, ADD COLUMN IF NOT EXISTS OvgBillToTaxExemptCodeID INT NULL,
    ADD COLUMN IF NOT EXISTS OvgBillToUseIndividualTaxCodes BIT NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS OvgBillToReportDefinitionGroupID INT NULL,
    ADD COLUMN IF NOT EXISTS AllowMeterEstimation BIT NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS BaseDistributionCodeID INT NULL,
    ADD COLUMN IF NOT EXISTS TaxCodeID INT NULL, ADD COLUMN IF NOT EXISTS Taxable BIT NOT NULL DEFAULT 1, ADD COLUMN IF NOT EXISTS TaxExemptCodeID INT NULL,
    ADD COLUMN IF NOT EXISTS UseIndividualTaxCodes BIT NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS BillingGroupID INT NULL,
    ADD COLUMN IF NOT EXISTS BaseBillingCycleID INT NULL, ADD COLUMN IF NOT EXISTS BaseLastBillingDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS BaseNextBillingDate DATETIME NULL, ADD COLUMN IF NOT EXISTS Accrual BIT NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS BaseAccrualCycleID INT NULL, ADD COLUMN IF NOT EXISTS BaseLastAccrualDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS BaseNextAccrualDate DATETIME NULL, ADD COLUMN IF NOT EXISTS BaseArrears BIT NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS SumIndividualBaseRates BIT NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS BaseRate DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS BaseRatePeriod INT NOT NULL DEFAULT 1, ADD COLUMN IF NOT EXISTS BaseRatePeriodType INT NOT NULL DEFAULT 1,
    ADD COLUMN IF NOT EXISTS BasePreBillingNoDays INT NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS BasePreBillingNoMonths INT NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS OverageBillingCycleID INT NULL, ADD COLUMN IF NOT EXISTS OverageLastBillingDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS OverageNextBillingDate DATETIME NULL, ADD COLUMN IF NOT EXISTS LeaseSchedule VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS GroupInvoices BIT NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS PONumber VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS Remarks TEXT NULL, ADD COLUMN IF NOT EXISTS Renewable BIT NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS RenewalCycleID INT NULL,
    ADD COLUMN IF NOT EXISTS BranchID INT NULL, ADD COLUMN IF NOT EXISTS DivisionID INT NULL, ADD COLUMN IF NOT EXISTS BalanceSheetGroupID INT NULL,
    ADD COLUMN IF NOT EXISTS TermID INT NULL, ADD COLUMN IF NOT EXISTS SalesRepID INT NULL, ADD COLUMN IF NOT EXISTS JobID INT NULL,
    ADD COLUMN IF NOT EXISTS ChargeAccountID INT NULL, ADD COLUMN IF NOT EXISTS ChargeMethodID INT NULL,
    ADD COLUMN IF NOT EXISTS EnableAgentUsageAlert BIT NOT NULL DEFAULT 1, ADD COLUMN IF NOT EXISTS PooledUsageLimit BIT NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS ServiceHourCodeID INT NULL, ADD COLUMN IF NOT EXISTS ContractAdjCodeID INT NULL,
    ADD COLUMN IF NOT EXISTS ExtendedTypeID INT NOT NULL DEFAULT 1, ADD COLUMN IF NOT EXISTS OneTimeRemark VARCHAR(255) NULL,
    ADD COLUMN IF NOT EXISTS PrintOneTimeRemark BIT NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS Activated DATETIME NULL,
    ADD COLUMN IF NOT EXISTS CreatorID VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS CreateDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS UpdatorID VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS LastUpdate DATETIME NULL;
CREATE TABLE IF NOT EXISTS SCContractDetails (ContractDetailID INT NOT NULL AUTO_INCREMENT PRIMARY KEY, ContractID INT NOT NULL);
ALTER TABLE SCContractDetails
    ADD COLUMN IF NOT EXISTS EquipmentID INT NULL, ADD COLUMN IF NOT EXISTS DetailInstance INT NOT NULL DEFAULT 1,
    ADD COLUMN IF NOT EXISTS ItemDesc VARCHAR(255) NULL, ADD COLUMN IF NOT EXISTS BaseRate DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS TaxCodeID INT NULL, ADD COLUMN IF NOT EXISTS BillCodeID INT NULL, ADD COLUMN IF NOT EXISTS ServiceHourCodeID INT NULL,
    ADD COLUMN IF NOT EXISTS StartDate DATETIME NULL, ADD COLUMN IF NOT EXISTS BillStartDate DATETIME NULL, ADD COLUMN IF NOT EXISTS LocationID INT NULL,
    ADD COLUMN IF NOT EXISTS Address VARCHAR(255) NULL, ADD COLUMN IF NOT EXISTS City VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS State VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS Zip VARCHAR(20) NULL, ADD COLUMN IF NOT EXISTS Country VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS SyncLocationAddress BIT NOT NULL DEFAULT 1, ADD COLUMN IF NOT EXISTS IPAddress VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS MACAddress VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS BranchID INT NULL, ADD COLUMN IF NOT EXISTS DivisionID INT NULL,
    ADD COLUMN IF NOT EXISTS BalanceSheetGroupID INT NULL, ADD COLUMN IF NOT EXISTS BaseDistributionCodeID INT NULL,
    ADD COLUMN IF NOT EXISTS StartMeterReadingDate DATETIME NULL, ADD COLUMN IF NOT EXISTS StartMeterReadingGroupID INT NULL;
CREATE TABLE IF NOT EXISTS SCContractMeterGroups (ContractMeterGroupID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SCContractMeterGroups
    ADD COLUMN IF NOT EXISTS ContractID INT NULL, ADD COLUMN IF NOT EXISTS ContractMeterGroup VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS Description VARCHAR(255) NULL, ADD COLUMN IF NOT EXISTS OverageMethodID INT NULL,
    ADD COLUMN IF NOT EXISTS CreditRate DOUBLE NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS ApplyToExpiration BIT NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS UseOverages BIT NOT NULL DEFAULT 1, ADD COLUMN IF NOT EXISTS CoveredCopies DOUBLE NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS OverageDistID INT NULL, ADD COLUMN IF NOT EXISTS BillMeterGroupBaseAmount BIT NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS BaseRatePerCopy DOUBLE NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS RoundBaseAmountDigits INT NOT NULL DEFAULT 2,
    ADD COLUMN IF NOT EXISTS BaseDistID INT NULL, ADD COLUMN IF NOT EXISTS OverageBillingCycleID INT NULL,
    ADD COLUMN IF NOT EXISTS OverageLastBillingDate DATETIME NULL, ADD COLUMN IF NOT EXISTS OverageNextBillingDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS MeterCount INT NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS ExpectedMonthlyVolume DOUBLE NOT NULL DEFAULT 0;
CREATE TABLE IF NOT EXISTS SCContractMeterGroupOverages (ContractMeterGroupOverageID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    ContractMeterGroupID INT NOT NULL, DetailID INT NOT NULL DEFAULT 1, Rate DOUBLE NOT NULL DEFAULT 0, RangeEnding DOUBLE NOT NULL DEFAULT 0);
CREATE TABLE IF NOT EXISTS SCContractDetailMeters (ContractDetailMeterID INT NOT NULL AUTO_INCREMENT PRIMARY KEY, ContractID INT NOT NULL,
    ContractDetailID INT NULL, ContractMeterGroupID INT NULL, MeterID INT NULL, EquipmentID INT NULL, MeterType VARCHAR(50) NULL,
    ExpectedMonthlyVolume DOUBLE NOT NULL DEFAULT 0, ActualMonthlyVolume DOUBLE NOT NULL DEFAULT 0, Active BIT NOT NULL DEFAULT 1,
    SequentialMeter BIT NOT NULL DEFAULT 0);
CREATE TABLE IF NOT EXISTS SCContractMiscCharges (MiscChargeID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SCContractMiscCharges
    ADD COLUMN IF NOT EXISTS ContractID INT NULL, ADD COLUMN IF NOT EXISTS ChargeCodeID INT NULL, ADD COLUMN IF NOT EXISTS Description VARCHAR(100) NULL,
    ADD COLUMN IF NOT EXISTS Quantity DECIMAL(19,4) NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS Rate DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS BillFrequencyID INT NULL, ADD COLUMN IF NOT EXISTS BillingEnabled BIT NOT NULL DEFAULT 1,
    ADD COLUMN IF NOT EXISTS BillWithID INT NULL, ADD COLUMN IF NOT EXISTS CreatorID VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS UpdatorID VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS LastUpdate DATETIME NULL;

-- The sources a quoted contract imports from: sales order lines with their serial numbers (bins), the fulfillment
-- lines invoiced from them, and DQM configuration quotes.
CREATE TABLE IF NOT EXISTS SOOrders (SOID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SOOrders ADD COLUMN IF NOT EXISTS SONumber VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS CustomerID INT NULL,
    ADD COLUMN IF NOT EXISTS BillToID INT NULL, ADD COLUMN IF NOT EXISTS BranchID INT NULL, ADD COLUMN IF NOT EXISTS TaxCodeID INT NULL,
    ADD COLUMN IF NOT EXISTS Description VARCHAR(255) NULL, ADD COLUMN IF NOT EXISTS ShipToID INT NULL;
CREATE TABLE IF NOT EXISTS SOOrderDetails (SODetailID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SOOrderDetails ADD COLUMN IF NOT EXISTS SOID INT NOT NULL, ADD COLUMN IF NOT EXISTS ItemID INT NULL,
    ADD COLUMN IF NOT EXISTS Quantity DECIMAL(19,4) NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS Price DECIMAL(19,4) NOT NULL DEFAULT 0;
CREATE TABLE IF NOT EXISTS SOOrderDetailBins (SODetailBinID INT NOT NULL AUTO_INCREMENT PRIMARY KEY, SODetailID INT NOT NULL,
    SerialNumber VARCHAR(50) NULL, Quantity DECIMAL(19,4) NOT NULL DEFAULT 1);
CREATE TABLE IF NOT EXISTS SOFulfills (FulfillID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SOFulfills ADD COLUMN IF NOT EXISTS SOID INT NOT NULL, ADD COLUMN IF NOT EXISTS InvoiceID INT NULL;
CREATE TABLE IF NOT EXISTS SOFulfillDetails (FulfillDetailID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SOFulfillDetails ADD COLUMN IF NOT EXISTS FulfillID INT NOT NULL, ADD COLUMN IF NOT EXISTS SODetailID INT NOT NULL,
    ADD COLUMN IF NOT EXISTS ItemID INT NULL, ADD COLUMN IF NOT EXISTS Quantity DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS Price DECIMAL(19,4) NOT NULL DEFAULT 0;
CREATE TABLE IF NOT EXISTS SOFulfillDetailBins (FulfillDetailBinID INT NOT NULL AUTO_INCREMENT PRIMARY KEY, FulfillDetailID INT NOT NULL,
    SODetailBinID INT NULL, SerialNumber VARCHAR(50) NULL, Quantity DECIMAL(19,4) NOT NULL DEFAULT 1);
CREATE TABLE IF NOT EXISTS ARInvoices (InvoiceID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE ARInvoices ADD COLUMN IF NOT EXISTS InvoiceNumber VARCHAR(50) NULL;
CREATE TABLE IF NOT EXISTS SAConfigQuotes (ConfigQuoteID INT NOT NULL AUTO_INCREMENT PRIMARY KEY, QuoteName VARCHAR(100) NULL,
    CustomerID INT NULL, Description VARCHAR(255) NULL);
CREATE TABLE IF NOT EXISTS SAConfigQuoteDetails (ConfigQuoteDetailID INT NOT NULL AUTO_INCREMENT PRIMARY KEY, ConfigQuoteID INT NOT NULL,
    DeviceItemID INT NULL, SerialNumber VARCHAR(50) NULL, Quantity DECIMAL(19,4) NOT NULL DEFAULT 1, BaseRate DECIMAL(19,4) NOT NULL DEFAULT 0);

DELIMITER //
-- The columns of a quoted-contract detail as CoSCQContractDetail.Load reads them, from the item, its model, make,
-- category and equipment code, and the location.
DROP PROCEDURE IF EXISTS SC_QContract_Load //
CREATE PROCEDURE SC_QContract_Load(IN vi_QContractID INT)
BEGIN
    SELECT q.* FROM SCQContracts q WHERE q.QContractID = vi_QContractID;

    SELECT d.*, i.Description, COALESCE(i.Serialized, 0) AS ItemSerialized, tc.Description AS TaxCode,
           i.EquipmentCodeID AS ItemEquipmentCodeID, ec.EquipmentCode AS ItemEquipmentCode, m.ModelCategoryID, mc.ModelCategory,
           loc.CustomerName AS LocationName
    FROM SCQContractDetails d
        LEFT JOIN ICItems i ON i.ItemID = d.ItemID
        LEFT JOIN ICModels m ON m.ModelID = d.ModelID
        LEFT JOIN ICModelCategories mc ON mc.ModelCategoryID = m.ModelCategoryID
        LEFT JOIN ICEquipmentCodes ec ON ec.EquipmentCodeID = i.EquipmentCodeID
        LEFT JOIN SHTaxCodes tc ON tc.TaxCodeID = d.TaxCodeID
        LEFT JOIN ARCustomers loc ON loc.CustomerID = d.LocationID
    WHERE d.QContractID = vi_QContractID ORDER BY d.QContractDetailID;

    SELECT g.*, om.OverageMethod, ot.ContractOverageType
    FROM SCQContractMeterGroups g
        LEFT JOIN SCOverageMethods om ON om.OverageMethodID = g.OverageMethodID
        LEFT JOIN SCContractOverageTypes ot ON ot.ContractOverageTypeID = g.OverageTypeID
    WHERE g.QContractID = vi_QContractID ORDER BY g.QContractMeterGroupID;

    -- Each meter carries the (1-based) positions of its detail and group in the two sets above.
    SELECT dm.*, d.EquipmentID, COALESCE(mt2.SequentialMeter, 0) AS SequentialMeter, d.QContractDetailIndex, g.QContractMeterGroupIndex
    FROM SCQContractDetailMeters dm
        INNER JOIN (SELECT QContractDetailID, EquipmentID, ROW_NUMBER() OVER (ORDER BY QContractDetailID) AS QContractDetailIndex
                    FROM SCQContractDetails WHERE QContractID = vi_QContractID) d ON d.QContractDetailID = dm.QContractDetailID
        LEFT JOIN (SELECT QContractMeterGroupID, ROW_NUMBER() OVER (ORDER BY QContractMeterGroupID) AS QContractMeterGroupIndex
                   FROM SCQContractMeterGroups WHERE QContractID = vi_QContractID) g ON g.QContractMeterGroupID = dm.QContractMeterGroupID
        LEFT JOIN MTMeters mt2 ON mt2.MeterID = dm.MeterID
    ORDER BY d.QContractDetailIndex, dm.QContractDetailMeterID;
END //

-- The error status of each draft (1 when a detail lacks its item, location, branch or division, else 0) and its
-- warning status (1 when a meter is in no meter group or a group has no overage rate).
DROP PROCEDURE IF EXISTS SC_QContractUpdateSubStatuses //
CREATE PROCEDURE SC_QContractUpdateSubStatuses()
BEGIN
    UPDATE SCQContracts q SET
        q.QContractErrorStatusID = CASE WHEN EXISTS (SELECT 1 FROM SCQContractDetails d WHERE d.QContractID = q.QContractID
            AND (d.ItemID IS NULL OR d.LocationID IS NULL OR d.BranchID IS NULL OR d.DivisionID IS NULL)) THEN 1 ELSE 0 END,
        q.QContractWarningStatusID = CASE WHEN EXISTS (SELECT 1 FROM SCQContractDetailMeters dm INNER JOIN SCQContractDetails d
            ON d.QContractDetailID = dm.QContractDetailID WHERE d.QContractID = q.QContractID AND dm.QContractMeterGroupID IS NULL)
            OR EXISTS (SELECT 1 FROM SCQContractMeterGroups g WHERE g.QContractID = q.QContractID AND g.OverageRate = 0) THEN 1 ELSE 0 END
    WHERE q.QContractStatusID = 1;
END //

-- A header as CoSCQContract.Import reads it, from the customer (billed to the bill-to customer when there is one).
DROP PROCEDURE IF EXISTS SC_QContract_ImportHeader //
CREATE PROCEDURE SC_QContract_ImportHeader(IN vi_CustomerID INT, IN vi_BillToID INT, IN vs_Description VARCHAR(255), IN vi_BranchID INT, IN vi_TaxCodeID INT)
BEGIN
    SELECT c.CustomerID, vs_Description AS Description, COALESCE(vi_BillToID, c.CustomerID) AS BillToID, b.Attn AS BillToAttn,
           b.Address AS BillToAddress, b.City AS BillToCity, b.State AS BillToState, b.Zip AS BillToZip, b.Country AS BillToCountry,
           COALESCE(vi_TaxCodeID, c.TaxCodeID) AS TaxCodeID, c.Taxable, c.TaxExemptCodeID,
           COALESCE(vi_BranchID, c.BranchID) AS BranchID, c.TermID, c.SalesRepID
    FROM ARCustomers c INNER JOIN ARCustomers b ON b.CustomerID = COALESCE(vi_BillToID, c.CustomerID)
    WHERE c.CustomerID = vi_CustomerID;
END //

-- Imports the equipment of a sales order: one detail per serial number of each item line (its bins), the rest of
-- the line's quantity as one detail without serial number; the location is the order's ship-to (else its customer).
DROP PROCEDURE IF EXISTS SC_QContract_ImportFromSalesOrder //
CREATE PROCEDURE SC_QContract_ImportFromSalesOrder(IN vi_SOID INT, IN vi_LastQContractDetailIndex INT, IN vi_LastQContractMeterGroupIndex INT)
BEGIN
    DECLARE iCustomerID INT; DECLARE iBillToID INT; DECLARE iBranchID INT; DECLARE iTaxCodeID INT; DECLARE sNumber VARCHAR(50);
    SELECT CustomerID, BillToID, BranchID, TaxCodeID, SONumber INTO iCustomerID, iBillToID, iBranchID, iTaxCodeID, sNumber
    FROM SOOrders WHERE SOID = vi_SOID;
    CALL SC_QContract_ImportHeader(iCustomerID, iBillToID, CONCAT('Sales order ', COALESCE(sNumber, '')), iBranchID, iTaxCodeID);

    SELECT 0 AS QContractDetailID, 0 AS EquipmentInstance, NULL AS EquipmentID, '(Next)' AS EquipmentNumber, 3 AS EquipmentSourceMethod,
           '' AS ConfigQuoteName, o.SONumber, '' AS InvoiceNumber, NULL AS ConfigQuoteDetailID, x.SODetailBinID, NULL AS FulfillDetailBinID,
           x.Quantity, sd.Price AS UnitBaseRate, sd.Price * x.Quantity AS BaseRate, '' AS Remarks, '' AS IPAddress, '' AS MACAddress,
           NULL AS BillCodeID, NULL AS BaseDistributionCodeID, o.BranchID, NULL AS DivisionID, NULL AS BalanceSheetGroupID,
           x.SerialNumber, i.Item, NULL AS ItemID, i.Description, COALESCE(i.Serialized, 0) AS ItemSerialized,
           NULL AS TaxCodeID, '' AS TaxCode, NULL AS MakeID, '' AS Make, NULL AS ModelID, '' AS Model,
           NULL AS ItemEquipmentCodeID, '' AS ItemEquipmentCode, NULL AS ModelCategoryID, '' AS ModelCategory,
           NULL AS StartDate, NULL AS BillStartDate, NULL AS LocationID, '' AS Location, loc.CustomerNumber AS LocationNumber,
           loc.CustomerName AS LocationName, 1 AS SyncLocationAddress, loc.Address, loc.City, loc.State, loc.Zip, loc.Country,
           NULL AS ServiceHourCodeID, NOW() AS CreateDate, '' AS CreatorID
    FROM (SELECT b.SODetailID, b.SODetailBinID, b.SerialNumber, b.Quantity, b.SODetailBinID AS SortKey
          FROM SOOrderDetailBins b INNER JOIN SOOrderDetails d ON d.SODetailID = b.SODetailID WHERE d.SOID = vi_SOID
          UNION ALL
          SELECT d.SODetailID, NULL, '', d.Quantity - COALESCE((SELECT SUM(b.Quantity) FROM SOOrderDetailBins b WHERE b.SODetailID = d.SODetailID), 0), 0
          FROM SOOrderDetails d WHERE d.SOID = vi_SOID
            AND d.Quantity > COALESCE((SELECT SUM(b.Quantity) FROM SOOrderDetailBins b WHERE b.SODetailID = d.SODetailID), 0)) x
        INNER JOIN SOOrderDetails sd ON sd.SODetailID = x.SODetailID
        INNER JOIN SOOrders o ON o.SOID = sd.SOID
        INNER JOIN ICItems i ON i.ItemID = sd.ItemID AND i.ModelID IS NOT NULL
        INNER JOIN ARCustomers loc ON loc.CustomerID = COALESCE(o.ShipToID, o.CustomerID)
    ORDER BY x.SODetailID, x.SortKey DESC;

    SELECT g.* FROM SCQContractMeterGroups g WHERE 1 = 0;
    SELECT dm.* FROM SCQContractDetailMeters dm WHERE 1 = 0;
END //

-- Imports the equipment of a sales invoice: the serial numbers (bins) of the fulfillment lines invoiced.
DROP PROCEDURE IF EXISTS SC_QContract_ImportFromSalesInvoice //
CREATE PROCEDURE SC_QContract_ImportFromSalesInvoice(IN vi_InvoiceID INT, IN vi_LastQContractDetailIndex INT, IN vi_LastQContractMeterGroupIndex INT)
BEGIN
    DECLARE iCustomerID INT; DECLARE iBillToID INT; DECLARE iBranchID INT; DECLARE iTaxCodeID INT; DECLARE sNumber VARCHAR(50);
    SELECT o.CustomerID, o.BillToID, o.BranchID, o.TaxCodeID, inv.InvoiceNumber INTO iCustomerID, iBillToID, iBranchID, iTaxCodeID, sNumber
    FROM SOFulfills f INNER JOIN SOOrders o ON o.SOID = f.SOID INNER JOIN ARInvoices inv ON inv.InvoiceID = f.InvoiceID
    WHERE f.InvoiceID = vi_InvoiceID LIMIT 1;
    CALL SC_QContract_ImportHeader(iCustomerID, iBillToID, CONCAT('Sales invoice ', COALESCE(sNumber, '')), iBranchID, iTaxCodeID);

    SELECT 0 AS QContractDetailID, 0 AS EquipmentInstance, NULL AS EquipmentID, '(Next)' AS EquipmentNumber, 3 AS EquipmentSourceMethod,
           '' AS ConfigQuoteName, o.SONumber, inv.InvoiceNumber, NULL AS ConfigQuoteDetailID, fb.SODetailBinID, fb.FulfillDetailBinID,
           fb.Quantity, fd.Price AS UnitBaseRate, fd.Price * fb.Quantity AS BaseRate, '' AS Remarks, '' AS IPAddress, '' AS MACAddress,
           NULL AS BillCodeID, NULL AS BaseDistributionCodeID, o.BranchID, NULL AS DivisionID, NULL AS BalanceSheetGroupID,
           fb.SerialNumber, i.Item, NULL AS ItemID, i.Description, COALESCE(i.Serialized, 0) AS ItemSerialized,
           NULL AS TaxCodeID, '' AS TaxCode, NULL AS MakeID, '' AS Make, NULL AS ModelID, '' AS Model,
           NULL AS ItemEquipmentCodeID, '' AS ItemEquipmentCode, NULL AS ModelCategoryID, '' AS ModelCategory,
           NULL AS StartDate, NULL AS BillStartDate, NULL AS LocationID, '' AS Location, loc.CustomerNumber AS LocationNumber,
           loc.CustomerName AS LocationName, 1 AS SyncLocationAddress, loc.Address, loc.City, loc.State, loc.Zip, loc.Country,
           NULL AS ServiceHourCodeID, NOW() AS CreateDate, '' AS CreatorID
    FROM SOFulfills f
        INNER JOIN ARInvoices inv ON inv.InvoiceID = f.InvoiceID
        INNER JOIN SOOrders o ON o.SOID = f.SOID
        INNER JOIN SOFulfillDetails fd ON fd.FulfillID = f.FulfillID
        INNER JOIN SOFulfillDetailBins fb ON fb.FulfillDetailID = fd.FulfillDetailID
        INNER JOIN ICItems i ON i.ItemID = fd.ItemID AND i.ModelID IS NOT NULL
        INNER JOIN ARCustomers loc ON loc.CustomerID = COALESCE(o.ShipToID, o.CustomerID)
    WHERE f.InvoiceID = vi_InvoiceID ORDER BY fb.FulfillDetailBinID;

    SELECT g.* FROM SCQContractMeterGroups g WHERE 1 = 0;
    SELECT dm.* FROM SCQContractDetailMeters dm WHERE 1 = 0;
END //

-- Imports the devices of a DQM configuration quote: each line's device item (its linked inventory item).
DROP PROCEDURE IF EXISTS SC_QContract_ImportFromDQMQuote //
CREATE PROCEDURE SC_QContract_ImportFromDQMQuote(IN vi_ConfigQuoteID INT, IN vi_LastQContractDetailIndex INT, IN vi_LastQContractMeterGroupIndex INT)
BEGIN
    DECLARE iCustomerID INT; DECLARE sDescription VARCHAR(255);
    SELECT CustomerID, COALESCE(Description, QuoteName) INTO iCustomerID, sDescription FROM SAConfigQuotes WHERE ConfigQuoteID = vi_ConfigQuoteID;
    CALL SC_QContract_ImportHeader(iCustomerID, NULL, sDescription, NULL, NULL);

    SELECT 0 AS QContractDetailID, 0 AS EquipmentInstance, NULL AS EquipmentID, '(Next)' AS EquipmentNumber, 1 AS EquipmentSourceMethod,
           q.QuoteName AS ConfigQuoteName, '' AS SONumber, '' AS InvoiceNumber, qd.ConfigQuoteDetailID, NULL AS SODetailBinID,
           NULL AS FulfillDetailBinID, qd.Quantity, qd.BaseRate AS UnitBaseRate, qd.BaseRate * qd.Quantity AS BaseRate, '' AS Remarks,
           '' AS IPAddress, '' AS MACAddress, NULL AS BillCodeID, NULL AS BaseDistributionCodeID, c.BranchID, NULL AS DivisionID,
           NULL AS BalanceSheetGroupID, COALESCE(qd.SerialNumber, '') AS SerialNumber, i.Item, NULL AS ItemID, i.Description,
           COALESCE(i.Serialized, 0) AS ItemSerialized, NULL AS TaxCodeID, '' AS TaxCode, NULL AS MakeID, di.Make, NULL AS ModelID, di.Model,
           NULL AS ItemEquipmentCodeID, '' AS ItemEquipmentCode, NULL AS ModelCategoryID, '' AS ModelCategory,
           NULL AS StartDate, NULL AS BillStartDate, NULL AS LocationID, '' AS Location, c.CustomerNumber AS LocationNumber,
           c.CustomerName AS LocationName, 1 AS SyncLocationAddress, c.Address, c.City, c.State, c.Zip, c.Country,
           NULL AS ServiceHourCodeID, NOW() AS CreateDate, '' AS CreatorID
    FROM SAConfigQuoteDetails qd
        INNER JOIN SAConfigQuotes q ON q.ConfigQuoteID = qd.ConfigQuoteID
        INNER JOIN SADeviceItems di ON di.DeviceItemID = qd.DeviceItemID
        INNER JOIN ICItems i ON i.ItemID = di.ItemID
        INNER JOIN ARCustomers c ON c.CustomerID = q.CustomerID
    WHERE qd.ConfigQuoteID = vi_ConfigQuoteID ORDER BY qd.ConfigQuoteDetailID;

    SELECT g.* FROM SCQContractMeterGroups g WHERE 1 = 0;
    SELECT dm.* FROM SCQContractDetailMeters dm WHERE 1 = 0;
END //

-- What the source line of a detail holds now: the sales order bin (with the invoice that fulfilled it) or the DQM
-- quote line; a bin or line no longer there answers quantity 0.
DROP PROCEDURE IF EXISTS SC_QContract_UpdateFromSourceTransactions //
CREATE PROCEDURE SC_QContract_UpdateFromSourceTransactions(IN vi_ConfigQuoteDetailID INT, IN vi_SODetailBinID INT)
BEGIN
    IF vi_SODetailBinID IS NOT NULL AND vi_SODetailBinID <> 0 THEN
        SELECT COALESCE(b.SerialNumber, '') AS SerialNumber, COALESCE(b.Quantity, 0) AS Quantity, o.SONumber, inv.InvoiceNumber,
               vi_SODetailBinID AS SODetailBinID, fb.FulfillDetailBinID
        FROM (SELECT vi_SODetailBinID AS ID) k
            LEFT JOIN SOOrderDetailBins b ON b.SODetailBinID = k.ID
            LEFT JOIN SOOrderDetails d ON d.SODetailID = b.SODetailID
            LEFT JOIN SOOrders o ON o.SOID = d.SOID
            LEFT JOIN SOFulfillDetailBins fb ON fb.SODetailBinID = b.SODetailBinID
            LEFT JOIN SOFulfillDetails fd ON fd.FulfillDetailID = fb.FulfillDetailID
            LEFT JOIN SOFulfills f ON f.FulfillID = fd.FulfillID
            LEFT JOIN ARInvoices inv ON inv.InvoiceID = f.InvoiceID
        LIMIT 1;
    ELSE
        SELECT COALESCE(qd.SerialNumber, '') AS SerialNumber, COALESCE(qd.Quantity, 0) AS Quantity, '' AS SONumber, '' AS InvoiceNumber,
               NULL AS SODetailBinID, NULL AS FulfillDetailBinID
        FROM (SELECT vi_ConfigQuoteDetailID AS ID) k LEFT JOIN SAConfigQuoteDetails qd ON qd.ConfigQuoteDetailID = k.ID;
    END IF;
END //

-- The DQM device item of a make and model.
DROP PROCEDURE IF EXISTS SC_QContract_FindSADeviceItems //
CREATE PROCEDURE SC_QContract_FindSADeviceItems(IN vs_Make VARCHAR(100), IN vs_Model VARCHAR(100))
BEGIN
    SELECT DeviceItemID, ItemID FROM SADeviceItems WHERE Make = vs_Make AND Model = vs_Model AND Active = 1 ORDER BY DeviceItemID;
END //

-- A meter's reading for a contract starting on the date: Type 1 the last valid reading on or before it, else the
-- first valid reading on or after it.
DROP PROCEDURE IF EXISTS SC_QGetMeterReadings //
CREATE PROCEDURE SC_QGetMeterReadings(IN ContractStartDate DATETIME, IN MeterID INT, IN Type INT)
BEGIN
    IF Type = 1 THEN
        SELECT g.ReadingDate, r.Display, r.IsEstimate, g.OverrideBillingDate FROM MTMeterReadings r
            INNER JOIN MTMeterReadingGroups g ON g.MeterReadingGroupID = r.MeterReadingGroupID
        WHERE r.MeterID = MeterID AND r.IsValid = 1 AND g.ReadingDate <= ContractStartDate ORDER BY g.ReadingDate DESC LIMIT 1;
    ELSE
        SELECT g.ReadingDate, r.Display, r.IsEstimate, g.OverrideBillingDate FROM MTMeterReadings r
            INNER JOIN MTMeterReadingGroups g ON g.MeterReadingGroupID = r.MeterReadingGroupID
        WHERE r.MeterID = MeterID AND r.IsValid = 1 AND g.ReadingDate >= ContractStartDate ORDER BY g.ReadingDate LIMIT 1;
    END IF;
END //
DELIMITER ;
