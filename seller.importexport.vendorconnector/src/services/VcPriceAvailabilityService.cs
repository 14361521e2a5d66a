/*
 * Asks the supplier for the price and stock of a seller's items and returns them as IStockCostItem
 * values with cost, description, unit and summed warehouse quantity. The one-argument overload
 * loads the items from the repository and passes them to the two-argument one. That overload sends
 * one request for all items and maps each reply entry back onto the matching requested item.
 */
using seller.importexport.vendorconnector.com.fenrara.vc;
using seller.importexport.core;
using seller.importexport.core.interfaces;
using seller.importexport.vendorconnector.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace seller.importexport.vendorconnector.services
{
	public class VcPriceAvailabilityService : VendorConnectorService, IPriceAvailabilityService
	{
		private IItemRepository _ItemRepository { get; }

		public VcPriceAvailabilityService(IVendorConnectorServiceFactory vendorconnectorServiceFactory, IItemRepository itemRepository) : base(vendorconnectorServiceFactory)
		{
			_ItemRepository = itemRepository;
		}

		public bool CanGetPriceAndAvailability(Seller seller)
		{
			return CanExecuteFunction("Price", seller);
		}

		public IEnumerable<IStockCostItem> GetPriceAndAvailability(Seller seller)
		{
			var items = _ItemRepository.GetItems(seller);

			return GetPriceAndAvailability(seller, items);
		}

		public IEnumerable<IStockCostItem> GetPriceAndAvailability(Seller seller, IEnumerable<IStockCostItem> items)
		{
			var itemNumberData = items.Select(x => new ItemNumberData     
			{ 
				ItemNumberType = ItemNumberType.VendorItemNumber,
				ItemNumber = x.Id,
				UnitOfMeasure = x.Unit.MachineFacingID, 
				ItemQty = Convert.ToInt32(x.Quantity) 
			});

			var availabilities = _VendorConnector.getVendorPricing(seller.Id, itemNumberData.ToArray());

			List<IStockCostItem> result = new List<IStockCostItem>();

			foreach(var availability in availabilities)
			{
				var pricing = availability.ItemPricing.FirstOrDefault();

				// A reply with no pricing entry gets a cost of 0 instead of being skipped.
				if (pricing == null)
				{
					pricing = new ItemPriceData { ItemCost = 0 };
				}
																
				// The priced item is the one asked for (so it keeps the caller's own type and ids), or a
				// new one when the supplier answers for an item that was not asked for.
				var item = items.OfType<core.Item>().FirstOrDefault(x => x.Id == availability.VendorItemNumber.ItemNumber) ?? new core.Item(availability.VendorItemNumber.ItemNumber);
				// The matched item is changed in place, so the caller's objects pick up the
				// supplier's values. Requested items the supplier gives no answer for are left out
				// of the result.
				item.Unit = new UnitMeasure(availability.UOM.ToString(), new decimal(1));
				item.Description = availability.ItemDescription;
				// Stock is summed over all warehouses, so 3 and 5 units give a quantity of 8.
				item.Quantity = availability.Warehouses.Sum(wh => wh.QtyInWarehouse);
				item.UnitCost = new money(pricing.ItemCost, currency.Default);
				result.Add(item);
			}

			return result;
		}
	}
}
