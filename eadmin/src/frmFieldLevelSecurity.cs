/*
 * Shows each right of one dialog as a checked list item and returns the edited set through
 * FormRights. Init loads the rights from SHInterfaceObjectRights, keeps their values in _alRights
 * alongside the list items, and checks those marked true in the caller's list. On OK, cmdOK_Click
 * rebuilds FormRights from the check states.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using DG.DB;
using DG.Utils;
using DG.Utils.UI;

namespace eadmin
{
	/// <summary>
	/// The field-level security rights a group holds on one dialog (frmGroupProperties, Dialogs tab): one box per
	/// right of the dialog (SHInterfaceObjectRights), checked when the group holds it.
	/// </summary>
	internal class frmFieldLevelSecurity : DGFormBase
	{
		private readonly CheckedListBox lstRights = new CheckedListBox { Name = "lstRights", Dock = DockStyle.Fill, CheckOnClick = true };
		private readonly Label lblDialog = new Label { Name = "lblDialog", Dock = DockStyle.Top, Height = 24 };
		/// <summary>
		/// Both buttons close the modal dialog through their DialogResult; cmdOK_Click builds
		/// FormRights first.
		/// </summary>
		private readonly Button cmdOK = new Button { Name = "cmdOK", Text = "OK", DialogResult = DialogResult.OK };
		private readonly Button cmdCancel = new Button { Name = "cmdCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
		/// <summary>
		/// Index i holds the right value of list item i. cmdOK_Click depends on this order to pair
		/// values with checkboxes.
		/// </summary>
		private readonly ArrayList _alRights = new ArrayList();

		/// <summary>The rights as edited (right value, long; held, bool). Read after OK.</summary>
		public SortedList FormRights { get; private set; }

		public frmFieldLevelSecurity()
		{
			var pnlButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
			pnlButtons.Controls.Add(cmdCancel);
			pnlButtons.Controls.Add(cmdOK);
			Controls.Add(lstRights);
			Controls.Add(lblDialog);
			Controls.Add(pnlButtons);
			AcceptButton = cmdOK;
			CancelButton = cmdCancel;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = false;
			MaximizeBox = false;
			ClientSize = new System.Drawing.Size(340, 300);
			cmdOK.Click += cmdOK_Click;
		}

		public void Init(string sGroupID, int iInterfaceObjectID, string sDialogName, SortedList slRights)
		{
			Text = "Field Level Security - " + sGroupID;
			lblDialog.Text = sDialogName;
			// Set before the query, so after Cancel FormRights is still the caller's own list and
			// unchanged.
			FormRights = slRights;
			var sql = new SQLString("SELECT RightValue, Description FROM SHInterfaceObjectRights WHERE InterfaceObjectID = [@ID] ORDER BY RightValue");
			sql.addInt("@ID", iInterfaceObjectID);
			Results rs;
			// If the query fails, no rights are listed and OK returns an empty list. The results
			// are closed in either case.
			if (Connection.ExecuteSQLStringWithRs(sql, out rs))
				for (; rs.HasMoreRecords(); rs.MoveNext())
				{
					long lRight = Convert.ToInt64(rs.FieldValue("RightValue"));
					_alRights.Add(lRight);
					// A right is checked only when its key is present and its value is true. The
					// keys are compared as long values, so slRights must be keyed by long.
					lstRights.Items.Add(rs.FieldValueString("Description"), slRights.ContainsKey(lRight) && (bool)slRights[lRight]);
				}
			Connection.CloseResults(rs);
		}

		private void cmdOK_Click(object sender, EventArgs e)
		{
			// Each listed right is written with its state, so cleared rights stay in the list as
			// false rather than being removed. Keys not listed for this dialog are dropped. For
			// example, from {1: true, 5: true} with rights 1 and 2 both checked, the result is {1:
			// true, 2: true}.
			var sl = new SortedList();
			for (int i = 0; i < _alRights.Count; i++)
				sl[_alRights[i]] = lstRights.GetItemChecked(i);
			FormRights = sl;
		}
	}
}
