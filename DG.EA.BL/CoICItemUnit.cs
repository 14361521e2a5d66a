namespace DG.EA.BL
{
    /// <summary>A unit an item is also sold in and how many of the item's base unit it holds (ICItemUnits).</summary>
    public class CoICItemUnit
    {
        public int ItemUnitID = DG.DB.Utils.Basic.IDNull;
        public int UMID = DG.DB.Utils.Basic.IDNull;
        public double ConvFactor = 1;
    }
}
