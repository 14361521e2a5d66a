namespace DG.DB
{
    /// <summary>
    /// Size rules for string parameters: Exact sends the value's own length (Exact_Nullable: an empty value as NULL),
    /// Append a size with room for text the procedure appends.
    /// </summary>
    public enum StringParamLengths
    {
        Exact = -1,
        Exact_Nullable = -2,
        Append = -3
    }
}
