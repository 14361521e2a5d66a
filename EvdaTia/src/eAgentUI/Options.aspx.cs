using System;
using System.Collections.Generic;
using System.Collections.Specialized;

using System.Diagnostics;

using DBUTL = DBUTL4NET.DBUTL;
using eAgent.Controller;

using eAgent.TaskEngine;
using eAgent.TaskEngine.TaskUI;

using DG;
using DG.DB.Utils;
using DG.Resources;

namespace EvdaTia.eAgentUI
{
	/// <summary>
	/// Summary description for Options.
	/// </summary>
	public partial class Options : BaseAgentPage
	{

		/// <summary>
		/// Handles the Page Load event.
		/// </summary>
		/// <param name="sender">The object that sent the event.</param>
		/// <param name="e">Event arguments.</param>
		protected void Page_Load(object sender, EventArgs e)
		{
			try
			{
				Localize();

				// Check for rights
				Core.CheckRights("VWTasks", Core.CO_RIGHTS_ENUM.CO_RIGHTS_READ);

				// Values load only on the first request, so a postback keeps what the user posted.
				if (IsPostBack == false)
				{
					LoadUI();
				}
			}
			catch (Exception ex)
			{
				// The exception is traced before DisplayError.
				System.Diagnostics.Trace.WriteLine(ex.ToString());

				DisplayError(ex);
			}
		}


		/// <summary>
		/// Retrives translated strings and inserts them into the proper spots in the page.
		/// </summary>
		private void Localize()
		{
			Title = "e-agent - " + Strings.StringGet(ME_NAME, "Options", Ops.Default);

			// Help text
			spnEmailHelpText.InnerText = Strings.StringGet(ME_NAME, "AgentEmailSettingsBanner");
			spnEngineHelpText.InnerText = Strings.StringGet(ME_NAME, "AgentEngineSettingsBanner");

			// Labels
			lgEmail.InnerText = Strings.StringGet(ME_NAME, "EmailNotifications", Ops.Default);
			lblSMTPServer.InnerText = Strings.StringGet(ME_NAME, "SMTPServer", Ops.Default);
			lblSMTPPort.InnerText = Strings.StringGet(ME_NAME, "SMTPPort", Ops.Default);
			lblSSLText.InnerText = Strings.StringGet(ME_NAME, "Thisserverrequiresanencryptedconnection", Ops.Default);
			lblAuthText.InnerText = Strings.StringGet(ME_NAME, "UseSMTPAuthentication", Ops.Default);
			lblSMTPUserName.InnerText = Strings.StringGet(ME_NAME, "UserName", Ops.Default);
			lblSMTPPassword.InnerText = Strings.StringGet(ME_NAME, "Password", Ops.Default);
			lblSMTPSPAText.InnerText = Strings.StringGet(ME_NAME, "UseSecurePasswordAuthentication", Ops.Default);
			lblSenderAddress.InnerText = Strings.StringGet(ME_NAME, "SenderAddress", Ops.Default);

			// Setting buttons
			btnTest.Value = Strings.StringGet(ME_NAME, "Sendtestemail", Ops.Default | Ops.Ellipsis);
			btnOk.Value = Strings.StringGet(ME_NAME, "SaveEmailSettings", Ops.Default);
			btnCancel.Value = Strings.StringGet(ME_NAME, "Close", Ops.Default);

			tabEmailSettings.InnerText = Strings.StringGet(ME_NAME, "EmailSettings", Ops.Default);
			tabEngineSettings.InnerText = Strings.StringGet(ME_NAME, "TaskEngines", Ops.Default);
			tabActivityLogSettings.InnerText = Strings.StringGet(ME_NAME, "ActivityLog", Ops.Default);
		}


