namespace seller.importexport.core
{
    /// <summary>Where a purchase order's transmission to the seller stands.</summary>
    public enum PSNCommunicationState
    {
        TransmissionInProgress = 1,
        TransmissionSucceeded = 2,
        TransmissionFailed = 3
    }
}
