/*
 * Edits one budget line, which is held as the CoGLBudgetDetail rows of one G/L account, branch,
 * department and fiscal year, one row per period. ObjectLoad fills _lstDetails for a saved line.
 * For a new line it leaves the list empty and takes only the budget from the opening parameters.
 * ScreenToObject checks the inputs and writes the 13 amounts into the rows, and ObjectSave saves
 * every row in one transaction. A new line gets its rows only in ScreenToObject, from the typed
 * numbers and year. ObjectToScreen and ScreenToObject both use an empty _lstDetails to tell a new
 * line from a saved one.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DG.DB;
using DG.DB.Utils;
using DG.EA.UI;
using DG.Resources;
using DG.Utils;
using DG.Utils.UI;
using static DG.Utils.Consts;

namespace eaAddIns
{
    /// <summary>
    /// One budget line: a G/L account, branch and department of a budget, with the amounts of the 13 periods of a
    /// fiscal year (CoGLBudgetDetail rows). Opened from the budget's detail list (form 100011); a new line takes its
    /// budget from the list's lkupBudget parameter.
    /// </summary>
    internal class frmGLBudgetDetailEdit : DGFormEntity, IFormEx
    {
        private const string ME_NAME = "frmGLBudgetDetailEdit";

        /// <summary>
        /// Created on the first read of Ex and reused after that.
        /// </summary>
        private clsFormEXInterface _oFormEx = null;
        /// <summary>
        /// Row i is shown in and written from txtPeriods[i], matched by position only.
        /// </summary>
        private List<CoGLBudgetDetail> _lstDetails = new List<CoGLBudgetDetail>();
        /// <summary>
        /// Comes from the first loaded row or from the lkupBudget parameter. It stays IDNull when
        /// neither exists, and ScreenToObject passes it to LoadDetails as it is.
        /// </summary>
        private int _iBudgetID = Basic.IDNull;

        internal TextBox txtAccount, txtBranch, txtDept, txtYear;
        internal TextBox[] txtPeriods = new TextBox[13];
        internal Button cmdOK, cmdCancel;

        public static int GetFormCaps()
        {
            return 295;
        }

        public static int GetFormCapsEx(CoOtherFormCaps objOtherFormCaps, CoOtherFormCaps.eOtherFormCapsSource oSource, int nFormMode)
        {
            CoOtherFormCaps.AssignFormCapsByMask(GetFormCaps(), objOtherFormCaps, oSource);
            return GetFormCaps();
        }

        public frmGLBudgetDetailEdit()
        {
            InitializeComponent();
        }

        public clsFormEXInterface Ex
        {
            get
            {
                if (_oFormEx == null)
                {
                    _oFormEx = new clsFormEXInterface();
                    _oFormEx.Init(enmFormTasks.ftCFGGLBudgets);
                }
                // Copied on every read, not only on creation, so the interface follows a change of
                // the form's open mode.
                _oFormEx.OpenMode = _enmOpenMode;
                return _oFormEx;
            }
        }

        public override DGFormBase NewInstance
        {
            get { return new frmGLBudgetDetailEdit(); }
        }

        protected override string[] SecuredObjectGet()
        {
            return new string[] { "GLBudgets" };
        }

        /// <summary>An existing line loads all 13 periods of its year; a new one starts empty.</summary>
        protected override void ObjectLoad()
        {
            _lstDetails = new List<CoGLBudgetDetail>();
            if (_iID != Basic.IDNull)
            {
                _lstDetails = CoGLBudgetDetail.LoadDetails(_iID);
                // An ID that loads no rows leaves the budget unset, and ObjectToScreen then shows
                // the form as a new line.
                if (_lstDetails.Count > 0)
                {
                    _iBudgetID = _lstDetails[0].BudgetID;
                }
            }
            else
            {
                // Every parameter is scanned. If lkupBudget appears twice, the last one wins, and
                // Convert.ToInt32 throws on a value that is not a number.
                for (int i = 0; i < Ex.InitParams.Count; i++)
                {
                    if (Ex.InitParams[i].ControlName == "lkupBudget")
                    {
                        _iBudgetID = Convert.ToInt32(Ex.InitParams[i].Value);
                    }
                }
            }
        }

        protected override void ObjectToScreen()
        {
            bool bExisting = _lstDetails.Count > 0;
            // NumberOf turns the stored IDs back into the numbers a user types. An ID with no
            // matching row shows an empty box.
            txtAccount.Text = bExisting ? NumberOf("AccountNumber", "GLAccounts", "GLAccountID", _lstDetails[0].GLID) : "";
            txtBranch.Text = bExisting ? NumberOf("BranchNumber", "GLBranches", "BranchID", _lstDetails[0].BranchID) : "";
            txtDept.Text = bExisting ? NumberOf("DeptNumber", "GLDepts", "DeptID", _lstDetails[0].DeptID) : "";
            // The year is the first four characters of the period's text; a period that prints as
            // 202403 shows 2024.
            txtYear.Text = bExisting ? _lstDetails[0].Period.ToString().Substring(0, 4) : DateTime.Now.Year.ToString();
            for (int i = 0; i < 13; i++)
            {
                // Amounts are shown with two decimals, so 1234.5 shows as 1234.50. A new line
                // starts every period at 0.00.
                txtPeriods[i].Text = bExisting ? ((decimal)_lstDetails[i].Amount).ToString("0.00") : "0.00";
            }
            // The keys of a saved line stay as they are; only its amounts change.
            txtAccount.Enabled = txtBranch.Enabled = txtDept.Enabled = txtYear.Enabled = !bExisting;
            Text = Strings.StringGet(ME_NAME, bExisting ? "EditBudgetDetail" : "NewBudgetDetail");
            // Runs after the Enabled settings above, so view mode disables the amount boxes as
            // well.
            if (_enmOpenMode == DialogOpenMode.coView)
            {
                Forms.DisableControlsOnForm(this);
            }
        }

        /// <summary>
        /// Only the ID goes in as a parameter. The field, table and key names become part of the
        /// SQL text, and the callers here pass fixed names. A null or DBNull result gives "".
        /// </summary>
        private static string NumberOf(string sField, string sTable, string sKey, int iID)
        {
            SQLString sql = new SQLString();
            sql.Append("SELECT " + sField + " FROM " + sTable + " WHERE " + sKey + " = [@ID]");
            sql.addID("@ID", iID);
            object o = Connection.GetSingleDBValue(sql);
            return o == null || o is DBNull ? "" : o.ToString();
        }

        protected override bool ScreenToObject()
        {
            // The department is not required, so an empty department number reaches LoadDetails as
            // "".
            CFieldRequired ctlRequired = new CFieldRequired();
            ctlRequired.AddControl(txtAccount, txtAccount);
            ctlRequired.AddControl(txtBranch, txtBranch);
            ctlRequired.AddControl(txtYear, txtYear);
            if (!ctlRequired.CheckRequiredControls())
            {
                return false;
            }

            decimal[] aAmounts = new decimal[13];
            for (int i = 0; i < 13; i++)
            {
                // All 13 boxes are parsed in the current culture before any row changes, so a bad
                // amount leaves every row as loaded. Focus goes to the first box that fails.
                if (!decimal.TryParse(txtPeriods[i].Text, out aAmounts[i]))
                {
                    DGMessagebox.Show(Strings.MessageStringGet(ME_NAME, "TheAmountIsNotValid"), DG.Environment.Common.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    txtPeriods[i].Focus();
                    return false;
                }
            }

            // A new line finds its account, branch and department by number (an unknown number is refused) and
            // takes over the rows of that year that already exist.
            if (_lstDetails.Count == 0)
            {
                // Only the length is checked: "24" is refused and "2024" passes. A saved line
                // skips this because its year box is disabled.
                if (txtYear.Text.Trim().Length != 4)
                {
                    DGMessagebox.Show(Strings.MessageStringGet(ME_NAME, "TheYearIsNotValid"), DG.Environment.Common.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                _lstDetails = CoGLBudgetDetail.LoadDetails(_iBudgetID, txtAccount.Text.Trim(), txtDept.Text.Trim(), txtBranch.Text.Trim(), txtYear.Text.Trim(), 0);
            }
            // Amounts are written by position, so period i of the screen always lands on row i of
            // the list.
            for (int i = 0; i < 13; i++)
            {
                _lstDetails[i].Amount = aAmounts[i];
            }
            return true;
        }

        protected override bool ObjectSave()
        {
            bool bStarted = false;
            try
            {
                // The rows are saved together: a failure in any Save rolls all of them back. The
                // rethrow lets cmdOK_Click show the error while the form stays open.
                Connection.BeginTrans(ME_NAME + ".ObjectSave", ref bStarted);
                foreach (CoGLBudgetDetail oDetail in _lstDetails)
                {
                    oDetail.Save();
                }
                Connection.CommitTrans(ME_NAME + ".ObjectSave", ref bStarted);
            }
            catch
            {
                Connection.RollbackTrans(ME_NAME + ".ObjectSave", bStarted);
                throw;
            }
            return true;
        }

        protected override void ObjectPostSave()
        {
            // The first row's ID is reported as the record that was added.
            _iIDLastAdded = _lstDetails[0].ID;
        }

        /// <summary>Deletes the 13 periods of the line after the user confirms.</summary>
        protected override bool EntityDelete()
        {
            if (DGMessagebox.Show(Strings.MessageStringGet(ME_NAME, "AreYouSureYouWantToDeleteThisBudgetDetail"), Strings.StringGet(ME_NAME, "AreYouSure"), MessageBoxButtons.YesNo) != DialogResult.Yes)
            {
                return false;
            }
            foreach (CoGLBudgetDetail oDetail in _lstDetails)
            {
                // Each row is deleted by its own BudgetDetailID, one call per row, with no
                // transaction around them.
                oDetail.Delete(oDetail.BudgetDetailID);
            }
            return true;
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            try
            {
                // The form hides only when the save chain returns true; a refused input or an
                // error keeps it open.
                if (ScreenValidateAndSave(false))
                {
                    FormManager.FormHide(this, DialogResult.OK);
                }
            }
            catch (Exception ex)
            {
                ErrMod.DisplayError(ex);
            }
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // Cleared so a caller reading the last added ID after Cancel finds none.
                _iIDLastAdded = Basic.IDNull;
                FormManager.FormHide(this, DialogResult.Cancel);
            }
            catch (Exception ex)
            {
                ErrMod.DisplayError(ex);
            }
        }

        /// <summary>
        /// Builds the form in code. Each row() call adds a label and a box named "txt" plus the
        /// label key, then moves y down 26 pixels. After the 17 rows (4 keys and 13 periods), y is
        /// 12 + 17 × 26 = 454. The buttons then sit at 460 and the client area is 494 pixels high.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            int y = 12;
            Func<string, TextBox> row = sLabel =>
            {
                Controls.Add(new Label { Text = Strings.StringGet(ME_NAME, sLabel), Left = 12, Top = y + 3, Width = 110 });
                TextBox t = new TextBox { Name = "txt" + sLabel, Left = 125, Top = y, Width = 120 };
                Controls.Add(t);
                y += 26;
                return t;
            };
            txtAccount = row("Account");
            txtBranch = row("Branch");
            txtDept = row("Department");
            txtYear = row("FiscalYear");
            for (int i = 0; i < 13; i++)
            {
                txtPeriods[i] = row("Period" + (i + 1).ToString("00"));
                txtPeriods[i].TextAlign = HorizontalAlignment.Right;
            }
            cmdOK = new Button { Name = "cmdOK", Text = Strings.StringGet(ME_NAME, "OK"), Left = 90, Top = y + 6, Width = 75 };
            cmdCancel = new Button { Name = "cmdCancel", Text = Strings.StringGet(ME_NAME, "Cancel"), Left = 170, Top = y + 6, Width = 75 };
            cmdOK.Click += cmdOK_Click;
            cmdCancel.Click += cmdCancel_Click;
            Controls.Add(cmdOK);
            Controls.Add(cmdCancel);
            AcceptButton = cmdOK;
            CancelButton = cmdCancel;
            ClientSize = new System.Drawing.Size(260, y + 40);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = ME_NAME;
            ResumeLayout(false);
        }
    }
}
