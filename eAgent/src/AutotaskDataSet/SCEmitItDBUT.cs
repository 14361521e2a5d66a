/*
 * Caches Autotask account and allocation-code records by ID in static dictionaries and fetches
 * each from the Autotask web service the first time it is asked for. Each Get method locks the
 * shared dictionary and returns the stored entry. If there is none, it creates an object, calls
 * its Load and stores the result. Load sends a queryxml filter for id equals the requested ID,
 * reads only the first returned entity, and turns null fields into an empty string or zero. An
 * account with a nonzero tax region also loads that region's taxes through CoSCAutoTaskTax. The
 * Clear methods empty a dictionary, so later requests query the service again.
 */
using DGTaskEngine = eAgent.TaskEngine;
using System.Collections.Generic;
using System.Text;
using autotask_webservices5 = eAgent.TaskEngine.net.autotask.webservices5;


namespace AutotaskDataSet
{
	public class CoSCAutoTaskAccount
	{
		/// <summary>
		/// Keyed by the Autotask account ID and shared by every caller in the process; every access
		/// through GetAutoTaskAccount holds a lock on this dictionary.
		/// </summary>
		static Dictionary<long, CoSCAutoTaskAccount> _ATAccounts = new Dictionary<long, CoSCAutoTaskAccount>();
		public long AccountID;
		public string AccountNumber;
		public int TaxRegionID;


		public static void ClearAllAccounts()
		{
			// Only the Clear call runs under the lock; the Count test is made before the lock is
			// taken.
			if (_ATAccounts.Count > 0)
			{
				lock (_ATAccounts) _ATAccounts.Clear();
			}
		}

		public static CoSCAutoTaskAccount GetAutoTaskAccount(autotask_webservices5.ATWS atws, int iAccountID)
		{
			CoSCAutoTaskAccount taskAccount = null;

			// Load runs while the lock is held, so a caller asking for any account waits while
			// another account is fetched from the service.
			lock (_ATAccounts)
			{
				if (_ATAccounts.ContainsKey(iAccountID))
				{
					taskAccount = _ATAccounts[iAccountID];
				}
				else
				{
					taskAccount = new CoSCAutoTaskAccount();
					taskAccount.Load(atws, iAccountID);
					// The object is stored even when Load found nothing or the call returned an
					// error code, so later calls reuse its default fields until ClearAllAccounts
					// runs.
					_ATAccounts.Add(iAccountID, taskAccount);
				}
			}
			return (taskAccount);
		}

		public void Load(autotask_webservices5.ATWS atws, int iAccountID)
		{
			StringBuilder qSTRING = new StringBuilder();
			autotask_webservices5.ATWSResponse myATWSResponse = null;

			qSTRING.Append("<queryxml version=\"1.0\">");
			qSTRING.Append("<entity>Account</entity>");
			// For an ID of 42 this adds <query><field>id<expression
			// op="equals">42</expression></field></query>.
			qSTRING.Append("<query><field>id" + "<expression op=\"equals\">" + iAccountID.ToString() + "</expression></field></query>");
			qSTRING.Append("</queryxml>");

			myATWSResponse = atws.query(qSTRING.ToString());
			// A negative return code leaves every field at its default value.
			if (myATWSResponse.ReturnCode >= 0)
			{
				if (myATWSResponse.EntityResults != null && myATWSResponse.EntityResults.Length > 0)
				{
					autotask_webservices5.Account account = (autotask_webservices5.Account)myATWSResponse.EntityResults[0];
					this.AccountID = account.id;
					AccountNumber = (account.AccountNumber == null ? string.Empty : (string)account.AccountNumber);
					TaxRegionID = (account.TaxRegionID == null ? 0 : (int)account.TaxRegionID);
					// Zero is the value given to a null tax region above, so accounts without a
					// region skip the tax lookup.
					if (TaxRegionID != 0)
					{
						CoSCAutoTaskTax.LoadTaxesForRegion(atws, TaxRegionID);
					}
				}
			}
		}
	}

	public class CoSCAutoTaskAllocation
	{
		static Dictionary<long, CoSCAutoTaskAllocation> _ATAllocations = new Dictionary<long, CoSCAutoTaskAllocation>();
		public string ExternalNumber;
		public int TaxCategoryID;
		public int UseType;

		public static void ClearAllAllocations()
		{
			if (_ATAllocations.Count > 0)
			{
				lock (_ATAllocations) _ATAllocations.Clear();
			}
		}

		public static CoSCAutoTaskAllocation GetAutoTaskAllocation(autotask_webservices5.ATWS atws, int iAllocationID)
		{
			CoSCAutoTaskAllocation taskAllocation = null;

			// Uses the same pattern as the account cache: the lookup, the Load and the insert all
			// run under a single lock.
			lock (_ATAllocations)
			{
				if (_ATAllocations.ContainsKey(iAllocationID))
				{
					taskAllocation = _ATAllocations[iAllocationID];
				}
				else
				{
					taskAllocation = new CoSCAutoTaskAllocation();
					taskAllocation.Load(atws, iAllocationID);
					_ATAllocations.Add(iAllocationID, taskAllocation);
				}
			}
			return (taskAllocation);
		}

		public void Load(autotask_webservices5.ATWS atws, int iAllocationID)
		{
			autotask_webservices5.ATWSResponse myATWSResponse = null;
			StringBuilder qSTRING = new StringBuilder();

			qSTRING.Append("<queryxml version=\"1.0\">");
			qSTRING.Append("<entity>AllocationCode</entity>");
			qSTRING.Append("<query><field>id" + "<expression op=\"equals\">" + iAllocationID.ToString() + "</expression></field></query>");
			qSTRING.Append("</queryxml>");

			myATWSResponse = atws.query(qSTRING.ToString());
			if (myATWSResponse.ReturnCode >= 0)
			{
				if (myATWSResponse.EntityResults.Length > 0)
				{
					autotask_webservices5.AllocationCode allocation = (autotask_webservices5.AllocationCode)myATWSResponse.EntityResults[0];
					ExternalNumber = (allocation.ExternalNumber == null ? string.Empty : (string)allocation.ExternalNumber);
					TaxCategoryID = (allocation.TaxCategoryID == null ? 0 : (int)allocation.TaxCategoryID);
					// Null allocation fields fall back to an empty string or zero, as they do for
					// accounts.
					UseType = (allocation.UseType == null ? 0 : (int)allocation.UseType);
				}
			}
		}
	}
}
