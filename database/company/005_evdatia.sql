-- The application server (005 DGService, Install.aspx): the company's branches.
CREATE TABLE IF NOT EXISTS GLBranches (BranchID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE GLBranches
    ADD COLUMN IF NOT EXISTS BranchNumber VARCHAR(20) NULL,
    ADD COLUMN IF NOT EXISTS BranchName VARCHAR(100) NULL;

-- The company database's version and client release (DGService.CheckSystemReleaseID, Install.aspx): the release
-- names the package site/res/public/packages/0.0.0_1_pkg; the version is the programs' own (0.0).
INSERT IGNORE INTO CoRegValues (ParentID, SubKey, Name, Type, Value) VALUES
 (0, 'System', 'Version', 'S', '0.0.0'),
 (0, 'System', 'ReleaseID', 'S', '0.0.0_1');
