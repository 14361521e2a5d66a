using CrystalDecisions.Windows.Forms;

namespace RPF.Controls
{
	/// <summary>The report viewer of the report forms.</summary>
	public class DGReportViewer : CrystalReportViewer
	{
		public bool DisplayBackGroundEdges { get; set; }
		public bool ShowToolPanel { get; set; }
	}
}
