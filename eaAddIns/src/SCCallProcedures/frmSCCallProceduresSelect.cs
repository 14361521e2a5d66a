/*
 * Lets the user pick a call procedure, fills a multiline box with that procedure's detail lines,
 * and then either saves the text as a note on a service call or copies it to the clipboard. Init
 * stores the call ID, and optionally customer, equipment and model IDs, then runs FormSetup.
 * FormSetup is only reached through Init, so Init must run before the form is used. It loads the
 * call's customer, model and existing procedure note, shows or hides the filter checkboxes, and
 * sets the lookup constraint. Toggling either checkbox rebuilds that constraint through
 * SetConstraints.
 */
using System;
using System.Windows.Forms;
using DG.Controls;
using DG.DB;
using DG.DB.Utils;
using DG.EA.UI;
using DG.Environment;
using DG.Resources;
using DG.Utils.UI;

namespace eaAddIns.SCCallProcedures
{
	public partial class frmSCCallProceduresSelect : DGFormBase, IFormEx
	{
		private const string ME_NAME = "frmCallProceduresSelect";

		private CheckBox chkCustomer;
		private CheckBox chkModel;
		private DGLabel lblProcedures;
		private DGLookup lkupProcedures;
		private DGTextbox txtProcedureDetails;
		private Button cmdCopyToClipboard;
		private Button cmdOK;
		private Button cmdCancel;
		private DGDividerLabel lblFilterBy;
		private TableLayoutPanel tableLayoutPanel1;
		/// <summary>
		/// IDs start as Basic.IDNull, which FormSetup and SetConstraints treat as "not known": the
		/// matching checkbox is hidden and no filter is added.
		/// </summary>
		private int _iCallID = Basic.IDNull;
		private int _iCustomerID = Basic.IDNull;
		private int _iEquipmentID = Basic.IDNull;
		private int _iModelID = Basic.IDNull;
		/// <summary>
		/// Read in FormSetup from the 'CP' note type and used to join only that type of note for
		/// the call.
		/// </summary>
		private int _iNoteTypeID;
		private clsFormEXInterface _oFormEx;

		public frmSCCallProceduresSelect()
		{
			InitializeComponent();
			Localize();
		}

		public void Init(int iCallID)
		{
			_iCallID = iCallID;
			FormSetup();
		}

		public void Init(int iCallID, params object[] args)
		{
			_iCallID = iCallID;
			// When args are given they must hold the customer, equipment and model IDs in that
			// order.
			if (args != null && args.Length > 2)
			{
				_iCustomerID = Convert.ToInt32(args[0]);
				_iEquipmentID = Convert.ToInt32(args[1]);
				_iModelID = Convert.ToInt32(args[2]);
			}
			FormSetup();
		}

		/// <summary>
		/// Created on first access, so the first call in FormSetup builds it with Init(0).
		/// </summary>
		public clsFormEXInterface Ex
		{
			get
			{
				if (_oFormEx == null)
				{
					_oFormEx = new clsFormEXInterface();
					_oFormEx.Init(0);
				}
				return _oFormEx;
			}
		}

		private void FormSetup()
		{
			Ex.LookupsHelper.Init(this);
			Ex.LookupsHelper.AddLookupControl(lkupProcedures, "SC_CALL_PROCEDURES", false);
			// Exactly one action is enabled: copying when there is no call, saving when there is
			// one.
			cmdCopyToClipboard.Enabled = (_iCallID == Basic.IDNull);
			cmdOK.Enabled = !(_iCallID == Basic.IDNull);
			_iNoteTypeID = Connection.GetSingleDBValueNZInt("SELECT NoteTypeID FROM SHNoteTypes WHERe NoteType = 'CP'");
			SQLString sqlString = new SQLString();
			Results results = null;

			// With a call, the customer and model are taken from the call row, replacing any IDs
			// passed to Init. The note join is limited to the 'CP' type, so only that note's text
			// fills the box.
			if (_iCallID != Basic.IDNull)
			{
				sqlString.Append("SELECT m.ModelID,m.Model,m.Description,cs.CustomerID,cs.CustomerNumber,cs.CustomerName,n.Note ");
				sqlString.Append("FROM SCCalls c INNER JOIN ARCustomers cs ON cs.CustomerID = c.CustomerID ");
				sqlString.Append("LEFT JOIN ICModels m ON m.ModelID = c.EquipModelID ");
				sqlString.Append("LEFT JOIN SCCallNoteDetails n ON n.NoteID = c.NoteID AND n.TypeID = [@TypeID] ");
				sqlString.Append("WHERE CallID = [@CallID]");
				sqlString.addID("@CallID", _iCallID);
				sqlString.addID("@TypeID", _iNoteTypeID);

				// If the query fails, the checkboxes keep their localized texts and the IDs keep
				// their earlier values.
				if (Connection.ExecuteSQLStringWithRs(sqlString, out results))
				{
					_iCustomerID = results.NZFieldValueID("CustomerID");
					_iModelID = results.NZFieldValueID("ModelID");
					chkCustomer.Text = Strings.ControlStringGet(ME_NAME, "Customer", chkCustomer, Ops.NoColon) + " - " + results.NZFieldValueString("CustomerNumber") + " - " + results.NZFieldValueString("CustomerName");
					chkModel.Text = Strings.ControlStringGet(ME_NAME, "Model", chkModel, Ops.NoColon) + " - " + results.NZFieldValueString("Model") + " - " + results.NZFieldValueString("Description");
					txtProcedureDetails.Text = results.NZFieldValueString("Note");
				}
			}
			else
			{
				// Without a call, the customer filter appears only when Init passed a customer ID.
				if (_iCustomerID != Basic.IDNull)
				{
					chkCustomer.Text = Strings.ControlStringGet(ME_NAME, "Customer", chkCustomer, Ops.NoColon) + " - " + Connection.GetSingleDBValueString("SELECT CustomerNumber + ' - ' + CustomerName FROM ARCustomers WHERE CustomerID = " + _iCustomerID.ToString());
				}
				else
				{
					chkCustomer.Visible = false;
				}

				if (_iModelID != Basic.IDNull)
				{
					chkModel.Text = Strings.ControlStringGet(ME_NAME, "Model", chkModel, Ops.NoColon) + " - " + Connection.GetSingleDBValueString("SELECT Model + ' - ' + Description FROM ICModels WHERE ModelID = " + _iModelID.ToString());
				}
			}
			// Checked after both branches, so the model filter is hidden on either path when no
			// model is known.
			if (_iModelID == Basic.IDNull)
			{
				chkModel.Visible = false;
			}
			SetConstraints();
		}

