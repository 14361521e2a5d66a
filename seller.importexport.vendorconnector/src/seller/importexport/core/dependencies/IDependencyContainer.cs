using System;

namespace seller.importexport.core.dependencies
{
    /// <summary>The container the registrars fill and the module's entry points resolve from.</summary>
    public interface IDependencyContainer
    {
        Type[] GetCurrentRegistrations();
        TService GetInstance<TService>() where TService : class;
        void Register<TConcrete>() where TConcrete : class;
        void Register<TService, TImplementation>() where TService : class where TImplementation : class, TService;
        /// <summary>Supplies an instance known only at run time; a later call replaces it.</summary>
        void RegisterLatebound<TService>(TService instance) where TService : class;
    }
}
