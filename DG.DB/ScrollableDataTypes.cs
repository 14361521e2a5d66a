namespace DG.DB
{
    /// <summary>How a list reads its rows: all at once (Firehose) or a page at a time from the server.</summary>
    public enum ScrollableDataTypes
    {
        Firehose = 0,
        ServerScrolling = 1,
        ServerRownumScrolling = 2
    }
}
