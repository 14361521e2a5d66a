/*
 * Maps a data migration sheet name to the import class that knows its table, and hands that
 * class's export query to Common.Export through ISheetExport. The constructor picks the class
 * once, and GetExportQuery delegates to it.
 */
using DG.SSLib.ImportClasses;

namespace DG.SSLib
{
    /// <summary>The export of a data migration sheet: the records of its table, laid out as the sheet imports them.</summary>
    public class DataImportExport : ISheetExport
    {
        private readonly SheetImportExportBase _oSheet;

        public DataImportExport(string sSheetName)
        {
            SheetName = sSheetName;
            // Names must match exactly, including case; an unlisted name leaves _oSheet null,
            // which is reported only when the export query is asked for, not here.
            switch (sSheetName)
            {
                case "APVendors": _oSheet = new APVendors(); break;
                case "ICMakes": _oSheet = new ICMakes(); break;
                case "ICModels": _oSheet = new ICModels(); break;
                case "MTModelMeters": _oSheet = new MTModelMeters(); break;
                case "ICItems": _oSheet = new ICItems(); break;
                case "ARCustomers": _oSheet = new ARCustomers(); break;
                case "CMContacts": _oSheet = new CMContacts(); break;
                case "SCEquipments": _oSheet = new SCEquipments(); break;
                case "OBInventory": _oSheet = new OBInventory(); break;
                case "OBAccountsReceivable": _oSheet = new OBAccountsReceivable(); break;
                case "OBAccountsPayable": _oSheet = new OBAccountsPayable(); break;
                case "OBUnearnedBalances-Contract": _oSheet = new OBUneanredBalances_Contract(); break;
                case "OBUnearnedBalances-EquipItem": _oSheet = new OBUnearnedBalances_Equipment(); break;
                case "OBUnearnedBalances-MeterGroup": _oSheet = new OBUnearnedBalances_MeterGroup(); break;
                case "GLAssets": _oSheet = new GLAssets(); break;
                case "SCContractDetailLeases": _oSheet = new SCContractDetailLeases(); break;
            }
        }

        public string SheetName { get; private set; }

        public string GetExportQuery()
        {
            // A sheet with no import class stops the export with an InformationalException naming
            // the sheet, before any query runs and before Common.WriteTable clears the sheet.
            if (_oSheet == null) throw new DG.Exceptions.InformationalException("The sheet \"" + SheetName + "\" cannot be exported.");
            return _oSheet.GetExportQuery();
        }
    }
}
