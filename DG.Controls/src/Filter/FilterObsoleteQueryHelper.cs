using System;
using System.Xml;

using DG.DB.Utils.ControlBL;

namespace DG.Controls.Filter
{
    /// <summary>
    /// A helper class meant to be used exclusively to update LEClassProperties that became
    /// obsolete, can still load from those (hence the helper class), and are supposed to be saved
    /// as XML in the database and reset those old value for good.
    /// </summary>
    public class FilterObsoleteQueryHelper
    {
        private DGFilter _oFilterToHelp;

        /// <summary>
        /// Constructor for the filter obsolete query helper
        /// </summary>
        /// <param name="oFilterToHelp">The LEClassProperties instance to help manage properties that are obsolete</param>
        public FilterObsoleteQueryHelper(DGFilter oFilterToHelp)
        {
            _oFilterToHelp = oFilterToHelp;
        }

        [Obsolete("This method is a temporary way to upgrade old state info stored as specialized sql into current XML, use it only if you have to.")]
        /// <summary>
        /// Checks if the given WHERE clause is in XML format or not and returns the XML equivalent of the simple WHERE clause
        /// </summary>
        /// <param name="oFilter">Filter instance to get defaults from</param>
        /// <param name="sWHERE">WHERE clause to check for XML</param>
        /// <returns>XML equivalent</returns>
        public static string ConvertWhereToXMLIfNeeded(DGFilter oFilter, string sWHERE)
        {
            // Input that already starts with "<" is taken as stored XML state and returned
            // unchanged; anything else is treated as a legacy WHERE clause and converted as
            // non-complex. A null clause throws here.
            if (sWHERE.Trim().StartsWith("<")) return sWHERE;
            else return GetXMLFromWhereStatement(oFilter, sWHERE, false);
        }

        [Obsolete("This method is a temporary way to upgrade old state info stored as specialized sql into current XML, use it only if you have to.")]
        /// <summary>
        /// Returns XML from the given where statement
        /// </summary>
        /// <param name="sDialogType">Filter display type</param>
        /// <param name="sWhere">WHERE clause</param>
        /// <param name="bComplex">Is WHERE complex?</param>
        /// <returns></returns>
        public static string GetXMLFromWhereStatement(string sDialogType, string sWhere, bool bComplex)
        {
            // A fresh filter is initialised from the filter set loaded for the given dialog type,
            // so the conversion has column definitions to map against.
            DGFilter oFilter = new DGFilter();
            CoListDialogFilterSet oSet = new CoListDialogFilterSet();
            oSet.Load(sDialogType);
            oFilter.InitFilterSet(oSet);
            return GetXMLFromWhereStatement(oFilter, sWhere, bComplex);
        }

        [Obsolete("This method is a temporary way to upgrade old state info stored as specialized sql into current XML, use it only if you have to.")]
        /// <summary>
        /// Returns XML from the given where statement
        /// </summary>
        /// <param name="oFilter">Filter instance to get defaults from</param>
        /// <param name="sWhere">WHERE clause</param>
        /// <param name="bComplex">Is WHERE complex?</param>
        /// <returns></returns>
        public static string GetXMLFromWhereStatement(DGFilter oFilter, string sWhere, bool bComplex)
        {
            FilterObsoleteQueryHelper oHelper = new FilterObsoleteQueryHelper(oFilter);
            return oHelper.LoadFromWhereStatement(sWhere, bComplex);
        }

        [Obsolete("This method is a temporary way to upgrade old state info stored as specialized sql into current XML, use it only if you have to.")]
        /// <summary>
        /// Load state from WHERE clause
        /// </summary>
        /// <returns>XML equivalent of the query</returns>
        public string LoadFromWhereStatement(string sWhere, bool bComplex)
        {
            // Besides returning the XML, this overwrites the helped filter's current state with
            // it, so the instance passed to the constructor is changed as a side effect.
            XmlDocument doc = LegacyWhereConversion.GetFilterStateFromQuery(_oFilterToHelp._oFilterSet, sWhere, bComplex);
            string sXml = doc.OuterXml;
            _oFilterToHelp.SetStateXML(sXml);
            return sXml;
        }
    }
}
