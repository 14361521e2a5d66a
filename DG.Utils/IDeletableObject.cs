namespace DG.Utils
{
    /// <summary>A business object that is marked deleted rather than removed until it is saved.</summary>
    public interface IDeletableObject
    {
        bool Deleted { get; }
    }
}
