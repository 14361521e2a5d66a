-- The application server (005 DGService): trace messages clients send, and the licensed products' names.
CREATE TABLE IF NOT EXISTS TraceMessages (
    TraceMessageID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    Value TEXT NULL,
    IPAddress VARCHAR(50) NULL
);
CREATE TABLE IF NOT EXISTS CoFeatures (
    FeatureID INT NOT NULL PRIMARY KEY,
    ProductName VARCHAR(100) NOT NULL
);
