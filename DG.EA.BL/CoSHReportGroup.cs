using DG.DB;

namespace DG.EA.BL
{
    /// <summary>A report definition group (RPReportDefinitionGroups): the set of layouts a document prints with.</summary>
    public class CoSHReportGroup
    {
        /// <summary>The group's name, as lists show it; "" when there is no such group.</summary>
        public string GetCodeAndDescription(int iReportDefinitionGroupID)
        {
            SQLString sql = new SQLString("SELECT ReportDefinitionGroup FROM RPReportDefinitionGroups WHERE ReportDefinitionGroupID = [@ID]");
            sql.addInt("ID", iReportDefinitionGroupID);
            return Connection.GetSingleDBValueString(sql);
        }
    }
}
