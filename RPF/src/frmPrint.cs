/*
 * Builds the print dialog in code and fills the printer list with the installed printers. If
 * listing the printers fails, the list stays empty but the dialog still works with whatever the
 * user types. After ShowDialog returns OK, the caller reads DeviceName, Copies, the check box
 * value and Preview. The Preview button starts hidden, so a caller that wants preview must make it
 * visible.
 */
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace RPF
{
	/// <summary>
	/// The print dialog of the report modules: printer, copies, up to one option check box, Print, Preview
	/// or Cancel. Preview and Print both close with OK; Preview tells them apart.
	/// </summary>
	public class frmPrint : Form
	{
		public Label lblDocumentType;
		public ComboBox ctlPrinter;
		public NumericUpDown txtCopies;
		public CheckBox chkOption1;
		public Button cmdPrint;
		public Button cmdPreview;
		public Button cmdCancel;
		private bool _bPreview;

		public frmPrint()
		{
			InitializeComponent();
			try
			{
				foreach (string strPrinter in PrinterSettings.InstalledPrinters)
				{
					ctlPrinter.Items.Add(strPrinter);
				}
			}
			catch
			{
			}
		}

		public string DocumentType
		{
			get { return lblDocumentType.Text; }
			set { lblDocumentType.Text = value; }
		}

		public string DeviceName
		{
			get { return ctlPrinter.Text; }
			set { ctlPrinter.Text = value; }
		}

		public int Copies
		{
			get { return (int)txtCopies.Value; }
			// Values below 1 become 1. A value above the spinner's Maximum of 999 makes
			// NumericUpDown throw ArgumentOutOfRangeException.
			set { txtCopies.Value = value < 1 ? 1 : value; }
		}

		public bool Preview
		{
			get { return _bPreview; }
		}

		/// <summary>
		/// These are fixed values; no control on the form changes them.
		/// </summary>
		public string DriverName
		{
			get { return "winspool"; }
		}

		public string Port
		{
			get { return string.Empty; }
		}

		public int Duplex
		{
			get { return 1; }
		}

		/// <summary>
		/// The index is not used, so every index reads the same check box.
		/// </summary>
		public bool get_CheckBoxValue(int iIndex)
		{
			return chkOption1.Checked;
		}

		public void set_CheckBoxValue(int iIndex, bool bValue)
		{
			chkOption1.Checked = bValue;
		}

		/// <summary>
		/// Setting a caption is what shows the check box. Without a caption it stays hidden, but
		/// its value can still be read.
		/// </summary>
		public void set_CheckBoxCaption(int iIndex, string strCaption)
		{
			chkOption1.Text = strCaption;
			chkOption1.Visible = true;
		}

		protected override void OnVisibleChanged(System.EventArgs e)
		{
			// Reset each time the form is shown, so a form reused after an earlier Preview starts
			// as Print. For example, closing it with Cancel then reads Preview as false.
			if (Visible)
			{
				_bPreview = false;
			}
			base.OnVisibleChanged(e);
		}

		private void cmdPrint_Click(object sender, System.EventArgs e)
		{
			_bPreview = false;
			DialogResult = DialogResult.OK;
		}

		private void cmdPreview_Click(object sender, System.EventArgs e)
		{
			_bPreview = true;
			DialogResult = DialogResult.OK;
		}

		private void InitializeComponent()
		{
			lblDocumentType = new Label { Name = "lblDocumentType", Location = new Point(12, 12), Size = new Size(300, 20) };
			ctlPrinter = new ComboBox { Name = "ctlPrinter", Location = new Point(12, 40), Size = new Size(300, 21) };
			txtCopies = new NumericUpDown { Name = "txtCopies", Location = new Point(12, 70), Size = new Size(60, 20), Minimum = 1, Maximum = 999, Value = 1 };
			chkOption1 = new CheckBox { Name = "chkOption1", Location = new Point(90, 70), Size = new Size(220, 20), Visible = false };
			cmdPrint = new Button { Name = "cmdPrint", Text = "&Print", Location = new Point(12, 104) };
			cmdPreview = new Button { Name = "cmdPreview", Text = "Pre&view", Location = new Point(100, 104), Visible = false };
			cmdCancel = new Button { Name = "cmdCancel", Text = "Cancel", Location = new Point(188, 104), DialogResult = DialogResult.Cancel };
			cmdPrint.Click += cmdPrint_Click;
			cmdPreview.Click += cmdPreview_Click;
			Controls.AddRange(new Control[] { lblDocumentType, ctlPrinter, txtCopies, chkOption1, cmdPrint, cmdPreview, cmdCancel });
			AcceptButton = cmdPrint;
			CancelButton = cmdCancel;
			ClientSize = new Size(324, 140);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Print";
			Name = "frmPrint";
		}
	}
}
