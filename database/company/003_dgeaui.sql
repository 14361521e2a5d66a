-- 003 DG.EA.UI: list dialogs (definitions, groups of them shown in the main window) and the
-- filters of lookup controls. Parts add their own list definitions and group rows to these tables.
CREATE TABLE IF NOT EXISTS ListDialogTypes (
    DialogType VARCHAR(100) NOT NULL PRIMARY KEY
);
ALTER TABLE ListDialogTypes
    ADD COLUMN IF NOT EXISTS DialogTypeID INT NOT NULL AUTO_INCREMENT UNIQUE,
    ADD COLUMN IF NOT EXISTS DialogTitle VARCHAR(200) NOT NULL DEFAULT '',
    ADD COLUMN IF NOT EXISTS Description VARCHAR(200) NOT NULL DEFAULT '',
    ADD COLUMN IF NOT EXISTS SQLSelect TEXT NULL,
    ADD COLUMN IF NOT EXISTS SQLFrom TEXT NULL,
    ADD COLUMN IF NOT EXISTS SQLFromEx TEXT NULL,
    ADD COLUMN IF NOT EXISTS ProcName VARCHAR(100) NOT NULL DEFAULT '',
    ADD COLUMN IF NOT EXISTS IsProcType BIT NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS BranchFilter VARCHAR(200) NOT NULL DEFAULT '',
    ADD COLUMN IF NOT EXISTS ColumnString TEXT NULL,
    ADD COLUMN IF NOT EXISTS InterfaceObjectID INT NULL,
    ADD COLUMN IF NOT EXISTS InterfaceObjectMode INT NOT NULL DEFAULT 0;

CREATE TABLE IF NOT EXISTS ListDialogGroups (
    GroupID INT NOT NULL AUTO_INCREMENT PRIMARY KEY
);
ALTER TABLE ListDialogGroups
    ADD COLUMN IF NOT EXISTS GroupName VARCHAR(100) NOT NULL DEFAULT '',
    ADD COLUMN IF NOT EXISTS AdditionalWhereDesc VARCHAR(200) NOT NULL DEFAULT '';

-- A dialog of a group. Description overrides the dialog's title; SecuredObjectID, when set, needs
-- read rights.
CREATE TABLE IF NOT EXISTS ListDialogGroupDetails (
    GroupDetailID INT NOT NULL AUTO_INCREMENT PRIMARY KEY
);
ALTER TABLE ListDialogGroupDetails
    ADD COLUMN IF NOT EXISTS GroupID INT NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS DialogType VARCHAR(100) NOT NULL DEFAULT '',
    ADD COLUMN IF NOT EXISTS Description VARCHAR(200) NOT NULL DEFAULT '',
    ADD COLUMN IF NOT EXISTS AdditionalWhere TEXT NULL,
    ADD COLUMN IF NOT EXISTS AdditionalWhere2 TEXT NULL,
    ADD COLUMN IF NOT EXISTS DefaultFilter TEXT NULL,
    ADD COLUMN IF NOT EXISTS ReferenceColPosition INT NULL,
    ADD COLUMN IF NOT EXISTS TransactionTypeColPosition INT NULL,
    ADD COLUMN IF NOT EXISTS SecuredObjectID VARCHAR(100) NOT NULL DEFAULT '';

-- Filters offered on the menu of a lookup type. A filter with no LookupCtrlTypeFormFilters row is
-- offered on every form; one with rows only on those forms' lookups.
CREATE TABLE LookupCtrlTypeFilters (
    TypeFilterID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    Type VARCHAR(100) NOT NULL,
    FilterName VARCHAR(100) NOT NULL,
    DisplayName VARCHAR(200) NOT NULL DEFAULT '',
    FilterString TEXT NULL,
    Complex BIT NOT NULL DEFAULT 0,
    CodeDependent BIT NOT NULL DEFAULT 0,
    StaticFilter BIT NOT NULL DEFAULT 0,
    SortOrder INT NOT NULL DEFAULT 0
);

CREATE TABLE LookupCtrlTypeFormFilters (
    TypeFormFilterID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    TypeFilterID INT NOT NULL,
    FormID INT NOT NULL,
    LookupName VARCHAR(100) NOT NULL
);

