/*
 * Declares two enums whose zero member is None, so an unset field reads as None.
 */
namespace eaAddIns.ItemCatalogImport
{
    public enum SPR_ProgramType
    {
        None = 0,
        CCP3 = 1,
        CCP4 = 2
    }

    public enum SPR_SalesPromoLevel
    {
        None = 0,
        P1 = 1,
        P2 = 2,
        P3 = 3
    }
}
