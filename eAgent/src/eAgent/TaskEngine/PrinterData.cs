/*
 * Holds a printer's name in a public field, with an empty constructor.
 */
using System.Drawing.Printing;
using System.Drawing.Design;

namespace eAgent.TaskEngine
{
    public class PrinterData
    {
        public string Name;

        public PrinterData()
        {
        }
    }
}
