using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DG.Controls;
using DG.DB;
using DG.DB.Utils;
using DG.Utils;
using DG.Utils.UI;

namespace eaAddIns
{
	/// <summary>
	/// Imports the equipment of a source document into a quoted contract (frmSCQContractEdit's Import
	/// button, and a new contract's first step): a sales order, a sales invoice or, with DQM installed, a
	/// DQM quote, by its number. The import procedures fill the contract's header from the document and
	/// append its equipment, meters and meter groups. DoExport writes a contract's equipment to a text file.
	/// </summary>
	public class frmSCQContractImport : DGFormBase
	{
		private const string ME_NAME = "frmSCQContractImport";
		private CoSCQContract _oQContract;
		private int _iImported;

		private DGLabel lblSource, lblNumber;
		private DGRadioButton optSalesOrder, optSalesInvoice, optDQMQuote;
		private DGTextbox txtNumber;
		private DGButton cmdOK, cmdCancel;

		public frmSCQContractImport()
		{
			InitializeComponent();
		}

		public override DGFormBase NewInstance { get { return new frmSCQContractImport(); } }

		/// <summary>How many equipment lines the last import added.</summary>
		public int ImportedCount { get { return _iImported; } }

		public void Init(DGFormBase frmParent, int iCustomerID, CoSCQContract oQContract, bool bTriggeredFromNewButton)
		{
			_oQContract = oQContract;
			optDQMQuote.Visible = CoMain.IsDQMInstalled();
			optSalesOrder.Checked = true;
			Text = bTriggeredFromNewButton ? "New Quoted Contract: Import Equipment" : "Import Equipment";
		}

		/// <summary>The document's ID for the number typed, IDNull when there is none.</summary>
		private int FindSourceID()
		{
			SQLString sql;
			string sNumber = txtNumber.Text.Trim();
			if (optSalesOrder.Checked)
			{
				sql = new SQLString("SELECT SOID FROM SOOrders WHERE SONumber = [@Number]");
			}
			else if (optSalesInvoice.Checked)
			{
				sql = new SQLString("SELECT InvoiceID FROM ARInvoices WHERE InvoiceNumber = [@Number]");
			}
			else
			{
				int iQuoteID;
				return int.TryParse(sNumber, out iQuoteID) ? iQuoteID : Basic.IDNull;
			}
			sql.addString("Number", sNumber);
			Results rs = null;
			int iID = Basic.IDNull;
			if (Connection.ExecuteSQLStringWithRs(sql, out rs))
			{
				iID = rs.FieldValueInt(0);
			}
			Connection.CloseResults(rs);
			return iID;
		}