		private void cmdCopyToClipboard_Click(object sender, EventArgs e)
		{
			Clipboard.SetText(txtProcedureDetails.Text);
			FormManager.FormHide(this, DialogResult.OK);
		}

		private void cmdOK_Click(object sender, EventArgs e)
		{
			// The confirmation is shown only when the box is empty; answering No leaves the dialog
			// open.
			if (txtProcedureDetails.Text.Length == 0 && DGMessagebox.Show(this, "There are no procedure notes.  Are you sure you want to contiue?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
			{
				return;
			}
			CreateEventNote();
			FormManager.FormHide(this, DialogResult.OK);
		}

		private void CreateEventNote()
		{
			// A call ID of zero or less writes nothing, but cmdOK_Click still closes the form with
			// OK.
			if (_iCallID <= 0)
			{
				return;
			}
			Command command = new Command();

			command.SetProcedure("SHCreateNoteDetail_CallProcedures", 3);
			command.AddID("@CallID", _iCallID);
			command.AddString("@Note", txtProcedureDetails.Text, 1024);
			command.AddString("@UserID", Common.AppUserName, 8);
			Connection.ExecuteCommand(command);
		}

		private void lkupProcedures_LookupID(object sender, DGLookup.DGLookupIDEventArgs e)
		{
			SQLString sqlString = new SQLString();
			Results results = null;
			string s = string.Empty;

			// Choosing a procedure replaces the whole box, discarding any edits. The lines come in
			// DetailID order, each prefixed by four underscores and ended by CRLF, e.g. "Check
			// power" and "Reset" give "____Check power\r\n____Reset\r\n". A cleared lookup empties
			// the box.
			if (e.iD != Basic.IDNull)
			{
				sqlString.Append("SELECT DetailID, Description FROM SCCallProcedureDetails WHERE CallProcedureID = [@CallProcedureID] ORDER BY DetailID");
				sqlString.addID("@CallProcedureID", e.iD);
				if (Connection.ExecuteSQLStringWithRs(sqlString, out results))
				{
					while (results.HasMoreRecords())
					{
						s += "____" + results.FieldValueString("Description") + "\r\n";
						results.MoveNext();
					}
				}
			}
			txtProcedureDetails.Text = s;
		}

		private void cmdCancel_Click(object sender, EventArgs e)
		{
			FormManager.FormHide(this, DialogResult.Cancel);
		}

		private void SetConstraints()
		{
			string constraint = string.Empty;

			// Builds a filter on alias p: with both boxes checked and IDs 5 and 9 it becomes
			// "p.CustomerID = 5 AND p.ModelID = 9"; with neither, an empty string is passed.
			if (chkCustomer.Checked && _iCustomerID != Basic.IDNull)
			{
				constraint = "p.CustomerID = " + _iCustomerID.ToString();
			}
			if (chkModel.Checked && _iModelID != Basic.IDNull)
			{
				if (constraint.Length > 0)
				{
					constraint += " AND ";
				}
				constraint = constraint + "p.ModelID = " + _iModelID.ToString();
			}
			lkupProcedures.SetConstraintEx(constraint);
		}

		[System.Diagnostics.DebuggerStepThrough]
		private void Localize()
		{
			try
			{
				Global.LocalizeInit(ME_NAME, this);
				// The designer texts carry square brackets, which are stripped here;
				// LocalizeCommit runs in finally even if a step throws.
				Text = Text.Replace("[", "").Replace("]", "");
				cmdCancel.Text = Strings.ControlStringGet(ME_NAME, "Cancel", cmdCancel);
				cmdCopyToClipboard.Text = cmdCopyToClipboard.Text.Replace("[", "").Replace("]", "");
				cmdOK.Text = cmdOK.Text.Replace("[", "").Replace("]", "");
				lblFilterBy.Text = Strings.ControlStringGet(ME_NAME, "Filterby", lblFilterBy);
				lblProcedures.Text = lblProcedures.Text.Replace("[", "").Replace("]", "");
			}
			finally
			{
				Global.LocalizeCommit(this);
			}
		}

		private void chkCustomer_CheckStateChanged(object sender, EventArgs e)
		{
			SetConstraints();
		}

		private void chkModel_CheckStateChanged(object sender, EventArgs e)
		{
			SetConstraints();
		}
	}
}
