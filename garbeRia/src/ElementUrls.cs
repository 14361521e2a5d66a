
namespace garbeRia
{
    /// <summary>
    /// Addresses of the Element Express hosts, read from the program's settings (appSettings).
    /// </summary>
    public class ElementUrls
    {
        public string TransactionURL { get { return AppSettings.Get("ElementTransactionURL"); } }
        public string HostedPaymentsURL { get { return AppSettings.Get("ElementHostedPaymentsURL"); } }
        public string ServiceURL { get { return AppSettings.Get("ElementServiceURL"); } }
        public string ReportingURL { get { return AppSettings.Get("ElementReportingURL"); } }
    }
}
