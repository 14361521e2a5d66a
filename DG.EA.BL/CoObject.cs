namespace DG.EA.BL
{
    /// <summary>The base of the business objects that load and save one record with its children.</summary>
    public abstract class CoObject
    {
    }
}
