namespace DG.DB
{
    /// <summary>How a procedure call locks: MinimalLock runs it under READ UNCOMMITTED.</summary>
    public enum TransactionMode
    {
        Default = 0,
        MinimalLock = 1
    }
}
