/*
 * Lets the host open the module's configuration form. ConfigureModule first registers the host
 * connection string and module id, which must happen before the container can be read. It then
 * resolves the form, shows it modally and disposes it once it closes.
 */
using DG.Utils.LBI;

using seller.importexport.vendorconnector.configuration;
using seller.importexport.vendorconnector.interfaces;
using seller.importexport.ExportMod.dependencies;
using seller.importexport.core.dependencies;

namespace seller.importexport.ExportMod
{
    public class Config : _AssemblyEntryPoint, IExportModConfig
    {
        public Config()
            : this(DependencyManager.GetDependencyContainer())
        {
        }

        public Config(IDependencyContainer dependencyContainer) : base(dependencyContainer) { }

        public void ConfigureModule(string connectionstring, int exportmoduleid)
        {
            Configure(connectionstring, exportmoduleid: exportmoduleid);

            using (var configform = _DependencyContainer.GetInstance<IConfigurationForm>())
            {
                configform.ShowDialog();
            }
        }
    }
}
