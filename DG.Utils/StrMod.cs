namespace DG.Utils
{
    /// <summary>
    /// The old VB string module. The code imports it (using static) and calls none of its
    /// functions any more; the string helpers in use are in StringUtils.
    /// </summary>
    public static class StrMod
    {
    }
}
