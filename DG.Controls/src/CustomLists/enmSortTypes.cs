namespace DG.Controls.CustomLists
{
    /// <summary>How a list column sorts (kept in the column's Tag); the aliases are the spellings callers use.</summary>
    public enum enmSortTypes
    {
        lvSortUnset = 0,
        lvSortAlpha,
        lvSortNumber,
        lvSortDate,
        lvSortIcon,
        lvSortChecked,
        lvSortKey,
        lvLegal,
        lvInterval,
        stDouble = lvSortNumber,
        Numeric = lvSortNumber,
        Date = lvSortDate
    }
}
