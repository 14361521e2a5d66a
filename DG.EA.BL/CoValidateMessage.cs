namespace DG.EA.BL
{
    /// <summary>One message of a validation: Value -1 (CoDGInvoiceBase.TypeEnum.Error) is an error, any other value a warning.</summary>
    public class CoValidateMessage
    {
        public const int ERROR = -1;
        public const int WARNING = 1;

        public int Value;
        public string Message = "";

        public CoValidateMessage() { }
        public CoValidateMessage(int iValue, string sMessage) { Value = iValue; Message = sMessage; }
    }
}
