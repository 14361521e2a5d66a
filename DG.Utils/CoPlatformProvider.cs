namespace DG.Utils
{
    /// <summary>Facts about the platform the program runs as.</summary>
    public class CoPlatformProvider
    {
        /// <summary>The name of the running program.</summary>
        public string AppName()
        {
            return DG.Environment.Common.ExecutingAppName;
        }
    }
}
