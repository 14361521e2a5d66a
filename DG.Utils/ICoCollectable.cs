namespace DG.Utils
{
    /// <summary>Marks a class whose objects are kept in a CoCollection.</summary>
    public interface ICoCollectable
    {
    }
}
