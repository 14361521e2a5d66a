namespace DG.Controls.CustomLists
{
    /// <summary>Sort direction of a list; the aliases are the spellings callers use.</summary>
    public enum enmSortDirection
    {
        None = 0,
        sortNone = 0,
        Unsorted = 0,
        Ascending = 1,
        ascending = 1,
        lvAscending = 1,
        Descending = 2,
        lvDescending = 2
    }
}