		private void cmdOK_Click(object sender, EventArgs e)
		{
			try
			{
				int iSourceID = FindSourceID();
				if (iSourceID == Basic.IDNull)
				{
					DGMessagebox.Show("No " + (optSalesOrder.Checked ? "sales order" : optSalesInvoice.Checked ? "sales invoice" : "DQM quote") + " " + txtNumber.Text.Trim() + " was found.",
						DG.Environment.Common.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}
				Cursor.Current = Cursors.WaitCursor;
				if (optSalesOrder.Checked)
				{
					_iImported = _oQContract.ImportFromSalesOrder(iSourceID);
				}
				else if (optSalesInvoice.Checked)
				{
					_iImported = _oQContract.ImportFromSalesInvoice(iSourceID);
				}
				else
				{
					_iImported = _oQContract.ImportFromDQMQuote(iSourceID);
				}
				Cursor.Current = Cursors.Default;
				FormManager.FormHide(this, DialogResult.OK);
			}
			catch (Exception ex)
			{
				Cursor.Current = Cursors.Default;
				ErrMod.DisplayError(ex);
			}
		}

		private void cmdCancel_Click(object sender, EventArgs e)
		{
			FormManager.FormHide(this, DialogResult.Cancel);
		}

		/// <summary>
		/// Writes the contract's equipment (one tab-separated line each, a header line first) to a text file
		/// the user picks. With bQuiet no message follows the export.
		/// </summary>
		/// <returns>The file written, or "" when the user cancelled.</returns>
		public static string DoExport(IWin32Window owner, CoSCQContract oQContract, bool bQuiet)
		{
			using (SaveFileDialog dlg = new SaveFileDialog())
			{
				dlg.Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*";
				dlg.FileName = (oQContract.ContractNumber.Length > 0 ? oQContract.ContractNumber : "QContract") + " Equipment.txt";
				if (dlg.ShowDialog(owner) != DialogResult.OK)
				{
					return "";
				}
				ExportToFile(oQContract, dlg.FileName);
				if (!bQuiet)
				{
					DGMessagebox.Show(oQContract.Details.Count + " equipment lines were exported to " + dlg.FileName + ".", DG.Environment.Common.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				return dlg.FileName;
			}
		}

		/// <summary>The export itself: the contract's equipment lines, tab-separated, into sFile.</summary>
		public static void ExportToFile(CoSCQContract oQContract, string sFile)
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("EquipmentNumber\tItem\tMake\tModel\tSerialNumber\tLocation\tQuantity\tBaseRate\tIPAddress\tMACAddress\tRemarks");
			for (int i = 0; i < oQContract.Details.Count; i++)
			{
				CoSCQContractDetail d = oQContract.Details[i];
				sb.AppendLine(string.Join("\t", new string[] { d.EquipmentNumber, d.Item, d.Make, d.Model, d.SerialNumber, d.Location,
					d.Quantity.ToString(), ((decimal)d.BaseRate).ToString(), d.IPAddress, d.MACAddress, (d.Remarks ?? "").Replace("\r", " ").Replace("\n", " ") }));
			}
			File.WriteAllText(sFile, sb.ToString());
		}

		private void InitializeComponent()
		{
			var tbl = new TableLayoutPanel { AutoSize = true, ColumnCount = 2, Location = new Point(12, 12), Name = "tblMain" };
			var pnlSource = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.TopDown };
			var pnlButtons = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill };
			lblSource = new DGLabel { Name = "lblSource", Text = "Import from:", AutoSize = true };
			lblNumber = new DGLabel { Name = "lblNumber", Text = "Number:", AutoSize = true, Anchor = AnchorStyles.Left };
			optSalesOrder = new DGRadioButton { Name = "optSalesOrder", Text = "Sales order", AutoSize = true };
			optSalesInvoice = new DGRadioButton { Name = "optSalesInvoice", Text = "Sales invoice", AutoSize = true };
			optDQMQuote = new DGRadioButton { Name = "optDQMQuote", Text = "DQM quote", AutoSize = true };
			txtNumber = new DGTextbox { Name = "txtNumber", Size = new Size(200, 21) };
			cmdOK = new DGButton { Name = "cmdOK", Text = "OK" };
			cmdCancel = new DGButton { Name = "cmdCancel", Text = "Cancel" };
			cmdOK.Click += cmdOK_Click;
			cmdCancel.Click += cmdCancel_Click;
			pnlSource.Controls.AddRange(new Control[] { optSalesOrder, optSalesInvoice, optDQMQuote });
			pnlButtons.Controls.AddRange(new Control[] { cmdCancel, cmdOK });
			tbl.Controls.Add(lblSource, 0, 0);
			tbl.Controls.Add(pnlSource, 1, 0);
			tbl.Controls.Add(lblNumber, 0, 1);
			tbl.Controls.Add(txtNumber, 1, 1);
			tbl.Controls.Add(pnlButtons, 0, 2);
			tbl.SetColumnSpan(pnlButtons, 2);
			Controls.Add(tbl);
			AcceptButton = cmdOK;
			CancelButton = cmdCancel;
			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = ME_NAME;
			StartPosition = FormStartPosition.CenterParent;
		}
	}
}
