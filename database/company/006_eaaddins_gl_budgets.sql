-- 006 eaAddIns: G/L budgets (CoGLBudget, CoGLBudgetDetail, frmGLBudgetSetup) and their list dialogs.
CREATE TABLE IF NOT EXISTS GLBudgets (BudgetID INT NOT NULL PRIMARY KEY);
ALTER TABLE GLBudgets
    ADD COLUMN IF NOT EXISTS BudgetNumber VARCHAR(20) NULL,
    ADD COLUMN IF NOT EXISTS BudgetName VARCHAR(100) NULL,
    ADD COLUMN IF NOT EXISTS Remarks TEXT NULL,
    ADD COLUMN IF NOT EXISTS Active BIT NOT NULL DEFAULT 1,
    ADD COLUMN IF NOT EXISTS CreatorID VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS CreateDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS UpdatorID VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS LastUpdate DATETIME NULL;
CREATE TABLE IF NOT EXISTS GLBudgetDetails (BudgetDetailID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE GLBudgetDetails
    ADD COLUMN IF NOT EXISTS BudgetID INT NOT NULL,
    ADD COLUMN IF NOT EXISTS Period INT NOT NULL,
    ADD COLUMN IF NOT EXISTS GLID INT NOT NULL,
    ADD COLUMN IF NOT EXISTS BranchID INT NULL,
    ADD COLUMN IF NOT EXISTS DeptID INT NULL,
    ADD COLUMN IF NOT EXISTS Amount DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS CreatorID VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS CreateDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS UpdatorID VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS LastUpdate DATETIME NULL;

-- Accounts are read by number; the budget SQL names the key AccountID (the same value as GLAccountID).
CREATE TABLE IF NOT EXISTS GLAccounts (GLAccountID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE GLAccounts
    ADD COLUMN IF NOT EXISTS AccountNumber VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS AccountTypeID INT NULL,
    ADD COLUMN IF NOT EXISTS AccountID INT AS (GLAccountID) VIRTUAL;
CREATE TABLE IF NOT EXISTS GLAccountTypes (AccountTypeID INT NOT NULL PRIMARY KEY, AccountType VARCHAR(50) NOT NULL);
CREATE TABLE IF NOT EXISTS GLDepts (DeptID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE GLDepts ADD COLUMN IF NOT EXISTS DeptNumber VARCHAR(20) NULL;
CREATE TABLE IF NOT EXISTS GLBranches (BranchID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE GLBranches ADD COLUMN IF NOT EXISTS BranchNumber VARCHAR(20) NULL;

DELETE FROM ListDialogTypes WHERE DialogType IN ('GL_BUDGETS', 'GL_BUDGET_DETAILS');
INSERT INTO ListDialogTypes (DialogType, DialogTitle, SQLSelect, SQLFrom, ColumnString, InterfaceObjectID) VALUES
 ('GL_BUDGETS', 'G/L Budgets',
  'SELECT b.BudgetID AS ID, b.BudgetNumber AS Budget, b.BudgetName AS Name, b.Active',
  'FROM GLBudgets b', 'Budget,0,Name,0,Active,1', 100010),
 ('GL_BUDGET_DETAILS', 'G/L Budget Details',
  'SELECT p.BudgetDetailID AS ID, p.Period, a.AccountNumber AS Account, br.BranchNumber AS Branch, d.DeptNumber AS Dept, p.Amount',
  'FROM GLBudgetDetails p LEFT JOIN GLAccounts a ON a.GLAccountID = p.GLID LEFT JOIN GLBranches br ON br.BranchID = p.BranchID LEFT JOIN GLDepts d ON d.DeptID = p.DeptID',
  'Period,1,Account,0,Branch,0,Dept,0,Amount,1', 100011);

DELIMITER //
-- Copies the periods of the base year of one budget into the create year (period yyyyNN -> same NN), each amount
-- times the multiplier of its account's type (Revenue, Expense, Cost of Goods Sold; others unchanged). Rows of the
-- create year that already exist are updated only when vb_OverrideExisting. Returns the count written.
DROP PROCEDURE IF EXISTS GLBudget_BudgetSetup //
CREATE PROCEDURE GLBudget_BudgetSetup(IN vi_BudgetID INT, IN vd_BaseYear INT, IN vd_CreateYear INT,
    IN vi_RevenueMultiplier DOUBLE, IN vi_ExpenseMultiplier DOUBLE, IN vi_CostOfGoodsMultiplier DOUBLE,
    IN vb_OverrideExisting BIT, IN vs_CreatorID VARCHAR(50))
BEGIN
    DECLARE v_Updated INT DEFAULT 0;
    DECLARE v_Inserted INT DEFAULT 0;
    DROP TEMPORARY TABLE IF EXISTS tmpBudgetSetup;
    CREATE TEMPORARY TABLE tmpBudgetSetup AS
    SELECT d.GLID, d.BranchID, d.DeptID, vd_CreateYear * 100 + (d.Period % 100) AS Period,
           ROUND(d.Amount * CASE t.AccountType WHEN 'Revenue' THEN vi_RevenueMultiplier WHEN 'Expense' THEN vi_ExpenseMultiplier
                                 WHEN 'Cost of Goods Sold' THEN vi_CostOfGoodsMultiplier ELSE 1 END, 2) AS Amount
    FROM GLBudgetDetails d LEFT JOIN GLAccounts a ON a.GLAccountID = d.GLID LEFT JOIN GLAccountTypes t ON t.AccountTypeID = a.AccountTypeID
    WHERE d.BudgetID = vi_BudgetID AND FLOOR(d.Period / 100) = vd_BaseYear;
    IF vb_OverrideExisting THEN
        UPDATE GLBudgetDetails g JOIN tmpBudgetSetup s ON s.GLID = g.GLID AND s.Period = g.Period
            AND IFNULL(s.BranchID, 0) = IFNULL(g.BranchID, 0) AND IFNULL(s.DeptID, 0) = IFNULL(g.DeptID, 0)
        SET g.Amount = s.Amount, g.UpdatorID = vs_CreatorID, g.LastUpdate = NOW()
        WHERE g.BudgetID = vi_BudgetID;
        SET v_Updated = ROW_COUNT();
    END IF;
    INSERT INTO GLBudgetDetails (BudgetID, Period, GLID, BranchID, DeptID, Amount, CreatorID, CreateDate, UpdatorID, LastUpdate)
    SELECT vi_BudgetID, s.Period, s.GLID, s.BranchID, s.DeptID, s.Amount, vs_CreatorID, NOW(), vs_CreatorID, NOW()
    FROM tmpBudgetSetup s
    WHERE NOT EXISTS (SELECT 1 FROM GLBudgetDetails g WHERE g.BudgetID = vi_BudgetID AND g.GLID = s.GLID AND g.Period = s.Period
        AND IFNULL(g.BranchID, 0) = IFNULL(s.BranchID, 0) AND IFNULL(g.DeptID, 0) = IFNULL(s.DeptID, 0));
    SET v_Inserted = ROW_COUNT();
    DROP TEMPORARY TABLE IF EXISTS tmpBudgetSetup;
    SELECT v_Updated + v_Inserted AS DetailsInsertedOrUpdated;
END //
DELIMITER ;

-- Warehouse sequencing rules (CoICWarehouseSequencingRule, frmICWarehouseSequencingRuleEdit) and their assignments.
CREATE TABLE IF NOT EXISTS ICWarehouses (WarehouseID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE ICWarehouses
    ADD COLUMN IF NOT EXISTS Warehouse VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS Description VARCHAR(100) NULL,
    ADD COLUMN IF NOT EXISTS WarehouseTypeID INT NULL;
CREATE TABLE IF NOT EXISTS ICWarehouseTypes (WarehouseTypeID INT NOT NULL PRIMARY KEY);
ALTER TABLE ICWarehouseTypes
    ADD COLUMN IF NOT EXISTS WarehouseType VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS ProtectionFlag INT NOT NULL DEFAULT 0;
CREATE TABLE IF NOT EXISTS ICWarehouseSequencingRules (WarehouseSequencingRuleID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE ICWarehouseSequencingRules
    ADD COLUMN IF NOT EXISTS WarehouseSequencingRule VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS Description VARCHAR(255) NULL,
    ADD COLUMN IF NOT EXISTS Active BIT NOT NULL DEFAULT 1,
    ADD COLUMN IF NOT EXISTS CreatorID VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS CreateDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS UpdatorID VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS LastUpdate DATETIME NULL;
CREATE TABLE IF NOT EXISTS ICWarehouseSequencingRuleDetails (WarehouseSequencingRuleDetailID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE ICWarehouseSequencingRuleDetails
    ADD COLUMN IF NOT EXISTS WarehouseSequencingRuleID INT NOT NULL,
    ADD COLUMN IF NOT EXISTS SortOrder INT NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS WarehouseID INT NOT NULL,
    ADD COLUMN IF NOT EXISTS CreatorID VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS CreateDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS UpdatorID VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS LastUpdate DATETIME NULL;
CREATE TABLE IF NOT EXISTS ICWarehouseSequencingRuleAssignments (WarehouseSequencingRuleAssignmentID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE ICWarehouseSequencingRuleAssignments
    ADD COLUMN IF NOT EXISTS WarehouseSequencingRuleID INT NOT NULL,
    ADD COLUMN IF NOT EXISTS BaseWarehouseID INT NULL,
    ADD COLUMN IF NOT EXISTS BaseWarehouseBranchID INT NULL,
    ADD COLUMN IF NOT EXISTS BaseWarehouseTypesFlag INT NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS SourceTypesFlag INT NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS CreatorID VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS CreateDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS UpdatorID VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS LastUpdate DATETIME NULL;
ALTER TABLE GLBranches ADD COLUMN IF NOT EXISTS BranchName VARCHAR(100) NULL;

DELETE FROM LookupCtrlTypes WHERE Type IN ('IC_WAREHOUSE', 'IC_WAREHOUSE_SEQ_RULES', 'GL_BRANCHES_NUMBER');
INSERT INTO LookupCtrlTypes (Type, SQLSelect, SQLFrom, StaticBaseConstraints, SelectionConstraints, SearchCriteria, `Grouping`, ColumnString) VALUES
 ('IC_WAREHOUSE', 'SELECT w.WarehouseID, w.Warehouse, w.Description', 'FROM ICWarehouses w', '', '', '', '', 'Warehouse,0,Description,0'),
 ('IC_WAREHOUSE_SEQ_RULES', 'SELECT r.WarehouseSequencingRuleID, r.WarehouseSequencingRule, r.Description', 'FROM ICWarehouseSequencingRules r', '', '', '', '', 'Rule,0,Description,0'),
 ('GL_BRANCHES_NUMBER', 'SELECT b.BranchID, b.BranchNumber, b.BranchName', 'FROM GLBranches b', '', '', '', '', 'Branch,0,Name,0');
DELETE FROM ListDialogTypes WHERE DialogType IN ('IC_WAREHOUSE_SEQ_RULES', 'IC_WAREHOUSE_SEQ_RULES_ASSGN');
INSERT INTO ListDialogTypes (DialogType, DialogTitle, SQLSelect, SQLFrom, ColumnString, InterfaceObjectID) VALUES
 ('IC_WAREHOUSE_SEQ_RULES', 'Warehouse Sequencing Rules',
  'SELECT r.WarehouseSequencingRuleID AS ID, r.WarehouseSequencingRule AS Rule, r.Description, r.Active',
  'FROM ICWarehouseSequencingRules r', 'Rule,0,Description,0,Active,1', 100013),
 ('IC_WAREHOUSE_SEQ_RULES_ASSGN', 'Warehouse Sequencing Rule Assignments',
  'SELECT a.WarehouseSequencingRuleAssignmentID AS ID, r.WarehouseSequencingRule AS Rule, w.Warehouse, b.BranchNumber AS Branch',
  'FROM ICWarehouseSequencingRuleAssignments a LEFT JOIN ICWarehouseSequencingRules r ON r.WarehouseSequencingRuleID = a.WarehouseSequencingRuleID LEFT JOIN ICWarehouses w ON w.WarehouseID = a.BaseWarehouseID LEFT JOIN GLBranches b ON b.BranchID = a.BaseWarehouseBranchID',
  'Rule,0,Warehouse,0,Branch,0', 100014);
