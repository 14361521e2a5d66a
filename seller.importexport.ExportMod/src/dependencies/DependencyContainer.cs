/*
 * Wraps a SimpleInjector container and adds late-bound registrations: instances stored by service
 * type in a dictionary. The container consults that dictionary only when asked for a type it has
 * no registration for, through its unregistered-type event. Normal registrations pass straight
 * through to SimpleInjector.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SimpleInjector;

using seller.importexport.core.dependencies;

namespace seller.importexport.ExportMod.dependencies
{
    public class DependencyContainer : IDependencyContainer
    {
        private Container _Container { get; }
        
            private Dictionary<Type, object> _LateboundRegistrations { get; }

        public DependencyContainer()
        {
            this._Container = new Container();

            this._LateboundRegistrations = new Dictionary<Type, object>();
            this._Container.ResolveUnregisteredType += this._Container_ResolveUnregisteredType;
        }

        public Type[] GetCurrentRegistrations()
        {
            return this._Container.GetCurrentRegistrations().Select(x => x.ServiceType).ToArray();
        }

        public TService GetInstance<TService>() where TService : class
        {
            return _Container.GetInstance<TService>();
        }

        public void Register<TConcrete>() where TConcrete : class
        {
            _Container.Register<TConcrete>();
        }

        public void Register<TService, TImplementation>() where TService : class where TImplementation : class, TService
        {
            _Container.Register<TService, TImplementation>();
        }
        
        /// <summary>
        /// Replaces any earlier instance for the same type, so calling Configure again swaps the
        /// configuration rather than failing on a duplicate key.
        /// </summary>
        public void RegisterLatebound<TService>(TService instance) where TService : class
        {
            var serviceType = typeof(TService);
            
            if (_LateboundRegistrations.ContainsKey(serviceType))
            {
                _LateboundRegistrations.Remove(serviceType);
            }
            
            _LateboundRegistrations.Add(serviceType, instance);
        }
        
        private void _Container_ResolveUnregisteredType(object sender, UnregisteredTypeEventArgs e)
        {
            // Types with no late-bound instance are left alone, so SimpleInjector goes on with its
            // usual handling of them.
            if(!_LateboundRegistrations.ContainsKey(e.UnregisteredServiceType))
            {
                return;
            }
            
            // The lambda reads the dictionary when the type is resolved, not when this handler
            // runs, so a later RegisterLatebound replacement is what later resolutions return.
            e.Register(() => _LateboundRegistrations[e.UnregisteredServiceType]);
        }
    }
}
