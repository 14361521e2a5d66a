/*
 * Fills the collection from a query whose rows carry ReportSecurityID, SecuredObjectID and
 * ObjectName. Load clears first, so a second call replaces the list, and it closes the results
 * even when none came back.
 */
using DG.DB;
using DG.Utils;

namespace RPF
{
	/// <summary>The secured objects (rights) a report is run under.</summary>
	internal class CoRPReportSecurities : CoCollection<CoRPReportSecurity>
	{
		public void Load(string strQuery)
		{
			Results rs = null;
			this.Clear();
			if (Connection.GetResults(strQuery, out rs))
			{
				while (rs.HasMoreRecords())
				{
					CoRPReportSecurity objSecurity = new CoRPReportSecurity();
					objSecurity.Load(rs);
					this.Add(objSecurity);
					rs.MoveNext();
				}
			}
			Connection.CloseResults(rs);
		}
	}
}
