-- eAgent (task engine): the task tables, the registry of task types and their settings, and the tables and
-- procedures the query-and-mail tasks read and write.

-- ---------------------------------------------------------------------------------------------------------
-- Tasks
CREATE TABLE VWTaskCategories (
    TaskCategoryID INT NOT NULL PRIMARY KEY,
    Category VARCHAR(50) NOT NULL
);
CREATE TABLE VWTaskTypes (
    TaskTypeID INT NOT NULL PRIMARY KEY,
    TaskType VARCHAR(100) NOT NULL,
    ClassName VARCHAR(200) NOT NULL,
    TaskCategoryID INT NOT NULL,
    Description VARCHAR(500) NULL
);
CREATE TABLE VWTaskParamTypes (
    ParamTypeID INT NOT NULL PRIMARY KEY,
    ParamType VARCHAR(20) NOT NULL
);
CREATE TABLE VWTaskTypeParams (
    ParamID INT NOT NULL PRIMARY KEY,
    TaskTypeID INT NOT NULL,
    Name VARCHAR(50) NOT NULL,
    DisplayKey VARCHAR(100) NOT NULL,
    ParamTypeID INT NOT NULL,
    DefaultValue TEXT NULL,
    TabGroup VARCHAR(50) NULL,
    [Group] VARCHAR(50) NULL,
    Ordinal FLOAT NOT NULL DEFAULT 0,
    Indentation INT NOT NULL DEFAULT 0,
    DependsOnParamID INT NULL,
    DependencyType VARCHAR(50) NULL,
    Tag VARCHAR(100) NULL,
    Required BIT NOT NULL DEFAULT 0
);
CREATE TABLE VWTasks (
    TaskID INT NOT NULL PRIMARY KEY,
    TaskTypeID INT NOT NULL,
    TaskName VARCHAR(100) NOT NULL,
    TaskClass VARCHAR(200) NULL,
    AssignedEngine VARCHAR(100) NULL,
    AssignedUser VARCHAR(50) NULL,
    Enabled BIT NOT NULL DEFAULT 0,
    StartDate DATETIME NULL,
    EndDate DATETIME NULL,
    NextDate DATETIME NULL,
    LastDate DATETIME NULL,
    LastFailDate DATETIME NULL,
    Seconds INT NOT NULL DEFAULT 0,
    Minutes INT NOT NULL DEFAULT 0,
    Hours INT NOT NULL DEFAULT 0,
    Days INT NOT NULL DEFAULT 0,
    Weeks INT NOT NULL DEFAULT 0,
    Months INT NOT NULL DEFAULT 0,
    LastDayOfMonth INT NOT NULL DEFAULT 0,
    DaysOfWeek INT NOT NULL DEFAULT 0,
    ExeCount INT NOT NULL DEFAULT 0,
    ExeMax INT NOT NULL DEFAULT 0,
    TaskStatus VARCHAR(20) NULL,
    StatusDetails TEXT NULL,
    CreatorID VARCHAR(50) NULL,
    UpdatorID VARCHAR(50) NULL,
    CreateDate DATETIME NULL DEFAULT CURRENT_TIMESTAMP,
    LastUpdate DATETIME NULL
);
CREATE TABLE VWTaskDetails (
    TaskID INT NOT NULL,
    DetailID INT NOT NULL
);
CREATE TABLE VWTaskDetailsEx (
    TaskID INT NOT NULL,
    DetailID INT NOT NULL,
    ParamID INT NOT NULL,
    ParamValue TEXT NULL,
    CreatorID VARCHAR(50) NULL,
    UpdatorID VARCHAR(50) NULL,
    CreateDate DATETIME NULL,
    LastUpdate DATETIME NULL,
    PRIMARY KEY (TaskID, DetailID)
);
-- The ID tables (history of what a task has already reported) made for each task.
CREATE TABLE VWTaskTables (
    TaskID INT NOT NULL,
    InternalID VARCHAR(50) NOT NULL,
    TableName VARCHAR(128) NOT NULL,
    PRIMARY KEY (TaskID, InternalID)
);
CREATE TABLE IF NOT EXISTS CoCounters (TableName VARCHAR(128) NOT NULL, ColumnName VARCHAR(128) NOT NULL, Counter INT NOT NULL, PRIMARY KEY (TableName, ColumnName));

INSERT INTO VWTaskCategories (TaskCategoryID, Category) VALUES
    (1, 'DecreasingCosts'), (2, 'ManagingCash'), (3, 'IncreasingSales'), (4, 'EmitIt');

-- The names of TaskUIParamTypes (CustInterfaces.cs), in its order.
INSERT INTO VWTaskParamTypes (ParamTypeID, ParamType) VALUES
    (1, 'LABEL'), (2, 'TEXT'), (3, 'TEXTAREA'), (4, 'CHECK'), (5, 'EMAIL'), (6, 'DECIMAL'), (7, 'INTEGER'), (8, 'CURRENCY'),
    (9, 'PERCENT'), (10, 'IDFILTER'), (11, 'ID'), (12, 'PRINTERS'), (13, 'FAXGROUP'), (14, 'DATE'), (15, 'DATERANGE'),
    (16, 'DROPLIST'), (17, 'RADIOGROUP'), (18, 'RADIO'), (19, 'PASSWORD'), (20, 'FILE'), (21, 'HIDDEN'), (22, 'CUSTOM');

-- The task types (the registry of jobs): ClassName "AutoTask.<class>" or "<namespace>.<class>", created by reflection.
INSERT INTO VWTaskTypes (TaskTypeID, TaskType, ClassName, TaskCategoryID, Description) VALUES
    (1, 'PastDueServiceCallAlert', 'AutoTask.PastDueServiceCallAlert', 1, 'Mails the open service calls past their due time.'),
    (4, 'clsTestFax', 'AutoTask.clsTestFax', 1, 'Sends the test faxes asked for from the e-Agent console.'),
    (5, 'InventoryWatch', 'AutoTask.InventoryWatch', 1, 'Mails the items whose quantity fell below their minimum.'),
    (6, 'CustomerHoldStatus', 'AutoTask.CustomerHoldStatus', 2, 'Puts customers over their credit limit or past due on hold, and takes them off.'),
    (7, 'InvCollectionsReminder', 'AutoTask.InvCollectionsReminder', 2, 'Mails the large invoices coming due.'),
    (8, 'WarrantyExpirationNotice', 'AutoTask.WarrantyExpirationNotice', 3, 'Mails the equipment whose warranty is about to end.'),
    (9, 'ContractExpirationNotice', 'AutoTask.ContractExpirationNotice', 3, 'Mails the contracts about to expire.'),
    (15, 'clsAutoCreatePMCalls', 'AutoTask.clsAutoCreatePMCalls', 1, 'Creates the preventive maintenance calls that are due.'),
    (16, 'AutoTerminateContracts', 'AutoTask.clsAutoTerminateContracts', 1, 'Terminates the contracts that expired.'),
    (17, 'clsContractItemUsageAlert', 'AutoTask.clsContractItemUsageAlert', 1, 'Mails the contract items used more than expected.'),
    (18, 'clsCustomerStatements', 'AutoTask.clsCustomerStatements', 1, 'Queues customer statements.'),
    (23, 'clsEmailNotifications', 'AutoTask.clsEmailNotifications', 1, 'Sends the queued e-mail notifications.'),
    (25, 'BEI', 'AutoTask.BEI', 1, 'Writes the BEI export files.'),
    (24, 'clsMeterReadingRequest', 'AutoTask.clsMeterReadingRequest', 1, 'Asks the customers for the meter readings that are due.'),
    (29, 'ContractInvoiceUpload', 'DGIEmitIt.EmitItContractInvoiceUpload', 4, 'Writes the EmitIt contract invoice and meter files.');

