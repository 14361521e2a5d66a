/*
 * Looks up installed products on the web service by id and keeps them in a static dictionary
 * shared by all callers, under a lock, until ClearAllInstalledProducts.
 * GetAutoTaskInstalledProduct creates the object, fills it through Load and caches it. Load
 * resolves the product through CoSCAutoTaskProduct's cache and turns null service fields into
 * empty strings or Basic.DateNull.
 */
using System;
using System.Collections.Generic;
using System.Text;

using DG.DB.Utils;

using net = eAgent.TaskEngine.net;

namespace AutotaskDataSet
{
    /// <summary>
    /// Caches installed products (a customer's device) by id, each with its product through the product cache.
    /// </summary>
    public class CoSCAutoTaskInstalledProduct
    {
        #region ClassVariables

        private static Dictionary<long, CoSCAutoTaskInstalledProduct> _ATInstalledProducts = new Dictionary<long, CoSCAutoTaskInstalledProduct>();

        #endregion

        #region Methods

        public static void ClearAllInstalledProducts()
        {
            if (_ATInstalledProducts.Count > 0)
            {
                lock (_ATInstalledProducts) _ATInstalledProducts.Clear();
            }
        }

        #endregion

        #region Properties

        public CoSCAutoTaskProduct Product;
        public string ReferenceNumber;
        public string SerialNumber;
        /// <summary>
        /// Starts at Basic.DateNull, so a failed lookup and a product with no warranty date look
        /// the same.
        /// </summary>
        public DateTime WarrantyExpirationDate = Basic.DateNull;
        public string Location;

        #endregion

        #region Functions

        /// <summary>The cached installed product, else read and cached (an id not found is cached empty).</summary>
        public static CoSCAutoTaskInstalledProduct GetAutoTaskInstalledProduct(net.autotask.webservices5.ATWS atws, int iInstalledProductID)
        {
            // Load, and with it the product lookup, runs inside this lock.
            lock (_ATInstalledProducts)
            {
                CoSCAutoTaskInstalledProduct oIP;
                if (!_ATInstalledProducts.TryGetValue(iInstalledProductID, out oIP))
                {
                    oIP = new CoSCAutoTaskInstalledProduct();
                    // Cached even when Load finds nothing. Every field then keeps its default:
                    // Product and the strings null, the date Basic.DateNull.
                    oIP.Load(atws, iInstalledProductID);
                    _ATInstalledProducts.Add(iInstalledProductID, oIP);
                }
                return oIP;
            }
        }

        /// <summary>
        /// Public, so it can also fill an object outside the cache. A failed query leaves the
        /// existing field values as they were.
        /// </summary>
        public void Load(net.autotask.webservices5.ATWS atws, int iInstalledProductID)
        {
            StringBuilder sbQuery = new StringBuilder();
            sbQuery.Append("<queryxml version=\"1.0\">");
            sbQuery.Append("<entity>InstalledProduct</entity>");
            sbQuery.Append("<query><field>id<expression op=\"equals\">" + iInstalledProductID.ToString() + "</expression></field></query>");
            sbQuery.Append("</queryxml>");
            net.autotask.webservices5.ATWSResponse atwr = atws.query(sbQuery.ToString());
            if (atwr.ReturnCode >= 0 && atwr.EntityResults != null && atwr.EntityResults.Length > 0)
            {
                net.autotask.webservices5.InstalledProduct atwsIP = (net.autotask.webservices5.InstalledProduct)atwr.EntityResults[0];
                // A missing ProductID leaves Product null rather than querying for one.
                this.Product = atwsIP.ProductID == null ? null : CoSCAutoTaskProduct.GetAutoTaskProduct(atws, (int)atwsIP.ProductID);
                this.ReferenceNumber = atwsIP.ReferenceNumber == null ? string.Empty : (string)atwsIP.ReferenceNumber;
                this.SerialNumber = atwsIP.SerialNumber == null ? string.Empty : (string)atwsIP.SerialNumber;
                // The date is unboxed straight to DateTime; null becomes Basic.DateNull, matching
                // the field's starting value.
                this.WarrantyExpirationDate = atwsIP.WarrantyExpirationDate == null ? Basic.DateNull : (DateTime)atwsIP.WarrantyExpirationDate;
                this.Location = atwsIP.Location == null ? string.Empty : (string)atwsIP.Location;
            }
        }

        #endregion
    }
}
