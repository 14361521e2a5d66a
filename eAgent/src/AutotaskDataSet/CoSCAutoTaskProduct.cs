/*
 * Caches product descriptions read from the ATWS web service in one static dictionary keyed by
 * product ID and shared across the process. GetAutoTaskProduct returns a cached object when one
 * exists. Otherwise it creates one, has Load query the service for that ID, then stores and
 * returns it, all under a lock on the dictionary. ClearAllProducts empties the cache so that later
 * lookups query the service again.
 */
using System.Collections.Generic;
using System.Text;

using DG.DB.Utils;


using net = eAgent.TaskEngine.net;

namespace AutotaskDataSet
{
    public class CoSCAutoTaskProduct
    {
        #region ClassVariables

        /// <summary>
        /// Shared by every caller and instance; the int IDs used for lookup widen to long keys, and
        /// entries live until ClearAllProducts runs.
        /// </summary>
        private static Dictionary<long, CoSCAutoTaskProduct> _ATProducts = new Dictionary<long, CoSCAutoTaskProduct>();

        #endregion

        #region Methods

        /// <summary>
        /// Returns the shared dictionary itself, so the caller sees later additions and clears.
        /// </summary>
        public Dictionary<long, CoSCAutoTaskProduct> GetAllProducts()
        {
            return _ATProducts;
        }

        public static void ClearAllProducts()
        {
            lock (_ATProducts)
            {
                if (_ATProducts.Count > 0)
                {
                    _ATProducts.Clear();
                }
            }
        }

        #endregion

        #region Properties

        public string Description;

        #endregion

        #region Functions

        public static CoSCAutoTaskProduct GetAutoTaskProduct(net.autotask.webservices5.ATWS atws, int iProductID)
        {
            lock (_ATProducts)
            {
                if (_ATProducts.ContainsKey(iProductID))
                {
                    return _ATProducts[iProductID];
                }
                else
                {
                    CoSCAutoTaskProduct oATProduct = new CoSCAutoTaskProduct();
                    // Load runs while the lock is held, so other threads wanting any product wait
                    // for this web call; if Load throws, nothing is added and the next call
                    // retries.
                    oATProduct.Load(atws, iProductID);
                    _ATProducts.Add(iProductID, oATProduct);
                    return oATProduct;
                }

            }

        }

        public void Load(net.autotask.webservices5.ATWS atws, int iProductID)
        {
            net.autotask.webservices5.ATWSResponse atwr = null;
            StringBuilder sbQuery = new StringBuilder();

            sbQuery.Append("<queryxml version=\"1.0\">");
            sbQuery.Append("<entity>Product</entity>");
            sbQuery.Append("<query><field>id<expression op=\"equals\">" + iProductID.ToString() + "</expression></field></query>");
            sbQuery.Append("</queryxml>");
            atwr = atws.query(sbQuery.ToString());

            // With a negative return code or no match, Description stays null and that object is
            // still cached.
            if (atwr.ReturnCode >= 0 && atwr.EntityResults.Length > 0)
            {
                net.autotask.webservices5.Product atwsProduct = (net.autotask.webservices5.Product)atwr.EntityResults[0];
                Description = atwsProduct.Description == null ? string.Empty : (string)atwsProduct.Description;

            }
        }

        #endregion

    }
}
