/*
 * Turns server data into JSON text for the site's pages; every method that returns a string ends
 * in JSONify, which uses JavaScriptSerializer with the largest allowed length. JSONResponse reads
 * named members of any objects by reflection. The grid methods build jqGrid column definitions
 * from a list dialog or lookup control, and build rows either as one page of a scrollable cursor
 * or as every row of a result set. Async actions fill a SimpleResponse and use OnException to turn
 * a failure into its error fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Web.Script.Serialization;
using DG.DB;
using DG.DB.Utils.ControlBL;

namespace EvdaTia
{
    /// <summary>The site's JSON answers to the pages' async calls (JavaScriptSerializer), and jqGrid data.</summary>
    public static class JSON
    {
        /// <summary>The answer of an async page action.</summary>
        public class SimpleResponse
        {
            /// <summary>
            /// The lower-case field names become the JSON keys exactly as written, because the
            /// serializer takes member names unchanged.
            /// </summary>
            public bool succeeded;
            public string resultData;
            public string errorType;
        }

        public static string JSONify(object o)
        {
            // MaxJsonLength is raised because the serializer throws when its output passes the
            // default limit, which whole result sets can reach.
            return new JavaScriptSerializer { MaxJsonLength = int.MaxValue }.Serialize(o);
        }

        public static void OnException(SimpleResponse res, Exception ex)
        {
            res.succeeded = false;
            // Only the short type name is sent, for example "ArgumentException", without its
            // namespace or stack trace.
            res.errorType = ex.GetType().Name;
            res.resultData = ex.Message;
        }

        /// <summary>The named fields/properties of each item, as an array of objects.</summary>
        public static string JSONResponse(IEnumerable items, string[] arFields)
        {
            var lst = new List<Dictionary<string, object>>();
            foreach (object item in items)
            {
                var row = new Dictionary<string, object>();
                Type t = item.GetType();
                foreach (string sField in arFields)
                {
                    // A public field is tried first, then a public property, by exact
                    // case-sensitive name. A name that matches neither still gets a key, with the
                    // value null.
                    FieldInfo fi = t.GetField(sField);
                    PropertyInfo pi = t.GetProperty(sField);
                    row[sField] = fi != null ? fi.GetValue(item) : pi != null ? pi.GetValue(item, null) : null;
                }
                lst.Add(row);
            }
            return JSONify(lst);
        }

        public static string getCultureData(CultureInfo ci)
        {
            var nf = ci.NumberFormat;
            var df = ci.DateTimeFormat;
            // Gives the browser the culture's separators and date and time patterns. For en-US,
            // decimal is ".", group is "," and shortDate is "M/d/yyyy".
            return JSONify(new Dictionary<string, object> {
                { "name", ci.Name }, { "decimal", nf.NumberDecimalSeparator }, { "group", nf.NumberGroupSeparator },
                { "currency", nf.CurrencySymbol }, { "shortDate", df.ShortDatePattern }, { "shortTime", df.ShortTimePattern } });
        }

        /// <summary>The grid's definition: title and columns.</summary>
        public static string getJSONGridData(CoListDialog control) { return GridData(control.DialogTitle, control.ColumnSettings); }

        public static string getJSONGridData(CoLookupCtrlType control) { return GridData(control.LookupType, CoListDialog.ParseColumnString(control.ColumnString)); }

        private static string GridData(string sTitle, SortedList columns)
        {
            var cols = new List<Dictionary<string, object>>();
            // SortedList.Values comes in key order, so the columns appear in the order of their
            // sorted keys.
            foreach (ColumnInfo ci in columns.Values)
                cols.Add(new Dictionary<string, object> { { "name", ci.ColumnName }, { "width", ci.ColumnWidth } });
            return JSONify(new Dictionary<string, object> { { "title", sTitle }, { "cols", cols } });
        }

        public static string JSONGridResponse(IScrollableData cursor, int iTotalRecords, int iPage, CoLookupCtrlType control)
        {
            return GridPage(cursor, iTotalRecords, iPage, CoListDialog.ParseColumnString(control.ColumnString).Count);
        }

        /// <summary>
        /// The cast picks the Results overload that takes a CoListDialog, because a bare null would
        /// be ambiguous. That overload never reads its control.
        /// </summary>
        public static string JSONGridResponse(Results rs, CoLookupCtrlType control) { return JSONGridResponse(rs, (CoListDialog)null); }

        /// <summary>One page of a cursor in jqGrid's form (page, total pages, records, rows of cells).</summary>
        public static string JSONGridResponse(IScrollableData cursor, int iTotalRecords, int iPage, CoListDialog control)
        {
            return GridPage(cursor, iTotalRecords, iPage, control.ColumnSettings.Count);
        }

        private static string GridPage(IScrollableData cursor, int iTotalRecords, int iPage, int iCols)
        {
            // PageSize is kept at 1 or more, so the paging arithmetic and the page count never
            // divide by zero.
            int iPageSize = Math.Max(1, cursor.PageSize);
            var rows = new List<object>();
            // The loop runs from the page's first absolute index up to the end of the page or the
            // record count, whichever comes first. For example, page size 20, page 3 and 45
            // records give indexes 40 to 44 and 3 pages in total. A page past the end gives no
            // rows.
            for (int i = (iPage - 1) * iPageSize; i < Math.Min(iTotalRecords, iPage * iPageSize); i++)
            {
                cursor.ScrollTo(i);
                var cells = new List<string>();
                for (int c = 0; c < iCols; c++)
                    cells.Add(Convert.ToString(cursor.FieldValue(c)));
                // The id is the absolute zero-based row index, not the row's position within the
                // page.
                rows.Add(new Dictionary<string, object> { { "id", i }, { "cell", cells } });
            }
            return JSONify(new Dictionary<string, object> {
                { "page", iPage }, { "total", (iTotalRecords + iPageSize - 1) / iPageSize }, { "records", iTotalRecords }, { "rows", rows } });
        }

        /// <summary>All rows of a result set in jqGrid's form.</summary>
        public static string JSONGridResponse(Results rs, CoListDialog control)
        {
            var rows = new List<object>();
            int i = 0;
            // Each row is read at the cursor's current position before MoveNext is called. A null
            // rs gives no rows but still reports page 1 of 1 with 0 records. After the call the
            // result set has been read to its end.
            while (rs != null && rs.HasMoreRecords())
            {
                var cells = new List<string>();
                for (int c = 0; c < rs.ColumnCount(); c++)
                    cells.Add(rs.FieldValueString(c));
                rows.Add(new Dictionary<string, object> { { "id", i++ }, { "cell", cells } });
                rs.MoveNext();
            }
            return JSONify(new Dictionary<string, object> { { "page", 1 }, { "total", 1 }, { "records", rows.Count }, { "rows", rows } });
        }
    }
}
