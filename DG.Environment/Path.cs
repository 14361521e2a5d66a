namespace DG.Environment
{
    /// <summary>
    /// Folders of the program's environment.
    /// </summary>
    public static class Path
    {
        /// <summary>
        /// The user's temporary folder, ending in a separator.
        /// </summary>
        public static string TempPathGet()
        {
            return System.IO.Path.GetTempPath();
        }
    }
}
