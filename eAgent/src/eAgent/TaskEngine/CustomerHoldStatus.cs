/*
 * Sets or clears the hold flag on the customers returned by the agnt_ARCustomerOnHold stored
 * procedure, and can e-mail an HTML report of each change with its reason. OnExecute reads the
 * task settings and runs the procedure once for the server date. It then walks the rows: each
 * row's ShouldBe column decides whether SetCustomerHoldStatus puts that customer on hold or takes
 * it off. When e-mail is on, one table row per customer is added to a body that opens with a
 * "taken off hold" table if the first row is off hold, and switches to a "put on hold" table at
 * the first on-hold row. PreSaveParams checks the settings before they are stored.
 */
using System;
using System.Net.Mail;
using System.Security;

namespace eAgent.TaskEngine
{
	public class CustomerHoldStatus : TaskBase
	{
        #region Constants
        private const string ME_NAME = "CustomerHoldStatus";
        #endregion
        #region Members
        private string _sTaskTypeName = "[Customer hold status]";
		private string _sTaskCategoryName = "ManagingCash"; // L10n key in [CategoryName], i.e. "Holding"
        #endregion
        #region Constructors
		
		public CustomerHoldStatus() : base()
        {
			Localize();
        }

		/// <summary>
		/// Both lookups use ME_NAME as the resource group. The category lookup passes the field's
		/// initial value as its key, so changing that initializer changes which string is looked
		/// up.
		/// </summary>
		private void Localize()
		{
			_sTaskTypeName = DG.Resources.Strings.StringGet(ME_NAME, ME_NAME);
			_sTaskCategoryName = DG.Resources.Strings.StringGet(ME_NAME, _sTaskCategoryName);
		}
        #endregion
        #region ITask
        public override string TaskTypeName
        {
            get
            {
                return this._sTaskTypeName;
            }
        }

        public override string TaskCategoryName
        {
            get
            {
                return this._sTaskCategoryName;
            }
        }
        #endregion

