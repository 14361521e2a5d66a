namespace DG.Utils.ProgressIndicatorUtils
{
    /// <summary>Something that shows the progress of long work; called from the working thread.</summary>
    public interface IProgressIndicator
    {
        /// <summary>Shows sMessage and moves one step on.</summary>
        void AdvanceStep(string sMessage);

        /// <summary>Shows sMessage at step iStep (counted from the start).</summary>
        void AdvanceStep(string sMessage, int iStep);
    }
}
