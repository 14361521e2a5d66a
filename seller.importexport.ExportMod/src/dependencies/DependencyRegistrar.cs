/*
 * Adds the service types the module depends on to the base registrar's required-type list and
 * registers nothing itself. Those types therefore have to come from the other registrars the
 * dependency manager runs.
 */
using System;
using System.Collections.Generic;

using seller.importexport.core.dependencies;

namespace seller.importexport.ExportMod.dependencies
{
    public class DependencyRegistrar : _DependencyRegistrar
    {
        public DependencyRegistrar(IDependencyContainer container) : base(container)
        {
            _RequiredTypes.AddRange(new List<Type>()
            { typeof(vendorconnector.interfaces.IConfigurationForm),
              typeof(core.interfaces.IInvoiceImportService),
              typeof(core.interfaces.IInvoiceRepository),
              typeof(core.interfaces.IItemRepository),
              typeof(core.interfaces.IOrderExportService),
              typeof(core.interfaces.IOrderRepository),
              typeof(core.interfaces.IPriceAvailabilityService),
              typeof(core.interfaces.ISellerRepository),
              typeof(core.interfaces.IShippingReceiptImportService),
              typeof(core.interfaces.IShippingReceiptRepository) });
        }

        /// <summary>
        /// Left empty, since this registrar only contributes the required-type list.
        /// </summary>
        public override void Register()
        {
        }
    }
}