        #region ITaskBase
		/// <summary>
		/// customer hold status execution method
		/// This routine checks all outstanding invoices for customers to see if they have credit or past due issues
		/// </summary>
		/// <param name="task">Task.</param>
	public override void OnExecute(CoVWTask task)
        {
            // rs is opened by the stored-procedure call and closed either on the failure path or
            // after the loop.
            DG.DB.Results rs = null;
            string sBody = string.Empty;
            string sSQL = string.Empty;
            bool bCheckCredit = false;
            bool bCheckPastDue = false;
            // bCheckSentEmail decides whether rows are added to sBody and whether the mail is
            // sent; hold status is changed in both cases.
            bool bCheckSentEmail = false;
            bool bShouldPastDue = false;
            bool bShouldCreditLimit = false;
            // Makes the "put on hold" heading appear only once, at the first row whose ShouldBe is
            // true.
            bool bOnHoldTitleAdded = false;
            // Picks the alternating row style: odd values use BeginTRMod1 and even values use
            // BeginTRMod2.
            int intRow = 0;

            #region intializations
            // A task with no settings returns without touching any customer.
            if (task.Settings.Count > 0)
            {
                bCheckCredit = task.Settings["SelectCredit"].ParamValueBool;
                bCheckPastDue = task.Settings["SelectPastDue"].ParamValueBool;
                bCheckSentEmail = task.Settings["SelectEMail"].ParamValueBool;
            }
            else
            {
                return;
            }
            // The server's date, not the local clock, is the reference date passed to the
            // procedure.
            DateTime now = DG.DB.Utils.General.GetServerDate();

            #endregion

            #region do a loop and get all records that should be off credit hold
            // All seven procedure parameters come from task settings except @vd_Date. LimitPercent
            // is the same multiplier later used to build the adjusted credit limit shown in the
            // reason text.
            DG.DB.Command cmd = new DG.DB.Command();
            cmd.SetProcedure("agnt_ARCustomerOnHold", 7);
            cmd.AddDate("@vd_Date", now);
            cmd.AddBool("@vi_PastDue", bCheckPastDue);
            cmd.AddInt("@vi_DaysOverDue", task.Settings["DaysOverDue"].ParamValueInt);
            cmd.AddBool("@vi_OverCredit", bCheckCredit);
            cmd.AddDouble("@vi_CreditPercent", task.Settings["LimitPercent"].ParamValueDouble);
            cmd.AddBool("@vi_OffHold", task.Settings["SelectOffHold"].ParamValueBool);
            cmd.AddCurrency("@vm_ExcAmtBelow", task.Settings["ExcludeAmountBelow"].ParamValueCurrency);
            // On failure e-mail is turned off and the task stops before the loop below.
            if (!DG.DB.Connection.ExecuteNestedCommandWithRs(cmd, out rs))
            {
                bCheckSentEmail = false;
                if (rs != null) DG.DB.Connection.CloseResults(rs);
                return;
            }
            else // That is we have records to process
            {
                // This reads ShouldBe from the row the result set starts on. The "taken off hold"
                // heading is created only when that row is off hold; otherwise sBody stays empty,
                // and the on-hold branch starts the document with Head() instead.
                if (!rs.FieldValueBool("ShouldBe"))
                {
                    sBody = TaskUtils.HTML.BeginBodyWithHead("The following customers were taken off hold on ") +
                          TaskUtils.HTML.BeginWrapperDataTable() +
                          TaskUtils.HTML.TH("Customer Number") +
                          TaskUtils.HTML.TH("Customer Name") +
                          TaskUtils.HTML.TH("Reason") +
                          TaskUtils.HTML.EndTR();
                }
            }
            bOnHoldTitleAdded = false;
            intRow = 1;
            while (rs.HasMoreRecords())
            {
                bShouldPastDue = false;
                bShouldCreditLimit = false;
                if (rs.FieldValueBool("ShouldBe")) //indicates that the customer should be on hold
                {
                    if (!bOnHoldTitleAdded) //if we haven't seen one before put out the title for HOLD status
                    {
                        // If an off-hold table is already open, it is closed before the on-hold
                        // table begins. Otherwise the document head is written here and row
                        // numbering restarts at 1.
                        if (sBody.Length > 0) sBody += TaskUtils.HTML.EndWrapperTable() + "<br/><br/>";
                        else
                        {
                            sBody = TaskUtils.HTML.Head();
                            intRow = 1;
                        }
                        sBody += TaskUtils.HTML.BeginBody("The following customers were put on hold on ") +
                              TaskUtils.HTML.BeginWrapperDataTable() +
                              TaskUtils.HTML.TH("Customer Number") +
                              TaskUtils.HTML.TH("Customer Name") +
                              TaskUtils.HTML.TH("Reason") +
                              TaskUtils.HTML.EndTR();
                        bOnHoldTitleAdded = true;
                    }                        //our customer is on credit hold by criteria so mark them
                    // ShouldBe is true inside this branch, so this call sets the customer on hold.
                    DG.EA.BL.CoConnection.Instance.AR.SetCustomerHoldStatus(rs.FieldValueInt("CustomerID"), rs.FieldValueBool("ShouldBe"));

                }
                else //not on hold, so turn it off
                {
                    DG.EA.BL.CoConnection.Instance.AR.SetCustomerHoldStatus(rs.FieldValueInt("CustomerID"), false);
                }

                if (bCheckSentEmail)
                {
                    if (intRow % 2 == 1) sBody += TaskUtils.HTML.BeginTRMod1();
                    else sBody += TaskUtils.HTML.BeginTRMod2();
 
                    sBody += TaskUtils.HTML.TD(rs.FieldValueString("CustomerNumber")) +
                          TaskUtils.HTML.TD(rs.FieldValueString("CustomerName"));

                    //this seciton is driven by the results of the credit and pastdue tests
                    sSQL = "";

                    // For on-hold rows each flag is set only when that customer's figures meet the
                    // test, so the reason names just the tests that applied. The off-hold reason
                    // below is built from the bCheck settings instead.
                    if (bCheckCredit)
                    {
                        if (rs.FieldValueBool("ShouldBe"))
                        {
                            // Worked example: a CreditLimit of 10000 and a LimitPercent of 1.1
                            // give an adjusted limit of 11000, so a Balance of 12000 sets the flag
                            // and a Balance of 11000 does not.
                            if (rs.FieldValueDouble("CreditLimit") * task.Settings["LimitPercent"].ParamValueDouble < rs.FieldValueDouble("Balance"))
                            {
                                bShouldCreditLimit = true;

                                // accounts with unlimited credit (negative credit limit) are not eligible for credit hold
                                if (rs.FieldValueDouble("CreditLimit") < 0)
                                {
                                    // A negative limit makes the product negative, so any zero or
                                    // positive balance passes the test above. Clearing the flag
                                    // keeps these customers' reason from citing a credit limit.
                                    bShouldCreditLimit = false;
                                }
                            }
                        }
                        else bShouldCreditLimit = true;
                    }

                    if (bCheckPastDue)
                    {
                        if (rs.FieldValueBool("ShouldBe"))
                        {
                            // Any positive PastDue amount counts here.
                            if (rs.FieldValueDouble("PastDue") > 0)
                                bShouldPastDue = true;
                        }
                        else bShouldPastDue = true;
                    }

                    //below we enable the body message to indicate activity against the customer based on the test that requested them specifically
                    if (rs.FieldValueBool("ShouldBe"))
                    {
                        // Amounts use the format "$###,###,###,##0.00"; for example, 1234.5
                        // becomes "$1,234.50".
                        if (bShouldCreditLimit) sSQL += "the balance " + rs.FieldValueCurrency("Balance").ToString("$###,###,###,##0.00")
                            + " exceeded the adjusted credit limit of " + (rs.FieldValueDouble("CreditLimit") * task.Settings["LimitPercent"].ParamValueDouble).ToString("$###,###,###,##0.00");
                        // When both tests applied, the two phrases are joined with " and ".
                        if (bShouldCreditLimit && bShouldPastDue) sSQL += " and ";
                        if (bShouldPastDue) sSQL += "the customer has a " + task.Settings["DaysOverDue"].ParamValueInt + " day past due balance of " + rs.FieldValueCurrency("PastDue").ToString("$###,###,###,##0.00");
                    }
                    else
                    {
                        if (bCheckCredit)
                        {
                            // A credit limit that truncates to exactly -1 is reported as unlimited
                            // credit. Any other limit gets the less-than-or-equal wording with the
                            // adjusted limit.
                            if ((int)rs.FieldValueDouble("CreditLimit") == -1)
                                sSQL += "the customer has unlimited credit (account balance of " + rs.FieldValueCurrency("Balance").ToString("$###,###,###,##0.00")+ ")";
                            else
                                sSQL += "the balance " + rs.FieldValueCurrency("Balance").ToString("$###,###,###,##0.00") +
                                " was less than or equal to the adjusted credit limit of " +
                                (rs.FieldValueDouble("CreditLimit") * task.Settings["LimitPercent"].ParamValueDouble).ToString("$###,###,###,##0.00");
                        }
                        if (bCheckCredit && bCheckPastDue) sSQL += " and";
                        if (bCheckPastDue) sSQL += " the customer does not have a past due balance over " + task.Settings["DaysOverDue"].ParamValueInt + " day(s).";
                    }
                    // sSQL holds the reason text, not SQL, and becomes the third cell of the row.
                    sBody += TaskUtils.HTML.TD(sSQL) + TaskUtils.HTML.EndTR() + "\r\n";
                }
                rs.MoveNext();
                // intRow advances for every record, so row shading follows record order.
                intRow++;
            }

           // The body is wrapped in html and body tags and the last open table is closed. This
           // runs even when e-mail is off, but the result is used only when it is on.
           sBody = "<html><body>" + sBody + TaskUtils.HTML.EndWrapperTable() + "</body></html>";
           DG.DB.Connection.CloseResults(rs);
           rs = null;
            #endregion

            // The mail is sent once per run, after every customer in the result has been updated.
            if (bCheckSentEmail)
                TaskUtils.SendEMail(task.Settings["Recipient"].ParamValueString, task.TaskName, sBody);
        }

		 
		/// <summary>
		/// Pres the save params.
		/// </summary>
		/// <returns><c>true</c>, if save params was presed, <c>false</c> otherwise.</returns>
		/// <param name="task">Task.</param>
        public override bool PreSaveParams(CoVWTask task)
        {
            // Validation rejects bad settings by throwing rather than by returning false. A
            // recipient is required only when e-mail is selected, and at least one of the credit
            // and past-due tests must be selected.
            if (task.Settings["SelectEMail"].ParamValueBool)
            {
                if (!task.Settings.ParamExists("Recipient") || string.IsNullOrEmpty(task.Settings["Recipient"].ParamValueString))
            {
                    throw new DG.Exceptions.ValidationFieldEmptyException("A recipient must be entered to send E-Mail.");
                }
            }

            if (!task.Settings["SelectCredit"].ParamValueBool &&
                !task.Settings["SelectPastDue"].ParamValueBool)
            {
                throw new DG.Exceptions.ValidationFieldValueException("You must select Credit Limit, Past Due Balance, or both for this task to run.");
            }

            return true;
        }
        #endregion

    }
}
