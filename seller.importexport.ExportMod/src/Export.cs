/*
 * Sends a host purchase order to its mapped vendor and answers price checks. Configure, called
 * through Init or ExportPO, must run before ExportPONoUI, because every container lookup throws
 * until then. ExportPONoUI loads the order and seller, checks the export service supports that
 * seller, and marks the PO in progress. It then exports the order and either confirms it with the
 * seller's reference or marks it failed. ExportPO adds a wait cursor and message boxes around it.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using DG.Utils.LBI;

using seller.importexport.core;
using seller.importexport.core.dependencies;
using seller.importexport.core.interfaces;
using seller.importexport.ExportMod.dependencies;
using seller.importexport.ExportMod.conversion;
using seller.importexport.vendorconnector.eautomate;

namespace seller.importexport.ExportMod
{
    public class Export : _AssemblyEntryPoint, IExportModExport, IStockPriceCheck
    {
        public Export()
            : this(DependencyManager.GetDependencyContainer())
        {
        }
    
        public Export(IDependencyContainer dependencyContainer) : base(dependencyContainer) { }
        
        /// <summary>
        /// Checks the vendor-system connection string here, since Configure only checks the host
        /// string: null gives ArgumentNullException and an empty string gives ArgumentException.
        /// </summary>
        public void Init(string connectionstring, string eaconnectionstring, int exportmoduleid)
        {
            if (eaconnectionstring == null)
            {
                throw new ArgumentNullException("eaconnectionstring");
            }
            if (string.IsNullOrEmpty(eaconnectionstring))
            {
                throw new ArgumentException("eaconnectionstring");
            }

            Configure(connectionstring, eaconnectionstring, exportmoduleid);
        }

        /// <summary>
        /// Returns true only when the export comes back with a non-empty seller reference.
        /// Exceptions reach the caller after the PO is marked failed, if the repository was
        /// resolved.
        /// </summary>
        public bool ExportPONoUI(int iPOID, ref string sResult)
        {
            IOrderRepository orderrepository = null;

            try
            {
                orderrepository = _DependencyContainer.GetInstance<IOrderRepository>();

                // The integer PO id is passed as its decimal string, so 1042 becomes "1042", and
                // every repository call below uses that same form.
                Order order = orderrepository.GetOrder(Convert.ToString(iPOID));
                // An order with no buyer reference is treated the same as a missing order.
                if (order == null || string.IsNullOrWhiteSpace(order.Reference.BuyerReference))
                {
                    throw new Exception("Order could not be found");
                }

                // The seller is found by the PO id rather than a vendor id, and a seller without
                // an Id counts as unmapped.
                Seller seller = _DependencyContainer.GetInstance<ISellerRepository>().GetSellerForOrder(Convert.ToString(iPOID));
                if (seller == null || string.IsNullOrWhiteSpace(seller.Id))
                {
                    throw new Exception("Vendor has not been mapped to VendorConnector vendor");
                }

                IOrderExportService orderexportservice = _DependencyContainer.GetInstance<IOrderExportService>();
                // A missing service and a service that refuses this seller give the same error.
                if (orderexportservice == null || !orderexportservice.CanExportOrder(seller))
                {
                    throw new Exception("Order export is not supported for this vendor");
                }

                // Set just before the vendor call; each path below replaces it with succeeded or
                // failed, including the exception path handled in the catch blocks.
                orderrepository.SetPOState(Convert.ToString(iPOID), PSNCommunicationState.TransmissionInProgress);

                Order orderresult = orderexportservice.ExportOrder(seller, order);

                // A null result, a null Reference, or a null or empty seller reference all count
                // as a failed submission rather than an exception.
                if (orderresult != null && orderresult.Reference != null && orderresult.Reference.SellerReference != null && orderresult.Reference.SellerReference.Length > 0)
                {
                    orderrepository.ConfirmOrder(Convert.ToString(iPOID), orderresult.Reference.SellerReference);
                    orderrepository.SetPOState(Convert.ToString(iPOID), PSNCommunicationState.TransmissionSucceeded);
                    sResult = "Hooray!";
                    return true;
                }
                else
                {
                    orderrepository.SetPOState(Convert.ToString(iPOID), PSNCommunicationState.TransmissionFailed);
                    sResult = "Submission Failed!";
                    return false;
                }
            }
            catch (MemberAccessException)
            {
                // Catches the exception the base class throws when the container is used before
                // Configure; the PO state is left unchanged on this path.
                throw new ApplicationException("Init must be called before exporting");
            }
            catch
            {
                // The repository is still null when resolving it was the failing step, so no
                // failed state can be recorded.
                if (orderrepository != null)
                {
                    orderrepository.SetPOState(Convert.ToString(iPOID), PSNCommunicationState.TransmissionFailed);
                }

                throw;
            }
        }

        /// <summary>
        /// Exports an order.
        /// </summary>
        /// <param name="sConnectString"></param>
        /// <param name="iExportModuleID"></param>
        /// <param name="iPOID"></param>
        /// <returns></returns>
        public bool ExportPO(string sConnectString, int iExportModuleID, int iPOID)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // Only the host connection string is registered here; the vendor-system string
                // stays null, unlike after Init.
                Configure(sConnectString, exportmoduleid: iExportModuleID);

                string sResult = "";
                // A false result and an exception both end in a failure message box, with the
                // result text or the full exception text.
                if (ExportPONoUI(iPOID, ref sResult))
                {
                    ShowMessage("PO successfully exported.", "PO Exported");
                    return true;
                }
                else
                {
                    ShowMessage(string.Format("PO export failed.\r\n{0}", sResult), "PO Export Failed");
                }

            }
            catch (Exception ex)
            {
                // Any exception, including the ApplicationException for an unconfigured container,
                // is shown to the user and turned into false instead of being rethrown.
                ShowMessage(string.Format("PO export failed.\r\n{0}", ex.ToString()), "PO Export Failed");
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            return false;
        }

        private void ShowMessage(string message, string caption)
        {
            MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Price check for a single item at time of quote. Not supported; always returns an error entry.
        /// </summary>
        /// <param name="connectionstring">Host database connection string.</param>
        /// <param name="exportmoduleid">Id of the host's record for this module.</param>
        /// <param name="itemid">Item identifier</param>
        /// <param name="vendorid">Vendor identifier</param>
        /// <returns>Price information for the item.</returns>
        public StockPriceCheckInfo CheckPriceForItem(string connectionstring, int exportmoduleid, int itemid, int vendorid)
        {
            return PriceAvailabilityConversion.ConvertTo_StockPriceCheckInfo_FromErrorMessage("Price check has not yet been implemented for the Vendor Connector Export Module.");
        }

        /// <summary>
        /// Price check for all items for the supplier.
        /// </summary>
        /// <param name="connectionstring">Host database connection string.</param>
        /// <param name="exportmoduleid">Id of the host's record for this module.</param>
        /// <param name="vendorid">Vendor identifier</param>
        /// <returns>Price information array for the vendor.</returns>
        public StockPriceCheckInfo[] CheckPricesForVendor(string connectionstring, int exportmoduleid, int vendorid)
        {
            // Unlike ExportPONoUI, problems are reported as a one-element array holding an error
            // entry rather than thrown.
            Configure(connectionstring, exportmoduleid: exportmoduleid);

            Seller seller = _DependencyContainer.GetInstance<ISellerRepository>().GetSeller(Convert.ToString(vendorid));

            if (seller == null || string.IsNullOrWhiteSpace(seller.Id))
            {
                return new StockPriceCheckInfo[] { PriceAvailabilityConversion.ConvertTo_StockPriceCheckInfo_FromErrorMessage("Vendor has not been mapped to VendorConnector vendor") };
            }

            IPriceAvailabilityService priceavailabilityservice = _DependencyContainer.GetInstance<IPriceAvailabilityService>();
            if (priceavailabilityservice == null || !priceavailabilityservice.CanGetPriceAndAvailability(seller))
            {
                return new StockPriceCheckInfo[] { PriceAvailabilityConversion.ConvertTo_StockPriceCheckInfo_FromErrorMessage("Price and availability check is not supported for this vendor") };
            }

            // Each item is converted on its own, and a null item becomes an error entry rather
            // than being dropped, so the array length equals the item count.
            return priceavailabilityservice.GetPriceAndAvailability(seller).Select(x => x.ConvertTo_StockPriceCheckInfo()).ToArray();
        }
    }
}
