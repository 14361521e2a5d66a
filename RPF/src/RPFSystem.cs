using CrystalDecisions.CrystalReports.Engine;

namespace RPF
{
	/// <summary>Settings of the report system shared by the process.</summary>
	public static class RPFSystem
	{
		/// <summary>Offer the Crystal install once per session; the offer switches it off.</summary>
		public static bool MissingComponentCheckingEnabled = true;

		/// <summary>The report reads its data from the given server and database with the login of the open company connection.</summary>
		public static void SetReportLogOnInfo(ReportDocument objReport, string strServer, string strDatabase)
		{
			objReport.SetConnectionString(DG.DB.Connection.GetInstance().GetConnectionString(strServer, strDatabase, null, null, "RPF"));
		}
	}
}