		/// <summary>
		/// Loads the user interface with values.
		/// </summary>
		private void LoadUI()
		{
			// Load email settings
			txtSMTPServer.Value = Core.GetRegValueEZString(Core.REG_SUBKEY_ENUM.CO_CONFIG_EAGENT, "SMTPServer");
			string port = Core.GetRegValueEZString(Core.REG_SUBKEY_ENUM.CO_CONFIG_EAGENT, "SMTPPort");
			// A missing port shows the default of 25. A stored port is parsed and re-formatted, so
			// "0587" shows as "587", and non-numeric text throws into the Page_Load handler.
			if (port == "")
				calcSMTPPort.Value = 25.ToString();
			else
				calcSMTPPort.Value = Int32.Parse(port).ToString();
			txtSenderAddress.Value = Core.GetRegValueEZString(Core.REG_SUBKEY_ENUM.CO_CONFIG_EAGENT, "SenderAddress");
			txtSMTPUserName.Value = Core.GetRegValueEZString(Core.REG_SUBKEY_ENUM.CO_CONFIG_EAGENT, "SMTPUsername");

			chkSMTPSPA.Checked = Core.GetRegValueEZBool(Core.REG_SUBKEY_ENUM.CO_CONFIG_EAGENT, "SMTPUseSPA");
			chkSSL.Checked = Core.GetRegValueEZBool(Core.REG_SUBKEY_ENUM.CO_CONFIG_EAGENT, "SMTPUseSSL");

			// A user name is needed for authentication and we only check the authentication box (and disable fields on the UI) based on whether UserName has a value.
			chkAuth.Checked = ((txtSMTPUserName.Value != "") || Core.GetRegValueEZBool(Core.REG_SUBKEY_ENUM.CO_CONFIG_EAGENT, "SMTPAuthentication"));


			// So, for the password field, we want to look at the original value of it in the database
			string encPwd = Core.GetRegValueEZString(Core.REG_SUBKEY_ENUM.CO_CONFIG_EAGENT, "SMTPPassword");

			// Create a mask of it to display
			ConfigureTaskHelper helper = new ConfigureTaskHelper();

			// The page gets only asterisks matching the stored password's length, never the
			// decrypted value. ParamValueParsePassword relies on this mask to tell an unchanged
			// field on save.
			string pwdMask = helper.ParamValueFormatPasswordMask(encPwd);

			// And put into the UI
			txtSMTPPassword.Attributes.Add("maskdata", pwdMask);
			// Appends to any existing class rather than replacing it.
			txtSMTPPassword.Attributes.Add("class", txtSMTPPassword.Attributes["class"] + " dg-password");
		}


		/// <summary>
		/// Saves the form values.
		/// </summary>
		private void SaveUI()
		{
			// The key is inserted before any of the values below are written.
			Core.InsertRegKey(Core.REG_SUBKEY_ENUM.CO_CONFIG, "config\\e-agent");

			// Save email settings
			Core.SetRegValueEZString(Core.REG_SUBKEY_ENUM.CO_CONFIG_EAGENT, "SMTPServer", txtSMTPServer.Value.Trim());
			// The port comes from the raw form field "calcSMTPPort_Value" rather than
			// calcSMTPPort, so the post must include that field.
			Core.SetRegValueEZString(Core.REG_SUBKEY_ENUM.CO_CONFIG_EAGENT, "SMTPPort", Request.Form["calcSMTPPort_Value"].ToString().Trim());
			Core.SetRegValueEZString(Core.REG_SUBKEY_ENUM.CO_CONFIG_EAGENT, "SenderAddress", txtSenderAddress.Value.Trim());

			Core.SetRegValueEZBool(Core.REG_SUBKEY_ENUM.CO_CONFIG_EAGENT, "SMTPAuthentication", chkAuth.Checked);
			if (chkAuth.Checked)
			{
				Core.SetRegValueEZString(Core.REG_SUBKEY_ENUM.CO_CONFIG_EAGENT, "SMTPUsername", txtSMTPUserName.Value.Trim());

				// Pwd part
				ConfigureTaskHelper helper = new ConfigureTaskHelper();
				// Pass the posted field and the currently stored ciphertext. If the mask comes
				// back unchanged, the old password is kept.
				string encPwd = helper.ParamValueParsePassword(txtSMTPPassword.Value, Core.GetRegValueEZString(Core.REG_SUBKEY_ENUM.CO_CONFIG_EAGENT, "SMTPPassword"));
				Core.SetRegValueEZString(Core.REG_SUBKEY_ENUM.CO_CONFIG_EAGENT, "SMTPPassword", encPwd);

				Core.SetRegValueEZBool(Core.REG_SUBKEY_ENUM.CO_CONFIG_EAGENT, "SMTPUseSPA", chkSMTPSPA.Checked);
				Core.SetRegValueEZBool(Core.REG_SUBKEY_ENUM.CO_CONFIG_EAGENT, "SMTPUseSSL", chkSSL.Checked);
			}
			else
			{
				// Turning authentication off clears the user name, stores an encrypted empty
				// password, and forces SPA and SSL off as well.
				Core.SetRegValueEZString(Core.REG_SUBKEY_ENUM.CO_CONFIG_EAGENT, "SMTPUsername", "");
				Core.SetRegValueEZString(Core.REG_SUBKEY_ENUM.CO_CONFIG_EAGENT, "SMTPPassword", DG.Common.Utils.Encryption.Legacy.SimpleCrypt(DG.Environment.Common.CurrentEncType, "", ConfigureTaskHelper.ENC_KEY, true));
				Core.SetRegValueEZBool(Core.REG_SUBKEY_ENUM.CO_CONFIG_EAGENT, "SMTPUseSPA", false);
				Core.SetRegValueEZBool(Core.REG_SUBKEY_ENUM.CO_CONFIG_EAGENT, "SMTPUseSSL", false);
			}
		}


