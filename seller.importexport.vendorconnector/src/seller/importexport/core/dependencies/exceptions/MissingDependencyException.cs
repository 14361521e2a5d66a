/*
 * Builds a message naming the registrar type and the full names of every missing required type,
 * comma-separated; _DependencyRegistrar.Verify throws it.
 */
using System;
using System.Linq;

namespace seller.importexport.core.dependencies.exceptions
{
    /// <summary>A registrar's required service that no registrar registered.</summary>
    public class MissingDependencyException : Exception
    {
        public MissingDependencyException(Type registrar, Type[] missing)
            : base(string.Format("{0} requires {1}, which no registrar provides.", registrar.FullName, string.Join(", ", missing.Select(x => x.FullName))))
        {
        }
    }
}
