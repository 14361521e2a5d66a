-- 020 eadmin: users, groups, their rights and denials, the employee link and field-level security rights
-- (DG.EA.BL CoUser, CoGroup, CoLists, CoConnection). Loaded before 900_dgdb.sql: the rights tables are made here
-- as 900 defines them, with the columns read here added.

-- Password policy of a user (CoUsers is made by 000_base.sql).
ALTER TABLE CoUsers ADD COLUMN IF NOT EXISTS PasswordAgeLimitDays INT NOT NULL DEFAULT 0;

CREATE TABLE IF NOT EXISTS CoGroups (
    GroupID VARCHAR(50) NOT NULL PRIMARY KEY,
    Description VARCHAR(255) NULL,
    Active BIT NOT NULL DEFAULT 1
);

-- Rights and denials (bits: read 1, insert 2, update 4, delete 8); a denial overrides the groups' rights.
CREATE TABLE IF NOT EXISTS CoSecuredObjects (
    SecuredObjectID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    ObjectName VARCHAR(128) NOT NULL UNIQUE,
    Description VARCHAR(255) NULL
);
CREATE TABLE IF NOT EXISTS CoUserGroups (
    UserID VARCHAR(50) NOT NULL,
    GroupID VARCHAR(50) NOT NULL,
    PRIMARY KEY (UserID, GroupID)
);
CREATE TABLE IF NOT EXISTS CoUserPermissions (
    UserID VARCHAR(50) NOT NULL,
    SecuredObjectID INT NOT NULL,
    Rights INT NOT NULL DEFAULT 0,
    PRIMARY KEY (UserID, SecuredObjectID)
);
ALTER TABLE CoUserPermissions ADD COLUMN IF NOT EXISTS Denials INT NOT NULL DEFAULT 0;
-- The objects the add-ins check rights on (006 MainForm, Core.HasRights).
INSERT IGNORE INTO CoSecuredObjects (ObjectName, Description) VALUES
 ('CoUsers', 'System Users'),
 ('SA', 'System Admin'),
 ('SCCalls', 'Service Calls'),
 ('ARCustomers', 'Customers'),
 ('SCContracts', 'Service Contracts'),
 ('GLBudgets', 'G/L Budgets'),
 ('ICWarehouseSequencingRules', 'Inventory Warehouse Sequencing Rules'),
 ('ICWarehouseSeqRuleAssignments', 'Inventory Warehouse Sequencing Rule Assignments');

-- The employee (or contractor) a user is linked to.
CREATE TABLE IF NOT EXISTS SHAgents (AgentID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SHAgents
    ADD COLUMN IF NOT EXISTS PrefFullName VARCHAR(100) NULL,
    ADD COLUMN IF NOT EXISTS UserID VARCHAR(50) NULL;

-- Field-level security (SHInterfaceObjects, SHGroupDialogRights: 017_controls.sql): the rights (bits) of each
-- secured dialog, their names, and which of them a new group gets.
CREATE TABLE IF NOT EXISTS SHInterfaceObjectRights (
    InterfaceObjectID INT NOT NULL,
    RightValue BIGINT NOT NULL,
    Description VARCHAR(100) NOT NULL,
    IsDefault BIT NOT NULL DEFAULT 0,
    PRIMARY KEY (InterfaceObjectID, RightValue)
);

-- SQL Server's catalogue view of this database's tables, as frmImport asks it of another company's database.
SET @sql = CONCAT('CREATE OR REPLACE VIEW sysobjects AS SELECT TABLE_NAME AS Name, ''U'' AS Type ',
    'FROM information_schema.TABLES WHERE TABLE_SCHEMA = ''', DATABASE(), ''' AND TABLE_TYPE = ''BASE TABLE''');
PREPARE stmt FROM @sql;
EXECUTE stmt;
DEALLOCATE PREPARE stmt;
