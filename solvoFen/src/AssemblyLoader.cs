/*
 * Finds each concrete class in an assembly file that can be assigned to T, creates one instance of
 * each through its parameterless constructor, and returns them, loading through a temporary
 * application domain that is unloaded afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace solvoFen
{
    public class AssemblyLoader
    {
        public static List<T> LoadTypeInstances<T>(string path)
        {
            List<T> result = new List<T>();
            AppDomain appDomain = null;

            // Any exception ends the scan; instances already created stay in the list, so a
            // failure yields a partial or empty result.
            try
            {
                appDomain = AppDomain.CreateDomain("InspectionDomain", AppDomain.CurrentDomain.Evidence);
                AssemblyName asmName = AssemblyName.GetAssemblyName(path);

                IEnumerable<Type> types = appDomain.Load(asmName).
                    GetTypes().Where(x => x.IsClass && !x.IsAbstract && typeof(T).IsAssignableFrom(x));
                foreach (var type in types)
                {
                    T instance = (T)Activator.CreateInstance(type);
                    result.Add(instance);
                }
            }
            catch
            { }
            finally
            {
                if (!object.Equals(null, appDomain))
                {
                    try { AppDomain.Unload(appDomain); }
                    catch { }
                }
            }

            return result;
        }
    }
}
