/*
 * Terminates service contracts through a stored procedure and emails an HTML table of the
 * contracts it returns. The procedure gets a days window, a termination code, the contract filter
 * and the TestMode flag as its audit mode, and each returned row becomes one table row. The header
 * has a count placeholder that is filled in after the loop, and the mail is sent even when no rows
 * come back.
 */
using System;
using System.Net.Mail;

namespace eAgent.TaskEngine
{               
	public class clsAutoTerminateContracts : TaskBase
	{
    #region Internal template variables
        private const string ME_NAME = "AutoTerminateContracts";

        private string _sTaskTypeName = "AutoTerminateContracts";
        private string _sTaskCategoryName = "DecreasingCosts";    
    #endregion

		public clsAutoTerminateContracts() 
		{
            Localize();
		}

        private void Localize()
        {
            _sTaskTypeName = DG.Resources.Strings.StringGet(ME_NAME, ME_NAME);
            _sTaskCategoryName = DG.Resources.Strings.StringGet(ME_NAME, _sTaskCategoryName);
        }

        public override string TaskTypeName
        {
            get { return _sTaskTypeName; }
        }

        public override string TaskCategoryName
        {
            get { return _sTaskCategoryName; }
        }

		public override void OnExecute(CoVWTask task) 
		{
			string			strResults		= string.Empty;
			string			strMsg			= string.Empty;
			int				iCounter		= 0;		
			DG.DB.Results	rs				= null;
			bool			bEven			= false;
			bool			bTestMode		= false;

			// TestMode changes the header to "would have" wording and is also passed to the
			// procedure as @vb_AuditMode.
			bTestMode = task.Settings["TestMode"].ParamValueBool;
			iCounter = 0;

			// The <!NUMOFCALLS!> placeholder is replaced after the loop, because the count is
			// known only then.
			strMsg =	"<html><body>"
					  + "<b>The e-Agent task \"" + task.TaskName + "\" ran " + (bTestMode ? "in test mode and would have" : " and") + " terminated the following <!NUMOFCALLS!> contracts:</b><br/><br/>\r\n\r\n"
					  + "<Table BORDER=1 CELLPADDING=3 CELLSPACING=0>\r\n"
					  + "	<TR BGCOLOR=#7FAAC0>\r\n"
					  + "		<TD>Contract Number</TD>\r\n"
					  + "		<TD>Customer Number</TD>\r\n"
					  + "		<TD>Customer Name</TD>\r\n"
					  + "		<TD>Expiration Date</TD>\r\n"
					  + "		<TD>Expiration Copies</TD>\r\n"
					  + "	<TD>Current Copies</TD>\r\n"
					  + "	</TR>\r\n";

			string strExpCopies = "";
			string strCurrentCopies = "";
			string strExpDate = "";
			DG.DB.Command cmd = new DG.DB.Command();
			cmd.SetProcedure("agnt_SCAutoTerminateContracts");
			cmd.AddInt("@vi_WithInDays", task.Settings["WithInDays"].ParamValueInt );
			cmd.AddBool("@vb_AuditMode", task.Settings["TestMode"].ParamValueBool);
			cmd.AddInt("@vi_TerminationCodeID", task.Settings["TerminationCodeID"].ParamValueInt);
			cmd.AddString("@vs_ContractWhere", task.Settings["ContractFilterState"].ParamValueXMLFilterStateToWhereWithDialogData);

			if (DG.DB.Connection.ExecuteCommandWithRs(cmd, out rs))
			{
				while (rs.HasMoreRecords())
				{
					// A zero copy count is shown as dashes; any other value is formatted with no
					// decimals.
					strExpCopies = rs.NZFieldValueDouble("ExpCopies") == 0 ? DG.Utils.Conversion.General.Dashes : DG.Common.Utils.Format.DoubleToString(rs.NZFieldValueDouble("ExpCopies"), 0);
					strCurrentCopies = rs.NZFieldValueDouble("CurrentCopies") == 0 ? DG.Utils.Conversion.General.Dashes : DG.Common.Utils.Format.DoubleToString(rs.NZFieldValueDouble("CurrentCopies"), 0);
					// A null expiration is shown as dashes. Otherwise the displayed date is one
					// day before the stored one, so an expiration stored on the 15th shows as the
					// 14th.
					strExpDate = rs.NZFieldValueDateTime("ExpDate") == DG.DB.Utils.Basic.DateNull ? DG.Utils.Conversion.General.Dashes : (rs.NZFieldValueDateTime("ExpDate").AddDays(-1).ToShortDateString());
					strMsg +=	"	<TR BGCOLOR=#" + (bEven ? "e9e9e9" : "DFDFDF") + ">\r\n"
													+ "		<TD>" + rs.FieldValueString("ContractNumber") + "</TD>\r\n"
													+ "		<TD>" + rs.FieldValueString("CustomerNumber") + "</TD>\r\n"
													+ "		<TD>" + rs.FieldValueString("CustomerName") + "</TD>\r\n"
													+ "		<TD>" + strExpDate + "</TD>\r\n"
													+ "		<TD>" + strExpCopies + "</TD>\r\n"
													+ "		<TD>" + strCurrentCopies + "</TD>\r\n"
													+ "	</TR>\r\n";
					iCounter++;
					// Flips between the two row background colors.
					bEven = !bEven;
					rs.MoveNext();
				}
			}

			DG.DB.Connection.CloseResults(rs);
			rs = null;
			strMsg += "</TABLE></body></html>";
			// With no rows, the header reads 0 contracts and the table holds only its heading row.
			strMsg = strMsg.Replace("<!NUMOFCALLS!>", iCounter.ToString());
			TaskUtils.SendEMail(Convert.ToString(task.Settings["Email"].ParamValueString), task.TaskName, strMsg, true);
		}
	}
}
