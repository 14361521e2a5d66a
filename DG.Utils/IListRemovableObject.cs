namespace DG.Utils
{
    /// <summary>A collection whose entries a list can remove by their index.</summary>
    public interface IListRemovableObject
    {
        void Remove(int i);
    }
}
