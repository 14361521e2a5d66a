-- 014 CCPInterface: the companies' registry values (payment vault settings, SID) and the procedure that
-- sets one; the server catalogue rows the SID is built from (Master..SysObjects, Master..SysDatabases).
CREATE TABLE CoCompanyRegValues (
    CompanyID VARCHAR(50) NOT NULL,
    Name VARCHAR(255) NOT NULL,
    Value TEXT NULL,
    PRIMARY KEY (CompanyID, Name)
);

DELIMITER //
CREATE PROCEDURE Co_SetCompanyRegValue(IN sName VARCHAR(255), IN sCompanyID VARCHAR(50), IN sValue TEXT)
BEGIN
    INSERT INTO CoCompanyRegValues (CompanyID, Name, Value) VALUES (sCompanyID, sName, sValue)
        ON DUPLICATE KEY UPDATE Value = sValue;
END //
DELIMITER ;

-- SQL Server's system catalogue: only the creation dates the SID reads.
CREATE DATABASE IF NOT EXISTS Master;
CREATE TABLE IF NOT EXISTS Master.SysObjects (name VARCHAR(128) NOT NULL PRIMARY KEY);
ALTER TABLE Master.SysObjects ADD COLUMN IF NOT EXISTS crdate DATE NULL;
CREATE TABLE IF NOT EXISTS Master.SysDatabases (name VARCHAR(128) NOT NULL PRIMARY KEY);
ALTER TABLE Master.SysDatabases ADD COLUMN IF NOT EXISTS crdate DATE NULL;
INSERT IGNORE INTO Master.SysObjects (name, crdate) VALUES ('sysobjects', CURRENT_DATE);
INSERT IGNORE INTO Master.SysDatabases (name) VALUES ('CoSystem');
UPDATE Master.SysDatabases SET crdate = CURRENT_DATE WHERE name = 'CoSystem';
