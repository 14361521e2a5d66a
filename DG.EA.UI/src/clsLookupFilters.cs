/*
 * Loads the filters defined for a lookup control on a form, and the values each filter depends on.
 * CoLookupFilters.Load first checks the LookupFilters cache under a key built from form ID, lookup
 * name and control type. On a miss it runs a stored procedure, builds one CoLookupFilter per row
 * and writes the list back to the cache. Each CoLookupFilter reads its dependent replace values
 * from the database on first request and keeps them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using DG.Utils;
using DG.Utils.UI;

using DG.DB;
using DG.DB.Utils;
using static DG.DB.Utils.Core;
using static DG.DB.Utils.Core.Cache;
using DG.DB.Utils.ControlBL;

namespace DG.EA.UI
{
    [ProgId("CoLookupFilter_NET.CoLookupFilter")]
    public class CoLookupFilter
    {
        private const string ME_NAME = "CoLookupFilter";

        public string FilterName = string.Empty;
        public string DisplayName = string.Empty;
        public string FilterString = string.Empty;
        public string FilterStringToExec = string.Empty;

        private int _lTypeFilterID;
        private int _lTypeFormFilterID;
        public bool Complex;
        public bool CodeDependent;
        public bool StaticFilter;
        public string CodeDependentDisplayValue = string.Empty;

        private CoSQLReplaceValues _objSQLReplaceValues;

        /// <summary>
        /// Reads the current row only, and the caller advances the record set. All fields stay
        /// unchanged when no row remains.
        /// </summary>
        internal void Load(Results rs)
        {
            if (rs.HasMoreRecords())
            {
                _lTypeFilterID = rs.FieldValueInt("TypeFilterID");
                _lTypeFormFilterID = rs.FieldValueInt("TypeFormFilterID");
                FilterName = rs.FieldValueString("FilterName");
                DisplayName = rs.FieldValueString("DisplayName");
                FilterString = rs.FieldValueString("FilterString");
                Complex = rs.FieldValueBool("Complex");
                CodeDependent = rs.FieldValueBool("CodeDependent");
                StaticFilter = rs.NZFieldValueBool("StaticFilter");
            }
        }

        /// <summary>
        /// Built once and then reused. The first call creates the collection, and only when the
        /// form filter ID is positive fills it with one entry per row returned for that ID;
        /// otherwise it stays empty. Later calls return the same instance, even if the first query
        /// returned nothing.
        /// </summary>
        public CoSQLReplaceValues DependentReplaceValues
        {
            get
            {
                Results rs=null;
                string strExecFilterString=string.Empty;
                if (_objSQLReplaceValues == null)
                {
                    _objSQLReplaceValues = new CoSQLReplaceValues();
                    if (_lTypeFormFilterID > 0)
                    {
                        if (Connection.GetResults("EXEC CtlGetLookUpCtrlTypeFormFilterDpds " + _lTypeFormFilterID.ToString(), out rs))
                        {
                            while (rs.HasMoreRecords())
                            {
                                // Each row supplies the match text, the dependent lookup, its form
                                // ID and field name, and whether it is required; the two remaining
                                // values are passed as empty strings.
                                _objSQLReplaceValues.Add(rs.FieldValueString("ReplaceMatch"), "", "", rs.FieldValueString("DependentLookup"),
                                        rs.FieldValueInt("DependentFormID"), rs.FieldValueString("DependentLookupFieldName"), rs.FieldValueBool("Required"));
                                rs.MoveNext();
                            }
                        }
                        Connection.CloseResults(rs);
                    }
                }

                return _objSQLReplaceValues;
            }
        }

        ~CoLookupFilter()
        {
            try
            {
                _objSQLReplaceValues = null;
            }
            catch (Exception ex)
            {
                ErrMod.DisplayError(ex);
                return;
            }
        }

    }


    [ProgId("CoLookupFilters_NET.CoLookupFilters")]
    public class CoLookupFilters
    {
        private const string ME_NAME = "CoLookupFilters";

        private List<CoLookupFilter> _col;
        private bool _bLoadedFromCache;

        public void Load(int lFormID, string strLookupCtrlType, string strLookupName)
        {
            CoLookupFilter oFilter=null;
            Results rs=null;
            string strExecFilterString=string.Empty;
            // The cache key joins its parts with dashes: form 12, lookup Customers and control
            // type Combo give 12-Customers-Combo.
            _col = (List<CoLookupFilter>)LookupFilters.ReadValue(lFormID + "-" + strLookupName + "-" + strLookupCtrlType);
            if (_col == null)
            {
                // A database read sets LoadedFromCache to false, so callers can tell it apart from
                // a cache hit.
                _bLoadedFromCache = false;
                _col = new List<CoLookupFilter>();
                if (Connection.GetResults("EXEC CtlGetLookUpCtrlTypeFormFilters " + Basic.SQLQuotedString(strLookupCtrlType) + ", " + lFormID.ToString() + ", " + Basic.SQLQuotedString(strLookupName), out rs))
                {
                    while (rs.HasMoreRecords())
                    {
                        oFilter = new CoLookupFilter();
                        oFilter.Load(rs);
                        rs.MoveNext();
                        _col.Add(oFilter);
                    }
                }
                Connection.CloseResults(rs);


                // The list is written back even when the query returned no rows, so an empty list
                // is also stored under the key.
                LookupFilters.WriteValue(lFormID + "-" + strLookupName + "-" + strLookupCtrlType, _col, false);
            }
            else
            {
                _bLoadedFromCache = true;
            }
        }

        public bool LoadedFromCache
        {
            get { return _bLoadedFromCache; }
        }

        /// <summary>
        /// Count and both indexers need Load to have run first, because until then the list is
        /// null.
        /// </summary>
        public int Count
        {
            get { return _col.Count; }
        }

        public CoLookupFilter this[int i]
        {
            get { return _col[i]; }
        }

        /// <summary>
        /// Matches FilterName case-insensitively by upper-casing both sides. Returns the first
        /// match, or null when none matches.
        /// </summary>
        public CoLookupFilter this[string sIndex]
        {
            get
            {
                foreach (CoLookupFilter oFilter in _col)
                {
                    if (oFilter.FilterName.ToUpper() == sIndex.ToUpper())
                    {
                        return oFilter;
                    }
                }
                return null;
            }
        }

        public void Add(CoLookupFilter obj)
        {
            _col.Add(obj);
        }

        ~CoLookupFilters()
        {
        }

    }
}
