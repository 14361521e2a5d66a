namespace DG.DB
{
    /// <summary>Server paging by row number; reads pages the same way as ServerScrollingCursor.</summary>
    public class RownumScrollingCursor : ServerScrollingCursor
    {
    }
}
