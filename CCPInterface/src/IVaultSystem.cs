/*
 * Operations every vault implementation supplies. Processor calls GetSettings before most of them
 * and chooses among the process, authorize and credit variants from the identifiers available.
 */
namespace CCPInterface
{
	interface IVaultSystem
	{
		bool ShowSettings(string sCompanyID);
		bool EnterCard();
		bool DeleteCard();
		bool UpdateCardData();
		bool GetCardData();
		void ShowFullCardNumber();
		void GetSettings(string sCompanyID);
		bool ProcessCardByPaymentAccountID();
		bool ProcessCardByTransactionID();
		bool ProcessCardNoAccount();
		bool AuthorizeCardByPaymentAccountID();
		bool AuthorizeCardNoAccount();
		bool CreditCardByPaymentAccountID();
		bool CreditCardByTransactionID();
		bool CreditCardNoAccount();
		bool ReverseCharge();
	}
}
