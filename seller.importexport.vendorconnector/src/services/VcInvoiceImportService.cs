/*
 * Pulls supplier invoices for a seller and date range through the inherited vendor connector. Each
 * voucher becomes an Invoice with one InvoiceOrder that holds its lines. CanImportInvoices only
 * asks the base class about the "Invoice_GetByDate" function, and ImportInvoices fetches and maps
 * everything in one eager pass.
 */
using seller.importexport.core;
using seller.importexport.core.interfaces;
using seller.importexport.vendorconnector.interfaces;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace seller.importexport.vendorconnector.services
{
	public class VcInvoiceImportService : VendorConnectorService, IInvoiceImportService
	{
		public VcInvoiceImportService(IVendorConnectorServiceFactory vendorconnectorServiceFactory) : base(vendorconnectorServiceFactory)
		{
		}

		public bool CanImportInvoices(Seller seller)
		{
			return CanExecuteFunction("Invoice_GetByDate", seller);
		}

		public IEnumerable<Invoice> ImportInvoices(Seller seller, DateTime from, DateTime to)
		{
			var vendorInvoices = _VendorConnector.getVendorInvoicesByDate(seller.Id, from, to);

			List<Invoice> vendorInvoiceList = new List<Invoice>();

			foreach (var vendorInvoice in vendorInvoices)
			{
				// Vouchers whose supplier invoice number is not valid are dropped silently, so the
				// result can hold fewer invoices than were fetched.
				if (vendorInvoice.POVoucher.VendorInvoiceNumber.Valid)
				{
					Invoice invoice = new Invoice(vendorInvoice.POVoucher.VendorInvoiceNumber.Value)
					{
						Seller = seller,
						Date = vendorInvoice.POVoucher.Date.Value						
					};

					if (vendorInvoice.POVoucher.POVoucherNumber != null)
					{
						List<tax> taxes = new List<tax>();

						// The voucher number code carries the invoice taxes as "code;amount" pairs
						// joined by '|'. For example, "A;12.50|B;1.00" yields tax A of 12.50 and
						// tax B of 1.00, both in the default currency.
						foreach(var taxInfo in vendorInvoice.POVoucher.POVoucherNumber.Code.Value.Split('|'))
						{
							var colonIndex = taxInfo.IndexOf(";");
							// An entry without ';' gives an index of -1, and Substring then
							// throws, which aborts the whole import.
							var taxCode = taxInfo.Substring(0, colonIndex);
							// The supplier sends amounts with '.' as the decimal separator, so they
							// are parsed with the invariant culture.
							var taxAmount = decimal.Parse(taxInfo.Substring(colonIndex + 1), CultureInfo.InvariantCulture);

							taxes.Add(new tax(taxCode, new money(taxAmount, currency.Default)));
						}

						invoice.Tax = taxes.ToArray();
					}

					invoice.Orders = new InvoiceOrder[] { new InvoiceOrder { BuyerReference = vendorInvoice.POVoucher.PONumber.Code.Value, Items = vendorInvoice.POVoucher.Details.Select(x => new Item(x.optItem.Code.Value)
					{
						LineNumber = x.PODetailID.Value,
						Description = x.optDescription.Value,
						Quantity = x.Quantity.Value,
						UnitCost = new money(x.optCost.Value, currency.Default),
						Freight = x.optFreight != null ? new money(x.optFreight.Value, currency.Default) : money.Empty, 
						Tax = x.POVoucherNumber != null ? new tax(x.POVoucherNumber.Code.Value) : tax.Empty
					}).ToArray() } };

					vendorInvoiceList.Add(invoice);
				}
			}

			return vendorInvoiceList;
		}
	}
}
