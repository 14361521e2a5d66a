using System;
using System.Collections.Specialized;

using System.Diagnostics.CodeAnalysis;

using DBUTL = DBUTL4NET.DBUTL;

using eAgent.Controller;

using eAgent.TaskEngine;

using DG;
using DG.DB;
using DG.DB.Utils;
using DG.DB.Utils.ControlBL;
using DG.Environment;
using DG.Exceptions;
using DG.Resources;
using DG.Utils;
using DG.Utils.UI;

namespace EvdaTia.eAgentUI
{
	/// <summary>
	/// Encapsulates the New Task dialog.
	/// </summary>
	public partial class NewTask : BaseAgentPage
	{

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
			Title = "e-agent - " + Strings.StringGet(ME_NAME, "NewTask", Ops.Default);
			spnHelpText.InnerText = Strings.StringGet(ME_NAME, "NewTaskBanner");
			btnOk.Value = Strings.StringGet(ME_NAME, "Ok", Ops.Default);
			btnCancel.Value = Strings.StringGet(ME_NAME, "Cancel", Ops.Default);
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
				// See what type of action we need to perform
				string action = col["async"];

				// Only "tt-list" is handled here. Any other value falls through and the default
				// failed response is written.
				switch (action)
				{
					case ("tt-list"):
						res.resultData = JSON.JSONify(CoVWTask.AvailableTasks);
						// An empty JSON result counts as a failure.
						res.succeeded = !String.IsNullOrEmpty(res.resultData);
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
