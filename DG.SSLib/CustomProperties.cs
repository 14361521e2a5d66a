using DG.SSLib.ImportClasses;

namespace DG.SSLib
{
    /// <summary>Custom property values, one property per row, of the records of the table the sheet is named after.</summary>
    public static class CustomProperties
    {
        public static void Import(string sSheetName) { new CustomPropertyRows(sSheetName).Import(); }

        public static void Validate(string sSheetName) { new CustomPropertyRows(sSheetName).Validate(); }

        public static void Export(string sSheetName) { Common.Export(new CustomPropertyRows(sSheetName), -1, -1); }

        public static void ClearSheet(string sSheetName) { Common.ClearSheet(sSheetName); }
    }

    /// <summary>Custom property values, one property per column, of the records of the table the sheet is named after.</summary>
    public static class CustomProps
    {
        public static void Export(string sSheetName) { Common.Export(new CustomPropsInsertUpdate(sSheetName), -1, -1); }

        public static void ClearSheet(string sSheetName) { Common.ClearSheet(sSheetName); }
    }
}
