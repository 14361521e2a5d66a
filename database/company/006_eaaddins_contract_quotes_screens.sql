-- 006 eaAddIns: the quoted-contract editor (frmSCQContractEdit, form 100001), its
-- equipment / meter group / meter editors (100004-100006), the alternate bill-to, the import and the bulk import.
-- The lookup definitions the screens name, over the code tables they read (ID column and code column as the
-- bulk import's preload reads them), and the columns the bulk import writes into the quoted-contract tables.

-- Code tables behind the lookups (only the columns the lookups and the bulk import read).
CREATE TABLE IF NOT EXISTS SCBillCodes (BillCodeID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SCBillCodes ADD COLUMN IF NOT EXISTS BillCode VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS Description VARCHAR(255) NULL,
    ADD COLUMN IF NOT EXISTS Active BIT NOT NULL DEFAULT 1;
CREATE TABLE IF NOT EXISTS SCContractCodes (ContractCodeID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SCContractCodes ADD COLUMN IF NOT EXISTS ContractCode VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS Description VARCHAR(255) NULL,
    ADD COLUMN IF NOT EXISTS Accrual BIT NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS BSABillForServices BIT NULL,
    ADD COLUMN IF NOT EXISTS Active BIT NOT NULL DEFAULT 1;
CREATE TABLE IF NOT EXISTS SCBillingCycles (BillingCycleID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SCBillingCycles ADD COLUMN IF NOT EXISTS BillingCycle VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS Description VARCHAR(255) NULL,
    ADD COLUMN IF NOT EXISTS Years INT NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS Months INT NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS Days INT NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS Active BIT NOT NULL DEFAULT 1;
CREATE TABLE IF NOT EXISTS SCContractBillGroups (GroupID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SCContractBillGroups ADD COLUMN IF NOT EXISTS BillGroup VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS Description VARCHAR(255) NULL,
    ADD COLUMN IF NOT EXISTS Active BIT NOT NULL DEFAULT 1;
CREATE TABLE IF NOT EXISTS SHTaxCodes (TaxCodeID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SHTaxCodes ADD COLUMN IF NOT EXISTS TaxCode VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS Description VARCHAR(255) NULL,
    ADD COLUMN IF NOT EXISTS Active BIT NOT NULL DEFAULT 1;
CREATE TABLE IF NOT EXISTS SHTaxExemptCodes (TaxExemptCodeID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SHTaxExemptCodes ADD COLUMN IF NOT EXISTS TaxExemptCode VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS Description VARCHAR(255) NULL,
    ADD COLUMN IF NOT EXISTS Active BIT NOT NULL DEFAULT 1;
CREATE TABLE IF NOT EXISTS GLDivisions (DivisionID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE GLDivisions ADD COLUMN IF NOT EXISTS DivisionNumber VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS Active BIT NOT NULL DEFAULT 1;
CREATE TABLE IF NOT EXISTS SHTerms (TermID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SHTerms ADD COLUMN IF NOT EXISTS Term VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS Active BIT NOT NULL DEFAULT 1;
CREATE TABLE IF NOT EXISTS SHAgents (AgentID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SHAgents ADD COLUMN IF NOT EXISTS Active BIT NOT NULL DEFAULT 1;
CREATE TABLE IF NOT EXISTS CMContacts (ContactID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE CMContacts ADD COLUMN IF NOT EXISTS ContactNumber VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS PrefFullName VARCHAR(100) NULL,
    ADD COLUMN IF NOT EXISTS Phone1 VARCHAR(50) NULL;
CREATE TABLE IF NOT EXISTS SHServiceHourCodes (ServiceHourCodeID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SHServiceHourCodes ADD COLUMN IF NOT EXISTS ServiceHourCode VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS Description VARCHAR(255) NULL,
    ADD COLUMN IF NOT EXISTS Active BIT NOT NULL DEFAULT 1;
CREATE TABLE IF NOT EXISTS SCContractMiscChargeCodes (MiscChargeCodeID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SCContractMiscChargeCodes ADD COLUMN IF NOT EXISTS MiscChargeCode VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS Description VARCHAR(255) NULL,
    ADD COLUMN IF NOT EXISTS TaxFlag INT NULL, ADD COLUMN IF NOT EXISTS GLID INT NULL, ADD COLUMN IF NOT EXISTS DeptID INT NULL,
    ADD COLUMN IF NOT EXISTS Active BIT NOT NULL DEFAULT 1;
CREATE TABLE IF NOT EXISTS ICJobs (JobID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE ICJobs ADD COLUMN IF NOT EXISTS JobNumber VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS Description VARCHAR(255) NULL,
    ADD COLUMN IF NOT EXISTS Active BIT NOT NULL DEFAULT 1;
CREATE TABLE IF NOT EXISTS ARChargeMethods (ChargeMethodID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE ARChargeMethods ADD COLUMN IF NOT EXISTS ChargeMethod VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS Description VARCHAR(255) NULL;
CREATE TABLE IF NOT EXISTS ARChargeAccounts (ChargeAccountID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE ARChargeAccounts ADD COLUMN IF NOT EXISTS CardNumber VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS CustomerID INT NULL;
CREATE TABLE IF NOT EXISTS SCContractAdjustmentCodes (ContractAdjCodeID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SCContractAdjustmentCodes ADD COLUMN IF NOT EXISTS ContractAdjCode VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS Description VARCHAR(255) NULL,
    ADD COLUMN IF NOT EXISTS Active BIT NOT NULL DEFAULT 1;
CREATE TABLE IF NOT EXISTS ICMakes (MakeID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE ICMakes ADD COLUMN IF NOT EXISTS Make VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS Active BIT NOT NULL DEFAULT 1;
CREATE TABLE IF NOT EXISTS ICModels (ModelID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE ICModels ADD COLUMN IF NOT EXISTS Active BIT NOT NULL DEFAULT 1;
CREATE TABLE IF NOT EXISTS ICItems (ItemID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE ICItems ADD COLUMN IF NOT EXISTS Serialized BIT NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS ModelID INT NULL;
CREATE TABLE IF NOT EXISTS SCContractBaseDistCodes (BaseDistributionCodeID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SCContractBaseDistCodes ADD COLUMN IF NOT EXISTS BaseDistributionCode VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS Description VARCHAR(255) NULL,
    ADD COLUMN IF NOT EXISTS Active BIT NOT NULL DEFAULT 1;
CREATE TABLE IF NOT EXISTS SCOverageMethods (OverageMethodID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SCOverageMethods ADD COLUMN IF NOT EXISTS OverageMethod VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS Description VARCHAR(255) NULL,
    ADD COLUMN IF NOT EXISTS Active BIT NOT NULL DEFAULT 1;
CREATE TABLE IF NOT EXISTS SCContractOverageTypes (ContractOverageTypeID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SCContractOverageTypes ADD COLUMN IF NOT EXISTS ContractOverageType VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS Description VARCHAR(255) NULL,
    ADD COLUMN IF NOT EXISTS Active BIT NOT NULL DEFAULT 1;
CREATE TABLE IF NOT EXISTS SCContractMeterGroups (ContractMeterGroupID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SCContractMeterGroups ADD COLUMN IF NOT EXISTS ContractMeterGroup VARCHAR(50) NULL;
CREATE TABLE IF NOT EXISTS MTMeters (MeterID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE MTMeters ADD COLUMN IF NOT EXISTS EquipmentID INT NULL, ADD COLUMN IF NOT EXISTS MeterTypeID INT NULL;
CREATE TABLE IF NOT EXISTS SCEquipments (EquipmentID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SCEquipments ADD COLUMN IF NOT EXISTS Location VARCHAR(255) NULL;

-- The customer columns the customer, bill-to and location lookups hand to the screens.
CREATE TABLE IF NOT EXISTS ARCustomers (CustomerID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE ARCustomers
    ADD COLUMN IF NOT EXISTS Attn VARCHAR(100) NULL,
    ADD COLUMN IF NOT EXISTS Country VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS TaxCodeID INT NULL,
    ADD COLUMN IF NOT EXISTS TaxExemptCodeID INT NULL,
    ADD COLUMN IF NOT EXISTS Taxable BIT NOT NULL DEFAULT 1,
    ADD COLUMN IF NOT EXISTS SalesRepID INT NULL,
    ADD COLUMN IF NOT EXISTS BranchID INT NULL,
    ADD COLUMN IF NOT EXISTS ShowInAllBranches BIT NOT NULL DEFAULT 1,
    ADD COLUMN IF NOT EXISTS DecisionContactID INT NULL,
    ADD COLUMN IF NOT EXISTS BlanketPO VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS TermID INT NULL,
    ADD COLUMN IF NOT EXISTS ChargeMethodID INT NULL,
    ADD COLUMN IF NOT EXISTS RequirePONum BIT NOT NULL DEFAULT 0;

DELETE FROM LookupCtrlTypes WHERE Type IN ('AR_CUSTOMER_ACTIVE', 'AR_CUSTOMER_BILLTO_ACTIVE', 'SC_BILLCODES_ACTIVE', 'SC_CONTRACT_CODE_ACTIVE',
  'SC_BILLCYCLE_ACTIVE', 'SC_BILL_GROUPS_ACTIVE', 'SH_TAXCODE_ACTIVE', 'SH_TAX_EXEMPT_CODE_ACTIVE', 'CM_CONTACT_BY_COMPANY',
  'SH_SERVICEHOURS_ACTIVE', 'SC_MISC_CHARGE_CODES', 'IC_JOB_ACTIVE', 'AR_SALESREP_ACTIVE', 'SH_REPORT_GROUPS', 'SH_TERM_ACTIVE',
  'AR_CHARGE_METHODS', 'AR_CHARGE_ACCOUNTS', 'SC_CONTRACTADJCODES_ACTIV', 'SC_QCONTRACT_STATUS', 'SC_EQUIP_ACTIVE', 'IC_MAKES_ACTIVE',
  'IC_MODELS_ACTIVE', 'SC_CONT_BASE_DIST_ACTIVE', 'SC_CONT_OVG_TYPE_ACTIVE', 'SC_OVERAGE_METHODS_ACTIVE', 'MT_METER_TYPES_ACTIVE',
  'IC_ITEM_EQUIPCODE_ACTIVE');
INSERT INTO LookupCtrlTypes (Type, SQLSelect, SQLFrom, StaticBaseConstraints, SelectionConstraints, SearchCriteria, `Grouping`, ColumnString) VALUES
 ('AR_CUSTOMER_ACTIVE', 'SELECT CustomerID, CustomerNumber, CustomerName, Attn, Address, City, State, Zip, Country, TaxCodeID, TaxExemptCodeID, Taxable, SalesRepID, BranchID, ShowInAllBranches, DecisionContactID, BlanketPO, TermID, ChargeMethodID, RequirePONum',
  'FROM ARCustomers', 'Active = 1', '', '', '', 'Number,0,Name,0'),
 ('AR_CUSTOMER_BILLTO_ACTIVE', 'SELECT CustomerID, CustomerNumber, CustomerName, Attn, Address, City, State, Zip, Country, TaxCodeID, TermID, ChargeMethodID, RequirePONum',
  'FROM ARCustomers', 'Active = 1', '', '', '', 'Number,0,Name,0'),
 ('SC_BILLCODES_ACTIVE', 'SELECT BillCodeID, BillCode, Description', 'FROM SCBillCodes', 'Active = 1', '', '', '', 'Code,0,Description,0'),
 ('SC_CONTRACT_CODE_ACTIVE', 'SELECT ContractCodeID, ContractCode, Description, Accrual', 'FROM SCContractCodes', 'Active = 1', '', '', '', 'Code,0,Description,0'),
 ('SC_BILLCYCLE_ACTIVE', 'SELECT BillingCycleID, BillingCycle, Description, Years, Months, Days', 'FROM SCBillingCycles', 'Active = 1', '', '', '', 'Cycle,0,Description,0'),
 ('SC_BILL_GROUPS_ACTIVE', 'SELECT GroupID, BillGroup, Description', 'FROM SCContractBillGroups', 'Active = 1', '', '', '', 'Group,0,Description,0'),
 ('SH_TAXCODE_ACTIVE', 'SELECT TaxCodeID, TaxCode, Description', 'FROM SHTaxCodes', 'Active = 1', '', '', '', 'Code,0,Description,0'),
 ('SH_TAX_EXEMPT_CODE_ACTIVE', 'SELECT TaxExemptCodeID, TaxExemptCode, Description', 'FROM SHTaxExemptCodes', 'Active = 1', '', '', '', 'Code,0,Description,0'),
 ('CM_CONTACT_BY_COMPANY', 'SELECT ContactID, Contact, PrefFullName, Phone1, Fax, CustomerID', 'FROM CMContacts', '', '', '', '', 'Contact,0,Name,0'),
 ('SH_SERVICEHOURS_ACTIVE', 'SELECT ServiceHourCodeID, ServiceHourCode, Description', 'FROM SHServiceHourCodes', 'Active = 1', '', '', '', 'Code,0,Description,0'),
 ('SC_MISC_CHARGE_CODES', 'SELECT MiscChargeCodeID, MiscChargeCode, Description', 'FROM SCContractMiscChargeCodes', 'Active = 1', '', '', '', 'Code,0,Description,0'),
 ('IC_JOB_ACTIVE', 'SELECT JobID, JobNumber, Description', 'FROM ICJobs', 'Active = 1', '', '', '', 'Job,0,Description,0'),
 ('AR_SALESREP_ACTIVE', 'SELECT AgentID, AgentNumber, PrefFullName', 'FROM SHAgents', 'Active = 1', '', '', '', 'Number,0,Name,0'),
 ('SH_REPORT_GROUPS', 'SELECT ReportDefinitionGroupID, ReportDefinitionGroup', 'FROM RPReportDefinitionGroups', '', '', '', '', 'Report group,0'),
 ('SH_TERM_ACTIVE', 'SELECT TermID, Term, Description', 'FROM SHTerms', 'Active = 1', '', '', '', 'Term,0,Description,0'),
 ('AR_CHARGE_METHODS', 'SELECT ChargeMethodID, ChargeMethod, Description', 'FROM ARChargeMethods', '', '', '', '', 'Method,0,Description,0'),
 ('AR_CHARGE_ACCOUNTS', 'SELECT ChargeAccountID, CardNumber, CustomerID', 'FROM ARChargeAccounts', '', '', '', '', 'Card,0'),
 ('SC_CONTRACTADJCODES_ACTIV', 'SELECT ContractAdjCodeID, ContractAdjCode, Description', 'FROM SCContractAdjustmentCodes', 'Active = 1', '', '', '', 'Code,0,Description,0'),
 ('SC_QCONTRACT_STATUS', 'SELECT QContractStatusID, QContractStatus, Description', 'FROM SCQContractStatuses', 'Active = 1', '', '', '', 'Status,0,Description,0'),
 ('SC_EQUIP_ACTIVE', 'SELECT EquipmentID, EquipmentNumber, SerialNumber, Location, CustomerID', 'FROM SCEquipments', 'Active = 1', '', '', '', 'Equipment,0,Serial,0'),
 ('IC_MAKES_ACTIVE', 'SELECT MakeID, Make, Description', 'FROM ICMakes', 'Active = 1', '', '', '', 'Make,0,Description,0'),
 ('IC_MODELS_ACTIVE', 'SELECT ModelID, Model, Description, MakeID', 'FROM ICModels', 'Active = 1', '', '', '', 'Model,0,Description,0'),
 ('SC_CONT_BASE_DIST_ACTIVE', 'SELECT BaseDistributionCodeID, BaseDistributionCode, Description', 'FROM SCContractBaseDistCodes', 'Active = 1', '', '', '', 'Code,0,Description,0'),
 ('SC_CONT_OVG_TYPE_ACTIVE', 'SELECT ContractOverageTypeID, ContractOverageType, Description', 'FROM SCContractOverageTypes', 'Active = 1', '', '', '', 'Code,0,Description,0'),
 ('SC_OVERAGE_METHODS_ACTIVE', 'SELECT OverageMethodID, OverageMethod, Description', 'FROM SCOverageMethods', 'Active = 1', '', '', '', 'Method,0,Description,0'),
 ('MT_METER_TYPES_ACTIVE', 'SELECT MeterTypeID, MeterType, Description', 'FROM MTMeterTypes', 'Active = 1', '', '', '', 'Meter type,0,Description,0'),
 ('IC_ITEM_EQUIPCODE_ACTIVE', 'SELECT ItemID, Item, Description, Serialized, ModelID', 'FROM ICItems', 'Active = 1', '', '', '', 'Item,0,Description,0');

-- The defaults a contract code gives a quoted contract (CoSCContractCode), the code of a billing cycle, the
-- department name a misc charge code shows.
ALTER TABLE SCContractCodes ADD COLUMN IF NOT EXISTS BaseDistributionCodeID INT NULL, ADD COLUMN IF NOT EXISTS BillCodeID INT NULL,
    ADD COLUMN IF NOT EXISTS BaseArrears BIT NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS BaseBillingCycleID INT NULL,
    ADD COLUMN IF NOT EXISTS ReportDefinitionGroupID INT NULL, ADD COLUMN IF NOT EXISTS BasePreBillNoDays INT NULL,
    ADD COLUMN IF NOT EXISTS BasePreBillNoMonths INT NULL, ADD COLUMN IF NOT EXISTS Renewable BIT NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS RenewalCycleID INT NULL;
CREATE TABLE IF NOT EXISTS GLDepts (DeptID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE GLDepts ADD COLUMN IF NOT EXISTS Description VARCHAR(100) NULL;
CREATE TABLE IF NOT EXISTS GLAccounts (GLAccountID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE GLAccounts ADD COLUMN IF NOT EXISTS AccountNumber VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS Description VARCHAR(100) NULL;
