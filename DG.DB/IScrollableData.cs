using System;
using DG.Common.Utils;

namespace DG.DB
{
    /// <summary>Rows of a query reached by position: Open gives the row count, ScrollTo makes a row current.</summary>
    public interface IScrollableData : IDisposable
    {
        int PageSize { get; set; }
        bool IsOpen { get; }
        int Open(SQLString sql);
        void ScrollTo(int iIndex);
        object FieldValue(int iField);
        string ForceFieldValueStringFormatted(int iField, Format.DataFormatHint hint);
        void Close();
    }
}
