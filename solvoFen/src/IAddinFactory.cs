/*
 * Named factory that builds an add-in from a record id and arguments.
 */
namespace solvoFen
{
    public interface IAddinFactory
    {
        string Name { get; }
        IAddin CreateAddin(int sourceRecordId, string[] args);
    }
}
