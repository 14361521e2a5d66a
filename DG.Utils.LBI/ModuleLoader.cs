using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace DG.Utils.LBI
{
    /// <summary>
    /// Loads a module by its assembly name (SHExportModules.ModuleName, found beside the program)
    /// or by the path of its .dll, and creates its first public class that implements T.
    /// Gives null when the module or such a class is not there.
    /// </summary>
    internal static class ModuleLoader
    {
        internal static T Load<T>(string sModule) where T : class
        {
            Assembly oAsm;
            try
            {
                if (sModule.EndsWith(".dll", StringComparison.OrdinalIgnoreCase))
                {
                    if (!File.Exists(sModule)) return null;
                    oAsm = Assembly.LoadFrom(sModule);
                }
                else
                {
                    oAsm = Assembly.Load(sModule);
                }
            }
            catch (IOException)
            {
                return null;
            }
            catch (BadImageFormatException)
            {
                return null;
            }
            Type t = oAsm.GetExportedTypes().FirstOrDefault(x => x.IsClass && !x.IsAbstract && typeof(T).IsAssignableFrom(x));
            return t == null ? null : (T)Activator.CreateInstance(t);
        }
    }
}
