namespace DG.EA.BL
{
    /// <summary>What every invoice-like document (A/P vouchers) has in common: its transaction type.</summary>
    public abstract class CoDGInvoiceBase
    {
        /// <summary>The kind of a validation message (CoValidateMessage.Value): an error, or a warning.</summary>
        public enum TypeEnum
        {
            Error = CoValidateMessage.ERROR,
            Warning = CoValidateMessage.WARNING
        }

        /// <summary>The document's transaction type (TransactionTypeID of its table).</summary>
        public int TransactionTypeID;
    }
}
