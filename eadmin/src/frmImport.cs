/*
 * A dialog that lists the users or groups of another company's database so some can be picked for
 * import. The caller first calls InitGeneral with the mode, which builds the list columns, fills
 * the company combo from CoSystem..CoCompanies and preselects the current company. Each company
 * change runs through the combo handlers into RetrieveUserInfo or RetrieveGroupInfo. These resolve
 * and check the company's database in setDBName, cache its name in _strForeignDBName and reload
 * the rows. After OK or Cancel, the caller reads getForeignDBName and IncludeUserGroupMembership.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using DG.DB;
using DG.DB.Utils;
using DG.Utils;
using DG.Utils.UI;
using DG.Controls.CustomLists;
using Resources = DG.Resources;

namespace eadmin
{
	internal class frmImport
		: DGFormBase
	{
		private const string ME_NAME = "frmImport";
		#region Private Data Members

		/// <summary>
		/// Set by InitGeneral; true lists CoUsers rows, false lists CoGroups rows, both at setup
		/// and on every company change.
		/// </summary>
		bool _bUserMode;
		/// <summary>
		/// True only while InitializeComponent runs, so combo events raised while the designer sets
		/// up the controls return early instead of querying the database.
		/// </summary>
		bool _fInitializing = false;

		/// <summary>
		/// Empty until a company resolves to a database that has both CoUsers and CoGroups tables;
		/// reset to empty when the chosen company fails those checks.
		/// </summary>
		string _strForeignDBName = string.Empty;
		
		#endregion // Private Data Members

		#region Properties

		/// <summary>
		/// Returns the checkbox state even in group mode, where InitForGroups hides the box, so
		/// callers get whatever state it has there.
		/// </summary>
		public bool IncludeUserGroupMembership
		{
			get
			{
				return this.chkIncludeGroups.Checked;
			}
		}

		#endregion // Properties

		#region Construction

		public frmImport()
			: base()
		{
			this._fInitializing = true;

			//This call is required by the Windows Form Designer.
			InitializeComponent();

			this._fInitializing = false;
			
			Localize();
		}

		#endregion

		#region Public Interface

		/// <summary>
		/// Reflects the most recent company change, not the combo's current text at call time.
		/// </summary>
		public string getForeignDBName()
		{
			return this._strForeignDBName;
		}

		/// <summary>
		/// Must be called before the dialog is shown, since the columns, the company list and the
		/// mode all come from here.
		/// </summary>
		public void InitGeneral(bool bForUsers)
		{
			Results rst = null;
			int nCompanySelectedIdx = 0;
			
			try
			{
				this._bUserMode = bForUsers;

				if (this._bUserMode == true)
					this.InitForUsers();
				else
					this.InitForGroups();

				this.lstObjects.MultiSelect = true;
				
				// Rows are ordered by CompanyName, but the combo shows only CompanyID.
				if (Connection.GetResults("SELECT CompanyID FROM CoSystem..CoCompanies Order By CompanyName", out rst))
				{
					this.cmbCompanies.Items.Clear();
					while (rst.HasMoreRecords())
					{
						this.cmbCompanies.Items.Add(rst.FieldValueString("CompanyID"));

						//select current company as the default selected item
						if (rst.FieldValueString("CompanyID") == DG.Environment.Common.Company)
							nCompanySelectedIdx = this.cmbCompanies.Items.Count;
							
						rst.MoveNext();
					} // end while
				} // end if
				
				Connection.CloseResults(rst);
				
				// nCompanySelectedIdx holds Items.Count just after the match was added, so it is
				// one-based and 0 means no match; for example, a match added third gives 3, which
				// becomes SelectedIndex 2. Setting SelectedIndex raises SelectedIndexChanged,
				// which loads the list for that company.
				if (nCompanySelectedIdx > 0)
					this.cmbCompanies.SelectedIndex = nCompanySelectedIdx - 1;
			}
			catch (Exception exc)
			{
				ErrMod.DisplayError(exc);
			}
		}
		
		#endregion

		#region Private Methods

		/// <summary>
		/// Adds the group columns without clearing existing ones, unlike InitForUsers.
		/// </summary>
		private void InitForGroups()
		{
			this.Text = Resources.Strings.StringGet(ME_NAME, "Importgroups", Resources.Ops.Text);
			this.lblObjectName.Text = Resources.Strings.StringGet(ME_NAME, "Groups", Resources.Ops.NoFieldName);

			this.lstObjects.ColumnAdd(Resources.Strings.StringGet(ME_NAME, "Group", Resources.Ops.Text), 150);
			this.lstObjects.ColumnAdd(Resources.Strings.StringGet(ME_NAME, "Description", Resources.Ops.Text), 150);
			this.lstObjects.ColumnAdd(Resources.Strings.StringGet(ME_NAME, "Active", Resources.Ops.Text), 80);

			//The option for adding groups with user membership doesn't make sense
			//since we can't see which groups the users belong to. Hide the checkbox.
			this.chkIncludeGroups.Visible = false;
		}

		/// <summary>
		/// Clears any existing columns first, then adds the user columns.
		/// </summary>
		private void InitForUsers()
		{
			this.Text = Resources.Strings.StringGet(ME_NAME, "Importusers", Resources.Ops.Text);
			this.lblObjectName.Text = Resources.Strings.StringGet(ME_NAME, "Users", Resources.Ops.NoFieldName);

			this.lstObjects.Columns.Clear();
			this.lstObjects.ColumnAdd(Resources.Strings.StringGet(ME_NAME, "User", Resources.Ops.Text), 150);
			this.lstObjects.ColumnAdd(Resources.Strings.StringGet(ME_NAME, "Name", Resources.Ops.Text), 150);
			this.lstObjects.ColumnAdd(Resources.Strings.StringGet(ME_NAME, "Active", Resources.Ops.Text), 80);

			this.chkIncludeGroups.Visible = true;
            this.chkIncludeGroups.Text = "[Include group assignments that match by name]";
		}

		/// <summary>
		/// Clears the list before resolving the database, so an invalid company leaves it empty.
		/// Each row is keyed by the trimmed GroupID, and that same ID is repeated as the first
		/// visible column.
		/// </summary>
		private void RetrieveGroupInfo()
		{
			Results rst = null;
			string strGroupID = string.Empty;
			
			this.lstObjects.Rows.Clear();
			
			//get the foreign database info
			this.setDBName(this.cmbCompanies.Text);
			
			if (this._strForeignDBName != "")
			{
				// The database name comes from CoCompanies data, so it is bracket-quoted rather
				// than concatenated raw.
				string strSQL = "SELECT * FROM " + QuotedDBName(this._strForeignDBName) + "..CoGroups";

				if (Connection.GetResults(strSQL, out rst))
				{
					while (rst.HasMoreRecords())
					{
						strGroupID = rst.FieldValueString("GroupID").Trim();

						this.lstObjects.RowAdd(strGroupID);
						
						this.lstObjects.FieldAdd(strGroupID);
						this.lstObjects.FieldAdd(rst.FieldValueString("Description"));
						this.lstObjects.FieldAdd(rst.FieldValueBool("Active"));
						this.lstObjects.RowCommit();
						
						rst.MoveNext();
					} // end while
				} // end if
				
				Connection.CloseResults(rst);
			}
			
			// Runs even when nothing was loaded, so that OK follows the now-empty or refilled
			// selection.
			this.SetButtonState();
		}

		/// <summary>
		/// Mirrors RetrieveGroupInfo but reads CoUsers, keying each row by the trimmed UserID and
		/// showing UserName.
		/// </summary>
		private void RetrieveUserInfo()
		{
			Results rst = null;
			string strUserID = string.Empty;
			
			this.lstObjects.Rows.Clear();
			
			//get the foreign database info
			this.setDBName(this.cmbCompanies.Text);
			
			if (this._strForeignDBName != "")
			{
				string strSQL = "SELECT * FROM " + QuotedDBName(this._strForeignDBName) + "..CoUsers";

				if (Connection.GetResults(strSQL, out rst))
				{
					while (rst.HasMoreRecords())
					{
						strUserID = rst.FieldValueString("UserID").Trim();
						
						this.lstObjects.RowAdd(strUserID);
						
						this.lstObjects.FieldAdd(strUserID);
						this.lstObjects.FieldAdd(rst.FieldValueString("UserName"));
						this.lstObjects.FieldAdd(rst.FieldValueBool("Active"));
						this.lstObjects.RowCommit();
						
						rst.MoveNext();
					} // end while
				} // end if
				
				Connection.CloseResults(rst);
			}
			
			this.SetButtonState();
		}

		private void SetButtonState()
		{
			// OK is enabled when at least one row is selected, since the list allows
			// multiple selection.
			this.cmdOK.Enabled = (lstObjects.SelectedRows.Count > 0);
		}
		
		/// <summary>
		/// Gets the foreign database info and caches it for later
		/// </summary>
		/// <param name="CompanyID"></param>
		private void setDBName(string CompanyID)
		{
			Results rst = null;
			
			string strForeignDBName = "";

			// The company ID is passed through SQLQuotedString; only the first returned row's
			// DBName is read.
			if (Connection.GetResults("SELECT DBName FROM CoSystem..CoCompanies Where CompanyID = " + DG.DB.Utils.Basic.SQLQuotedString(CompanyID), out rst))
				strForeignDBName = rst.FieldValueString("DBName");
			Connection.CloseResults(rst);

			// The name is kept only when both Sysobjects lookups report success through
			// GetResults; otherwise it becomes empty.
			if (strForeignDBName != "")
			{
				if (Connection.GetResults("SELECT Name FROM " + QuotedDBName(strForeignDBName) + "..Sysobjects Where Name = 'CoUsers' And Type = 'U'", out rst))
				{
					// The first result set is closed before rst is reused for the CoGroups check,
					// which is closed at the end of the block.
					Connection.CloseResults(rst);

					if (! Connection.GetResults("SELECT Name FROM " + QuotedDBName(strForeignDBName) + "..Sysobjects Where Name = 'CoGroups' And Type = 'U'", out rst))
						strForeignDBName = "";
				}
				else
				{
					strForeignDBName = "";
				}
				
				Connection.CloseResults(rst);
			}
			
			this._strForeignDBName = strForeignDBName;
		}

		/// <summary>
		/// Applies SQL Server bracket quoting by doubling each ']' and wrapping the whole name; for
		/// example, "Co]A" becomes "[Co]]A]", and null becomes "[]".
		/// </summary>
		private static string QuotedDBName(string strDBName)
		{
			return "[" + (strDBName ?? string.Empty).Replace("]", "]]") + "]";
		}
		
		/// <summary>
		/// Sets the strings for this application
		/// </summary>
		private void Localize()
		{
			//The form's text and all control's text are set
			//in this routine as they all live here, by doing this,
			//we keep all of the strings in the application in one
			//place.  This makes it easier for translators to work with.
			//This was developed before the .NET resource model was known
			//and revising this would be good, but is not something
			//we need to do right now.  Sorry.

			this.Text = Resources.Strings.ControlStringGet(ME_NAME, "Import", this, Resources.Ops.Text);
			cmdCancel.Text = Resources.Strings.ControlStringGet(ME_NAME, "Cancel", this.cmdCancel, Resources.Ops.Text);
			cmdOK.Text = Resources.Strings.ControlStringGet(ME_NAME, "OK", this.cmdOK, Resources.Ops.Text);

			lblCompany.Text = Resources.Strings.ControlStringGet(ME_NAME, "Company", this.lblCompany, Resources.Ops.NoFieldName);

		}
		
		
		/// <summary>
		/// Passes key presses on to the help system
		/// </summary>
		private void frmImport_KeyUp(System.Object sender, KeyEventArgs e) {
			//capture function keys (F1-F12) for field level help
			HelpSystem.CaptureAppKeys(sender, e, HelpSystem.ContextIDs.frmImport);
		}

		#endregion


		#region Control Event Handlers
		#region Control Event Handlers

		/// <summary>
		/// SelectedIndexChanged and Click both funnel into this handler, so one selection change
		/// can reload the list more than once; each reload clears the rows first, so the end result
		/// is the same.
		/// </summary>
		private void cmbCompanies_TextChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			try
			{
				if (this._fInitializing)
					return;

				if (this._bUserMode == true)
					this.RetrieveUserInfo();
				else
					this.RetrieveGroupInfo();
			}
			catch (Exception exc)
			{
				ErrMod.DisplayError(exc);
			}
		}
		/// <summary>
		/// Re-raises the text-change logic with the combo as sender, so clicking the combo re-runs
		/// the query for the current company.
		/// </summary>
		private void cmbCompanies_Click(System.Object eventSender, System.EventArgs eventArgs)
		{
			try
			{
				cmbCompanies_TextChanged(this.cmbCompanies, new EventArgs());
			}
			catch (Exception exc)
			{
				ErrMod.DisplayError(exc);
			}
		}
		
		private void cmbCompanies_SelectedIndexChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			try
			{
				cmbCompanies_Click(eventSender, eventArgs);
			}
			catch (Exception exc)
			{
				ErrMod.DisplayError(exc);
			}
		}

		/// <summary>
		/// Closes the dialog with DialogResult.Cancel through FormManager.
		/// </summary>
		private void cmdCancel_Click(System.Object eventSender, System.EventArgs eventArgs)
		{
			try
			{
				FormManager.FormHide(this, DialogResult.Cancel);
			}
			catch (Exception exc)
			{
				ErrMod.DisplayError(exc);
			}
		}

		/// <summary>
		/// Ends the dialog with DialogResult.OK, after which the caller reads the chosen rows and
		/// settings.
		/// </summary>
		private void cmdOK_Click(System.Object eventSender, System.EventArgs eventArgs)
		{
			try
			{
				FormManager.FormHide(this, DialogResult.OK);
			}
			catch (Exception exc)
			{
				ErrMod.DisplayError(exc);
			}
		}

		/// <summary>
		/// Keeps OK enabled only while the multi-select list has at least one selected row.
		/// </summary>
		private void lstObjects_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				this.SetButtonState();
			}
			catch (Exception exc)
			{
				ErrMod.DisplayError(exc);
			}
		}
	#endregion
#endregion

		#region Clean Up

		/// <summary>
		/// The flag is set on the first disposing call only; the designer container is then
		/// disposed before the base class cleans up.
		/// </summary>
		protected override void Dispose(bool Disposing)
		{
			if (Disposing)
			{
				if (!this.fTerminateCalled_Dispose)
				{
					this.fTerminateCalled_Dispose = true;
				}
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(Disposing);
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Marks that Dispose has run with disposing true; nothing else reads it.
		/// </summary>
		private bool fTerminateCalled_Dispose = false;
		private System.ComponentModel.IContainer components;
		public System.Windows.Forms.ToolTip ToolTip1;
		public DG.Controls.DGButton cmdCancel;
		public DG.Controls.DGButton cmdOK;
		public DG.Controls.DGComboBox cmbCompanies;
		public DG.Controls.CustomLists.CustomList lstObjects;
		public DG.Controls.DGLabel lblObjectName;
		public DG.Controls.DGLabel lblCompany;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private DG.Controls.DGCheckBox chkIncludeGroups;
		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.
		//Do not modify it using the code editor.
		[System.Diagnostics.DebuggerStepThrough()]private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmImport));
			this.ToolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.cmdCancel = new DG.Controls.DGButton();
			this.cmdOK = new DG.Controls.DGButton();
			this.cmbCompanies = new DG.Controls.DGComboBox();
			this.lstObjects = new DG.Controls.CustomLists.CustomList();
			this.lblObjectName = new DG.Controls.DGLabel();
			this.lblCompany = new DG.Controls.DGLabel();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.chkIncludeGroups = new DG.Controls.DGCheckBox();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// cmdCancel
			// 
			this.cmdCancel.AutoSize = true;
			this.cmdCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
			this.cmdCancel.CausesValidation = false;
			this.cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdCancel.Location = new System.Drawing.Point(429, 336);
			this.cmdCancel.Margin = new System.Windows.Forms.Padding(6, 15, 0, 0);
			this.cmdCancel.MaximumSize = new System.Drawing.Size(0, 24);
			this.cmdCancel.MinimumSize = new System.Drawing.Size(70, 24);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdCancel.RightToView = 0;
			this.cmdCancel.Size = new System.Drawing.Size(70, 24);
			this.cmdCancel.TabIndex = 5;
			this.cmdCancel.Text = "[Cancel]";
			this.cmdCancel.UseVisualStyleBackColor = false;
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// cmdOK
			// 
			this.cmdOK.AutoSize = true;
			this.cmdOK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.cmdOK.BackColor = System.Drawing.SystemColors.Control;
			this.cmdOK.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdOK.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdOK.Location = new System.Drawing.Point(353, 336);
			this.cmdOK.Margin = new System.Windows.Forms.Padding(6, 15, 0, 0);
			this.cmdOK.MaximumSize = new System.Drawing.Size(0, 24);
			this.cmdOK.MinimumSize = new System.Drawing.Size(70, 24);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdOK.RightToView = 0;
			this.cmdOK.Size = new System.Drawing.Size(70, 24);
			this.cmdOK.TabIndex = 4;
			this.cmdOK.Text = "[Import]";
			this.cmdOK.UseVisualStyleBackColor = false;
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// cmbCompanies
			// 
			this.cmbCompanies.BackColor = System.Drawing.SystemColors.Window;
			this.tableLayoutPanel1.SetColumnSpan(this.cmbCompanies, 3);
			this.cmbCompanies.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmbCompanies.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbCompanies.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmbCompanies.ForeColor = System.Drawing.SystemColors.WindowText;
			this.cmbCompanies.Location = new System.Drawing.Point(63, 0);
			this.cmbCompanies.Margin = new System.Windows.Forms.Padding(0);
			this.cmbCompanies.Name = "cmbCompanies";
			this.cmbCompanies.RightToModify = 0;
			this.cmbCompanies.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmbCompanies.RightToView = 0;
			this.cmbCompanies.Size = new System.Drawing.Size(225, 21);
			this.cmbCompanies.TabIndex = 1;
			this.cmbCompanies.SelectedIndexChanged += new System.EventHandler(this.cmbCompanies_SelectedIndexChanged);
			this.cmbCompanies.TextChanged += new System.EventHandler(this.cmbCompanies_TextChanged);
			this.cmbCompanies.Click += new System.EventHandler(this.cmbCompanies_Click);
			// 
			// lstObjects
			// 
			this.lstObjects.AllowColumnReorder = true;
			this.lstObjects.AllowSorting = true;
			this.lstObjects.BackColor = System.Drawing.SystemColors.Window;
			this.lstObjects.CheckBoxes = false;
			this.lstObjects.CheckColumnText = "";
			this.tableLayoutPanel1.SetColumnSpan(this.lstObjects, 4);
			this.lstObjects.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lstObjects.EnableSorting = true;
			this.lstObjects.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lstObjects.ForeColor = System.Drawing.SystemColors.WindowText;
			this.lstObjects.HideColumnHeaders = false;
			this.lstObjects.LinePad = 2;
			this.lstObjects.Location = new System.Drawing.Point(0, 40);
			this.lstObjects.Margin = new System.Windows.Forms.Padding(0);
			this.lstObjects.MultiSelect = true;
			this.lstObjects.Name = "lstObjects";
			this.lstObjects.ReadOnly = false;
			this.lstObjects.RightToView = 0;
			this.lstObjects.Size = new System.Drawing.Size(499, 281);
			this.lstObjects.Sorting = DG.Controls.CustomLists.enmSortDirection.None;
			this.lstObjects.SortKey = -1;
			this.lstObjects.TabIndex = 3;
			this.lstObjects.VirtualListSize = 0;
			this.lstObjects.SelectedIndexChanged += new System.EventHandler(this.lstObjects_SelectedIndexChanged);
			// 
			// lblObjectName
			// 
			this.lblObjectName.BackColor = System.Drawing.SystemColors.Control;
			this.tableLayoutPanel1.SetColumnSpan(this.lblObjectName, 3);
			this.lblObjectName.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblObjectName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblObjectName.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblObjectName.Location = new System.Drawing.Point(3, 23);
			this.lblObjectName.Name = "lblObjectName";
			this.lblObjectName.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblObjectName.Required = false;
			this.lblObjectName.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblObjectName.RightToModify = 0;
			this.lblObjectName.RightToView = 0;
			this.lblObjectName.ReserveSpace = false;
			this.lblObjectName.Size = new System.Drawing.Size(81, 17);
			this.lblObjectName.TabIndex = 2;
			this.lblObjectName.Text = "[Objects]";
			this.lblObjectName.WordWrapWidth = 0;
			// 
			// lblCompany
			// 
			this.lblCompany.BackColor = System.Drawing.SystemColors.Control;
			this.lblCompany.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblCompany.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblCompany.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblCompany.Location = new System.Drawing.Point(3, 0);
			this.lblCompany.Name = "lblCompany";
			this.lblCompany.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblCompany.Required = false;
			this.lblCompany.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblCompany.RightToModify = 0;
			this.lblCompany.RightToView = 0;
			this.lblCompany.ReserveSpace = false;
			this.lblCompany.Size = new System.Drawing.Size(57, 17);
			this.lblCompany.TabIndex = 0;
			this.lblCompany.Text = "[&Company:]";
			this.lblCompany.WordWrapWidth = 0;
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 4;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.Controls.Add(this.cmdCancel, 3, 3);
			this.tableLayoutPanel1.Controls.Add(this.lstObjects, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.cmbCompanies, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.lblObjectName, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.cmdOK, 2, 3);
			this.tableLayoutPanel1.Controls.Add(this.lblCompany, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.chkIncludeGroups, 0, 3);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(10, 20);
			this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 4;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(499, 360);
			this.tableLayoutPanel1.TabIndex = 6;
			// 
            // chkIncludeGroups
            // 
            this.chkIncludeGroups.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.chkIncludeGroups, 2);
            this.chkIncludeGroups.Location = new System.Drawing.Point(6, 333);
            this.chkIncludeGroups.Margin = new System.Windows.Forms.Padding(6, 12, 0, 0);
            this.chkIncludeGroups.Name = "chkIncludeGroups";
            this.chkIncludeGroups.RightToModify = 0;
            this.chkIncludeGroups.RightToView = 0;
            this.chkIncludeGroups.Size = new System.Drawing.Size(261, 17);
            this.chkIncludeGroups.TabIndex = 7;
            this.chkIncludeGroups.Text = "[Include group assignments that match by name]";
            this.chkIncludeGroups.UseVisualStyleBackColor = true;
            // 
            // frmImport
            // 
            this.AcceptButton = this.cmdOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.AutoSize = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(539, 409);
			this.Controls.Add(this.tableLayoutPanel1);
			this.Cursor = System.Windows.Forms.Cursors.Default;
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.Location = new System.Drawing.Point(3, 22);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmImport";
			this.Padding = new System.Windows.Forms.Padding(10, 20, 10, 10);
			this.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "[Import]";
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmImport_KeyUp);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
		
	}

}
