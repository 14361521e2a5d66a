-- 014 CCPInterface: the payment transaction reference numbers (DG.DB.Utils.Core.GetCounter counts on from its highest).
CREATE TABLE ARChargeAccountTransactionReferences (
    ReferenceNumber INT NOT NULL
);
