/*
 * Keeps a static list of the tax category IDs that carry a nonzero rate in a region, read from the
 * ATWS web service. LoadTaxesForRegion queries the Tax entities whose TaxRegionID matches and adds
 * each qualifying category once. IsTaxableForCategory then answers by list membership. Loading
 * appends without emptying the list, so ClearAllTaxes must run first if only one region's
 * categories should count.
 */
using System.Collections.Generic;
using System.Text;

using DG.DB.Utils;

using net = eAgent.TaskEngine.net;

namespace AutotaskDataSet
{
    class CoSCAutoTaskTax
    {
        #region ClassVariables

        private static List<int> _ATTaxByRegion = new List<int>();

        #endregion

        #region Methods

        public static void ClearAllTaxes()
        {
            if (_ATTaxByRegion.Count > 0)
            {
                lock (_ATTaxByRegion) _ATTaxByRegion.Clear();
            }
        }

        public static bool IsTaxableForCategory(int iTaxCategoryID)
        {

            lock (_ATTaxByRegion)
            {
                return _ATTaxByRegion.Contains(iTaxCategoryID);
            }
        }

        public static void LoadTaxesForRegion(net.autotask.webservices5.ATWS atws, int RegionID)
        {
            net.autotask.webservices5.ATWSResponse atwr = null;
            StringBuilder sbQuery = new StringBuilder();

            sbQuery.Append("<queryxml version=\"1.0\">");
            sbQuery.Append("<entity>Tax</entity>");
            sbQuery.Append("<query><field>TaxRegionID<expression op=\"equals\">" + RegionID.ToString() +
                           "</expression></field></query>");
            sbQuery.Append("</queryxml>");
            atwr = atws.query(sbQuery.ToString());
            if (atwr.ReturnCode >= 0)
            {
                foreach (net.autotask.webservices5.Tax atwsTax in atwr.EntityResults)
                {
                    // The instance only carries the parsed rate and category for the test below;
                    // it is not stored.
                    CoSCAutoTaskTax sstTax = new CoSCAutoTaskTax();
                    sstTax.TaxCategoryID = atwsTax.TaxCategoryID == null ? 0 : (int)atwsTax.TaxCategoryID;
                    sstTax.TaxRate = atwsTax.TaxRate == null ? 0.0d : (double)(decimal)atwsTax.TaxRate;
                    // Example: taxes (category 5, rate 0.08), (5, 0.05) and (7, 0) leave the list
                    // as [5], so category 7 is not taxable.
                    if (sstTax.TaxCategoryID != 0 && !_ATTaxByRegion.Contains(sstTax.TaxCategoryID) &&
                        sstTax.TaxRate != 0.0d)
                    {
                        _ATTaxByRegion.Add(sstTax.TaxCategoryID);
                    }

                }
            }
        }

        #endregion

        #region Properties

        public double TaxRate;
        public int TaxCategoryID;

        #endregion

    }
}
