using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace DG.Utils.COM
{
    /// <summary>
    /// A COM object used by name, without a type library (IDispatch late binding): properties are
    /// read and written and methods called by their names. An object is made from its ProgID or
    /// wraps one the caller already has. A ProgID the system does not register is looked for among
    /// the .NET classes that declare it with [ProgId] (loaded assemblies first, then the program's
    /// folder); when there is none, InternalObject is null.
    /// </summary>
    public class DGLateBoundComObject : IDisposable
    {
        private object _oObject;

        public DGLateBoundComObject(string sProgID)
        {
            Type t = null;
            try
            {
                t = Type.GetTypeFromProgID(sProgID, false);
            }
            catch (Exception)
            {
                t = null;
            }
            if (t == null)
                t = FindProgIdType(sProgID);
            if (t != null)
                _oObject = Activator.CreateInstance(t);
        }

        public DGLateBoundComObject(object oObject)
        {
            _oObject = oObject;
        }

        /// <summary>The object itself (null when it could not be made).</summary>
        public object InternalObject
        {
            get { return _oObject; }
        }

        public object GetProperty(string sName, params object[] oArgs)
        {
            return Invoke(sName, BindingFlags.GetProperty, oArgs);
        }

        /// <summary>A property whose value is itself an object, wrapped.</summary>
        public DGLateBoundComObject GetPropertyObject(string sName, params object[] oArgs)
        {
            return new DGLateBoundComObject(GetProperty(sName, oArgs));
        }

        public void SetProperty(string sName, object oValue)
        {
            Invoke(sName, BindingFlags.SetProperty, new object[] { oValue });
        }

        /// <summary>Calls the method sName; its result wrapped when it is an object, else as it is.</summary>
        public object InvokeMethod(string sName, params object[] oArgs)
        {
            return Invoke(sName, BindingFlags.InvokeMethod, oArgs);
        }

        private object Invoke(string sName, BindingFlags flags, object[] oArgs)
        {
            if (_oObject == null)
                throw new InvalidOperationException("There is no COM object to ask for " + sName + ".");
            object o = _oObject is DGLateBoundComObject ? ((DGLateBoundComObject)_oObject).InternalObject : _oObject;
            try
            {
                return o.GetType().InvokeMember(sName, flags | BindingFlags.Public | BindingFlags.Instance | BindingFlags.OptionalParamBinding, null, o, oArgs);
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException ?? ex;
            }
        }

        /// <summary>Releases the COM object (a .NET object is just let go).</summary>
        public void Dispose()
        {
            object o = _oObject;
            _oObject = null;
            if (o != null && Marshal.IsComObject(o))
                Marshal.ReleaseComObject(o);
        }

        private static readonly System.Collections.Generic.Dictionary<string, Type> _dctProgIds = new System.Collections.Generic.Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The .NET class declaring sProgID (null for none); the answer is kept.</summary>
        private static Type FindProgIdType(string sProgID)
        {
            lock (_dctProgIds)
            {
                Type t;
                if (!_dctProgIds.TryGetValue(sProgID, out t))
                    _dctProgIds[sProgID] = t = SearchProgIdType(sProgID);
                return t;
            }
        }

        private static Type SearchProgIdType(string sProgID)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = FindProgIdType(a, sProgID);
                if (t != null)
                    return t;
            }
            string sDir = AppDomain.CurrentDomain.BaseDirectory;
            foreach (string sFile in System.IO.Directory.GetFiles(sDir, "*.dll"))
            {
                try
                {
                    AssemblyName name = AssemblyName.GetAssemblyName(sFile);
                    // Searching the loaded assemblies may itself have loaded this one as a dependency.
                    Assembly loaded = Array.Find(AppDomain.CurrentDomain.GetAssemblies(), a => a.GetName().Name == name.Name);
                    Type t = FindProgIdType(loaded ?? Assembly.LoadFrom(sFile), sProgID);
                    if (t != null)
                        return t;
                }
                catch (Exception)
                {
                    // not a .NET assembly, or one that cannot load here
                }
            }
            return null;
        }

        private static Type FindProgIdType(Assembly a, string sProgID)
        {
            Type[] types;
            try
            {
                types = a.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                types = ex.Types;
            }
            catch (Exception)
            {
                return null;
            }
            foreach (Type t in types)
            {
                if (t == null || !t.IsClass || t.IsAbstract)
                    continue;
                object[] attrs;
                try { attrs = t.GetCustomAttributes(typeof(ProgIdAttribute), false); }
                catch (Exception) { continue; }
                if (attrs.Length > 0 && string.Equals(((ProgIdAttribute)attrs[0]).Value, sProgID, StringComparison.OrdinalIgnoreCase))
                    return t;
            }
            return null;
        }
    }
}
