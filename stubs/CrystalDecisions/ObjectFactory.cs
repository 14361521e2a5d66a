// Stand-in for the Crystal Reports runtime's COM entry point (ProgID CrystalReports13.ObjectFactory.1):
// the runtime counts as installed when this class can be made.
using System.Runtime.InteropServices;

namespace CrystalDecisions.CrystalReports.Engine
{
    [ComVisible(true)]
    [ProgId("CrystalReports13.ObjectFactory.1")]
    public class ObjectFactory
    {
        public ReportDocument CreateObject()
        {
            return new ReportDocument();
        }
    }
}
