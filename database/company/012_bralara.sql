-- 012 BralaRa (Fabrikam purchase order export): the module's settings row ("path,shiptocode").
CREATE TABLE IF NOT EXISTS SHExportModules (
    SHExportModuleID INT NOT NULL AUTO_INCREMENT PRIMARY KEY
);
ALTER TABLE SHExportModules
    ADD COLUMN IF NOT EXISTS ModuleName VARCHAR(100) NULL,
    ADD COLUMN IF NOT EXISTS Name VARCHAR(100) NULL,
    ADD COLUMN IF NOT EXISTS ConfigString VARCHAR(1000) NULL;
INSERT INTO SHExportModules (ModuleName, Name, ConfigString) VALUES ('BralaRa', 'Fabrikam Purchase Order Export', ',');
