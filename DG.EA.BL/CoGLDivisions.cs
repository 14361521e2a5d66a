using DG.DB;

namespace DG.EA.BL
{
    /// <summary>The company's G/L divisions (GLDivisions), of CoConnection.Instance.GL.Divisions.</summary>
    public class CoGLDivisions
    {
        /// <summary>Whether the company uses divisions (registry GL UseDivisions).</summary>
        public bool ShowDivisions
        {
            get { return DG.DB.Utils.Core.GetRegValueEZBool(DG.DB.Utils.Core.REG_SUBKEY_ENUM.cGL, "UseDivisions"); }
        }

        /// <summary>The division marked as the main one (GLDivisions.MainDivision); IDNull when none is.</summary>
        public int MainDivisionID
        {
            get { return Connection.GetSingleDBValueInt("SELECT MIN(DivisionID) FROM GLDivisions WHERE MainDivision = 1"); }
        }
    }
}
