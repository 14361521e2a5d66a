namespace DG.SSLib
{
    /// <summary>What Common.Export writes: the rows of a query into a sheet.</summary>
    public interface ISheetExport
    {
        /// <summary>The sheet written ("" for the active sheet).</summary>
        string SheetName { get; }

        /// <summary>The query whose rows are written.</summary>
        string GetExportQuery();
    }
}
