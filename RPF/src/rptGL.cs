namespace RPF
{
	/// <summary>Ledger reports.</summary>
	public class rptGL
	{
		/// <summary>The recurring journal entries due to post, with their lines (the posting run reports them before it posts).</summary>
		public void PostRecurringEntryReport(object frmParent, bool bPosted, CoRPReportDirect.ReportDestination enmDestination, ref string strFilename)
		{
			CoRPRun.Run(frmParent, "GLRpts", "GLRecurringEntries", r => { CoRPRun.Set(r, "@vb_Posted", bPosted); CoRPRun.Set(r, "CompanyName", DG.Environment.Common.CompanyName); },
				null, enmDestination, ref strFilename, "Recurring Journal Entries", false, null);
		}
	}
}
