namespace seller.importexport.core.interfaces
{
    public interface IOrderRepository
    {
        Order GetOrder(string id);
        void SetPOState(string id, PSNCommunicationState state);
        /// <summary>Records the seller's order number for a sent order.</summary>
        void ConfirmOrder(string id, string confirmationNumber);
    }
}
