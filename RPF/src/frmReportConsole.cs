/*
 * Lists the reports stored in RPReports by display name and runs the one selected. Init fills the
 * list: each item's text is the display name, and its second subitem holds the report name.
 * cmdRun_Click passes that report name to CoReportFactory.OpenReport and uses the display name as
 * the title. Double-click and the Run button share one handler, and errors are shown, not thrown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DG.DB;
using DG.Utils;
using DG.Utils.UI;

namespace RPF
{
	/// <summary>The stored reports (RPReports), run from the list.</summary>
	public class frmReportConsole : DGFormBase
	{
		public ListView lstReports;
		public Button cmdRun;
		private bool _bFilterByApplication;

		public frmReportConsole()
		{
			lstReports = new ListView { Name = "lstReports", View = View.Details, FullRowSelect = true, MultiSelect = false, Dock = DockStyle.Fill };
			lstReports.Columns.Add("Report", 250);
			lstReports.Columns.Add("Name", 200);
			lstReports.DoubleClick += cmdRun_Click;
			cmdRun = new Button { Name = "cmdRun", Text = "&Run", Dock = DockStyle.Bottom };
			cmdRun.Click += cmdRun_Click;
			Controls.Add(lstReports);
			Controls.Add(cmdRun);
			ClientSize = new Size(480, 400);
			Name = "frmReportConsole";
			Text = "Reports";
		}

		/// <summary>Lists every report; filtered by application it leaves out the custom copies.</summary>
		public void Init(bool bFilterByApplication, Form frmMDIFrame)
		{
			Results rs = null;
			_bFilterByApplication = bFilterByApplication;
			lstReports.Items.Clear();
			if (Connection.GetResults("SELECT ReportName, DisplayName, Custom FROM RPReports ORDER BY DisplayName", out rs))
			{
				while (rs.HasMoreRecords())
				{
					// Custom rows are skipped only when filtering is on; with filtering off, every
					// row is listed.
					if (!(_bFilterByApplication && rs.FieldValueBool("Custom")))
					{
						ListViewItem itm = new ListViewItem(rs.FieldValueString("DisplayName"));
						itm.SubItems.Add(rs.FieldValueString("ReportName"));
						lstReports.Items.Add(itm);
					}
					rs.MoveNext();
				}
			}
			Connection.CloseResults(rs);
		}

		private void cmdRun_Click(object sender, EventArgs e)
		{
			try
			{
				// With nothing selected, the click does nothing and shows no message.
				if (lstReports.SelectedItems.Count == 0)
				{
					return;
				}
				// The cast expects the factory to return a CoRPReportDirect; any other ICoReport
				// throws here and is shown by the catch below.
				CoRPReportDirect objReport = (CoRPReportDirect)new CoReportFactory().OpenReport(lstReports.SelectedItems[0].SubItems[1].Text);
				if (objReport != null)
				{
					string strFilename = string.Empty;
					// strFilename starts empty and is passed by ref; its value is not read
					// afterwards.
					objReport.GenerateReport(this, CoRPReportDirect.ReportDestination.INVALID_TARGET, ref strFilename, lstReports.SelectedItems[0].Text);
				}
			}
			catch (Exception ex)
			{
				ErrMod.DisplayError(ex);
			}
		}
	}
}
