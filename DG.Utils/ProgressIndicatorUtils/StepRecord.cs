namespace DG.Utils.ProgressIndicatorUtils
{
    /// <summary>
    /// One record of long work: its ID and the progress step it belongs to (records of one step are
    /// processed together, then the indicator moves on), and the position (from 1) of the first
    /// record of that step, which the indicator shows ("101 of 250").
    /// </summary>
    public class StepRecord
    {
        public StepRecord(int iID, int iStepValue, int iStepStartDisplayValue)
        {
            ID = iID;
            StepValue = iStepValue;
            StepStartDisplayValue = iStepStartDisplayValue;
        }

        public int ID { get; private set; }
        public int StepValue { get; private set; }
        public int StepStartDisplayValue { get; private set; }
    }
}
