/*
 * Connects a task engine to a remote SOAP service, registers it, and keeps that registration
 * alive. Init reads the settings, registers once through UpdateRegistration, marks the proxy READY
 * and starts a ConntrollerPing thread. That thread calls Ping after each cycle, and Ping
 * re-registers only non-built-in instances. The SOAP client is created lazily from settings on
 * first use and is shared by registration, GetSQLData and ShutDown. ShutDown stops the pinger
 * before it sends the disconnect message.
 */
using System;
using DG.Common.Diagnostics;
using DG.Utils.Net.JalviVio;
using DG.Common.Bases;
using System.ServiceModel;
using DG.Environment;
using eAgent.TaskEngine.DGService;
using System.Diagnostics;
using System.Xml;
using DG.Utils;
using EventLog = DG.Common.Diagnostics.EventLog;

namespace eAgent.TaskEngine
{
    /// <summary>
    /// This class encapsulates the task engine's proxy object for task controller communication
    /// </summary>
    internal class TaskControllerProxy
    {
        #region Internal Members

        private DGService.DGServiceSoapClient __DGSvc;
        /// <summary>
        /// Built on first access, so _Settings must already be set by Init. Every later call reuses
        /// the same client.
        /// </summary>
        private DGService.DGServiceSoapClient _DGSvc
        {
            get
            {
                if (__DGSvc == null)
                {
                    string sDGPath = "http://" + _Settings.Get("TaskEngineJalviVio") + 
                        ":" + _Settings.Get("TaskEngineJalviVioPort") + "/web/DGService.asmx";
                    // This is a process-wide setting, so it affects every HTTP request the process
                    // makes and not only this client.
                    System.Net.ServicePointManager.Expect100Continue = false;
                    __DGSvc = new DGService.DGServiceSoapClient(new BasicHttpBinding(), new EndpointAddress(sDGPath));
                }
                return __DGSvc;
            }
        }
        internal enum TaskEngineConfigStatus
        {
            NOTCONFIGURED,
            READY
        }
        /// <summary>
        /// Stays NOTCONFIGURED if Init throws. Once Init succeeds it becomes READY, even if the
        /// first registration failed.
        /// </summary>
        internal TaskEngineConfigStatus Status = TaskEngineConfigStatus.NOTCONFIGURED;

        #endregion

        #region Public Business

        public bool Init(TaskEngine engine, ISettingsProvider settings)
        {
            //set the status
            Status = TaskEngineConfigStatus.NOTCONFIGURED;
            // Must be assigned before any use of _DGSvc, because the client builds its endpoint
            // from these settings.
            _Settings = settings;

            //we're good to go...
            try
            {
                // Read before UpdateRegistration, which sends this value as "Uri".
                _uri = _Settings.Get("TaskEngineAvailableUri");
                if (!UpdateRegistration())
                    EventLog.Warning("Task Engine Warning:  Unable to register with JalviVio.");

                // A failed registration only logs a warning. The engine still becomes READY and
                // pinging starts, so the next ping cycle retries registration for non-built-in
                // instances.
                EventLog.Information("Task engine active on host " + Environment.MachineName);
                Status = TaskEngineConfigStatus.READY;
                StartPinging();
                return true;
            }
            catch (Exception ex)
            {
                EventLog.Error(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Get the connection string data from the JalviVio for the given sql server
        /// </summary>
        public bool GetSQLData(string sqlServer, out string sqlData)
        {
            sqlData = null;
            DGXMLMessage dgReq = new DGXMLMessage("sqlserver", sqlServer);
            DGXMLMessage dgRet = new DGXMLMessage(_DGSvc.Init2(dgReq.ToStream()));
            // The returned credential is stored even when "init" is false.
            _DGSVCCred = dgRet.GetValue("cred");
            if (!dgRet.GetValueBool("init"))
            {
                EventLog.Warning("Task Engine Warning:  Unable to successfully init connection with JalviVio for database server: " + sqlServer);
                return false;
            }
            // Only set on success. On failure the caller gets false and sqlData stays null.
            sqlData = dgRet.GetValue("enc");

            return true;
        }

        private string _DGSVCCred;
        private string _uri;
        private ISettingsProvider _Settings;

        #endregion

        #region Private Members

        /// <summary>
        /// Stops any running pinger before it makes a new one, so at most one ping thread belongs
        /// to this proxy.
        /// </summary>
        private void StartPinging()
        {
            //kill any existing thread
            if (_ping != null)
            {
                _ping.Stop();
                _ping = null;
            }

            //start the ping...
            _ping = new ConntrollerPing();
            _ping.SetProxy(this);
            _ping.Start();
        }
        private string MyKeyName
        {
            // On a machine named HOST, the built-in instance uses the key "HOST" and any other
            // instance uses "HOST_r". ShutDown disconnects with this same key.
            get { return Environment.MachineName + (IsBuiltinInstance ? "" : "_r"); }
        }
        private bool UpdateRegistration()
        {
            try
            {
                DGXMLMessage oMessage = new DGXMLMessage("KeyName", MyKeyName,
                    "BuiltIn", XmlConvert.ToString(IsBuiltinInstance),
                    "Uri", _uri,
                    "EngineVersion", Common.ExecutingAppVersionString(4));

                // The reply replaces the request message. Any exception is caught and returned as
                // false, so the ping loop is not broken.
                oMessage = new DGXMLMessage(_DGSvc.TaskEngineConnect(oMessage.ToStream()));
                if (!oMessage.GetValueBool("retval"))
                    return false;
                else
                    return true;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
                return false;
            }
        }

        #endregion

        #region Pinging

        /// <summary>
        /// Built-in instances always return true without contacting the service.
        /// </summary>
        public bool Ping()
        {
            //this instance only needs to be pinged if it isn't the built in JalviVio instance
            if (!IsBuiltinInstance)
            {
                if (!UpdateRegistration())
                {
                    Trace.WriteLine("Unable to update registration with JalviVio...");
                    return false;
                }
                return true;
            }
            return true;
        }

        /// <summary>
        /// Fixed when the object is created, from the name of the running application.
        /// </summary>
        private bool _bIsBuiltinInstance = Common.ExecutingAppName == "JalviVio";
        public bool IsBuiltinInstance { get { return _bIsBuiltinInstance; } }
        private ConntrollerPing _ping = new ConntrollerPing();
        /// <summary>
        /// Safe to call more than once because _ping is cleared after it stops. Disconnect errors
        /// are only traced.
        /// </summary>
        public void ShutDown()
        {
            if (_ping != null)
            {
                _ping.Stop();
                _ping = null;
            }

            if (!IsBuiltinInstance)
            {
                try
                {
                    DGXMLMessage oMessage = new DGXMLMessage("KeyName", MyKeyName);
                    _DGSvc.TaskEngineDisconnect(oMessage.ToStream());
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.ToString());
                }
            }

        }
        #endregion

    }

    internal class ConntrollerPing : DGSleeperBase
    {
        #region Internal

        TaskControllerProxy _proxy;
        internal void SetProxy(TaskControllerProxy proxy)
        {
            _proxy = proxy;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Calls Ping and then returns 60000 to DGSleeperBase after each ping. The Ping result is
        /// ignored.
        /// </summary>
        protected override int RunThreadCycle()
        {
            _proxy.Ping();
            return 60000;
        }

        #endregion

    }
}
