/*
 * Card brands and bank account kinds; JCB is -1, outside the 0–7 run.
 */
namespace CCPInterface
{
	public enum enmChargeAccountType
	{
		NOTSET = 0,
		MASTERCARD = 1,
		VISA = 2,
		AMERICANEXPRESS = 3,
		DISCOVER = 4,
		DINERSCLUB = 5,
		CHECKING = 6,
		SAVINGS = 7,
        JCB = -1
    }
}
