namespace DG.EA.BL
{
    /// <summary>One meter's reading within a reading group (MTMeterReadings); it counts as entered once Display is set.</summary>
    public class CoMTMeterReading
    {
        public int MeterID = DG.DB.Utils.Basic.IDNull;
        public string MeterType = "";
        /// <summary>The meter's latest reading before this one (0 when it has none).</summary>
        public double PreviousDisplay;
        public bool IsEstimate;
        private double _dDisplay;
        private bool _bEntered;

        public double Display
        {
            get { return _dDisplay; }
            set { _dDisplay = value; _bEntered = true; }
        }

        public bool Entered { get { return _bEntered; } }
    }
}
