/*
 * Pulls advance shipping notices and invoices for one vendor over a date range and stores them in
 * the host. Both methods follow the same order: configure, find the seller mapped to the vendor
 * id, check the service supports that seller, fetch, count, save and report. recordsRetrieved is
 * the fetched count and recordsAdded is the repository's own count. The return value says only
 * whether anything was fetched, and unmapped vendors or unsupported services throw instead of
 * returning false.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DG.Utils.LBI;

using seller.importexport.core.dependencies;
using seller.importexport.core.interfaces;
using seller.importexport.ExportMod.dependencies;
using seller.importexport.ExportMod.conversion;
using seller.importexport.core;

namespace seller.importexport.ExportMod
{
    public class Import : _AssemblyEntryPoint, IASNImport, IInvoiceImport
    {
        public Import()
            : this(DependencyManager.GetDependencyContainer())
        {
        }

        public Import(IDependencyContainer dependencyContainer) : base(dependencyContainer) { }
        
        public bool ImportASNs
            (string connectionstring,
             int exportmoduleid,
             DateTime from,
             DateTime to,
             int vendorid,
             ref int recordsRetrieved,
             ref int recordsAdded)
        {
            // Must run first, because every container lookup below throws until Configure has been
            // called.
            Configure(connectionstring, exportmoduleid: exportmoduleid);

            Seller seller = _DependencyContainer.GetInstance<ISellerRepository>().GetSeller(Convert.ToString(vendorid));
            if (seller == null || string.IsNullOrWhiteSpace(seller.Id))
            {
                throw new Exception("Vendor has not been mapped to VendorConnector vendor");
            }

            IShippingReceiptImportService shippingreceiptimportservice = _DependencyContainer.GetInstance<IShippingReceiptImportService>();
            if (shippingreceiptimportservice == null || !shippingreceiptimportservice.CanImportShippingReceipts(seller))
            {
                throw new Exception("Shipping receipt import is not supported for this vendor");
            }

            IEnumerable<ShippingReceipt> returnedShippingReceipts =
                shippingreceiptimportservice.ImportShippingReceipts(seller,
                                                                    from,
                                                                    to);

            // A null sequence from the service makes Count throw here, before the null check in
            // ConvertTo_Boolean is reached. The sequence is enumerated here, again in
            // ConvertTo_Boolean, and is also passed to the repository.
            recordsRetrieved = returnedShippingReceipts.Count();

            IShippingReceiptRepository shippingreceiptrepository = _DependencyContainer.GetInstance<IShippingReceiptRepository>();
            // recordsAdded takes the repository's return value and is kept apart from
            // recordsRetrieved.
            recordsAdded = shippingreceiptrepository.SaveShippingReceipts(returnedShippingReceipts);

            // True when at least one receipt was fetched, whether or not any were newly saved.
            return returnedShippingReceipts.ConvertTo_Boolean();
        }

        public bool ImportInvoices
            (string connectionstring,
             int exportmoduleid,
             DateTime from,
             DateTime to,
             int vendorid,
             ref int recordsRetrieved,
             ref int recordsAdded)
        {
            // Same sequence as ImportASNs, with the invoice service and repository in place of the
            // shipping receipt ones.
            Configure(connectionstring, exportmoduleid: exportmoduleid);

            Seller seller = _DependencyContainer.GetInstance<ISellerRepository>().GetSeller(Convert.ToString(vendorid));
            if (seller == null || string.IsNullOrWhiteSpace(seller.Id))
            {
                throw new Exception("Vendor has not been mapped to VendorConnector vendor");
            }

            IInvoiceImportService invoiceimportservice = _DependencyContainer.GetInstance<IInvoiceImportService>();
            if (invoiceimportservice == null || !invoiceimportservice.CanImportInvoices(seller))
            {
                throw new Exception("Invoice import is not supported for this vendor");
            }

            IEnumerable<Invoice> returnedInvoices =
                invoiceimportservice.ImportInvoices(seller,
                                                    from,
                                                    to);

            // As above, the invoice sequence is enumerated here and again in ConvertTo_Boolean.
            recordsRetrieved = returnedInvoices.Count();

            IInvoiceRepository invoicerepository = _DependencyContainer.GetInstance<IInvoiceRepository>();
            recordsAdded = invoicerepository.SaveInvoices(returnedInvoices);

            // True when at least one invoice came back, independent of recordsAdded.
            return returnedInvoices.ConvertTo_Boolean();
        }
    }
}
