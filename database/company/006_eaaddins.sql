-- 006 eaAddIns core (CoAddIn, MainForm, frmSCCallProceduresSelect): tax flags, call procedures and
-- their lookup, call notes. Tables other parts may also create are made with IF NOT EXISTS and get
-- their columns added.

-- CoAddIn.Init: the company's name is its main branch's external name; the database's version (Config
-- "Version", CheckCompatibility) is the programs' own major.minor (0.0).
CREATE TABLE IF NOT EXISTS GLBranches (BranchID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE GLBranches
    ADD COLUMN IF NOT EXISTS BranchNameExternal VARCHAR(100) NULL,
    ADD COLUMN IF NOT EXISTS MainBranch BIT NOT NULL DEFAULT 0;
INSERT IGNORE INTO CoRegValues (ParentID, SubKey, Name, Type, Value) VALUES (0, 'Config', 'Version', 'S', '0.0.0');

-- Tax flags (DG.EA.BL.CoSHTaxFlags, loaded by CoAddIn.Init).
CREATE TABLE IF NOT EXISTS SHTaxFlags (TaxFlagID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SHTaxFlags ADD COLUMN IF NOT EXISTS TaxFlag VARCHAR(10) NULL;

-- Note types; call procedure notes are type 'CP'.
CREATE TABLE IF NOT EXISTS SHNoteTypes (NoteTypeID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SHNoteTypes ADD COLUMN IF NOT EXISTS NoteType VARCHAR(10) NULL;
INSERT INTO SHNoteTypes (NoteType) SELECT 'CP' FROM DUAL WHERE NOT EXISTS (SELECT 1 FROM SHNoteTypes WHERE NoteType = 'CP');

ALTER TABLE SCCalls
    ADD COLUMN IF NOT EXISTS CustomerID INT NULL,
    ADD COLUMN IF NOT EXISTS EquipModelID INT NULL,
    ADD COLUMN IF NOT EXISTS NoteID INT NULL;

CREATE TABLE IF NOT EXISTS SCCallNoteDetails (NoteDetailID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SCCallNoteDetails
    ADD COLUMN IF NOT EXISTS NoteID INT NULL,
    ADD COLUMN IF NOT EXISTS TypeID INT NULL,
    ADD COLUMN IF NOT EXISTS Note TEXT NULL,
    ADD COLUMN IF NOT EXISTS UserID VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS NoteDate DATETIME NULL;

-- Call procedures (per customer and/or model) and their steps.
CREATE TABLE IF NOT EXISTS SCCallProcedures (CallProcedureID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SCCallProcedures
    ADD COLUMN IF NOT EXISTS CallProcedure VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS CustomerID INT NULL,
    ADD COLUMN IF NOT EXISTS ModelID INT NULL;
CREATE TABLE IF NOT EXISTS SCCallProcedureDetails (DetailID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SCCallProcedureDetails
    ADD COLUMN IF NOT EXISTS CallProcedureID INT NULL,
    ADD COLUMN IF NOT EXISTS Description VARCHAR(255) NULL;

CREATE TABLE IF NOT EXISTS LookupCtrlTypes (Type VARCHAR(100) NOT NULL PRIMARY KEY);
ALTER TABLE LookupCtrlTypes
    ADD COLUMN IF NOT EXISTS SQLSelect TEXT NULL,
    ADD COLUMN IF NOT EXISTS SQLFrom TEXT NULL,
    ADD COLUMN IF NOT EXISTS StaticBaseConstraints TEXT NULL,
    ADD COLUMN IF NOT EXISTS SelectionConstraints TEXT NULL,
    ADD COLUMN IF NOT EXISTS SearchCriteria TEXT NULL,
    ADD COLUMN IF NOT EXISTS `Grouping` VARCHAR(200) NULL,
    ADD COLUMN IF NOT EXISTS ColumnString TEXT NULL;
DELETE FROM LookupCtrlTypes WHERE Type = 'SC_CALL_PROCEDURES';
INSERT INTO LookupCtrlTypes (Type, SQLSelect, SQLFrom, StaticBaseConstraints, SelectionConstraints, SearchCriteria, `Grouping`, ColumnString)
VALUES ('SC_CALL_PROCEDURES', 'SELECT p.CallProcedureID, p.CallProcedure', 'FROM SCCallProcedures p', '', '', '', '', 'Procedure,0');

DELIMITER //
-- Adds the procedure notes to the call's note (type 'CP'), giving the call a note first if it has none.
-- The parameters carry the names the code binds (@CallID, @Note, @UserID); columns are qualified.
DROP PROCEDURE IF EXISTS SHCreateNoteDetail_CallProcedures //
CREATE PROCEDURE SHCreateNoteDetail_CallProcedures(IN CallID INT, IN Note VARCHAR(1024), IN UserID VARCHAR(8))
BEGIN
    DECLARE v_NoteID INT;
    SELECT c.NoteID INTO v_NoteID FROM SCCalls c WHERE c.CallID = CallID;
    IF v_NoteID IS NULL THEN
        SELECT IFNULL(MAX(n.NoteID), 0) + 1 INTO v_NoteID FROM SCCallNoteDetails n;
        UPDATE SCCalls c SET c.NoteID = v_NoteID WHERE c.CallID = CallID;
    END IF;
    INSERT INTO SCCallNoteDetails (NoteID, TypeID, Note, UserID, NoteDate)
    SELECT v_NoteID, t.NoteTypeID, Note, UserID, NOW() FROM SHNoteTypes t WHERE t.NoteType = 'CP';
END //
DELIMITER ;
