-- The application server (005 DGService, Install.aspx): the company's branches.
CREATE TABLE IF NOT EXISTS GLBranches (BranchID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE GLBranches
    ADD COLUMN IF NOT EXISTS BranchNumber VARCHAR(20) NULL,
    ADD COLUMN IF NOT EXISTS BranchName VARCHAR(100) NULL;
