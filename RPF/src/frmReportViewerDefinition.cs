/*
 * Shows reports in a viewer. ShowReport shows one report's Crystal document modally in this form.
 * ShowByDefinitions finds a layout for each ID, builds the report with rptSC and hands it to
 * GenerateReport, one ID after another. The single-ID overload wraps its ID in a list, and
 * CoMain.g_bPreview is cleared after the loop.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RPF.Controls;

namespace RPF
{
	/// <summary>The report viewer: one report, or the contract documents of a list of IDs one after another.</summary>
	public class frmReportViewerDefinition : Form
	{
		public DGReportViewer dgReportViewer1;

		public frmReportViewerDefinition()
		{
			dgReportViewer1 = new DGReportViewer { Name = "dgReportViewer1", Dock = DockStyle.Fill };
			Controls.Add(dgReportViewer1);
			ClientSize = new Size(800, 600);
			Name = "frmReportViewerDefinition";
			StartPosition = FormStartPosition.CenterParent;
		}

		public void ShowReport(CoRPReportDirect objReport, Form frmParent, string strCaption)
		{
			Text = strCaption;
			dgReportViewer1.ReportSource = objReport.CrystalRpt;
			ShowDialog(frmParent);
		}

		public void ShowByDefinitions(int lID, int iProposal, bool bUseCustomReportFolder, Form frmParent, string strCaption, bool bModal, string strWhere)
		{
			this.ShowByDefinitions(new List<int> { lID }, iProposal, bUseCustomReportFolder, frmParent, strCaption, bModal, strWhere);
		}

		/// <summary>
		/// Proposals (iProposal 1) print with the primary definition of their report definition group, the
		/// other IDs with the primary definition of their contract.
		/// </summary>
		public void ShowByDefinitions(List<int> lIDs, int iProposal, bool bUseCustomReportFolder, Form frmParent, string strCaption, bool bModal, string strWhere)
		{
			foreach (int lID in lIDs)
			{
				CoSHReportDefinition oDefinition = new CoSHReportDefinition();
				// When iProposal is 1, the ID is looked up in SCProposals; for any other value it
				// is treated as an invoice ID by LoadPrimaryDefinition. iProposal is also passed
				// on to the builder.
				if (iProposal == 1)
				{
					DG.DB.SQLString sql = new DG.DB.SQLString("SELECT rg.PrimaryReportDefinitionID FROM SCProposals p INNER JOIN RPReportDefinitionGroups rg ON rg.ReportDefinitionGroupID = p.ReportDefinitionGroupID WHERE p.ProposalID = [@ProposalID]");
					sql.addID("@ProposalID", lID);
					oDefinition.Load(DG.DB.Connection.GetSingleDBValueInt(sql));
				}
				else
				{
					oDefinition.LoadPrimaryDefinition(lID);
				}
				// The folder choice and the system flag come from the loaded definition.
				CoRPReportDirect objReport = new rptSC().ContractInvoiceReturnCrystalRptDefinition(lID, oDefinition, iProposal, oDefinition.UseCustomReportFolder, oDefinition.IsSystem);
				string strFilename = string.Empty;
				// An empty caption falls back to the report's own name. Each ID gets its own
				// GenerateReport call, so three IDs produce three outputs in list order.
				objReport.GenerateReport(frmParent, CoRPReportDirect.ReportDestination.INVALID_TARGET, ref strFilename, strCaption.Length > 0 ? strCaption : objReport.ReportName, true);
			}
			// Cleared once after all IDs, not after each report. An exception inside the loop
			// skips this line.
			CoMain.g_bPreview = false;
		}
	}
}
