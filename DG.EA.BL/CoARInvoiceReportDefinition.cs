namespace DG.EA.BL
{
    /// <summary>One further layout of an invoice's report definition group, with the file format it is exported in.</summary>
    public class CoARInvoiceReportDefinition
    {
        public int ReportDefinitionID;
        public bool UseCustomReportFolder;
        public bool IsSystem;
        public int CrystalExportFormatID;
    }
}
