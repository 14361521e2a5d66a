-- 006_eaAddIns, AR sales-tax options (frmARSalesTaxOptions): the tables it counts and clears, and its lookups.
CREATE TABLE IF NOT EXISTS APVoucherARTaxDetails (APVoucherARTaxDetailID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
CREATE TABLE IF NOT EXISTS APQVouchers (APQVoucherID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
CREATE TABLE IF NOT EXISTS APQVoucherDetails (APQVoucherDetailID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
CREATE TABLE IF NOT EXISTS APQVoucherARTaxDetails (APQVoucherARTaxDetailID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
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
