/*
 * Finds the report definition group for a proposal, or for an invoice through its contract, and
 * loads that group's layouts. The group's primary layout goes into the three Primary fields. Its
 * further layouts fill ReportDefinitions. Each query's results are closed before the next query
 * reuses the same variable.
 */
using System.Collections.Generic;
using DG.DB;

namespace DG.EA.BL
{
    /// <summary>A/R invoice: the contract document layouts its invoice (or proposal) prints with.</summary>
    public class CoARInvoice
    {
        /// <summary>
        /// The group's primary layout, found through
        /// RPReportDefinitionGroups.PrimaryReportDefinitionID, with its folder and system flags.
        /// </summary>
        public int PrimaryReportDefinitionID;
        public bool PrimaryReportDefinitionUseCustomReportFolder;
        public bool PrimaryReportDefinitionIsSystem;
        /// <summary>The group's further layouts, each sent as one more attachment.</summary>
        public List<CoARInvoiceReportDefinition> ReportDefinitions = new List<CoARInvoiceReportDefinition>();

        /// <summary>
        /// Loads the report definition group of the invoice's contract (or of the proposal): its primary layout and
        /// the further layouts of the group (RPReportDefinitionGroupDetails).
        /// </summary>
        public void LoadReportDefinitions(int lID, bool bProposal)
        {
            // The list is cleared first so that calling this again does not append the group's
            // layouts a second time.
            ReportDefinitions.Clear();
            // A proposal names its group directly, while an invoice reaches its group through its
            // contract, so an invoice whose ContractID matches no contract row finds no group.
            SQLString sql = new SQLString(bProposal
                ? "SELECT ReportDefinitionGroupID FROM SCProposals WHERE ProposalID = [@ID]"
                : "SELECT c.ReportDefinitionGroupID FROM ARInvoices i INNER JOIN SCContracts c ON c.ContractID = i.ContractID WHERE i.InvoiceID = [@ID]");
            sql.addInt("@ID", lID);
            int iGroupID = Connection.GetSingleDBValueNZInt(sql);

            sql = new SQLString("SELECT d.ReportDefinitionID, d.UseCustomReportFolder, d.IsSystem FROM RPReportDefinitionGroups g " +
                "INNER JOIN RPReportDefinitions d ON d.ReportDefinitionID = g.PrimaryReportDefinitionID WHERE g.ReportDefinitionGroupID = [@GroupID]");
            sql.addInt("@GroupID", iGroupID);
            Results rs;
            // Only the first returned row sets the primary fields.
            if (Connection.ExecuteSQLStringWithRs(sql, out rs) && rs.HasMoreRecords())
            {
                PrimaryReportDefinitionID = rs.FieldValueInt("ReportDefinitionID");
                PrimaryReportDefinitionUseCustomReportFolder = rs.FieldValueBool("UseCustomReportFolder");
                PrimaryReportDefinitionIsSystem = rs.FieldValueBool("IsSystem");
            }
            Connection.CloseResults(rs);

            // Ordering by Ordinal keeps the attachments in the order the group's details set.
            sql = new SQLString("SELECT d.ReportDefinitionID, d.UseCustomReportFolder, d.IsSystem, gd.CrystalExportFormatID FROM RPReportDefinitionGroupDetails gd " +
                "INNER JOIN RPReportDefinitions d ON d.ReportDefinitionID = gd.ReportDefinitionID WHERE gd.ReportDefinitionGroupID = [@GroupID] ORDER BY gd.Ordinal");
            sql.addInt("@GroupID", iGroupID);
            if (Connection.ExecuteSQLStringWithRs(sql, out rs))
            {
                while (rs.HasMoreRecords())
                {
                    ReportDefinitions.Add(new CoARInvoiceReportDefinition
                    {
                        ReportDefinitionID = rs.FieldValueInt("ReportDefinitionID"),
                        UseCustomReportFolder = rs.FieldValueBool("UseCustomReportFolder"),
                        IsSystem = rs.FieldValueBool("IsSystem"),
                        CrystalExportFormatID = rs.FieldValueInt("CrystalExportFormatID")
                    });
                    // Advancing before the next HasMoreRecords test is what ends the loop; without
                    // it the same row would be added forever.
                    rs.MoveNext();
                }
            }
            Connection.CloseResults(rs);
        }
    }
}
