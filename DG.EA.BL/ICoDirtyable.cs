namespace DG.EA.BL
{
    /// <summary>An object (or collection) that knows whether it holds unsaved changes; children mark their parent dirty through it.</summary>
    public interface ICoDirtyable
    {
        bool IsDirty { get; set; }
    }
}
