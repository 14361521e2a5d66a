/*
 * Base class for the host-facing entry classes: it holds the dependency container and blocks
 * access to it until Configure has registered a connection configuration. Configure builds that
 * configuration from the connection strings and module id and registers it as a late-bound
 * instance that replaces any earlier one. It then sets the flag that opens the protected accessor.
 */
using System;
using System.Reflection;

using seller.importexport.core.dependencies;
using seller.importexport.vendorconnector.eautomate;

namespace seller.importexport.ExportMod
{
    public abstract class _AssemblyEntryPoint
    {
        private IDependencyContainer __dependencyContainer { get; }
        private bool _configured = false;
        protected IDependencyContainer _DependencyContainer
        {
            get
            {
                // The flag is per instance and never reset, so after the first call, later
                // Configure calls only replace the registered configuration.
                if (!_configured)
                {
                    throw new MemberAccessException("Configure must be called before using _DependencyContainer");
                }
                return __dependencyContainer;
            }
        }
        protected string MODULE_NAME { get; }

        public _AssemblyEntryPoint(IDependencyContainer dependencyContainer)
        {
            if (dependencyContainer == null)
            {
                throw new ArgumentNullException("dependencyContainer");
            }
            this.__dependencyContainer = dependencyContainer;
            // Name of the assembly that contains this class.
            this.MODULE_NAME = Assembly.GetExecutingAssembly().GetName().Name;
        }

        protected void Configure(string connectionstring = null, string eaconnectionstring = null, int exportmoduleid = 0)
        {
            if (connectionstring == null)
            {
                throw new ArgumentNullException("connectionstring");
            }
            if (string.IsNullOrEmpty(connectionstring))
            {
                throw new ArgumentException("connectionstring");
            }
            EautoRepositoryConfiguration eautorepositoryconfig = new EautoRepositoryConfiguration(connectionstring, eaconnectionstring, exportmoduleid);
            __dependencyContainer.RegisterLatebound<EautoRepositoryConfiguration>(eautorepositoryconfig);
            _configured = true;
        }
    }
}
