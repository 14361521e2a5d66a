// Stand-in for the Crystal Reports viewer control (CrystalDecisions.Windows.Forms.CrystalReportViewer):
// it shows the plain-text rendering of its ReportSource.
using System.Drawing;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;

namespace CrystalDecisions.Windows.Forms
{
    public class CrystalReportViewer : UserControl
    {
        private readonly TextBox _txt = new TextBox();
        private object _oSource;

        public CrystalReportViewer()
        {
            _txt.Multiline = true;
            _txt.ReadOnly = true;
            _txt.ScrollBars = ScrollBars.Both;
            _txt.WordWrap = false;
            _txt.Dock = DockStyle.Fill;
            _txt.Font = new Font(FontFamily.GenericMonospace, 9F);
            Controls.Add(_txt);
        }

        public int ActiveViewIndex { get; set; }
        public bool DisplayStatusBar { get; set; }
        public bool DisplayToolbar { get; set; }
        public bool EnableDrillDown { get; set; }

        public object ReportSource
        {
            get { return _oSource; }
            set
            {
                _oSource = value;
                ReportDocument rpt = value as ReportDocument;
                // A string path, which the Crystal viewer would load as a report, shows empty text
                // here; only a ReportDocument is rendered.
                _txt.Text = rpt == null ? string.Empty : rpt.Render().Replace("\n", "\r\n").Replace("\r\r", "\r");
                _txt.Select(0, 0);
            }
        }

        public string ViewText { get { return _txt.Text; } }
    }
}
