namespace DG.Utils.Obsolete
{
    /// <summary>
    /// The old field validation helpers. The code still names the class (a using alias) but calls
    /// none of them; required fields are checked with CFieldRequired.
    /// </summary>
    public static class Validate
    {
    }
}
