using DG.DB;
using DG.Utils;

namespace RPF
{
	/// <summary>The filters of a stored report, in the order the query returns them.</summary>
	internal class CoRPReportParams : CoCollection<CoRPReportParam>
	{
		public CoRPReportParam Create()
		{
			return new CoRPReportParam();
		}

		public void Load(string strQuery)
		{
			Results rs = null;
			this.Clear();
			if (Connection.GetResults(strQuery, out rs))
			{
				while (rs.HasMoreRecords())
				{
					CoRPReportParam objParam = new CoRPReportParam();
					objParam.Load(rs);
					this.Add(objParam);
					rs.MoveNext();
				}
			}
			Connection.CloseResults(rs);
		}
	}
}
