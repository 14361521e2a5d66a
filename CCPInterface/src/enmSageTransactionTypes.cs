/*
 * Sage transaction codes; each UI code is its NO_UI counterpart plus 10, and Void has no UI
 * variant, so 14 is absent.
 */
namespace CCPInterface
{
    public enum enmSageTransactionTypes
    {
        Sale_NO_UI = 1,
        Authorization_NO_UI = 2,
        Capture_NO_UI = 3,
        Void_NO_UI = 4,
        Force_NO_UI = 5,
        Credit_NO_UI = 6,
        Credit_Without_Reference_NO_UI = 7,
        Sale_UI = 11,
        Authorization_UI = 12,
        Capture_UI = 13,
        Force_UI = 15,
        Credit_UI = 16,
        Credit_Without_Reference_UI = 17
    }
}
