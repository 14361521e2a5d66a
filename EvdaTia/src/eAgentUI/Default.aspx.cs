using System;
using System.IO;
using System.Web;
using System.Collections.Specialized;

using System.Diagnostics.CodeAnalysis;

using DBUTL = DBUTL4NET.DBUTL;

using eAgent.Controller;

using eAgent.TaskEngine;

using DG;
using DG.DB;
using DG.DB.Utils;
using DG.Environment;
using DG.Exceptions;
using DG.Resources;
using DG.Utils;
using DG.Utils.UI;

namespace EvdaTia.eAgentUI
{
	/// <summary>
	/// Encapsulates the e-agent dashboard (Admin's view) and hands off any other UIs to 
	/// interact with.
	/// </summary>
	public partial class Default : BaseAgentPage
	{
		public string HelpURL = string.Empty;
		/// <summary>
		/// Handles the Page Load event.
		/// </summary>
		/// <param name="sender">The object that sent the event.</param>
		/// <param name="e">Event arguments.</param>
		protected void Page_Load(object sender, EventArgs e)
		{
			Localize();
		}


		/// <summary>
		/// Retrives translated strings and inserts them into the proper spots in the page.
		/// </summary>
		private void Localize()
		{
			Title = "e-agent - " + Strings.StringGet(ME_NAME, "Tasks", Ops.Default);

			spnNew.InnerText = Strings.StringGet(ME_NAME, "New", Ops.Default);
			spnOptions.InnerText = Strings.StringGet(ME_NAME, "Options", Ops.Default);
			spnRefresh.InnerText = Strings.StringGet(ME_NAME, "Refresh", Ops.Default);
			spnClose.InnerText = Strings.StringGet(ME_NAME, "Logout", Ops.Default);
			spnRun.InnerText = Strings.StringGet(ME_NAME, "Run", Ops.Default);
			spnDelete.InnerText = Strings.StringGet(ME_NAME, "Delete", Ops.Default);
			spnSuspend.InnerText = Strings.StringGet(ME_NAME, "Suspend", Ops.Default);
			spnHelp.InnerText = Strings.StringGet(ME_NAME, "Help", Ops.Default);
			HelpURL = HelpSystem.GetHelpLink(19130);


			string configTemplate = @"
var __DBTYPEID = [@DBTypeID];
var __SUSPENDED = [@Suspended];
";


			configTemplate = configTemplate.Replace("[@DBTypeID]", Common.CompanyDatabaseTypeID.ToString()).Replace("[@Suspended]", eAgent.TaskEngine.TaskUtils.CompanySuspended.ToString().ToLower());

			// Insert our overall Javascript object used to map client params to HTML elements
			ClientScript.RegisterClientScriptBlock(this.GetType(), "dbtype", String.Format("<script type='text/javascript' language='javascript'>{0}</script>", configTemplate));
		}





		/// <summary>
		/// The slave page for providing asynchronous support forms via SAJAX.
		/// </summary>
		protected override void OnAsyncAction(NameValueCollection col)
		{

			// Create the response
			JSON.SimpleResponse res = new JSON.SimpleResponse();
			res.succeeded = false;

			try
			{

				int id = Basic.IDNull;

				// See what type of action we need to perform
				string action = col["async"];

				switch (action)
				{
					case ("toggle-suspended"):
						Core.CheckRights("VWTasks", Core.CO_RIGHTS_ENUM.CO_RIGHTS_LOCK);
						eAgent.TaskEngine.TaskUtils.CompanySuspend(!eAgent.TaskEngine.TaskUtils.CompanySuspended);
						res.resultData = eAgent.TaskEngine.TaskUtils.CompanySuspended.ToString().ToLower();
						res.succeeded = true;
						break;
					case ("t-list"):
						Core.CheckRights("VWTasks", Core.CO_RIGHTS_ENUM.CO_RIGHTS_READ);

						TaskEngineInfo[] engines = EngineUtils.GetEngineList();
						if (engines.Length > 0)
						{
							res.resultData = JSON.JSONify(EngineUtils.GetTaskList());
							res.succeeded = true;
						}
						else
						{
							throw new InformationalException(Strings.MessageStringGet(ME_NAME, "YouHaveNotConfiguredATaskEngineForThisSqlServer"));
						}
						break;

					case ("run"):	//Need to check if task can be run before running it.
						int.TryParse(col["id"], out id);

						if ( id == Basic.IDNull)
							break;

						Core.CheckRights("VWTasks", Core.CO_RIGHTS_ENUM.CO_RIGHTS_LOCK, string.Empty);

						CoVWTask task = new CoVWTask();
						task.Load(id);

						if (task.Enabled == false)
						{
							throw new InformationalException(Strings.MessageStringGet(ME_NAME, "TaskIsNotEnabled"));
						}

						if(task.IsConfigured())
							res.resultData = EngineUtils.ExecuteTask(task.AssignedEngine,Common.SqlServerName,Common.Company,id).ToString();
						else
							throw new InformationalException(Strings.MessageStringGet(ME_NAME,"TaskIsNotConfigured"));
						
						res.succeeded = true;

						break;

					case ("delete"):
						int.TryParse(col["id"], out id);

						// When id is null (because there is no task) we only want to refresh, not blow up.
						if( id == Basic.IDNull)
							break;

						Core.CheckRights("VWTasks", Core.CO_RIGHTS_ENUM.CO_RIGHTS_NEW, string.Empty);
						CoVWTask delTask = new CoVWTask();
						delTask.Load(id);

						delTask.Delete(id);

						//Clean up any of the defined support files, as well
						for (int index = 0; index < delTask.Settings.Count; index++)
						{
							if (delTask.Settings[index].Type == TaskUIParamTypes.File)
							{
								EngineUtils.TaskFileRemove(delTask, delTask.Settings[index]);
							}
						}

						res.succeeded = true;

						break;

					case "r-check":  //refresh check
						//Don't display any error window during a refresh.
						Core.CheckRights("VWTasks", Core.CO_RIGHTS_ENUM.CO_RIGHTS_READ);
						res.succeeded = true;
						break;

					case ("t-summary"):
						Core.CheckRights("VWTasks", Core.CO_RIGHTS_ENUM.CO_RIGHTS_READ);
						res.resultData = JSON.JSONify(EngineUtils.GetTaskListSummary());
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
			BasePage.WriteAsyncResponse(HttpContext.Current, JSON.JSONify(res), "application/json");
		}

	} // class
} // namespace
