using System;
using DG.Utils.COM;

namespace DG.SSLib.Excel
{
    /// <summary>
    /// The Excel instance the tools work in, handed over by the workbook (fenreTec.SSI.ExcelAppInit /
    /// ExcelRefresh); reached by late binding.
    /// </summary>
    public static class Application
    {
        private static DGLateBoundComObject s_app;

        public static void SetInstanceFromObj(object xlApp)
        {
            s_app = new DGLateBoundComObject(xlApp);
        }

        public static DGLateBoundComObject Instance
        {
            get
            {
                if (s_app == null || s_app.InternalObject == null)
                    throw new DG.Exceptions.InformationalException("The spreadsheet tools have not been given Excel (ExcelAppInit).");
                return s_app;
            }
        }

        public static Worksheet ActiveSheet
        {
            get { return new Worksheet(Instance.GetPropertyObject("ActiveSheet")); }
        }

        /// <summary>The sheet of the active workbook named sName; null when there is none.</summary>
        public static Worksheet FindSheet(string sName)
        {
            try
            {
                return new Worksheet(Instance.GetPropertyObject("ActiveWorkbook").GetPropertyObject("Worksheets").GetPropertyObject("Item", sName));
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>The sheet named sName (the active sheet for none); an unknown name is refused.</summary>
        public static Worksheet GetSheet(string sName)
        {
            if (string.IsNullOrEmpty(sName)) return ActiveSheet;
            Worksheet ws = FindSheet(sName);
            if (ws == null)
                throw new DG.Exceptions.InformationalException("The workbook has no sheet named \"" + sName + "\".");
            return ws;
        }

        /// <summary>The sheet named sName, added to the active workbook when it lacks one.</summary>
        public static Worksheet GetOrAddSheet(string sName)
        {
            if (string.IsNullOrEmpty(sName)) return ActiveSheet;
            Worksheet ws = FindSheet(sName);
            if (ws != null) return ws;
            DGLateBoundComObject objWs = new DGLateBoundComObject(Instance.GetPropertyObject("ActiveWorkbook").GetPropertyObject("Worksheets").InvokeMethod("Add"));
            objWs.SetProperty("Name", sName);
            return new Worksheet(objWs);
        }
    }
}
