/*
 * Runs a Windows service's start and stop inside an ASP.NET hosting AppDomain. It does this by
 * creating an instance of this same type there with ApplicationHost.CreateApplicationHost.
 * OnStartInstance builds that proxy once and copies directory and app values into the hosted
 * domain so an AsMgr can hook it. It then calls OnStart across the domain boundary, and that call
 * creates the DGServiceApp. The ServiceBase is kept in the static _service only while a start or
 * stop call runs, so RequestMoreTime can ask the service controller for more time. OnStopInstance
 * stops the app, drops the proxy and forces a collection.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceProcess;
#endregion

namespace DG.Utils.Net.JalviVio {
  public class DGServiceAppProxy : MarshalByRefObject {
    private static DGServiceAppProxy _proxy = null;
    private static string _vdir;
    private static string _pdir;
    private static System.ServiceProcess.ServiceBase _service;
    private object _instanceProxied = null;

    /// <summary>
    /// Returning null gives the remoted object an unlimited lease, so the proxy is not disconnected
    /// while the service runs.
    /// </summary>
    public override object InitializeLifetimeService() {
      return null;
    }

    // Set up the context
    private static void SetProxy() {
      // Only the first start builds the host; after OnStopInstance sets _proxy to null, a later
      // start builds a new one.
      if (_proxy == null) {
        _vdir = Tools.VDIR;
        _pdir = Tools.PDIR;
        _proxy = DGServiceAppProxy.CreateHostingDomainProxy(_vdir, _pdir);
        System.Diagnostics.Trace.WriteLine("Started a new ApplicationHost...");
        // Init values for proxy
        // One of the reasons to have to init() the proxy's values is so that
        // it can Hook() the appDomain
        Dictionary<string, object> vals = new Dictionary<string, object>();
        vals.Add("ORIGINATING_BASEDIR", System.AppDomain.CurrentDomain.BaseDirectory);
        vals.Add("WEB_BASEDIR", _pdir);
        // For example, a pdir of C:\site gives C:\site\bin.
        vals.Add("WEB_BINDIR", _pdir + "\\bin");
        vals.Add("ORIGINATING_APPPATH", DG.Environment.Common.ExecutingAppPath);
        vals.Add("ORIGINATING_APPNAME", DG.Environment.Common.ExecutingAppName);
        // This call runs in the hosted domain because _proxy is a cross-domain proxy.
        _proxy.InitValues(vals);
      }
    }


    private static DGServiceAppProxy CreateHostingDomainProxy(string vdir, string pdir) {
      return (DGServiceAppProxy)System.Web.Hosting.ApplicationHost.CreateApplicationHost(
        typeof(DGServiceAppProxy), vdir, pdir);
    }


    // The key class in this class is the AsMgr so that newly loaded assemblies can be created
    // and the references can be resolved
    private void InitValues(Dictionary<string, object> vals) {
      // Duplicate values from regular appdomain into new one
      // We need these values to init the AsMgr in this Hosted domain
      foreach (KeyValuePair<string, object> kv in vals)
        System.AppDomain.CurrentDomain.SetData(kv.Key, kv.Value);

      // The values were copied with SetData first because the AsMgr is initialised inside the
      // hosted domain.
      DG.Utils.AsMgr mgr2 = new DG.Utils.AsMgr();
      mgr2.Hook(System.AppDomain.CurrentDomain);
      mgr2.Init0(vals["ORIGINATING_BASEDIR"].ToString());
      mgr2.Init0(vals["ORIGINATING_APPPATH"].ToString());
      mgr2.Init0(vals["WEB_BASEDIR"].ToString());
      mgr2.Init0(vals["WEB_BINDIR"].ToString());

      SetHooker(mgr2);
    }

    private void SetHooker(DG.Utils.AsMgr mgr2) {
      // Consts.Hooker is bound to the AsMgr living in the hosted domain.
      DG.Common.Utils.Consts.Hooker = new DG.Common.Utils.Consts.HookType(mgr2.Hook);
    }

    private void SetService(System.ServiceProcess.ServiceBase service) {
      _service = service;
    }

    // Lifecycle methods
    public static void OnStartInstance(System.ServiceProcess.ServiceBase service) {
      _service = service;
      DGServiceAppProxy.SetProxy();
      // Static fields are per AppDomain, so this sets the hosted domain's own _service, where
      // RequestMoreTime runs.
      _proxy.SetService(service);
      _proxy.OnStart(null);
      // The handle is cleared after start so no stale service reference is left between calls.
      _proxy.SetService(null);
      _service = null;
    }

    private static void RequestMoreTime() {
      if (_service != null) {
        // Each call asks the service controller for another 4000 ms.
        _service.RequestAdditionalTime(4000);
      }
    }

    public static void OnStopInstance(System.ServiceProcess.ServiceBase service) {
      try {
        _service = service;
        _proxy.SetService(service);
        _proxy.OnStop();
        _proxy.SetService(null);
        _service = null;
        _proxy = null;
        System.GC.Collect();
      } 
      catch (System.Exception e) {
          // Stop failures are only logged, not rethrown, unlike start failures.
          DG.Common.Diagnostics.EventLog.Error("Failure during service stop: " + e.Message);
      }
    }

    // Main lifecycle methods
    public void OnStart(string[] args) {
      try {
        // The handler only logs; it does not stop the process from ending.
        System.AppDomain.CurrentDomain.UnhandledException += new System.UnhandledExceptionEventHandler(this.CurrentDomain_UnhandledException);
        _instanceProxied = new DGServiceApp();
        (_instanceProxied as DGServiceApp).OnStart(args, new CrossAppDomainDelegate(DGServiceAppProxy.RequestMoreTime));
      }
      catch (System.Exception e) {
        DG.Common.Diagnostics.EventLog.Error("Exception occurred starting JalviVio Service.  " + e.Message);
        // The rethrow lets a failed start reach the caller and the service controller.
        throw;
      }
    }
    public void OnStop() {
      try {
        var serv = (_instanceProxied as DGServiceApp);
        // serv is null when start never created the app.
        if (serv != null) {
          serv.OnStop(new CrossAppDomainDelegate(DGServiceAppProxy.RequestMoreTime));
        }
      }
      catch (System.Exception e) {
          DG.Common.Diagnostics.EventLog.Error("Exception occurred while stopping JalviVio Service.  " + e.Message);
      }
    }
    private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e) {
      DG.Common.Diagnostics.EventLog.Error("Unhandled domain exception: " + e.ToString());
    }
  }
}