		/// <summary>
		/// Sends a test email through each registered task engine.
		/// </summary>
		/// <remarks>
		/// I want to suppress the error page for this one, if it errors out.  I think a dialog is better.
		/// </remarks>
		private void TestSettings(JSON.SimpleResponse res)
		{
			string emailTo = Request["email"];
			TaskEngineInfo[] engines = EngineUtils.GetEngineList(false);
			List<string> failedEngines = new List<string>();

			int sent = 0;
			// Each engine is tried separately, so one failure does not stop the remaining test
			// emails.
			foreach (TaskEngineInfo te in engines)
			{
				try
				{
                    EngineUtils.SendTestEmail(te.KeyName, emailTo, DG.Environment.Common.SqlServerName, DG.Environment.Common.Company);
					sent++;
				}
				catch (Exception ex)
				{
					System.Diagnostics.Trace.WriteLine(ex.ToString());
					// The host name of a failing engine is collected for the summary message.
					failedEngines.Add(te.HostName);
				}
			}

			// With no engines, sent and Length are both 0, so the result is reported as a success.
			if (sent == engines.Length)
			{
				res.succeeded = true;
                res.resultData = Strings.MessageStringGet(ME_NAME, "XofYTestEmailsWereSuccessfullySent", sent.ToString(), engines.Length.ToString());
			}
			else
			{
				res.succeeded = false;
				res.resultData = String.Format("{0} of {1} test emails sent.  Check activity log for error details.  Email sending failed on the following engines: ", sent, engines.Length) + String.Join(", ", failedEngines.ToArray());
			}
		}



		/// <summary>
		/// The slave page for providing asynchronous support forms via SAJAX.
		/// </summary>
		protected override void OnAsyncAction(NameValueCollection col)
		{

			// Create the response
			JSON.SimpleResponse res = new JSON.SimpleResponse();
			// Starts as a failure, so an unknown action or an exception still sends a failed
			// response.
			res.succeeded = false;

			try
			{

				// Check for rights
				Core.CheckRights("VWTasks", Core.CO_RIGHTS_ENUM.CO_RIGHTS_READ);

				// See what type of action we need to perform
				string action = col["async"];

				switch (action)
				{
					case ("save"):
						// Saving and removing engines need the lock right on top of the read right
						// checked above.
						Core.CheckRights("VWTasks", Core.CO_RIGHTS_ENUM.CO_RIGHTS_LOCK);
						SaveUI();
						res.succeeded = true;
						break;

					case ("test-mail"):
						// TestSettings sets succeeded and resultData itself.
						TestSettings(res);
						break;
					case ("s-list"):
						// Retired actions throw, so the client gets the failure through
						// JSON.OnException.
						throw new DG.Exceptions.AssertionFailedException("Action no longer supported");
					case ("e-list"):
						res.resultData = JSON.JSONify(EngineUtils.GetDetailedEngineList());
						res.succeeded = true;
						break;
					case ("e-mod"):
						throw new DG.Exceptions.AssertionFailedException("Action no longer supported");
					case ("e-clr"):
						throw new DG.Exceptions.AssertionFailedException("Action no longer supported");
					case ("e-del"):
						Core.CheckRights("VWTasks", Core.CO_RIGHTS_ENUM.CO_RIGHTS_LOCK);
						EngineUtils.RemoveEngineRecord(col["engine"]);
						res.succeeded = true;
						break;
					case ("show-log"):
						res.resultData = JSON.JSONify(Core.ActivityLogExists);
						res.succeeded = true;
						break;
				}
			}
			catch (Exception ex)
			{
				// Handles specific exceptions that need to be treated specially and sets up   
				// The response with the right data.
				JSON.OnException(res, ex);
			}

			// Send the response back to the client...
			WriteJSONResponse(JSON.JSONify(res));

		}
	}
}