-- The settings of each task type (ParamTypeID as above).
INSERT INTO VWTaskTypeParams (ParamID, TaskTypeID, Name, DisplayKey, ParamTypeID, DefaultValue, TabGroup, [Group], Ordinal, Tag) VALUES
    (101, 1, 'Email', 'Email', 5, '', 'General', 'A', 1, NULL),
    (102, 1, 'TimeOffsetHours', 'TimeOffsetHours', 7, '0', 'General', 'A', 2, NULL),
    (103, 1, 'TimeOffsetMins', 'TimeOffsetMins', 7, '30', 'General', 'A', 3, NULL),
    (104, 1, 'TimeOffsetMinutes', 'TimeOffsetMinutes', 21, '30', 'General', 'A', 4, NULL),
    (401, 4, 'Email', 'Email', 5, '', 'General', 'A', 1, NULL),
    (402, 4, 'FaxSettings', 'FaxSettings', 13, '', 'General', 'A', 2, NULL),
    (403, 4, 'TestFaxFile', 'TestFaxFile', 20, '', 'General', 'A', 3, NULL),
    (404, 4, 'TestFaxFileLong', 'TestFaxFileLong', 20, '', 'General', 'A', 4, NULL),
    (501, 5, 'Email', 'Email', 5, '', 'General', 'A', 1, NULL),
    (502, 5, 'CalculationMethod', 'CalculationMethod', 16, '0', 'General', 'A', 2, NULL),
    (601, 6, 'SelectCredit', 'SelectCredit', 4, '1', 'General', 'A', 1, NULL),
    (602, 6, 'LimitPercent', 'LimitPercent', 6, '1', 'General', 'A', 2, NULL),
    (603, 6, 'SelectPastDue', 'SelectPastDue', 4, '0', 'General', 'A', 3, NULL),
    (604, 6, 'DaysOverDue', 'DaysOverDue', 7, '30', 'General', 'A', 4, NULL),
    (605, 6, 'SelectOffHold', 'SelectOffHold', 4, '1', 'General', 'A', 5, NULL),
    (606, 6, 'ExcludeAmountBelow', 'ExcludeAmountBelow', 8, '0', 'General', 'A', 6, NULL),
    (607, 6, 'SelectEMail', 'SelectEMail', 4, '1', 'General', 'B', 1, NULL),
    (608, 6, 'Recipient', 'Recipient', 5, '', 'General', 'B', 2, NULL),
    (701, 7, 'Email', 'Email', 5, '', 'General', 'A', 1, NULL),
    (702, 7, 'Amount', 'Amount', 8, '1000', 'General', 'A', 2, NULL),
    (703, 7, 'TimeOffsetDays', 'TimeOffsetDays', 7, '7', 'General', 'A', 3, NULL),
    (801, 8, 'Email', 'Email', 5, '', 'General', 'A', 1, NULL),
    (802, 8, 'CalculationMethod', 'CalculationMethod', 17, '0', 'General', 'A', 2, NULL),
    (803, 8, 'DaysTillExpiration', 'DaysTillExpiration', 7, '30', 'General', 'A', 3, NULL),
    (804, 8, 'PercentOfExpiration', 'PercentOfExpiration', 9, '0.9', 'General', 'A', 4, NULL),
    (901, 9, 'Email', 'Email', 5, '', 'General', 'A', 1, NULL),
    (902, 9, 'CalculationMethod', 'CalculationMethod', 22, '0', 'General', 'A', 2, NULL),
    (903, 9, 'DaysTillExpiration', 'DaysTillExpiration', 7, '30', 'General', 'A', 3, NULL),
    (904, 9, 'PercentOfExpiration', 'PercentOfExpiration', 9, '0.9', 'General', 'A', 4, NULL),
    (905, 9, 'BillCodeFilterState', 'BillCodeFilterState', 10, '', 'Filters', 'A', 1, 'SCBillCodes'),
    (906, 9, 'ContractTypeFilterState', 'ContractTypeFilterState', 10, '', 'Filters', 'A', 2, 'SCContractTypes'),
    (1501, 15, 'Email', 'Email', 5, '', 'General', 'A', 1, NULL),
    (1502, 15, 'TestMode', 'TestMode', 4, '0', 'General', 'A', 2, NULL),
    (1503, 15, 'CreatePMByMeter', 'CreatePMByMeter', 4, '1', 'General', 'A', 3, NULL),
    (1504, 15, 'PercentComplete', 'PercentComplete', 9, '0.9', 'General', 'A', 4, NULL),
    (1505, 15, 'CreatePMByDueDate', 'CreatePMByDueDate', 4, '1', 'General', 'A', 5, NULL),
    (1506, 15, 'AllDates', 'AllDates', 4, '0', 'General', 'A', 6, NULL),
    (1507, 15, 'WithInDays', 'WithInDays', 7, '7', 'General', 'A', 7, NULL),
    (1508, 15, 'CallTypeID', 'CallTypeID', 11, '0', 'Call', 'A', 1, 'SCCallTypes'),
    (1509, 15, 'UseTechFromEquip', 'UseTechFromEquip', 4, '1', 'Call', 'A', 2, NULL),
    (1510, 15, 'TechID', 'TechID', 11, '0', 'Call', 'A', 3, 'SHAgents'),
    (1511, 15, 'OnHoldCode', 'OnHoldCode', 11, '0', 'Call', 'A', 4, 'SCOnHoldCodes'),
    (1512, 15, 'Description', 'Description', 2, 'Preventive maintenance', 'Call', 'A', 5, NULL),
    (1513, 15, 'Caller', 'Caller', 2, 'e-Agent', 'Call', 'A', 6, NULL),
    (1514, 15, 'CustomerFilterState', 'CustomerFilterState', 10, '', 'Filters', 'A', 1, 'ARCustomers'),
    (1515, 15, 'ContractFilterState', 'ContractFilterState', 10, '', 'Filters', 'A', 2, 'SCContracts'),
    (1516, 15, 'EquipmentFilterState', 'EquipmentFilterState', 10, '', 'Filters', 'A', 3, 'SCEquipments'),
    (1517, 15, 'TerritoryFilterState', 'TerritoryFilterState', 10, '', 'Filters', 'A', 4, 'SCTerritories'),
    (1601, 16, 'Email', 'Email', 5, '', 'General', 'A', 1, NULL),
    (1602, 16, 'TestMode', 'TestMode', 4, '0', 'General', 'A', 2, NULL),
    (1603, 16, 'WithInDays', 'WithInDays', 7, '0', 'General', 'A', 3, NULL),
    (1604, 16, 'TerminationCodeID', 'TerminationCodeID', 11, '0', 'General', 'A', 4, 'SCTerminationCodes'),
    (1605, 16, 'ContractFilterState', 'ContractFilterState', 10, '', 'Filters', 'A', 1, 'SCContracts'),
    (1701, 17, 'Email', 'Email', 5, '', 'General', 'A', 1, NULL),
    (1702, 17, 'Quantity', 'Quantity', 6, '1', 'General', 'A', 2, NULL),
    (1703, 17, 'Percent', 'Percent', 9, '100', 'General', 'A', 3, NULL),
    (1704, 17, 'Direction', 'Direction', 4, '1', 'General', 'A', 4, NULL),
    (1801, 18, 'Email', 'Email', 5, '', 'General', 'A', 1, NULL),
    (1802, 18, 'AutoApprove', 'AutoApprove', 4, '0', 'General', 'A', 2, NULL),
    (1803, 18, 'UseMinBalance', 'UseMinBalance', 4, '0', 'General', 'A', 3, NULL),
    (1804, 18, 'MinBalance', 'MinBalance', 8, '0', 'General', 'A', 4, NULL),
    (1805, 18, 'UseMinDaysPastDue', 'UseMinDaysPastDue', 4, '0', 'General', 'A', 5, NULL),
    (1806, 18, 'MinDaysPastDue', 'MinDaysPastDue', 7, '0', 'General', 'A', 6, NULL),
    (1807, 18, 'IncZeroBalances', 'IncZeroBalances', 4, '0', 'General', 'A', 7, NULL),
    (1808, 18, 'IncDebitBalances', 'IncDebitBalances', 4, '1', 'General', 'A', 8, NULL),
    (1809, 18, 'IncCreditBalances', 'IncCreditBalances', 4, '0', 'General', 'A', 9, NULL),
    (1810, 18, 'IncNonStatementCustomers', 'IncNonStatementCustomers', 4, '0', 'General', 'A', 10, NULL),
    (1811, 18, 'CustomerFilterState', 'CustomerFilterState', 10, '', 'Filters', 'A', 1, 'ARCustomers'),
    (2301, 23, 'EmailFromAddress', 'EmailFromAddress', 5, '', 'General', 'A', 1, NULL),
    (2302, 23, 'EmailCCAddress', 'EmailCCAddress', 5, '', 'General', 'A', 2, NULL),
    (2303, 23, 'UseEmailDelay', 'UseEmailDelay', 4, '0', 'General', 'A', 3, NULL),
    (2304, 23, 'EmailDelay', 'EmailDelay', 7, '0', 'General', 'A', 4, NULL),
    (2501, 25, 'Email', 'Email', 5, '', 'General', 'A', 1, NULL),
    (2502, 25, 'Month', 'Month', 18, '0', 'General', 'A', 2, NULL),
    (2503, 25, 'PreviousMonth', 'PreviousMonth', 18, '1', 'General', 'A', 3, NULL),
    (2504, 25, 'DateRange', 'DateRange', 15, '', 'General', 'A', 4, NULL),
    (2505, 25, 'FixBilling', 'FixBilling', 4, '0', 'General', 'B', 1, NULL),
    (2506, 25, 'FixTech', 'FixTech', 4, '0', 'General', 'B', 2, NULL),
    (2507, 25, 'FixAddr', 'FixAddr', 4, '0', 'General', 'B', 3, NULL),
    (2508, 25, 'FixShip', 'FixShip', 4, '0', 'General', 'B', 4, NULL),
    (2509, 25, 'CustomerFilterState', 'CustomerFilterState', 10, '', 'Filters', 'A', 1, 'ARCustomers'),
    (2510, 25, 'EquipmentFilterState', 'EquipmentFilterState', 10, '', 'Filters', 'A', 2, 'SCEquipments'),
    (2511, 25, 'BranchFilterState', 'BranchFilterState', 10, '', 'Filters', 'A', 3, 'GLBranches'),
    (2512, 25, 'ItemFilterState', 'ItemFilterState', 10, '', 'Filters', 'A', 4, 'ICItems'),
    (2401, 24, 'Email', 'Email', 5, '', 'General', 'A', 1, NULL),
    (2402, 24, 'MeterRequestMethod', 'MeterRequestMethod', 16, '1', 'General', 'A', 2, NULL),
    (2403, 24, 'TestMode', 'TestMode', 22, '', 'General', 'A', 3, NULL),
    (2404, 24, 'CompanyName', 'CompanyName', 2, '', 'Message', 'A', 4, NULL),
    (2405, 24, 'CompanyInfo', 'CompanyInfo', 3, '', 'Message', 'A', 5, NULL),
    (2406, 24, 'UseSystemContactInfo', 'UseSystemContactInfo', 4, '0', 'Message', 'A', 6, NULL),
    (2407, 24, 'Header Msg', 'Header Msg', 3, '', 'Message', 'A', 7, NULL),
    (2408, 24, 'Footer Msg', 'Footer Msg', 3, '', 'Message', 'A', 8, NULL),
    (2409, 24, 'Website', 'Website', 2, '', 'Message', 'A', 9, NULL),
    (2410, 24, 'Email Type', 'Email Type', 16, 'Text Email', 'Message', 'A', 10, NULL),
    (2411, 24, 'EmailFromAddress', 'EmailFromAddress', 5, '', 'Message', 'A', 11, NULL),
    (2412, 24, 'EmailCCAddress', 'EmailCCAddress', 5, '', 'Message', 'A', 12, NULL),
    (2413, 24, 'UseEmailDelay', 'UseEmailDelay', 4, '0', 'Message', 'A', 13, NULL),
    (2414, 24, 'EmailDelay', 'EmailDelay', 7, '0', 'Message', 'A', 14, NULL),
    (2415, 24, 'Location Notes', 'Location Notes', 4, '0', 'Message', 'A', 15, NULL),
    (2416, 24, 'AttachedImage', 'AttachedImage', 20, '', 'Message', 'A', 16, NULL),
    (2417, 24, 'FaxSettings', 'FaxSettings', 13, '', 'Fax', 'A', 17, NULL),
    (2418, 24, 'HTML Fax', 'HTML Fax', 4, '0', 'Fax', 'A', 18, NULL),
    (2419, 24, 'ReSend Days', 'ReSend Days', 7, '7', 'Requests', 'A', 19, NULL),
    (2420, 24, 'Request Tolerance', 'Request Tolerance', 7, '0', 'Requests', 'A', 20, NULL),
    (2421, 24, 'UseSendLimit', 'UseSendLimit', 4, '0', 'Requests', 'A', 21, NULL),
    (2422, 24, 'SendLimit', 'SendLimit', 7, '0', 'Requests', 'A', 22, NULL),
    (2423, 24, 'IgnoreNonBillable', 'IgnoreNonBillable', 4, '0', 'Requests', 'A', 23, NULL),
    (2424, 24, 'ContractFilterState', 'ContractFilterState', 10, '', 'Filters', 'A', 1, 'SCContracts'),
    (2425, 24, 'EquipmentFilterState', 'EquipmentFilterState', 10, '', 'Filters', 'A', 2, 'SCEquipments'),
    (2426, 24, 'BranchFilterState', 'BranchFilterState', 10, '', 'Filters', 'A', 3, 'GLBranches'),
    (2901, 29, 'Email', 'Email', 5, '', 'General', 'A', 1, NULL),
    (2902, 29, 'Brand', 'Brand', 2, '', 'General', 'A', 2, NULL),
    (2903, 29, 'StartDate', 'StartDate', 14, '', 'General', 'A', 3, NULL),
    (2904, 29, 'BillGroupID', 'BillGroupID', 11, '0', 'General', 'A', 4, 'SCBillGroups'),
    (2905, 29, 'UseBillToID', 'UseBillToID', 4, '0', 'General', 'A', 5, NULL),
    (2906, 29, 'BillToID', 'BillToID', 11, '0', 'General', 'A', 6, 'ARCustomers'),
    (2907, 29, 'SuccessMsg', 'SuccessMsg', 3, '', 'General', 'A', 7, NULL);

