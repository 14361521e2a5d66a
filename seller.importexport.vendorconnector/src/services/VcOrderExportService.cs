/*
 * Sends an Order to the supplier as a new purchase order and writes the supplier's order number
 * back onto it. ExportOrder maps the order field by field into a VendorOrder with
 * MapOrderToVCOrder, places it through the inherited vendor connector, then checks the reply.
 * CanExportOrder only asks the base class about the "Order" function.
 */
using seller.importexport.vendorconnector.com.fenrara.vc;
using Newtonsoft.Json;
using seller.importexport.core;
using seller.importexport.core.interfaces;
using seller.importexport.vendorconnector.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace seller.importexport.vendorconnector.services
{
	public class VcOrderExportService : VendorConnectorService, IOrderExportService
	{
		public VcOrderExportService(IVendorConnectorServiceFactory vendorconnectorServiceFactory) : base(vendorconnectorServiceFactory)
		{
		}

		public bool CanExportOrder(Seller seller)
		{
			return CanExecuteFunction("Order", seller);
		}

		public Order ExportOrder(Seller seller, Order order)
		{
			var vendorOrder = MapOrderToVCOrder(order);
			var result = _VendorConnector.placeVendorOrder(seller.Id, vendorOrder);
			// The order number is stored before the error check, so a caller that catches the
			// exception still sees whatever number the reply carried on the order it passed in.
			order.Reference.SellerReference = result.OrderNumber;

			if (!string.IsNullOrEmpty(result.Error))
				throw new Exception(result.Error);

			return order;
		}

		/// <summary>
		/// Nested objects such as Reference, Consumer, ShipTo, BillTo, Carrier, Buyer, and each
		/// item's Reference, UnitCost and Unit are dereferenced with no checks, so all of them must
		/// be present for the mapping to finish.
		/// </summary>
		private VendorOrder MapOrderToVCOrder(Order order)
		{
			VendorOrder result = new VendorOrder();
			List<VendorOrderDetail> details = new List<VendorOrderDetail>();

			result.PONumber = order.Reference.BuyerReference;
			result.EndUserPONumber = order.Consumer.Reference.BuyerReference;
			result.EndUserEmail = order.Consumer.Email;
			result.Remarks = order.Remarks;
			result.Date = order.Date;
			result.ShipToATTN = order.ShipTo.Address.Attention;
			result.ShipToInstructions = order.ShipTo.Remarks;
			result.Term = "";

			result.ReqDate = order.ExpectedDate;
			result.ShipToCity = order.ShipTo.Address.City;
			result.ShipToStreet = order.ShipTo.Address.Street;
			result.ShipToStreet2 = order.ShipTo.Address.AlternateLocation;
			result.ShipToState = order.ShipTo.Address.State;
			result.ShipToZip = order.ShipTo.Address.Zip;
			result.ShipToCountry = order.ShipTo.Address.Country;
			result.ShipMethod = order.Carrier.Name;
			result.BillToATTN = order.BillTo.Address.Attention;
																 
			result.ShipToName = order.ShipTo.Name;
			result.BillToName = order.BillTo.Name;
			result.BillToStreet = order.BillTo.Address.Street; ;
			result.BillToStreet2 = order.BillTo.Address.AlternateLocation; ;
			result.BillToCity = order.BillTo.Address.City; ;
			result.BillToState = order.BillTo.Address.State; ;
			result.BillToZip = order.BillTo.Address.Zip;
			result.BillToCountry = order.BillTo.Address.Country; ;
			result.Vendor = order.Buyer.Reference.SellerReference; 
			result.Warehouse = "";
			result.POFields = "";
			result.DropShip = order.OptionDropShip;	
			// DropShipSet is sent as true for every order, alongside the order's own DropShip
			// value.
			result.DropShipSet = true;
			result.FromOrderType = "";
			result.SONumber = order.Reference.DocumentReference;

			foreach (var item in order.Items)
			{
				var detail = new VendorOrderDetail();

				detail.BinLocation = "";
				detail.Data = "";
				detail.Description = item.Description;
				// The item's LineNumber fills both the numeric DetailID and the string LineNumber.
				detail.DetailID = item.LineNumber;
				detail.EquipmentNumber = "";
				detail.ItemNumber = item.Reference.SellerReference;
				detail.LineNumber = item.LineNumber.ToString();
				detail.Price = item.UnitCost.Amount;
				// The cast to int drops any fractional part of the quantity, so 2.7 is sent as 2.
				detail.Quantity = (int)item.Quantity;
				detail.Remarks = item.Remarks;
				detail.SerialNumber = item.SerialNumber;
				// UnitOfMeasure receives the unit's Quantity written out as text.
				detail.UnitOfMeasure = item.Unit.Quantity.ToString();
				details.Add(detail);
			}

			result.Details = details.ToArray();
			// The order is serialized before placeVendorOrder runs, so this JSON copy holds the
			// seller reference as it was before ExportOrder overwrites it.
			result.OrderObject = JsonConvert.SerializeObject(order);
			return result;
		}
	}
}
