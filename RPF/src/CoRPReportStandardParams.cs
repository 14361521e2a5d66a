/*
 * Keeps one object per row of the given query, in row order. Load clears the collection first and
 * closes the results whether or not any rows came back. Create returns a new object without adding
 * it.
 */
using DG.DB;
using DG.Utils;

namespace RPF
{
	/// <summary>The standard parameters (RPStandardParams) a report takes.</summary>
	internal class CoRPReportStandardParams : CoCollection<CoRPReportStandardParam>
	{
		public CoRPReportStandardParam Create()
		{
			return new CoRPReportStandardParam();
		}

		public void Load(string strQuery)
		{
			Results rs = null;
			this.Clear();
			if (Connection.GetResults(strQuery, out rs))
			{
				while (rs.HasMoreRecords())
				{
					CoRPReportStandardParam objParam = new CoRPReportStandardParam();
					objParam.Load(rs);
					this.Add(objParam);
					rs.MoveNext();
				}
			}
			Connection.CloseResults(rs);
		}
	}
}
