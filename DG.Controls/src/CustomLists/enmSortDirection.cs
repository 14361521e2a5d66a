namespace DG.Controls.CustomLists
{
    /// <summary>
    /// Sort direction of a list; the aliases are the spellings callers use. Ascending is 0, as
    /// DBCustomVList's row search by ID counts on.
    /// </summary>
    public enum enmSortDirection
    {
        Ascending = 0,
        ascending = 0,
        lvAscending = 0,
        Descending = 1,
        lvDescending = 1,
        None = 2,
        sortNone = 2,
        Unsorted = 2
    }
}
