-- 014 CCPInterface: the counter of payment transaction reference numbers (DG.DB.Utils.Core.GetCounter).
CREATE TABLE ARChargeAccountTransactionReferences (
    ReferenceNumber INT NOT NULL
);
INSERT INTO ARChargeAccountTransactionReferences (ReferenceNumber) VALUES (0);
