/*
 * Reads a document layout and its parameter values into public fields and writes nothing back.
 * Load fills the header from RPReportDefinitions and then replaces Details with the detail rows in
 * key order. LoadPrimaryDefinition finds the definition key through the invoice, its contract and
 * the contract's definition group, then calls Load.
 */
using System.Collections.Generic;
using DG.DB;

namespace RPF
{
	/// <summary>
	/// A contract document layout (RPReportDefinitions): the report file it prints with and the parameter
	/// values it gives (RPReportDefinitionDetails).
	/// </summary>
	public class CoSHReportDefinition
	{
		/// <summary>
		/// One parameter value of the layout; ParamTypeID and ParamTypeValue are kept exactly as
		/// read, with no checks here.
		/// </summary>
		public class Detail
		{
			public string ParamName = string.Empty;
			public int ParamTypeID;
			public string ParamTypeValue = string.Empty;
		}

		public int ReportDefinitionID;
		public string ReportDefinition = string.Empty;
		public string ReportFileName = string.Empty;
		public bool UseCustomReportFolder;
		public bool IsSystem;
		public List<Detail> Details = new List<Detail>();

		public void Load(int lReportDefinitionID)
		{
			Results rs = null;
			SQLString sql = new SQLString("SELECT * FROM RPReportDefinitions WHERE ReportDefinitionID = [@ID]");
			sql.addInt("@ID", lReportDefinitionID);
			// A missing header row closes the results and throws before any field is set, so the
			// object keeps its earlier values.
			if (!Connection.ExecuteSQLStringWithRs(sql, out rs))
			{
				Connection.CloseResults(rs);
				throw new DG.Exceptions.InformationalException("Report definition " + lReportDefinitionID + " was not found.");
			}
			ReportDefinitionID = lReportDefinitionID;
			ReportDefinition = rs.NZFieldValueString("ReportDefinition");
			ReportFileName = rs.NZFieldValueString("ReportFileName");
			UseCustomReportFolder = rs.FieldValueBool("UseCustomReportFolder");
			IsSystem = rs.FieldValueBool("IsSystem");
			Connection.CloseResults(rs);

			// Cleared before reading so that a second Load does not append to the first layout's
			// details. A layout with no detail rows leaves the list empty.
			Details.Clear();
			sql = new SQLString("SELECT ParamName, ParamTypeID, ParamTypeValue FROM RPReportDefinitionDetails WHERE ReportDefinitionID = [@ID] ORDER BY ReportDefinitionDetailID");
			sql.addInt("@ID", lReportDefinitionID);
			if (Connection.ExecuteSQLStringWithRs(sql, out rs))
			{
				while (rs.HasMoreRecords())
				{
					Details.Add(new Detail { ParamName = rs.FieldValueString("ParamName"), ParamTypeID = rs.FieldValueInt("ParamTypeID"), ParamTypeValue = rs.NZFieldValueString("ParamTypeValue") });
					rs.MoveNext();
				}
			}
			Connection.CloseResults(rs);
		}

		/// <summary>The primary definition of the report definition group of the invoice's contract.</summary>
		public void LoadPrimaryDefinition(int lInvoiceID)
		{
			// The three inner joins return no row when the invoice has no contract or the contract
			// has no group. Whatever value GetSingleDBValueInt yields then goes to Load, which
			// throws if no definition has that key.
			SQLString sql = new SQLString("SELECT rg.PrimaryReportDefinitionID FROM ARInvoices i INNER JOIN SCContracts c ON c.ContractID = i.ContractID " +
				"INNER JOIN RPReportDefinitionGroups rg ON rg.ReportDefinitionGroupID = c.ReportDefinitionGroupID WHERE i.InvoiceID = [@ID]");
			sql.addInt("@ID", lInvoiceID);
			this.Load(Connection.GetSingleDBValueInt(sql));
		}
	}
}
