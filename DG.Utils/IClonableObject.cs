namespace DG.Utils
{
    /// <summary>A business object that can make a copy of itself.</summary>
    public interface IClonableObject
    {
        object Clone();
    }
}
