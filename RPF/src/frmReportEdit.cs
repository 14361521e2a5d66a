/*
 * Dialog bound to one CoRPReport. Init copies the report's fields into the boxes, and in copy mode
 * first turns the report into a copy. OK copies the boxes back, checks the name and stores the
 * report, then closes with OK only after Store succeeds. On an error the message is shown and the
 * form stays open. The layout is built in code from stacked label and text box rows.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DG.Utils;
using static DG.Utils.Consts;

namespace RPF
{
	/// <summary>
	/// Edits a stored report's name, display name, description, file and custom flag. A copy starts as a
	/// copy of every row of the report (new file name and custom flag when given); OK stores it.
	/// </summary>
	internal class frmReportEdit : Form
	{
		public TextBox txtReportName;
		public TextBox txtDisplayName;
		public TextBox txtDescription;
		public TextBox txtFileName;
		public CheckBox chkCustom;
		public Button cmdOK;
		public Button cmdCancel;
		private CoRPReport _objReport;
		private DialogOpenMode _enmMode;

		public frmReportEdit()
		{
			InitializeComponent();
		}

		/// <summary>
		/// No new file name is given and the report's own custom flag is kept, so a copy made this
		/// way keeps the source file.
		/// </summary>
		public void Init(CoRPReport objReport, DialogOpenMode enmMode)
		{
			this.Init(objReport, enmMode, string.Empty, objReport.Custom);
		}

		public void Init(CoRPReport objReport, DialogOpenMode enmMode, string strNewFileName, bool bCustom)
		{
			_objReport = objReport;
			_enmMode = enmMode;
			if (enmMode == DialogOpenMode.CopyMode)
			{
				// Runs before the boxes are filled so the dialog shows the copy's values. The file
				// name changes only for a non-empty name, so "" keeps the source file; Custom is
				// always set from bCustom.
				_objReport.SetAsCopy();
				if (strNewFileName.Length > 0)
				{
					_objReport.FileName = strNewFileName;
				}
				_objReport.Custom = bCustom;
			}
			txtReportName.Text = _objReport.ReportName;
			// The name is locked only in update mode; insert and copy modes allow a new name.
			txtReportName.ReadOnly = enmMode == DialogOpenMode.UpdateMode;
			txtDisplayName.Text = _objReport.DisplayName;
			txtDescription.Text = _objReport.Description;
			txtFileName.Text = _objReport.FileName;
			chkCustom.Checked = _objReport.Custom;
			Text = enmMode == DialogOpenMode.InsertMode ? "New Report" : (enmMode == DialogOpenMode.CopyMode ? "Copy Report" : "Edit Report");
		}

		private void cmdOK_Click(object sender, EventArgs e)
		{
			try
			{
				// Fields are assigned before the check, so a rejected empty name still leaves the
				// other edits on the report object. Report name and file name are trimmed; display
				// name and description are kept as typed.
				_objReport.ReportName = txtReportName.Text.Trim();
				_objReport.DisplayName = txtDisplayName.Text;
				_objReport.Description = txtDescription.Text;
				_objReport.FileName = txtFileName.Text.Trim();
				_objReport.Custom = chkCustom.Checked;
				if (_objReport.ReportName.Length == 0)
				{
					throw new DG.Exceptions.InformationalException("Enter a report name.");
				}
				_objReport.Store();
				DialogResult = DialogResult.OK;
			}
			catch (Exception ex)
			{
				ErrMod.DisplayError(ex);
			}
		}

		private void InitializeComponent()
		{
			int y = 12;
			txtReportName = Field("txtReportName", "Report name", ref y);
			txtDisplayName = Field("txtDisplayName", "Display name", ref y);
			txtDescription = Field("txtDescription", "Description", ref y);
			txtFileName = Field("txtFileName", "Report file", ref y);
			chkCustom = new CheckBox { Name = "chkCustom", Text = "Custom report", Location = new Point(110, y), Size = new Size(200, 20) };
			cmdOK = new Button { Name = "cmdOK", Text = "OK", Location = new Point(150, y + 30) };
			cmdCancel = new Button { Name = "cmdCancel", Text = "Cancel", Location = new Point(235, y + 30), DialogResult = DialogResult.Cancel };
			cmdOK.Click += cmdOK_Click;
			Controls.AddRange(new Control[] { chkCustom, cmdOK, cmdCancel });
			AcceptButton = cmdOK;
			CancelButton = cmdCancel;
			ClientSize = new Size(330, y + 64);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			Name = "frmReportEdit";
		}

		/// <summary>
		/// Adds a label and a box at row y, then moves y down by 28. After four fields y is 12 + 4
		/// × 28 = 124, where the check box goes, with the buttons 30 below it.
		/// </summary>
		private TextBox Field(string strName, string strCaption, ref int y)
		{
			Controls.Add(new Label { Text = strCaption, Location = new Point(12, y + 3), Size = new Size(95, 20) });
			TextBox txt = new TextBox { Name = strName, Location = new Point(110, y), Size = new Size(205, 20) };
			Controls.Add(txt);
			y += 28;
			return txt;
		}
	}
}
