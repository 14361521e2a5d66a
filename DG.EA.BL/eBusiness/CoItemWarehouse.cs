namespace eBusiness.IC.BL
{
    /// <summary>An item's stock in one warehouse (ICItemWarehouses).</summary>
    public class CoItemWarehouse
    {
    }
}
