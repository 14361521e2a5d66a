/*
 * Builds the module's dependency container. GetDependencyContainer creates a container and has
 * four registrars add their registrations to it in list order, then returns it. Verification is a
 * separate call that GetDependencyContainer does not make.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using seller.importexport.core.dependencies;
using seller.importexport.core.dependencies.exceptions;

namespace seller.importexport.ExportMod.dependencies
{
    public class DependencyManager
    {
        private List<_DependencyRegistrar> _Registrars { get; }

        /// <summary>
        /// Initialize a new instance of the DependencyManager class.
        /// </summary>
        /// <param name="container">An initialized instance of an IDependencyContainer</param>
        /// <exception cref="System.ArgumentNullException">Thrown when container is null.</exception>
        public DependencyManager(IDependencyContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            // The module's own registrar comes first, followed by the vendor connector,
            // vendor-system and configuration registrars. RegisterDependencies and
            // VerifyDependencies walk them in this order.
            _Registrars = new List<_DependencyRegistrar>()
            {
                new DependencyRegistrar(container),
                new seller.importexport.vendorconnector.dependencies.DependencyRegistrar(container),
                new seller.importexport.vendorconnector.eautomate.dependencies.DependencyRegistrar(container),
                new seller.importexport.vendorconnector.configuration.dependencies.DependencyRegistrar(container)
            };
        }

        public IEnumerable<_DependencyRegistrar> Registrars
        {
            get
            {
                return _Registrars.AsEnumerable();
            }
        }

        public void RegisterDependencies()
        {
            _Registrars.ForEach(x => x.Register());
        }

        public void VerifyDependencies()
        {
            _Registrars.ForEach(x => x.Verify());
        }

        /// <summary>
        /// Each call builds a fresh container, so every entry-point instance made with a
        /// parameterless constructor gets its own registrations and its own late-bound
        /// configuration.
        /// </summary>
        public static IDependencyContainer GetDependencyContainer()
        {
            var container = new DependencyContainer();
            var manager = new DependencyManager(container);

            manager.RegisterDependencies();

            return container;
        }
    }
}
