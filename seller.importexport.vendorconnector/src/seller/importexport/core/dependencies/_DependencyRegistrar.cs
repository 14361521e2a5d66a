using System;
using System.Collections.Generic;
using System.Linq;
using seller.importexport.core.dependencies.exceptions;

namespace seller.importexport.core.dependencies
{
    /// <summary>
    /// One assembly's registrations. _RequiredTypes names the services the assembly needs but leaves to
    /// other registrars; Verify checks that the container has them.
    /// </summary>
    public abstract class _DependencyRegistrar
    {
        protected IDependencyContainer _Container { get; }
        protected List<Type> _RequiredTypes { get; } = new List<Type>();

        protected _DependencyRegistrar(IDependencyContainer container)
        {
            if (container == null) { throw new ArgumentNullException("container"); }
            _Container = container;
        }

        public abstract void Register();

        public void Verify()
        {
            var registered = _Container.GetCurrentRegistrations();
            var missing = _RequiredTypes.Where(x => !registered.Contains(x)).ToArray();
            if (missing.Length > 0)
            {
                throw new MissingDependencyException(GetType(), missing);
            }
        }
    }
}