-- Values a code-dependent filter takes from other lookups: <ReplaceMatch> in the filter string is
-- replaced by the ID (or the field DependentLookupFieldName) of lookup DependentLookup on form
-- DependentFormID.
CREATE TABLE LookupCtrlTypeFormFilterDpds (
    TypeFormFilterDpdID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    TypeFormFilterID INT NOT NULL,
    ReplaceMatch VARCHAR(100) NOT NULL,
    DependentLookup VARCHAR(100) NOT NULL,
    DependentFormID INT NOT NULL,
    DependentLookupFieldName VARCHAR(100) NOT NULL DEFAULT '',
    Required BIT NOT NULL DEFAULT 1
);

DELIMITER //
CREATE PROCEDURE CtlGetLookUpCtrlTypeFormFilters(IN vs_Type VARCHAR(100), IN vi_FormID INT, IN vs_LookupName VARCHAR(100))
BEGIN
    SELECT f.TypeFilterID, IFNULL(ff.TypeFormFilterID, 0) AS TypeFormFilterID, f.FilterName, f.DisplayName,
           f.FilterString, f.Complex, f.CodeDependent, f.StaticFilter
    FROM LookupCtrlTypeFilters f
    LEFT JOIN LookupCtrlTypeFormFilters ff
           ON ff.TypeFilterID = f.TypeFilterID AND ff.FormID = vi_FormID AND ff.LookupName = vs_LookupName
    WHERE f.Type = vs_Type
      AND (ff.TypeFormFilterID IS NOT NULL
           OR NOT EXISTS (SELECT 1 FROM LookupCtrlTypeFormFilters a WHERE a.TypeFilterID = f.TypeFilterID))
    ORDER BY f.SortOrder, f.DisplayName;
END //

CREATE PROCEDURE CtlGetLookUpCtrlTypeFormFilterDpds(IN vi_TypeFormFilterID INT)
BEGIN
    SELECT ReplaceMatch, DependentLookup, DependentFormID, DependentLookupFieldName, Required
    FROM LookupCtrlTypeFormFilterDpds
    WHERE TypeFormFilterID = vi_TypeFormFilterID
    ORDER BY TypeFormFilterDpdID;
END //
DELIMITER ;

-- The list dialogs of the list definitions themselves, shown in the main window's "Lists" group.
-- Columns are named as their headers; the first is the row ID.
INSERT INTO ListDialogTypes (DialogType, DialogTitle, SQLSelect, SQLFrom, ColumnString) VALUES
 ('CO_LISTDIALOGTYPES', 'List Dialogs',
  'SELECT t.DialogTypeID AS ID, t.DialogType AS [Dialog Type], t.DialogTitle AS Title, t.InterfaceObjectID AS Form',
  'FROM ListDialogTypes t', 'Dialog Type,0,Title,0,Form,1'),
 ('CO_LISTDIALOGGROUPS', 'List Dialog Groups',
  'SELECT g.GroupID AS ID, g.GroupName AS [Group], (SELECT COUNT(*) FROM ListDialogGroupDetails d WHERE d.GroupID = g.GroupID) AS Dialogs',
  'FROM ListDialogGroups g', 'Group,0,Dialogs,1');

INSERT INTO ListDialogGroups (GroupName, AdditionalWhereDesc) VALUES ('Lists', '');
INSERT INTO ListDialogGroupDetails (GroupID, DialogType, Description)
SELECT g.GroupID, t.DialogType, '' FROM ListDialogGroups g, ListDialogTypes t
WHERE g.GroupName = 'Lists' AND t.DialogType IN ('CO_LISTDIALOGTYPES', 'CO_LISTDIALOGGROUPS');

-- Add-ins a lookup type offers on its menu. AddInTypeID: 1 a program next to the client (started
-- with the session's logon line), 2 a client DLL by ProgID.
CREATE TABLE CoAddIns (
    AddInID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    AddInName VARCHAR(100) NOT NULL,
    DisplayName VARCHAR(200) NOT NULL DEFAULT '',
    AddInFileName VARCHAR(260) NOT NULL DEFAULT '',
    AddInTypeID INT NOT NULL DEFAULT 1,
    GUILinkName VARCHAR(200) NOT NULL DEFAULT ''
);

CREATE TABLE LookupCtrlTypeAddIns (
    Type VARCHAR(100) NOT NULL,
    AddInID INT NOT NULL,
    SortOrder INT NOT NULL DEFAULT 0,
    PRIMARY KEY (Type, AddInID)
);
