namespace CCPInterface
{
	/// <summary>
	/// Supported Transaction Types enum
	/// </summary>
	public enum enmTransType
	{
		/// <summary>
		/// ProcessCard throws for NotSet and for any undefined value, after setting ChargeType to
		/// eUnspecified.
		/// </summary>
		NotSet = 0,
		CreditCardSale = 1,
		CreditCardAuthorization = 2,
		CreditCardReversal = 3,
		CreditCardCredit = 4
	}
}
