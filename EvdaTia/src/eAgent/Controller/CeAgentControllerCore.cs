using System;
using System.Collections.Generic;
using System.Linq;
using DG.Utils.Net.JalviVio;
using DG.Utils.Threading;
using eAgent.TaskEngine;

namespace eAgent.Controller
{
    /// <summary>
    /// The application server's e-agent controller job: each engine that announced itself (TaskEngineConnect) is asked
    /// for its status; one that answers becomes Registered, one that does not falls back to Unregistered.
    /// </summary>
    public class CeAgentControllerCore : CScheduler.ITask
    {
        public void Run()
        {
            List<TaskEngineInfo> engines;
            using (var mgr = QueuedResourceManager<Dictionary<string, TaskEngineInfo>>.Create(SharedResources.TaskEngineList))
                engines = mgr.Object.Values.ToList();

            foreach (TaskEngineInfo tei in engines)
            {
                try
                {
                    tei.Status = EngineUtils.Call(tei.KeyName, e => e.Status());
                    tei.LinkStatus = LinkStatus.Registered;
                }
                catch (Exception ex)
                {
                    tei.Status = ex.Message;
                    tei.LinkStatus = LinkStatus.Unregistered;
                }
            }
        }
    }
}
