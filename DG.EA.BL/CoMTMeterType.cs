namespace DG.EA.BL
{
    /// <summary>A meter type (MTMeterTypes): black, color, scans, ...</summary>
    public class CoMTMeterType
    {
        public int MeterTypeID = DG.DB.Utils.Basic.IDNull;
        public string MeterType = "";
    }
}
