/*
 * Declares what the vendor connector configuration assembly needs from the dependency container
 * and what it adds to it. The constructor puts six repository and factory interfaces into the
 * inherited required-type list, and Register adds the configuration forms and the reset service.
 * None of the six listed interfaces is registered here, yet ResetConfigurationService's
 * constructor takes three of them.
 */
using seller.importexport.core.dependencies;
using seller.importexport.vendorconnector.configuration.interfaces;
using seller.importexport.vendorconnector.configuration.services;
using seller.importexport.vendorconnector.interfaces;
using seller.importexport.core.interfaces;

using System;
using System.Collections.Generic;

namespace seller.importexport.vendorconnector.configuration.dependencies
{
    /// <summary>
    /// Configuration (if any) for the VendorConnectorConfiguration assembly
    /// </summary>
    public class DependencyRegistrar : _DependencyRegistrar
    {
        #region Constructors
       
        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="container">An instance of the dependency container to be exposed in init</param>
        public DependencyRegistrar(IDependencyContainer container) : base(container)
        {
            // AddRange appends these six types after any that the base class already put in the
            // list.
            _RequiredTypes.AddRange(new List<Type>
            {
                typeof(IErpShipMethodRepository),
                typeof(IErpVendorRepository),
                typeof(IVendorConnectorServiceConfigurationRepository),
                typeof(IVendorConnectorServiceFactory),
                typeof(IVendorSellerRepository),
                typeof(IVendorShipMethodRepository)
            });
        }

        #endregion

        #region _DependencyRegistrar Members

        /// <summary>
        /// Register types
        /// </summary>
        public override void Register()
        {
            // These four forms are registered by their own class alone, with no interface.
            _Container.Register<frmDealerCredentials>();
            _Container.Register<frmShippingMapping>();
            _Container.Register<frmVendorMapping>();
            _Container.Register<frmDefaultItems>();

            // frmMain is the only form that is tied to an interface.
            _Container.Register<IConfigurationForm, frmMain>();
            _Container.Register<IResetConfigurationService, ResetConfigurationService>();
        }

        #endregion
    }
}