-- ---------------------------------------------------------------------------------------------------------
-- Business tables the tasks read and write (only their columns the tasks use).
CREATE TABLE IF NOT EXISTS ARCustomers (CustomerID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE ARCustomers
    ADD COLUMN IF NOT EXISTS CustomerNumber VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS CustomerName VARCHAR(100) NULL,
    ADD COLUMN IF NOT EXISTS Phone1 VARCHAR(30) NULL,
    ADD COLUMN IF NOT EXISTS CreditLimit DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS OnHold BIT NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS StatementCustomer BIT NOT NULL DEFAULT 1,
    ADD COLUMN IF NOT EXISTS Active BIT NOT NULL DEFAULT 1;

CREATE TABLE IF NOT EXISTS SHTransactionTypes (TransactionTypeID INT NOT NULL PRIMARY KEY, TransactionType VARCHAR(50) NULL);
CREATE TABLE IF NOT EXISTS SHTerms (TermID INT NOT NULL PRIMARY KEY, Description VARCHAR(50) NULL);
CREATE TABLE IF NOT EXISTS ARInvoices (InvoiceID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE ARInvoices
    ADD COLUMN IF NOT EXISTS InvoiceNumber VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS Type CHAR(1) NOT NULL DEFAULT 'I',
    ADD COLUMN IF NOT EXISTS TransactionTypeID INT NULL,
    ADD COLUMN IF NOT EXISTS BillToID INT NULL,
    ADD COLUMN IF NOT EXISTS TermID INT NULL,
    ADD COLUMN IF NOT EXISTS [Date] DATETIME NULL,
    ADD COLUMN IF NOT EXISTS DueDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS Total DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS Due DECIMAL(19,4) NOT NULL DEFAULT 0;

CREATE TABLE IF NOT EXISTS ICItems (ItemID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE ICItems
    ADD COLUMN IF NOT EXISTS Item VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS Description VARCHAR(255) NULL,
    ADD COLUMN IF NOT EXISTS ModelID INT NULL,
    ADD COLUMN IF NOT EXISTS Active BIT NOT NULL DEFAULT 1;
CREATE TABLE IF NOT EXISTS ICWarehouses (WarehouseID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE ICWarehouses
    ADD COLUMN IF NOT EXISTS Description VARCHAR(100) NULL,
    ADD COLUMN IF NOT EXISTS Active BIT NOT NULL DEFAULT 1;
CREATE TABLE IF NOT EXISTS ICItemWarehouses (ItemWarehouseID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE ICItemWarehouses
    ADD COLUMN IF NOT EXISTS ItemID INT NOT NULL,
    ADD COLUMN IF NOT EXISTS WarehouseID INT NOT NULL,
    ADD COLUMN IF NOT EXISTS StockingCodeID INT NOT NULL DEFAULT 1,
    ADD COLUMN IF NOT EXISTS StandardQty DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS Allocated DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS TransferAllocated DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS Ordered DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS TransferOrdered DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS StockMin DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS StockMax DECIMAL(19,4) NOT NULL DEFAULT 0;
CREATE TABLE IF NOT EXISTS ICModels (ModelID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE ICModels
    ADD COLUMN IF NOT EXISTS Model VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS Description VARCHAR(100) NULL;

CREATE TABLE IF NOT EXISTS SCEquipments (EquipmentID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SCEquipments
    ADD COLUMN IF NOT EXISTS EquipmentNumber VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS CustomerID INT NULL,
    ADD COLUMN IF NOT EXISTS ItemID INT NULL,
    ADD COLUMN IF NOT EXISTS ContractID INT NULL,
    ADD COLUMN IF NOT EXISTS SerialNumber VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS WarrantyDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS TechnicianID INT NULL,
    ADD COLUMN IF NOT EXISTS PMDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS PMCopies DECIMAL(19,4) NULL,
    ADD COLUMN IF NOT EXISTS DecisionMaker VARCHAR(100) NULL,
    ADD COLUMN IF NOT EXISTS DecisionMakerPhone VARCHAR(30) NULL,
    ADD COLUMN IF NOT EXISTS Active BIT NOT NULL DEFAULT 1;
CREATE TABLE IF NOT EXISTS MTMeterTypes (MeterTypeID INT NOT NULL AUTO_INCREMENT PRIMARY KEY, MeterType VARCHAR(50) NULL);
CREATE TABLE IF NOT EXISTS MTMeters (MeterID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE MTMeters
    ADD COLUMN IF NOT EXISTS EquipmentID INT NULL,
    ADD COLUMN IF NOT EXISTS MeterTypeID INT NULL,
    ADD COLUMN IF NOT EXISTS WarrantyClicks DECIMAL(19,4) NULL;
CREATE TABLE IF NOT EXISTS MTMeterReadingGroups (MeterReadingGroupID INT NOT NULL AUTO_INCREMENT PRIMARY KEY, ReadingDate DATETIME NULL);
CREATE TABLE IF NOT EXISTS MTMeterReadings (MeterReadingID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE MTMeterReadings
    ADD COLUMN IF NOT EXISTS MeterID INT NULL,
    ADD COLUMN IF NOT EXISTS MeterReadingGroupID INT NULL,
    ADD COLUMN IF NOT EXISTS Display DECIMAL(19,4) NULL,
    ADD COLUMN IF NOT EXISTS IsValid BIT NOT NULL DEFAULT 1;

CREATE TABLE IF NOT EXISTS SCContracts (ContractID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SCContracts
    ADD COLUMN IF NOT EXISTS ContractNumber VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS CustomerID INT NULL,
    ADD COLUMN IF NOT EXISTS BillCodeID INT NULL,
    ADD COLUMN IF NOT EXISTS ContractTypeID INT NULL,
    ADD COLUMN IF NOT EXISTS ExpDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS ExpCopies DECIMAL(19,4) NULL,
    ADD COLUMN IF NOT EXISTS TerminationCodeID INT NULL,
    ADD COLUMN IF NOT EXISTS TerminatedDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS Active BIT NOT NULL DEFAULT 1;
CREATE TABLE IF NOT EXISTS SCContractItems (ContractItemID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SCContractItems
    ADD COLUMN IF NOT EXISTS ContractID INT NOT NULL,
    ADD COLUMN IF NOT EXISTS ItemID INT NOT NULL,
    ADD COLUMN IF NOT EXISTS QtyUsed DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS YieldCopies DECIMAL(19,4) NOT NULL DEFAULT 0;
CREATE TABLE IF NOT EXISTS SCCallTypes (CallTypeID INT NOT NULL AUTO_INCREMENT PRIMARY KEY, Description VARCHAR(50) NULL);
CREATE TABLE IF NOT EXISTS SCCalls (CallID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SCCalls
    ADD COLUMN IF NOT EXISTS CallNumber VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS CustomerID INT NULL,
    ADD COLUMN IF NOT EXISTS EquipmentID INT NULL,
    ADD COLUMN IF NOT EXISTS ContractID INT NULL,
    ADD COLUMN IF NOT EXISTS CallTypeID INT NULL,
    ADD COLUMN IF NOT EXISTS TechnicianID INT NULL,
    ADD COLUMN IF NOT EXISTS OnHoldCodeID INT NULL,
    ADD COLUMN IF NOT EXISTS Description VARCHAR(255) NULL,
    ADD COLUMN IF NOT EXISTS Caller VARCHAR(100) NULL,
    ADD COLUMN IF NOT EXISTS Status CHAR(1) NOT NULL DEFAULT 'P',
    ADD COLUMN IF NOT EXISTS ReqDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS IsPM BIT NOT NULL DEFAULT 0;

-- Queued documents (customer statements, invoices, ...) and queued e-mail notifications.
CREATE TABLE IF NOT EXISTS SHDocumentQueue (DocumentQueueID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SHDocumentQueue
    ADD COLUMN IF NOT EXISTS Approved BIT NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS TypeID INT NOT NULL,
    ADD COLUMN IF NOT EXISTS Reference VARCHAR(100) NULL,
    ADD COLUMN IF NOT EXISTS DocumentID INT NULL,
    ADD COLUMN IF NOT EXISTS ContactID INT NULL,
    ADD COLUMN IF NOT EXISTS DocSendMethodID INT NULL,
    ADD COLUMN IF NOT EXISTS Address VARCHAR(255) NULL,
    ADD COLUMN IF NOT EXISTS CustomerID INT NULL,
    ADD COLUMN IF NOT EXISTS BranchID INT NULL,
    ADD COLUMN IF NOT EXISTS Error VARCHAR(255) NULL,
    ADD COLUMN IF NOT EXISTS CreatorID VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS UpdatorID VARCHAR(50) NULL;
CREATE TABLE IF NOT EXISTS SHNotifications (
    NotificationID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    SendTo VARCHAR(500) NOT NULL,
    SendCC VARCHAR(500) NULL,
    Subject VARCHAR(255) NULL,
    Message TEXT NULL,
    IsHTML BIT NOT NULL DEFAULT 0,
    Sent BIT NOT NULL DEFAULT 0,
    SendFailedCount INT NOT NULL DEFAULT 0,
    SendError VARCHAR(255) NULL
);

DELIMITER //

-- The condition of a filter setting as the tasks pass it ("<DialogType>,<0|1>, <condition>"; "" for none).
CREATE OR REPLACE FUNCTION agnt_FilterCondition(vs_Filter TEXT) RETURNS TEXT DETERMINISTIC
BEGIN
    IF vs_Filter IS NULL OR TRIM(vs_Filter) = '' THEN RETURN ''; END IF;
    RETURN TRIM(SUBSTRING(vs_Filter, CHAR_LENGTH(SUBSTRING_INDEX(vs_Filter, ',', 2)) + 2));
END //

-- " AND <column> IN (SELECT <key> FROM <table> WHERE <condition>)" for a filter setting, "" for none.
CREATE OR REPLACE FUNCTION agnt_FilterIn(vs_Column VARCHAR(100), vs_Table VARCHAR(100), vs_Key VARCHAR(100), vs_Filter TEXT) RETURNS TEXT DETERMINISTIC
BEGIN
    DECLARE s TEXT DEFAULT agnt_FilterCondition(vs_Filter);
    IF s = '' THEN RETURN ''; END IF;
    RETURN CONCAT(' AND ', vs_Column, ' IN (SELECT ', vs_Key, ' FROM ', vs_Table, ' WHERE ', s, ')');
END //

-- Customers whose hold status should change: ShouldBe 1 (should go on hold: balance over the credit limit
-- times the percent, unlimited credit (< 0) excepted, or a balance past due more than the given days) and,
-- with vi_OffHold, ShouldBe 0 (on hold but neither holds). A balance below vm_ExcAmtBelow never puts a
-- customer on hold. The rows to take off hold come first.
CREATE OR REPLACE PROCEDURE agnt_ARCustomerOnHold(IN vd_Date DATETIME, IN vi_PastDue BIT, IN vi_DaysOverDue INT, IN vi_OverCredit BIT,
    IN vi_CreditPercent DOUBLE, IN vi_OffHold BIT, IN vm_ExcAmtBelow DECIMAL(19,4))
BEGIN
    SELECT x.* FROM (
        SELECT c.CustomerID, c.CustomerNumber, c.CustomerName, c.CreditLimit, c.OnHold, b.Balance, b.PastDue,
            CASE WHEN b.Balance >= vm_ExcAmtBelow
                  AND ((vi_OverCredit = 1 AND c.CreditLimit >= 0 AND b.Balance > c.CreditLimit * vi_CreditPercent)
                       OR (vi_PastDue = 1 AND b.PastDue > 0)) THEN 1 ELSE 0 END AS ShouldBe
        FROM ARCustomers c
        INNER JOIN (SELECT c2.CustomerID, IFNULL(SUM(i.Due), 0) AS Balance,
                        IFNULL(SUM(CASE WHEN i.DueDate < DATE_SUB(vd_Date, INTERVAL vi_DaysOverDue DAY) THEN i.Due ELSE 0 END), 0) AS PastDue
                    FROM ARCustomers c2 LEFT JOIN ARInvoices i ON i.BillToID = c2.CustomerID AND i.Due > 0
                    GROUP BY c2.CustomerID) b ON b.CustomerID = c.CustomerID
        WHERE c.Active = 1) x
    WHERE (x.ShouldBe = 1 AND x.OnHold = 0) OR (vi_OffHold = 1 AND x.ShouldBe = 0 AND x.OnHold = 1)
    ORDER BY x.ShouldBe, x.CustomerNumber;
END //

-- The equipment of active contracts about to expire: by date (vi_MonitorMethod 0: ExpDate within vi_DaysBeforeExp
-- days), by copies (1: the copies made on the contract's equipment reached vd_PercentComplete of ExpCopies) or
-- either (2). One row per piece of equipment, ordered by contract.
CREATE OR REPLACE PROCEDURE agnt_ContractExpNotice(IN vi_MonitorMethod INT, IN vi_DaysBeforeExp INT, IN vd_PercentComplete DOUBLE,
    IN vs_BillCodeWhere TEXT, IN vs_ContractTypeWhere TEXT)
BEGIN
    DECLARE sByDate TEXT DEFAULT CONCAT('(k.ExpDate IS NOT NULL AND k.ExpDate <= DATE_ADD(CURDATE(), INTERVAL ', vi_DaysBeforeExp, ' DAY))');
    DECLARE sByCopies TEXT DEFAULT CONCAT('(k.ExpCopies > 0 AND a.AccumCopies / k.ExpCopies >= ', vd_PercentComplete, ')');
    SET @agnt_sql = CONCAT(
        'SELECT k.ContractID, c.CustomerName, c.CustomerNumber, k.ContractNumber, e.EquipmentNumber, e.SerialNumber, i.Description AS DESCRIPTION,
                k.ExpDate, k.ExpCopies, a.AccumCopies, e.DecisionMaker, e.DecisionMakerPhone
         FROM SCContracts k
         INNER JOIN ARCustomers c ON c.CustomerID = k.CustomerID
         LEFT JOIN SCEquipments e ON e.ContractID = k.ContractID
         LEFT JOIN ICItems i ON i.ItemID = e.ItemID
         INNER JOIN (SELECT k2.ContractID, IFNULL(SUM(r.Copies), 0) AS AccumCopies FROM SCContracts k2
                     LEFT JOIN SCEquipments e2 ON e2.ContractID = k2.ContractID
                     LEFT JOIN (SELECT m.EquipmentID, MAX(mr.Display) AS Copies FROM MTMeters m
                                INNER JOIN MTMeterReadings mr ON mr.MeterID = m.MeterID AND mr.IsValid = 1 GROUP BY m.MeterID, m.EquipmentID) r
                            ON r.EquipmentID = e2.EquipmentID
                     GROUP BY k2.ContractID) a ON a.ContractID = k.ContractID
         WHERE k.Active = 1 AND ',
        CASE vi_MonitorMethod WHEN 0 THEN sByDate WHEN 1 THEN sByCopies ELSE CONCAT('(', sByDate, ' OR ', sByCopies, ')') END,
        agnt_FilterIn('k.BillCodeID', 'SCBillCodes', 'BillCodeID', vs_BillCodeWhere),
        agnt_FilterIn('k.ContractTypeID', 'SCContractTypes', 'ContractTypeID', vs_ContractTypeWhere),
        ' ORDER BY k.ContractID, e.EquipmentNumber');
    EXECUTE IMMEDIATE @agnt_sql;
END //

-- Terminates the active contracts whose expiration date falls within vi_WithInDays days from today (or is past),
-- with the termination code; vb_AuditMode only lists them. Returns the contracts.
CREATE OR REPLACE PROCEDURE agnt_SCAutoTerminateContracts(IN vi_WithInDays INT, IN vb_AuditMode BIT, IN vi_TerminationCodeID INT, IN vs_ContractWhere TEXT)
BEGIN
    DROP TEMPORARY TABLE IF EXISTS tmpTerminate;
    SET @agnt_sql = CONCAT(
        'CREATE TEMPORARY TABLE tmpTerminate AS
         SELECT k.ContractID, k.ContractNumber, c.CustomerNumber, c.CustomerName, k.ExpDate, k.ExpCopies,
                (SELECT IFNULL(SUM(r.Copies), 0) FROM SCEquipments e
                 INNER JOIN (SELECT m.EquipmentID, MAX(mr.Display) AS Copies FROM MTMeters m
                             INNER JOIN MTMeterReadings mr ON mr.MeterID = m.MeterID AND mr.IsValid = 1 GROUP BY m.MeterID, m.EquipmentID) r
                        ON r.EquipmentID = e.EquipmentID
                 WHERE e.ContractID = k.ContractID) AS CurrentCopies
         FROM SCContracts k INNER JOIN ARCustomers c ON c.CustomerID = k.CustomerID
         WHERE k.Active = 1 AND k.ExpDate IS NOT NULL AND k.ExpDate <= DATE_ADD(CURDATE(), INTERVAL ', vi_WithInDays, ' DAY)',
        agnt_FilterIn('k.ContractID', 'SCContracts', 'ContractID', vs_ContractWhere));
    EXECUTE IMMEDIATE @agnt_sql;
    IF vb_AuditMode = 0 THEN
        UPDATE SCContracts k INNER JOIN tmpTerminate t ON t.ContractID = k.ContractID
        SET k.Active = 0, k.TerminationCodeID = NULLIF(vi_TerminationCodeID, 0), k.TerminatedDate = NOW();
    END IF;
    SELECT * FROM tmpTerminate ORDER BY ContractNumber;
    DROP TEMPORARY TABLE tmpTerminate;
END //

-- Creates a PM call for each active piece of equipment on an active contract that is due: by meter (the copies
-- since... reached vd_PercentComplete of its PM copies) or by date (PMDate within vi_WithInDays days; with
-- vb_AllDates also those long past). Equipment with an open PM call is skipped. vb_TestMode only lists the calls.
-- Returns the equipment with Created and the new call's number.
CREATE OR REPLACE PROCEDURE agnt_CreatePMCalls(IN vb_ByMeter BIT, IN vb_ByDueDate BIT, IN vb_AllDates BIT, IN vd_PercentComplete DOUBLE,
    IN vi_WithInDays INT, IN vi_DefaultCallType INT, IN vi_DefaultTech INT, IN vi_DefaultOnHoldCode INT, IN vs_DefaultDescription VARCHAR(255),
    IN vs_DefaultCaller VARCHAR(100), IN vb_TestMode BIT, IN vs_Customer_Where TEXT, IN vs_Contract_Where TEXT, IN vs_Equipment_Where TEXT,
    IN vs_Territory_Where TEXT)
BEGIN
    DROP TEMPORARY TABLE IF EXISTS tmpPM;
    SET @agnt_sql = CONCAT(
        'CREATE TEMPORARY TABLE tmpPM AS
         SELECT e.EquipmentID, e.CustomerID, e.ContractID, e.TechnicianID, e.EquipmentNumber, c.CustomerNumber, c.CustomerName,
                IFNULL(mo.Model, '''') AS Model, CAST('''' AS CHAR(50)) AS CallNumber, 0 AS Created
         FROM SCEquipments e
         INNER JOIN ARCustomers c ON c.CustomerID = e.CustomerID
         INNER JOIN SCContracts k ON k.ContractID = e.ContractID AND k.Active = 1
         LEFT JOIN ICItems i ON i.ItemID = e.ItemID
         LEFT JOIN ICModels mo ON mo.ModelID = i.ModelID
         WHERE e.Active = 1
           AND NOT EXISTS (SELECT 1 FROM SCCalls o WHERE o.EquipmentID = e.EquipmentID AND o.IsPM = 1 AND o.Status IN (''P'',''S'',''D''))
           AND ((', vb_ByDueDate + 0, ' = 1 AND e.PMDate IS NOT NULL AND e.PMDate <= DATE_ADD(CURDATE(), INTERVAL ', vi_WithInDays, ' DAY)
                 AND (', vb_AllDates + 0, ' = 1 OR e.PMDate >= DATE_SUB(CURDATE(), INTERVAL ', vi_WithInDays, ' DAY)))
             OR (', vb_ByMeter + 0, ' = 1 AND e.PMCopies > 0 AND (SELECT IFNULL(MAX(mr.Display), 0) FROM MTMeters m
                 INNER JOIN MTMeterReadings mr ON mr.MeterID = m.MeterID AND mr.IsValid = 1 WHERE m.EquipmentID = e.EquipmentID)
                 >= e.PMCopies * ', vd_PercentComplete, '))',
        agnt_FilterIn('e.CustomerID', 'ARCustomers', 'CustomerID', vs_Customer_Where),
        agnt_FilterIn('e.ContractID', 'SCContracts', 'ContractID', vs_Contract_Where),
        agnt_FilterIn('e.EquipmentID', 'SCEquipments', 'EquipmentID', vs_Equipment_Where),
        agnt_FilterIn('e.TerritoryID', 'SCTerritories', 'TerritoryID', vs_Territory_Where));
    EXECUTE IMMEDIATE @agnt_sql;
    IF vb_TestMode = 0 THEN
        BEGIN
            DECLARE iEquipmentID INT;
            DECLARE iCallID INT;
            DECLARE bDone INT DEFAULT 0;
            DECLARE cur CURSOR FOR SELECT EquipmentID FROM tmpPM ORDER BY EquipmentID;
            DECLARE CONTINUE HANDLER FOR NOT FOUND SET bDone = 1;
            OPEN cur;
            lp: LOOP
                FETCH cur INTO iEquipmentID;
                IF bDone = 1 THEN LEAVE lp; END IF;
                INSERT INTO SCCalls (CustomerID, EquipmentID, ContractID, CallTypeID, TechnicianID, OnHoldCodeID, Description, Caller, Status, ReqDate, IsPM)
                SELECT CustomerID, EquipmentID, ContractID, NULLIF(vi_DefaultCallType, 0),
                       CASE WHEN vi_DefaultTech = 0 THEN TechnicianID ELSE vi_DefaultTech END, NULLIF(vi_DefaultOnHoldCode, 0),
                       vs_DefaultDescription, vs_DefaultCaller, 'P', NOW(), 1
                FROM tmpPM WHERE EquipmentID = iEquipmentID;
                SET iCallID = LAST_INSERT_ID();
                UPDATE SCCalls SET CallNumber = CONCAT('PM', iCallID) WHERE CallID = iCallID;
                UPDATE tmpPM SET CallNumber = CONCAT('PM', iCallID), Created = 1 WHERE EquipmentID = iEquipmentID;
            END LOOP;
            CLOSE cur;
        END;
    END IF;
    SELECT * FROM tmpPM ORDER BY CustomerNumber, EquipmentNumber;
    DROP TEMPORARY TABLE tmpPM;
END //

-- Contract items used past expectation: the quantity used is at least vi_MinUsage and the copies made on the
-- contract's equipment are below (vb_Direction 1) or above (0) vd_Percent of the copies the used quantity should
-- yield (QtyUsed * YieldCopies).
CREATE OR REPLACE PROCEDURE SC_ContractItemUsageAlert(IN vi_MinUsage INT, IN vd_Percent DOUBLE, IN vb_Direction BIT)
BEGIN
    SELECT x.*, CASE WHEN x.ExpectedCopies > 0 THEN x.ActualCopies / x.ExpectedCopies ELSE 0 END AS PercentOfExpected, 0 AS IncludesSubs
    FROM (
        SELECT c.CustomerName, c.CustomerNumber, k.ContractNumber, i.Item, i.Description, ci.QtyUsed,
               ci.QtyUsed * ci.YieldCopies AS ExpectedCopies,
               (SELECT IFNULL(SUM(r.Copies), 0) FROM SCEquipments e
                INNER JOIN (SELECT m.EquipmentID, MAX(mr.Display) AS Copies FROM MTMeters m
                            INNER JOIN MTMeterReadings mr ON mr.MeterID = m.MeterID AND mr.IsValid = 1 GROUP BY m.MeterID, m.EquipmentID) r
                       ON r.EquipmentID = e.EquipmentID
                WHERE e.ContractID = k.ContractID) AS ActualCopies
        FROM SCContractItems ci
        INNER JOIN SCContracts k ON k.ContractID = ci.ContractID AND k.Active = 1
        INNER JOIN ARCustomers c ON c.CustomerID = k.CustomerID
        INNER JOIN ICItems i ON i.ItemID = ci.ItemID
        WHERE ci.QtyUsed >= vi_MinUsage) x
    WHERE x.ExpectedCopies > 0
      AND ((vb_Direction = 1 AND x.ActualCopies < x.ExpectedCopies * vd_Percent)
        OR (vb_Direction = 0 AND x.ActualCopies > x.ExpectedCopies * vd_Percent))
    ORDER BY x.CustomerName, x.ContractNumber, x.Item;
END //

-- Queues a statement (SHDocumentQueue, TypeID 7) for each active customer whose balance passes the choices:
-- zero, debit and credit balances, a minimum balance, a minimum of days past due, statement customers only
-- unless vb_IncludeNonStatementCustomers. Returns the number queued in ri_DocsQueued.
CREATE OR REPLACE PROCEDURE agnt_ARCustomerStatements(IN vb_AutoApprove BIT, IN vb_UseMinBalance BIT, IN vs_MinBalance VARCHAR(50),
    IN vb_UseMinDaysPastDue BIT, IN vs_MinDaysPastDue VARCHAR(50), IN vb_IncludeZeroBalance BIT, IN vb_IncludeDebitBalance BIT,
    IN vb_IncludeCreditBalance BIT, IN vb_IncludeNonStatementCustomers BIT, IN vs_UserID VARCHAR(10), OUT ri_DocsQueued INT,
    IN vs_CustomerWhere TEXT)
BEGIN
    DECLARE mMin DECIMAL(19,4) DEFAULT CAST(IFNULL(NULLIF(TRIM(vs_MinBalance), ''), '0') AS DECIMAL(19,4));
    DECLARE iMinDays INT DEFAULT CAST(IFNULL(NULLIF(TRIM(vs_MinDaysPastDue), ''), '0') AS INT);
    DROP TEMPORARY TABLE IF EXISTS tmpStatements;
    SET @agnt_sql = CONCAT(
        'CREATE TEMPORARY TABLE tmpStatements AS
         SELECT c.CustomerID, c.CustomerNumber, IFNULL(SUM(i.Due), 0) AS Balance,
                IFNULL(MAX(CASE WHEN i.Due > 0 THEN DATEDIFF(CURDATE(), i.DueDate) END), 0) AS DaysPastDue
         FROM ARCustomers c LEFT JOIN ARInvoices i ON i.BillToID = c.CustomerID
         WHERE c.Active = 1 AND (c.StatementCustomer = 1 OR ', vb_IncludeNonStatementCustomers + 0, ' = 1)',
        agnt_FilterIn('c.CustomerID', 'ARCustomers', 'CustomerID', vs_CustomerWhere),
        ' GROUP BY c.CustomerID, c.CustomerNumber');
    EXECUTE IMMEDIATE @agnt_sql;
    INSERT INTO SHDocumentQueue (Approved, TypeID, Reference, DocumentID, ContactID, DocSendMethodID, Address, CustomerID, CreatorID, UpdatorID)
    SELECT vb_AutoApprove, 7, CONCAT('Statement ', t.CustomerNumber), t.CustomerID, c.ARContactID, c.InvoiceMethod,
           CASE c.InvoiceMethod WHEN 2 THEN IFNULL(con.Email, '') WHEN 3 THEN IFNULL(con.Fax, '') ELSE '' END,
           t.CustomerID, vs_UserID, vs_UserID
    FROM tmpStatements t INNER JOIN ARCustomers c ON c.CustomerID = t.CustomerID
    LEFT JOIN CMContacts con ON con.ContactID = c.ARContactID
    WHERE ((t.Balance = 0 AND vb_IncludeZeroBalance = 1) OR (t.Balance > 0 AND vb_IncludeDebitBalance = 1) OR (t.Balance < 0 AND vb_IncludeCreditBalance = 1))
      AND (vb_UseMinBalance = 0 OR t.Balance >= mMin)
      AND (vb_UseMinDaysPastDue = 0 OR t.DaysPastDue >= iMinDays);
    SET ri_DocsQueued = ROW_COUNT();
    DROP TEMPORARY TABLE tmpStatements;
END //

DELIMITER ;

-- ---------------------------------------------------------------------------------------------------------
-- EmitIt contract invoice upload: the billed contract invoices and meters of a billing group, posted for
-- transmission to the leasing company, and the transmissions (files) made.
ALTER TABLE SCContracts
    ADD COLUMN IF NOT EXISTS BillingGroupID INT NULL,
    ADD COLUMN IF NOT EXISTS AccountSchedule VARCHAR(50) NULL;
ALTER TABLE ARInvoices ADD COLUMN IF NOT EXISTS ContractID INT NULL;
CREATE TABLE IF NOT EXISTS DGIEmitItInvoice (
    RecordID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    InvoiceID INT NOT NULL,
    EquipmentID INT NULL,
    BillingGroupID INT NULL,
    SerialNumber VARCHAR(50) NULL,
    ModelNumber VARCHAR(50) NULL,
    InvoiceNumber VARCHAR(50) NULL,
    CoverageBeginDate DATETIME NULL,
    CoverageEndDate DATETIME NULL,
    BaseServiceCharge DECIMAL(19,4) NULL,
    TotalBaseServiceCharge DECIMAL(19,4) NULL,
    AccountSchedule VARCHAR(50) NULL,
    MeterReading DECIMAL(19,4) NULL,
    TransmissionID INT NULL,
    CreatorID VARCHAR(50) NULL
);
CREATE TABLE IF NOT EXISTS DGIEmitItMeter (
    RecordID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    InvoiceID INT NOT NULL,
    EquipmentID INT NULL,
    BillingGroupID INT NULL,
    SerialNumber VARCHAR(50) NULL,
    ModelNumber VARCHAR(50) NULL,
    InvoiceNumber VARCHAR(50) NULL,
    MeterType VARCHAR(50) NULL,
    MeterDate DATETIME NULL,
    MeterReading DECIMAL(19,4) NULL,
    MeterCredits DECIMAL(19,4) NOT NULL DEFAULT 0,
    TotalOverageCharges DECIMAL(19,4) NOT NULL DEFAULT 0,
    CoverageEndDate DATETIME NULL,
    AccountSchedule VARCHAR(50) NULL,
    SourceReference VARCHAR(50) NULL,
    MeterSource VARCHAR(50) NULL,
    TransmissionID INT NULL,
    CreatorID VARCHAR(50) NULL
);
CREATE TABLE IF NOT EXISTS DGIEmitItTransfer (
    TransmissionID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    TransmissionDate DATETIME NULL,
    RecordCount INT NULL,
    Status VARCHAR(20) NULL,
    FileName VARCHAR(255) NULL,
    TaskID INT NULL,
    CreatorID VARCHAR(50) NULL
);

DELIMITER //

-- Posts the contract invoices of the billing group dated from vd_StartDate (of one bill-to customer, when
-- given) that are not posted yet: one invoice record per piece of equipment of the contract (the invoice total
-- shared among them) and one meter record per meter with its last valid reading up to the invoice date.
CREATE OR REPLACE PROCEDURE DGI_PostBillingRecords(IN vi_BillToID INT, IN vi_BillGroupID INT, IN vs_UserID VARCHAR(16), IN vd_StartDate DATETIME)
BEGIN
    DROP TEMPORARY TABLE IF EXISTS tmpEmitInv;
    CREATE TEMPORARY TABLE tmpEmitInv AS
    SELECT inv.InvoiceID, inv.InvoiceNumber, inv.[Date], inv.DueDate, inv.Total, k.ContractID, k.BillingGroupID, k.AccountSchedule, k.ExpDate,
           (SELECT COUNT(*) FROM SCEquipments e WHERE e.ContractID = k.ContractID) AS Units
    FROM ARInvoices inv INNER JOIN SCContracts k ON k.ContractID = inv.ContractID
    WHERE k.BillingGroupID = vi_BillGroupID AND inv.[Date] >= vd_StartDate
      AND (IFNULL(vi_BillToID, 0) = 0 OR inv.BillToID = vi_BillToID)
      AND NOT EXISTS (SELECT 1 FROM DGIEmitItInvoice d WHERE d.InvoiceID = inv.InvoiceID);
    INSERT INTO DGIEmitItInvoice (InvoiceID, EquipmentID, BillingGroupID, SerialNumber, ModelNumber, InvoiceNumber, CoverageBeginDate,
        CoverageEndDate, BaseServiceCharge, TotalBaseServiceCharge, AccountSchedule, CreatorID)
    SELECT t.InvoiceID, e.EquipmentID, t.BillingGroupID, e.SerialNumber, IFNULL(mo.Model, ''), t.InvoiceNumber, t.[Date], t.DueDate,
           ROUND(t.Total / t.Units, 2), t.Total, IFNULL(t.AccountSchedule, ''), vs_UserID
    FROM tmpEmitInv t INNER JOIN SCEquipments e ON e.ContractID = t.ContractID
    LEFT JOIN ICItems i ON i.ItemID = e.ItemID LEFT JOIN ICModels mo ON mo.ModelID = i.ModelID;
    INSERT INTO DGIEmitItMeter (InvoiceID, EquipmentID, BillingGroupID, SerialNumber, ModelNumber, InvoiceNumber, MeterType, MeterDate,
        MeterReading, CoverageEndDate, AccountSchedule, CreatorID)
    SELECT t.InvoiceID, e.EquipmentID, t.BillingGroupID, e.SerialNumber, IFNULL(mo.Model, ''), t.InvoiceNumber, IFNULL(mt.MeterType, ''),
           g.ReadingDate, mr.Display, t.DueDate, IFNULL(t.AccountSchedule, ''), vs_UserID
    FROM tmpEmitInv t INNER JOIN SCEquipments e ON e.ContractID = t.ContractID
    INNER JOIN MTMeters m ON m.EquipmentID = e.EquipmentID
    LEFT JOIN MTMeterTypes mt ON mt.MeterTypeID = m.MeterTypeID
    LEFT JOIN ICItems i ON i.ItemID = e.ItemID LEFT JOIN ICModels mo ON mo.ModelID = i.ModelID
    INNER JOIN MTMeterReadings mr ON mr.MeterReadingID = (SELECT mr2.MeterReadingID FROM MTMeterReadings mr2
        INNER JOIN MTMeterReadingGroups g2 ON g2.MeterReadingGroupID = mr2.MeterReadingGroupID
        WHERE mr2.MeterID = m.MeterID AND mr2.IsValid = 1 AND g2.ReadingDate <= t.[Date] ORDER BY g2.ReadingDate DESC LIMIT 1)
    INNER JOIN MTMeterReadingGroups g ON g.MeterReadingGroupID = mr.MeterReadingGroupID;
    DROP TEMPORARY TABLE tmpEmitInv;
END //

-- The posted meter records of the billing group (of one bill-to customer, when given) not yet transmitted.
CREATE OR REPLACE PROCEDURE Emit_GetUSBankEmitIt(IN vi_BillToID INT, IN vi_BillGroupID INT, IN vi_TransmissionID INT, IN vs_LeasingCompany VARCHAR(50))
BEGIN
    SELECT m.* FROM DGIEmitItMeter m INNER JOIN ARInvoices inv ON inv.InvoiceID = m.InvoiceID
    WHERE m.BillingGroupID = vi_BillGroupID AND m.TransmissionID IS NULL
      AND (IFNULL(vi_BillToID, 0) = 0 OR inv.BillToID = vi_BillToID)
    ORDER BY m.InvoiceNumber, m.SerialNumber, m.MeterType;
END //

DELIMITER ;

-- ---------------------------------------------------------------------------------------------------------
-- BEI export: the service calls completed in a period (parts, labour, meters), the machine population and the
-- parts stock, as the manufacturer's pipe-delimited files.
ALTER TABLE SCCalls
    ADD COLUMN IF NOT EXISTS BranchID INT NULL,
    ADD COLUMN IF NOT EXISTS DispatchDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS ArrivalDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS CompletionDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS ProblemCode VARCHAR(20) NULL,
    ADD COLUMN IF NOT EXISTS LocationCode VARCHAR(20) NULL,
    ADD COLUMN IF NOT EXISTS ReasonCode VARCHAR(20) NULL,
    ADD COLUMN IF NOT EXISTS CorrectionCode VARCHAR(20) NULL,
    ADD COLUMN IF NOT EXISTS MeterReading DECIMAL(19,4) NULL,
    ADD COLUMN IF NOT EXISTS MilesDriven DECIMAL(19,4) NULL;
CREATE TABLE IF NOT EXISTS SCCallParts (CallPartID INT NOT NULL AUTO_INCREMENT PRIMARY KEY, CallID INT NOT NULL, ItemID INT NOT NULL,
    Quantity DECIMAL(19,4) NOT NULL DEFAULT 0, Cost DECIMAL(19,4) NOT NULL DEFAULT 0, AddSub CHAR(1) NOT NULL DEFAULT 'A');
CREATE TABLE IF NOT EXISTS SCCallLabor (CallLaborID INT NOT NULL AUTO_INCREMENT PRIMARY KEY, CallID INT NOT NULL, TechnicianID INT NULL,
    ActivityCode VARCHAR(20) NULL, Assist BIT NOT NULL DEFAULT 0, DispatchDate DATETIME NULL, ArrivalDate DATETIME NULL,
    DepartureDate DATETIME NULL, InterruptHours DECIMAL(9,2) NOT NULL DEFAULT 0, Mileage DECIMAL(9,2) NOT NULL DEFAULT 0);
ALTER TABLE SCEquipments
    ADD COLUMN IF NOT EXISTS ParentEquipmentID INT NULL,
    ADD COLUMN IF NOT EXISTS InstallDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS InitialMeter DECIMAL(19,4) NULL,
    ADD COLUMN IF NOT EXISTS Status VARCHAR(20) NULL,
    ADD COLUMN IF NOT EXISTS TerritoryID INT NULL;
ALTER TABLE MTMeterReadings ADD COLUMN IF NOT EXISTS CallID INT NULL;
ALTER TABLE MTMeterTypes
    ADD COLUMN IF NOT EXISTS Description VARCHAR(100) NULL,
    ADD COLUMN IF NOT EXISTS Active BIT NOT NULL DEFAULT 1;
ALTER TABLE ICItems
    ADD COLUMN IF NOT EXISTS Category VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS AvgCost DECIMAL(19,4) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS CreateDate DATETIME NULL;
ALTER TABLE ICWarehouses ADD COLUMN IF NOT EXISTS Warehouse VARCHAR(50) NULL;
ALTER TABLE ARCustomers
    ADD COLUMN IF NOT EXISTS Address VARCHAR(255) NULL,
    ADD COLUMN IF NOT EXISTS City VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS State VARCHAR(20) NULL,
    ADD COLUMN IF NOT EXISTS Zip VARCHAR(20) NULL;
CREATE TABLE IF NOT EXISTS SHAgents (AgentID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE SHAgents ADD COLUMN IF NOT EXISTS AgentNumber VARCHAR(20) NULL;
CREATE TABLE IF NOT EXISTS GLBranches (BranchID INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
ALTER TABLE GLBranches ADD COLUMN IF NOT EXISTS Branch VARCHAR(20) NULL;

DELIMITER //

-- tmpBEICalls: the calls completed from vd_FromDate to vd_ToDate of the filtered customers, equipment and branches.
CREATE OR REPLACE PROCEDURE agnt_BEICalls(IN vs_Customer_Where TEXT, IN vs_Equipment_Where TEXT, IN vs_Branch_Where TEXT,
    IN vd_FromDate DATETIME, IN vd_ToDate DATETIME)
BEGIN
    DROP TEMPORARY TABLE IF EXISTS tmpBEICalls;
    SET @agnt_sql = CONCAT('CREATE TEMPORARY TABLE tmpBEICalls AS SELECT c.CallID FROM SCCalls c WHERE c.CompletionDate BETWEEN ',
        QUOTE(vd_FromDate), ' AND ', QUOTE(vd_ToDate),
        agnt_FilterIn('c.CustomerID', 'ARCustomers', 'CustomerID', vs_Customer_Where),
        agnt_FilterIn('c.EquipmentID', 'SCEquipments', 'EquipmentID', vs_Equipment_Where),
        agnt_FilterIn('c.BranchID', 'GLBranches', 'BranchID', vs_Branch_Where));
    EXECUTE IMMEDIATE @agnt_sql;
END //

-- Parts used on the calls.
CREATE OR REPLACE PROCEDURE agnt_FIXPARLA(IN vs_Customer_Where TEXT, IN vs_Equipment_Where TEXT, IN vs_Branch_Where TEXT,
    IN vd_FromDate DATETIME, IN vd_ToDate DATETIME, IN vs_Parts_Where TEXT)
BEGIN
    CALL agnt_BEICalls(vs_Customer_Where, vs_Equipment_Where, vs_Branch_Where, vd_FromDate, vd_ToDate);
    SET @agnt_sql = CONCAT('SELECT i.Item, i.Description AS DESCRIPTION, p.AddSub, p.Quantity AS QuantityUsed, c.CallNumber AS callidnumber,
            IFNULL(mo.Model, '''') AS ModelNumber, e.SerialNumber, DATE_FORMAT(e.InstallDate, ''%m/%d/%y'') AS InstallationDate,
            c.MeterReading, p.Quantity * p.Cost AS PartsCost, cu.CustomerNumber AS ShipToNumber
        FROM tmpBEICalls t INNER JOIN SCCalls c ON c.CallID = t.CallID
        INNER JOIN SCCallParts p ON p.CallID = c.CallID INNER JOIN ICItems i ON i.ItemID = p.ItemID
        LEFT JOIN SCEquipments e ON e.EquipmentID = c.EquipmentID LEFT JOIN ICItems ei ON ei.ItemID = e.ItemID
        LEFT JOIN ICModels mo ON mo.ModelID = ei.ModelID LEFT JOIN ARCustomers cu ON cu.CustomerID = c.CustomerID
        WHERE 1 = 1', agnt_FilterIn('p.ItemID', 'ICItems', 'ItemID', vs_Parts_Where), ' ORDER BY c.CallNumber, i.Item');
    EXECUTE IMMEDIATE @agnt_sql;
END //

-- The machines (active equipment) of the filtered customers and equipment, with their last call.
CREATE OR REPLACE PROCEDURE agnt_FIXSERL(IN vs_Customer_Where TEXT, IN vs_Equipment_Where TEXT, IN vs_Branch_Where TEXT,
    IN vd_FromDate DATETIME, IN vd_ToDate DATETIME)
BEGIN
    SET @agnt_sql = CONCAT('SELECT e.SerialNumber, i.Description AS MachineDesc, e.InitialMeter AS IntialMeterReading,
            DATE_FORMAT(e.InstallDate, ''%m/%d/%y'') AS DateSold, IFNULL(mo.Model, '''') AS Model, '''' AS SourceCode,
            lc.MeterReading AS MtrReadingLastCall, lc.CompletionDate AS PrevCallDate, cu.CustomerNumber AS ShipToNumber,
            CASE WHEN k.Active = 1 THEN ''C'' ELSE ''T'' END AS ProgramType, i.Item AS ProductCode, '''' AS SalesRepNumber,
            '''' AS CharacteristicCode, cu.Zip AS ZipCode, '''' AS SICNumber, e.EquipmentNumber, a.AgentNumber AS TechnicianNumber,
            IFNULL(e.Status, '''') AS EquipStatus, CASE WHEN k.Active = 1 THEN 1 ELSE 0 END AS IsUnderContract, '''' AS BranchNumber,
            cu.CustomerNumber AS BillToNumber, '''' AS CustomerType, '''' AS Territory
        FROM SCEquipments e INNER JOIN ARCustomers cu ON cu.CustomerID = e.CustomerID
        LEFT JOIN ICItems i ON i.ItemID = e.ItemID LEFT JOIN ICModels mo ON mo.ModelID = i.ModelID
        LEFT JOIN SCContracts k ON k.ContractID = e.ContractID LEFT JOIN SHAgents a ON a.AgentID = e.TechnicianID
        LEFT JOIN SCCalls lc ON lc.CallID = (SELECT c.CallID FROM SCCalls c WHERE c.EquipmentID = e.EquipmentID AND c.CompletionDate IS NOT NULL
            ORDER BY c.CompletionDate DESC LIMIT 1)
        WHERE e.Active = 1 AND e.ParentEquipmentID IS NULL',
        agnt_FilterIn('e.CustomerID', 'ARCustomers', 'CustomerID', vs_Customer_Where),
        agnt_FilterIn('e.EquipmentID', 'SCEquipments', 'EquipmentID', vs_Equipment_Where), ' ORDER BY e.SerialNumber');
    EXECUTE IMMEDIATE @agnt_sql;
END //

-- Accessories and the machines they are installed on.
CREATE OR REPLACE PROCEDURE agnt_FIXLINK(IN vs_Customer_Where TEXT, IN vs_Equipment_Where TEXT, IN vs_Branch_Where TEXT,
    IN vd_FromDate DATETIME, IN vd_ToDate DATETIME)
BEGIN
    SET @agnt_sql = CONCAT('SELECT IFNULL(amo.Model, '''') AS AccModelNumber, a.SerialNumber AS AccSerialNumber,
            DATE_FORMAT(a.InstallDate, ''%m/%d/%y'') AS AccInstallDate, h.InitialMeter AS HostInstallMeterRead, ai.Description AS AccDesc,
            IFNULL(hmo.Model, '''') AS HostModelNumber, h.SerialNumber AS HostSerialNumber
        FROM SCEquipments a INNER JOIN SCEquipments h ON h.EquipmentID = a.ParentEquipmentID
        LEFT JOIN ICItems ai ON ai.ItemID = a.ItemID LEFT JOIN ICModels amo ON amo.ModelID = ai.ModelID
        LEFT JOIN ICItems hi ON hi.ItemID = h.ItemID LEFT JOIN ICModels hmo ON hmo.ModelID = hi.ModelID
        WHERE a.Active = 1',
        agnt_FilterIn('h.CustomerID', 'ARCustomers', 'CustomerID', vs_Customer_Where),
        agnt_FilterIn('h.EquipmentID', 'SCEquipments', 'EquipmentID', vs_Equipment_Where), ' ORDER BY h.SerialNumber, a.SerialNumber');
    EXECUTE IMMEDIATE @agnt_sql;
END //

-- The calls: times, codes, meters and the response time in hours.
CREATE OR REPLACE PROCEDURE agnt_FIXSERV(IN vs_Customer_Where TEXT, IN vs_Equipment_Where TEXT, IN vs_Branch_Where TEXT,
    IN vd_FromDate DATETIME, IN vd_ToDate DATETIME)
BEGIN
    CALL agnt_BEICalls(vs_Customer_Where, vs_Equipment_Where, vs_Branch_Where, vd_FromDate, vd_ToDate);
    SELECT c.CallNumber AS callidnumber, IFNULL(mo.Model, '') AS Model, e.SerialNumber, DATE_FORMAT(c.ReqDate, '%m/%d/%y') AS CallDate,
           DATE_FORMAT(c.ReqDate, '%H%i') AS CallTime, '' AS CustomerTime, DATE_FORMAT(c.ArrivalDate, '%H%i') AS ArrivalTime,
           DATE_FORMAT(c.CompletionDate, '%H%i') AS CompletionTime, IFNULL(ct.Description, '') AS CallType, c.ProblemCode, c.LocationCode,
           c.ReasonCode, c.CorrectionCode, IFNULL(DATE_FORMAT(c.DispatchDate, '%m/%d/%y'), '') AS DispatchDate,
           DATE_FORMAT(c.DispatchDate, '%H%i') AS DispatchTime, DATE_FORMAT(c.CompletionDate, '%m/%d/%y') AS CompletionDate,
           c.MeterReading, pc.MeterReading AS MeterPrevCall, DATE_FORMAT(pc.CompletionDate, '%m/%d/%y') AS PrevCallDate, c.Status,
           a.AgentNumber AS TechnicianNumber, IFNULL(b.Branch, '') AS BranchNumber, c.MilesDriven,
           TIMESTAMPDIFF(MINUTE, c.ReqDate, c.ArrivalDate) / 60 AS ResponseTime
    FROM tmpBEICalls t INNER JOIN SCCalls c ON c.CallID = t.CallID
    LEFT JOIN SCEquipments e ON e.EquipmentID = c.EquipmentID LEFT JOIN ICItems i ON i.ItemID = e.ItemID
    LEFT JOIN ICModels mo ON mo.ModelID = i.ModelID LEFT JOIN SCCallTypes ct ON ct.CallTypeID = c.CallTypeID
    LEFT JOIN SHAgents a ON a.AgentID = c.TechnicianID LEFT JOIN GLBranches b ON b.BranchID = c.BranchID
    LEFT JOIN SCCalls pc ON pc.CallID = (SELECT p.CallID FROM SCCalls p WHERE p.EquipmentID = c.EquipmentID AND p.CompletionDate < c.CompletionDate
        ORDER BY p.CompletionDate DESC LIMIT 1)
    ORDER BY c.CallNumber;
END //

-- The meter readings taken on the calls.
CREATE OR REPLACE PROCEDURE agnt_BEIupdmeter(IN vs_Customer_Where TEXT, IN vs_Branch_Where TEXT, IN vd_FromDate DATETIME, IN vd_ToDate DATETIME)
BEGIN
    CALL agnt_BEICalls(vs_Customer_Where, '', vs_Branch_Where, vd_FromDate, vd_ToDate);
    SELECT c.CallNumber AS callidnumber, IFNULL(mo.Model, '') AS ModelNumber, e.SerialNumber, c.CompletionDate, IFNULL(mt.MeterType, '') AS MeterType,
           mr.Display AS MeterReading
    FROM tmpBEICalls t INNER JOIN SCCalls c ON c.CallID = t.CallID
    INNER JOIN MTMeterReadings mr ON mr.CallID = c.CallID AND mr.IsValid = 1 INNER JOIN MTMeters m ON m.MeterID = mr.MeterID
    LEFT JOIN MTMeterTypes mt ON mt.MeterTypeID = m.MeterTypeID
    LEFT JOIN SCEquipments e ON e.EquipmentID = c.EquipmentID LEFT JOIN ICItems i ON i.ItemID = e.ItemID LEFT JOIN ICModels mo ON mo.ModelID = i.ModelID
    ORDER BY c.CallNumber, mt.MeterType;
END //

-- The parts in stock (of the items created by vd_ToDate): one row per item and warehouse, with the item's totals.
CREATE OR REPLACE PROCEDURE agnt_BEIupdploc(IN vs_Branch_Where TEXT, IN vd_ToDate DATETIME)
BEGIN
    SELECT i.ItemID, i.Item AS ItemNumber, i.Description AS DESCRIPTION, IFNULL(i.Category, '') AS Category, i.AvgCost,
           IFNULL(DATE_FORMAT(i.CreateDate, '%m/%d/%y'), '') AS RecordCreationDate,
           (SELECT SUM(x.StandardQty) FROM ICItemWarehouses x WHERE x.ItemID = i.ItemID AND x.StandardQty > 0) AS TotalQty,
           (SELECT COUNT(*) FROM ICItemWarehouses x WHERE x.ItemID = i.ItemID AND x.StandardQty > 0) AS WarehouseCount,
           IFNULL(w.Warehouse, w.Description) AS Warehouse, iw.StandardQty AS WarehouseQty
    FROM ICItems i INNER JOIN ICItemWarehouses iw ON iw.ItemID = i.ItemID AND iw.StandardQty > 0
    INNER JOIN ICWarehouses w ON w.WarehouseID = iw.WarehouseID
    WHERE i.Active = 1 AND (i.CreateDate IS NULL OR i.CreateDate <= vd_ToDate)
    ORDER BY i.ItemID, w.WarehouseID;
END //

-- Meter readings (billing reads) of the period.
CREATE OR REPLACE PROCEDURE agnt_FIXBILLING(IN vs_Customer_Where TEXT, IN vs_Equipment_Where TEXT, IN vs_Branch_Where TEXT,
    IN vd_FromDate DATETIME, IN vd_ToDate DATETIME)
BEGIN
    SET @agnt_sql = CONCAT('SELECT IFNULL(mo.Model, '''') AS Modelnumber, e.SerialNumber, DATE_FORMAT(g.ReadingDate, ''%m/%d/%y'') AS Date,
            IFNULL(mt.MeterType, '''') AS MeterType, mr.Display AS MeterReading
        FROM MTMeterReadings mr INNER JOIN MTMeterReadingGroups g ON g.MeterReadingGroupID = mr.MeterReadingGroupID
        INNER JOIN MTMeters m ON m.MeterID = mr.MeterID INNER JOIN SCEquipments e ON e.EquipmentID = m.EquipmentID
        LEFT JOIN MTMeterTypes mt ON mt.MeterTypeID = m.MeterTypeID
        LEFT JOIN ICItems i ON i.ItemID = e.ItemID LEFT JOIN ICModels mo ON mo.ModelID = i.ModelID
        WHERE mr.IsValid = 1 AND g.ReadingDate BETWEEN ', QUOTE(vd_FromDate), ' AND ', QUOTE(vd_ToDate),
        agnt_FilterIn('e.CustomerID', 'ARCustomers', 'CustomerID', vs_Customer_Where),
        agnt_FilterIn('e.EquipmentID', 'SCEquipments', 'EquipmentID', vs_Equipment_Where), ' ORDER BY e.SerialNumber, g.ReadingDate');
    EXECUTE IMMEDIATE @agnt_sql;
END //

-- The technicians and the models they serviced up to vd_ToDate.
CREATE OR REPLACE PROCEDURE agnt_FIXTECH(IN vs_Branch_Where TEXT, IN vd_ToDate DATETIME)
BEGIN
    CALL agnt_BEICalls('', '', vs_Branch_Where, '1900-01-01', vd_ToDate);
    SELECT DISTINCT a.AgentNumber AS TechnicianNumber, IFNULL(b.Branch, '') AS BranchNumber, IFNULL(mo.Model, '') AS ModelNumber
    FROM tmpBEICalls t INNER JOIN SCCalls c ON c.CallID = t.CallID INNER JOIN SHAgents a ON a.AgentID = c.TechnicianID
    LEFT JOIN GLBranches b ON b.BranchID = c.BranchID LEFT JOIN SCEquipments e ON e.EquipmentID = c.EquipmentID
    LEFT JOIN ICItems i ON i.ItemID = e.ItemID LEFT JOIN ICModels mo ON mo.ModelID = i.ModelID
    ORDER BY 1, 3;
END //

-- The addresses of the customers served up to vd_ToDate.
CREATE OR REPLACE PROCEDURE agnt_FIXADDR(IN vs_Branch_Where TEXT, IN vd_ToDate DATETIME)
BEGIN
    CALL agnt_BEICalls('', '', vs_Branch_Where, '1900-01-01', vd_ToDate);
    SELECT DISTINCT cu.CustomerNumber, IFNULL(cu.Address, '') AS Address, IFNULL(cu.City, '') AS City, IFNULL(cu.State, '') AS State, IFNULL(cu.Zip, '') AS Zip
    FROM tmpBEICalls t INNER JOIN SCCalls c ON c.CallID = t.CallID INNER JOIN ARCustomers cu ON cu.CustomerID = c.CustomerID
    ORDER BY cu.CustomerNumber;
END //

-- Parts shipped to customers on the calls of the period.
CREATE OR REPLACE PROCEDURE agnt_FIXSHIP(IN vs_Customer_Where TEXT, IN vs_Equipment_Where TEXT, IN vs_Branch_Where TEXT,
    IN vd_FromDate DATETIME, IN vd_ToDate DATETIME)
BEGIN
    CALL agnt_BEICalls(vs_Customer_Where, vs_Equipment_Where, vs_Branch_Where, vd_FromDate, vd_ToDate);
    SELECT c.CompletionDate AS Date, i.Item, IFNULL(i.Category, '') AS ItemCategory, '' AS SCCategory, i.Description,
           p.Quantity AS ShipQuantity, p.Quantity * p.Cost AS ShipAmount, cu.CustomerNumber AS ShipToCust, cu.CustomerName AS Customer
    FROM tmpBEICalls t INNER JOIN SCCalls c ON c.CallID = t.CallID INNER JOIN SCCallParts p ON p.CallID = c.CallID
    INNER JOIN ICItems i ON i.ItemID = p.ItemID INNER JOIN ARCustomers cu ON cu.CustomerID = c.CustomerID
    ORDER BY c.CompletionDate, i.Item;
END //

-- The labour on the calls.
CREATE OR REPLACE PROCEDURE agnt_FIXLABOR(IN vs_Customer_Where TEXT, IN vs_Equipment_Where TEXT, IN vs_Branch_Where TEXT,
    IN vd_FromDate DATETIME, IN vd_ToDate DATETIME)
BEGIN
    CALL agnt_BEICalls(vs_Customer_Where, vs_Equipment_Where, vs_Branch_Where, vd_FromDate, vd_ToDate);
    SELECT c.CallNumber AS callidnumber, IFNULL(mo.Model, '') AS Model, e.SerialNumber, IFNULL(l.ActivityCode, '') AS ActivityCode, l.Assist,
           DATE_FORMAT(l.DispatchDate, '%m/%d/%y') AS DispatchDate, a.AgentNumber AS TechnicianNumber, DATE_FORMAT(l.DispatchDate, '%H%i') AS DispatchTime,
           DATE_FORMAT(l.ArrivalDate, '%H%i') AS ArrivalTime, DATE_FORMAT(l.DepartureDate, '%H%i') AS DepartureTime,
           CAST(l.InterruptHours AS CHAR) AS InterruptHours, CAST(l.Mileage AS CHAR) AS Mileage
    FROM tmpBEICalls t INNER JOIN SCCalls c ON c.CallID = t.CallID INNER JOIN SCCallLabor l ON l.CallID = c.CallID
    LEFT JOIN SHAgents a ON a.AgentID = l.TechnicianID LEFT JOIN SCEquipments e ON e.EquipmentID = c.EquipmentID
    LEFT JOIN ICItems i ON i.ItemID = e.ItemID LEFT JOIN ICModels mo ON mo.ModelID = i.ModelID
    ORDER BY c.CallNumber, l.CallLaborID;
END //

DELIMITER ;

-- ---------------------------------------------------------------------------------------------------------
-- Inventory requests (tech bin request) and the further layouts of a report definition group (e-info invoices).
CREATE TABLE IF NOT EXISTS ICRequests (RequestID INT NOT NULL PRIMARY KEY, RequestNumber VARCHAR(20) NULL, AgentID INT NULL, BranchID INT NULL,
    TransDate DATETIME NULL, ReqDate DATETIME NULL, Description VARCHAR(255) NULL, Remarks TEXT NULL);
CREATE TABLE IF NOT EXISTS ICRequestDetails (RequestDetailID INT NOT NULL AUTO_INCREMENT PRIMARY KEY, RequestID INT NOT NULL, ItemID INT NOT NULL,
    Quantity DECIMAL(19,4) NOT NULL DEFAULT 0, UM VARCHAR(20) NULL, WarehouseID INT NULL, BinID INT NULL,
    Transfered DECIMAL(19,4) NOT NULL DEFAULT 0, Canceled DECIMAL(19,4) NOT NULL DEFAULT 0,
    TransferOrdered DECIMAL(19,4) NOT NULL DEFAULT 0, PurchaseOrdered DECIMAL(19,4) NOT NULL DEFAULT 0);
CREATE TABLE IF NOT EXISTS RPReportDefinitionGroupDetails (ReportDefinitionGroupID INT NOT NULL, ReportDefinitionID INT NOT NULL,
    CrystalExportFormatID INT NOT NULL DEFAULT 0, Ordinal INT NOT NULL DEFAULT 0, PRIMARY KEY (ReportDefinitionGroupID, ReportDefinitionID));
CREATE TABLE IF NOT EXISTS SCProposals (ProposalID INT NOT NULL PRIMARY KEY, ReportDefinitionGroupID INT NULL);
ALTER TABLE SCContracts ADD COLUMN IF NOT EXISTS ReportDefinitionGroupID INT NULL;

-- ---------------------------------------------------------------------------------------------------------
-- Past-due service call alert and test fax.
ALTER TABLE SCCalls
    ADD COLUMN IF NOT EXISTS PriorityID INT NULL,
    ADD COLUMN IF NOT EXISTS EquipModelID INT NULL,
    ADD COLUMN IF NOT EXISTS AddressStreet VARCHAR(255) NULL,
    ADD COLUMN IF NOT EXISTS AddressCity VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS AddressState VARCHAR(20) NULL,
    ADD COLUMN IF NOT EXISTS AddressZip VARCHAR(20) NULL;
ALTER TABLE SCEquipments ADD COLUMN IF NOT EXISTS ModelID INT NULL;
ALTER TABLE ICModels ADD COLUMN IF NOT EXISTS MakeID INT NULL;
ALTER TABLE SHAgents ADD COLUMN IF NOT EXISTS PrefFullName VARCHAR(100) NULL;
CREATE TABLE IF NOT EXISTS ICMakes (MakeID INT NOT NULL AUTO_INCREMENT PRIMARY KEY, Description VARCHAR(100) NULL);
CREATE TABLE IF NOT EXISTS SCTerritories (TerritoryID INT NOT NULL AUTO_INCREMENT PRIMARY KEY, Description VARCHAR(100) NULL);
CREATE TABLE IF NOT EXISTS SCPriorities (PriorityID INT NOT NULL AUTO_INCREMENT PRIMARY KEY, Description VARCHAR(50) NULL);
CREATE TABLE IF NOT EXISTS SCCallStatusTypes (Type CHAR(1) NOT NULL PRIMARY KEY, Description VARCHAR(50) NULL);
INSERT IGNORE INTO SCCallStatusTypes (Type, Description) VALUES ('P', 'Pending'), ('S', 'Scheduled'), ('D', 'Dispatched'), ('C', 'Completed');
-- Test faxes asked for from the e-Agent console (FaxType 1 short, 2 long), sent by the test fax task.
CREATE TABLE IF NOT EXISTS VWTestFaxQueue (FaxQueueID INT NOT NULL AUTO_INCREMENT PRIMARY KEY, FaxNumber VARCHAR(50) NOT NULL,
    FaxType INT NOT NULL DEFAULT 1, CreatorID VARCHAR(50) NULL, CreateDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP);
-- The lists the contract expiration notice's filters choose from.
CREATE TABLE IF NOT EXISTS SCContractTypes (ContractTypeID INT NOT NULL AUTO_INCREMENT PRIMARY KEY, Description VARCHAR(50) NULL);
CREATE TABLE IF NOT EXISTS SCBillCodes (BillCodeID INT NOT NULL AUTO_INCREMENT PRIMARY KEY, Description VARCHAR(50) NULL);

-- ---------------------------------------------------------------------------------------------------------
-- Meter reading request: the meter contacts of the equipment (a location is a ship-to customer of a parent
-- customer), the requests sent to them (an access code each) and the last request of each machine.
CREATE TABLE IF NOT EXISTS CMContacts (ContactID INT NOT NULL AUTO_INCREMENT PRIMARY KEY, CustomerID INT NULL, Contact VARCHAR(100) NULL,
    Email VARCHAR(255) NULL, Fax VARCHAR(50) NULL, Phone VARCHAR(50) NULL, HTMLEmail BIT NOT NULL DEFAULT 0);
CREATE TABLE IF NOT EXISTS MTReadingRequestContacts (AccessCode VARCHAR(40) NOT NULL PRIMARY KEY, ContactID INT NOT NULL, TaskID INT NULL,
    Successful BIT NOT NULL DEFAULT 0, CreateDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP);
ALTER TABLE SCEquipments
    ADD COLUMN IF NOT EXISTS LocationID INT NULL,
    ADD COLUMN IF NOT EXISTS MeterContactID INT NULL,
    ADD COLUMN IF NOT EXISTS LastMeterRequest DATETIME NULL,
    ADD COLUMN IF NOT EXISTS BranchID INT NULL;
ALTER TABLE MTMeters
    ADD COLUMN IF NOT EXISTS ReadingDays INT NOT NULL DEFAULT 30,
    ADD COLUMN IF NOT EXISTS Billable BIT NOT NULL DEFAULT 1;
ALTER TABLE ARCustomers
    ADD COLUMN IF NOT EXISTS ParentCustomerID INT NULL,
    ADD COLUMN IF NOT EXISTS LocationNotes TEXT NULL;
ALTER TABLE ICModels ADD COLUMN IF NOT EXISTS MeterInstructions TEXT NULL;
ALTER TABLE GLBranches
    ADD COLUMN IF NOT EXISTS BranchName VARCHAR(100) NULL,
    ADD COLUMN IF NOT EXISTS Address VARCHAR(255) NULL,
    ADD COLUMN IF NOT EXISTS City VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS State VARCHAR(20) NULL,
    ADD COLUMN IF NOT EXISTS Zip VARCHAR(20) NULL,
    ADD COLUMN IF NOT EXISTS Phone VARCHAR(30) NULL,
    ADD COLUMN IF NOT EXISTS Fax VARCHAR(30) NULL;

DELIMITER //

-- The meters due for a reading (their last valid reading is ReadingDays old, less the tolerance; a meter never
-- read is due) of active equipment on active contracts whose contact takes requests by the method and was not
-- asked within vi_ReSendDays. One row per meter, by customer, contact and location; each contact gets one access
-- code (kept in MTReadingRequestContacts unless in test mode). With a send limit, the contacts after the first
-- vi_SendLimit are marked OverSendLimit and come last.
CREATE OR REPLACE PROCEDURE agnt_MTMeterRequestList(IN vi_RequestMethodID INT, IN vi_TaskID INT, IN vs_ContractWhere TEXT,
    IN vs_EquipmentWhere TEXT, IN vs_BranchWhere TEXT, IN vb_IgnoreNonBillable BIT, IN vi_ReSendDays INT, IN vi_OverridenTolerance INT,
    IN vi_SendLimit INT, IN vb_TestMode BIT)
BEGIN
    DROP TEMPORARY TABLE IF EXISTS tmpMeterDue;
    SET @agnt_sql = CONCAT(
        'CREATE TEMPORARY TABLE tmpMeterDue AS
         SELECT m.MeterID, e.EquipmentID, e.EquipmentNumber, e.SerialNumber, IFNULL(mk.Description, '''') AS Make, IFNULL(mo.Model, '''') AS Model,
                mo.MeterInstructions AS ModelMeterInstructions, IFNULL(mt.MeterType, '''') AS MeterType,
                r.ReadingDate AS MostRecentMeterReadingDate, r.Display AS MostRecentMeterReadingDisplay,
                IFNULL(DATE_ADD(r.ReadingDate, INTERVAL m.ReadingDays DAY), CURDATE()) AS MeterDueDate,
                p.CustomerID, p.CustomerName AS ParentCustomerName, l.CustomerID AS LocationID, l.CustomerName AS LocationName,
                CONCAT_WS('', '', l.Address, l.City, l.State, l.Zip) AS LocationAddress,
                CONCAT(l.CustomerNumber, '' - '', l.CustomerName) AS LocationNumberName, l.LocationNotes,
                ct.ContactID, ct.Contact, ct.Phone, ct.Fax, ct.HTMLEmail AS EmailType,
                CASE ', vi_RequestMethodID, ' WHEN 1 THEN ct.Email WHEN 2 THEN ct.Fax ELSE ct.Phone END AS methodvalue,
                IFNULL(b.BranchName, '''') AS COMPANYNAME, b.Address AS companyAddress, b.City AS companycity, b.State AS companystate,
                b.Zip AS companyzip, b.Phone AS COMPANYPHONE, b.Fax AS COMPANYFAX
         FROM MTMeters m
         INNER JOIN SCEquipments e ON e.EquipmentID = m.EquipmentID AND e.Active = 1
         INNER JOIN SCContracts k ON k.ContractID = e.ContractID AND k.Active = 1
         INNER JOIN CMContacts ct ON ct.ContactID = e.MeterContactID
         INNER JOIN ARCustomers l ON l.CustomerID = IFNULL(e.LocationID, e.CustomerID)
         INNER JOIN ARCustomers p ON p.CustomerID = IFNULL(l.ParentCustomerID, l.CustomerID)
         LEFT JOIN MTMeterTypes mt ON mt.MeterTypeID = m.MeterTypeID
         LEFT JOIN ICItems i ON i.ItemID = e.ItemID LEFT JOIN ICModels mo ON mo.ModelID = IFNULL(e.ModelID, i.ModelID)
         LEFT JOIN ICMakes mk ON mk.MakeID = mo.MakeID LEFT JOIN GLBranches b ON b.BranchID = e.BranchID
         LEFT JOIN (SELECT mr.MeterID, g.ReadingDate, mr.Display FROM MTMeterReadings mr
                    INNER JOIN MTMeterReadingGroups g ON g.MeterReadingGroupID = mr.MeterReadingGroupID
                    WHERE mr.IsValid = 1 AND NOT EXISTS (SELECT 1 FROM MTMeterReadings mr2 INNER JOIN MTMeterReadingGroups g2
                        ON g2.MeterReadingGroupID = mr2.MeterReadingGroupID
                        WHERE mr2.MeterID = mr.MeterID AND mr2.IsValid = 1 AND g2.ReadingDate > g.ReadingDate)) r ON r.MeterID = m.MeterID
         WHERE (', vb_IgnoreNonBillable + 0, ' = 0 OR m.Billable = 1)
           AND (e.LastMeterRequest IS NULL OR e.LastMeterRequest < DATE_SUB(NOW(), INTERVAL ', vi_ReSendDays, ' DAY))
           AND CASE ', vi_RequestMethodID, ' WHEN 1 THEN ct.Email WHEN 2 THEN ct.Fax ELSE ct.Phone END > ''''',
        agnt_FilterIn('e.ContractID', 'SCContracts', 'ContractID', vs_ContractWhere),
        agnt_FilterIn('e.EquipmentID', 'SCEquipments', 'EquipmentID', vs_EquipmentWhere),
        agnt_FilterIn('e.BranchID', 'GLBranches', 'BranchID', vs_BranchWhere));
    EXECUTE IMMEDIATE @agnt_sql;
    DELETE FROM tmpMeterDue WHERE DATE_SUB(MeterDueDate, INTERVAL vi_OverridenTolerance DAY) > CURDATE();

    DROP TEMPORARY TABLE IF EXISTS tmpMeterContacts;
    CREATE TEMPORARY TABLE tmpMeterContacts AS
    SELECT CustomerID, ContactID, CAST('' AS CHAR(40)) AS AccessCode,
           CASE WHEN vi_SendLimit > 0 AND ROW_NUMBER() OVER (ORDER BY CustomerID, ContactID) > vi_SendLimit THEN 1 ELSE 0 END AS OverSendLimit
    FROM (SELECT DISTINCT CustomerID, ContactID FROM tmpMeterDue) x;
    UPDATE tmpMeterContacts SET AccessCode = REPLACE(UUID(), '-', '');
    IF vb_TestMode = 0 THEN
        INSERT INTO MTReadingRequestContacts (AccessCode, ContactID, TaskID) SELECT AccessCode, ContactID, vi_TaskID FROM tmpMeterContacts WHERE OverSendLimit = 0;
    END IF;

    SELECT d.*, c.AccessCode, c.OverSendLimit FROM tmpMeterDue d
    INNER JOIN tmpMeterContacts c ON c.CustomerID = d.CustomerID AND c.ContactID = d.ContactID
    ORDER BY c.OverSendLimit, d.CustomerID, d.ContactID, d.LocationID, d.EquipmentID, d.MeterType;
    DROP TEMPORARY TABLE tmpMeterContacts;
    DROP TEMPORARY TABLE tmpMeterDue;
END //

DELIMITER ;
