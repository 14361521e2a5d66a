-- 006 eaAddIns: quoted-contract statuses (CoSCQContractStatus, form 100007), DQM master models
-- (CoSADeviceItem, form 100009) and the list dialogs of the quoted-contract screens.
CREATE TABLE IF NOT EXISTS SCQContractStatuses (QContractStatusID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SCQContractStatuses
    ADD COLUMN IF NOT EXISTS QContractStatus VARCHAR(50) NOT NULL DEFAULT '',
    ADD COLUMN IF NOT EXISTS Description VARCHAR(255) NULL,
    ADD COLUMN IF NOT EXISTS Active BIT NOT NULL DEFAULT 1,
    ADD COLUMN IF NOT EXISTS CreatorID VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS CreateDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS UpdatorID VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS LastUpdate DATETIME NULL;
-- 1 is the draft status new quoted contracts get, 2 the completed one (kept by the bulk delete).
INSERT IGNORE INTO SCQContractStatuses (QContractStatusID, QContractStatus, Description) VALUES
 (1, 'DRAFT', 'Draft'), (2, 'COMPLETED', 'Completed');

-- DQM master models: Model and Make come from DQM; the screen links an inventory item.
CREATE TABLE IF NOT EXISTS SADeviceItems (DeviceItemID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SADeviceItems
    ADD COLUMN IF NOT EXISTS Model VARCHAR(100) NOT NULL DEFAULT '',
    ADD COLUMN IF NOT EXISTS Make VARCHAR(100) NOT NULL DEFAULT '',
    ADD COLUMN IF NOT EXISTS Active BIT NOT NULL DEFAULT 1,
    ADD COLUMN IF NOT EXISTS ItemID INT NULL;
CREATE TABLE IF NOT EXISTS ICItems (ItemID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE ICItems
    ADD COLUMN IF NOT EXISTS Item VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS Description VARCHAR(255) NULL,
    ADD COLUMN IF NOT EXISTS Active BIT NOT NULL DEFAULT 1;

-- The quoted-contract header, as far as its list shows it.
CREATE TABLE IF NOT EXISTS SCQContracts (QContractID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SCQContracts
    ADD COLUMN IF NOT EXISTS ContractNumber VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS Description VARCHAR(255) NULL,
    ADD COLUMN IF NOT EXISTS CustomerID INT NULL,
    ADD COLUMN IF NOT EXISTS QContractStatusID INT NOT NULL DEFAULT 1,
    ADD COLUMN IF NOT EXISTS QContractErrorStatusID INT NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS StartDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS ExpDate DATETIME NULL;

DELETE FROM ListDialogTypes WHERE DialogType IN ('SC_QCONTRACTS', 'SC_QCONTRACTSTATUSES', 'SA_DEVICEITEMS');
INSERT INTO ListDialogTypes (DialogType, DialogTitle, SQLSelect, SQLFrom, ColumnString, InterfaceObjectID) VALUES
 ('SC_QCONTRACTS', 'Quoted Contracts',
  'SELECT c.QContractID AS ID, c.ContractNumber AS Contract, c.Description, s.QContractStatus AS Status, c.StartDate',
  'FROM SCQContracts c LEFT JOIN SCQContractStatuses s ON s.QContractStatusID = c.QContractStatusID',
  'Contract,0,Description,0,Status,0,Start,2', 100001),
 ('SC_QCONTRACTSTATUSES', 'Quoted Contract Statuses',
  'SELECT s.QContractStatusID AS ID, s.QContractStatus AS Status, s.Description, s.Active',
  'FROM SCQContractStatuses s', 'Status,0,Description,0,Active,1', 100007),
 ('SA_DEVICEITEMS', 'DQM Master Models',
  'SELECT d.DeviceItemID AS ID, d.Model, d.Make, i.Item AS `Linked Item`',
  'FROM SADeviceItems d LEFT JOIN ICItems i ON i.ItemID = d.ItemID', 'Model,0,Make,0,Linked Item,0', 100009);

-- The linked-item lookup of the DQM master model screen (IC_ITEM_EQUIPCODE_ACTIVE) is defined with the editor's
-- lookups in 006_eaaddins_contract_quotes_screens.sql.
