namespace DG.Utils.ProgressIndicatorUtils
{
    /// <summary>
    /// One record of long work: its ID and the progress step it belongs to (records of one step are
    /// processed together, then the indicator moves on).
    /// </summary>
    public class StepRecord
    {
        public StepRecord(int iID, int iStepValue)
        {
            ID = iID;
            StepValue = iStepValue;
        }

        public int ID { get; private set; }
        public int StepValue { get; private set; }
    }
}
