namespace DG.Utils
{
    /// <summary>A keyed collection of business objects (what CustomBoundList keeps in step with its rows).</summary>
    public interface ICoCollection<T> where T : class
    {
        int Count { get; }
        T this[int i] { get; }
        void ChangeKey(string sOldKey, string sNewKey);
        int Add(T oItem);
        void Remove(int i);
    }
}
