-- 020 eadmin: the system templates of rights (frmSecurity, frmTemplateProperties, frmCopySystemTemplate). A
-- template's rights name the secured objects by ObjectName, so one template serves every company database.
CREATE TABLE IF NOT EXISTS CoTemplates (
    TemplateName VARCHAR(50) NOT NULL PRIMARY KEY,
    Description VARCHAR(255) NULL,
    Active BIT NOT NULL DEFAULT 1,
    UserDefined BIT NOT NULL DEFAULT 1
);
CREATE TABLE IF NOT EXISTS CoTemplatePermissions (
    TemplateName VARCHAR(50) NOT NULL,
    ObjectName VARCHAR(128) NOT NULL,
    Rights INT NOT NULL DEFAULT 0,
    PRIMARY KEY (TemplateName, ObjectName)
);
