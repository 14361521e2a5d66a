/*
 * Wraps two library classes for COM. MeterImport handles source-based import and the list of
 * sources, and MeterImportList imports or clears a named sheet. Each call creates a new object, so
 * no state carries between calls.
 */
namespace fenreTec
{
    using System;
    using System.Runtime.InteropServices;
    using DG.SSLib.ImportClasses;
    using DG.SSLib;


    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("4FA11193-33DF-45ef-A0C1-892DB15019A8")]
    public class SSIMeterImport : ISSIMeterImport
    {
        public void Import(string sSource)
        {
            MeterImport objMeterImport = new MeterImport();
            objMeterImport.Import(sSource);
        }
        /// <summary>
        /// The MeterImport built here is used only to read its source string list.
        /// </summary>
        public string[] GetSourcesList()
        {
            MeterImport obj = new MeterImport();

            return obj.getSourceStringList();
        }
        public void ImportList(string sSheet)
        {
            MeterImportList objMeterImportList = new MeterImportList();
            objMeterImportList.Import(sSheet);
        }
        public void Clear(string sSheetName)
        {
            MeterImportList objMeterImportList = new MeterImportList();
            objMeterImportList.ClearSheet(sSheetName);
        }
    }
}
