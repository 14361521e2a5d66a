namespace CCPInterface
{ 
	/// <summary>
	/// Helper class holding transaction specific ElementPS AdditionalData
    /// </summary>
    public class ElementAdditionalData
	{

		/// <summary>
		/// The transaction ReferenceNumber value
		/// </summary>
		public string ReferenceNumber = "";

		/// <summary>
		/// The TicketNumber value
		/// </summary>
		public string TicketNumber = "";


		/// <summary>
		/// Constructor setting the reference and ticket numbers
		/// </summary>
		public ElementAdditionalData(string sReferenceNumber, string sTicketNumber)
		{
			// Both fields are always overwritten here, so the empty-string defaults never survive,
			// and a null argument stays null.
			this.ReferenceNumber = sReferenceNumber;
			this.TicketNumber = sTicketNumber;
		}
	}
}
