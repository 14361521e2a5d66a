/*
 * Pulls supplier shipping receipts for a seller and date range through the inherited vendor
 * connector. Each voucher maps to a ShippingReceipt holding one Order with its lines. Every
 * voucher is kept, and only line number, description and quantity are copied onto the items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using seller.importexport.core;
using seller.importexport.core.interfaces;
using seller.importexport.vendorconnector.interfaces;

namespace seller.importexport.vendorconnector.services
{
	public class VcShippingReceiptImportService : VendorConnectorService, IShippingReceiptImportService
	{
		public VcShippingReceiptImportService(IVendorConnectorServiceFactory vendorconnectorServiceFactory) : base(vendorconnectorServiceFactory)
		{
		}

		public bool CanImportShippingReceipts(Seller seller)
		{
			// Only the base class decides, from the "ShippingReceipt_GetByDate" function name and
			// the seller, whether import is possible.
			return CanExecuteFunction("ShippingReceipt_GetByDate", seller);
		}

		public IEnumerable<ShippingReceipt> ImportShippingReceipts(Seller seller, DateTime from, DateTime to)
		{
			var vendorShippingReceipts = _VendorConnector.getVendorShippingReceiptsByDate(seller.Id, from, to);

			List<ShippingReceipt> vendorShippingReceiptList = new List<ShippingReceipt>();

			foreach (var vendorShippingReceipt in vendorShippingReceipts)
			{
				// The receipt takes the supplier invoice number as its identifier without checking
				// whether that number is valid.
				ShippingReceipt shippingReceipt = new ShippingReceipt(vendorShippingReceipt.POVoucher.VendorInvoiceNumber.Value)
				{
					Seller = seller,
					Date = vendorShippingReceipt.POVoucher.Date.Value
				};

				shippingReceipt.Orders = new Order[] { new Order { BuyerReference = vendorShippingReceipt.POVoucher.PONumber.Code.Value, Items = vendorShippingReceipt.POVoucher.Details.Select(x => new Item(x.optItem.Code.Value)
					{
						LineNumber = x.PODetailID.Value,
						Description = x.optDescription.Value,
						Quantity = x.Quantity.Value
					}).ToArray() } };

				vendorShippingReceiptList.Add(shippingReceipt);
			}

			return vendorShippingReceiptList;
		}
	}
}
