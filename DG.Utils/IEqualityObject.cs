namespace DG.Utils
{
    /// <summary>A business object that can tell whether another object stands for the same thing.</summary>
    public interface IEqualityObject
    {
        bool Equal(object obj);
    }
}
