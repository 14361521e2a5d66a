using System;
using System.IO;
using System.Net;
using System.Web;
using System.Web.Hosting;

namespace DG.Utils.Net.JalviVio
{
    /// <summary>
    /// The application server's web front: an HttpListener on loopback (port: the "listenport" setting) that hands each
    /// request under the application's virtual folder to ASP.NET in this (hosting) domain.
    /// </summary>
    public class DGServiceApp : MarshalByRefObject
    {
        private HttpListener _listener;

        public override object InitializeLifetimeService() { return null; }

        public void OnStart(string[] args, CrossAppDomainDelegate requestMoreTime)
        {
            string sPort;
            using (var settings = SharedResources.getUserSettingsManager())
                sPort = settings.Object.GetValue("listenport");
            int iPort = int.Parse(sPort);

            _listener = new HttpListener();
            _listener.Prefixes.Add("http://127.0.0.1:" + iPort + "/");
            _listener.Prefixes.Add("http://localhost:" + iPort + "/");
            _listener.Start();
            _listener.BeginGetContext(OnContext, null);
            DG.Common.Diagnostics.EventLog.Information("JalviVio listening on port " + iPort + ", application " + HttpRuntime.AppDomainAppVirtualPath);
        }

        public void OnStop(CrossAppDomainDelegate requestMoreTime)
        {
            if (_listener != null)
                _listener.Close();
            _listener = null;
            HostingEnvironment.InitiateShutdown();
        }

        private void OnContext(IAsyncResult ar)
        {
            HttpListenerContext ctx;
            try
            {
                ctx = _listener.EndGetContext(ar);
                _listener.BeginGetContext(OnContext, null);
            }
            catch (Exception) { return; } // listener closed

            string sAppPath = HttpRuntime.AppDomainAppVirtualPath.TrimEnd('/') + "/";
            string sPath = ctx.Request.Url.AbsolutePath;
            if (!(sPath + "/").StartsWith(sAppPath, StringComparison.OrdinalIgnoreCase))
            {
                ctx.Response.StatusCode = 404;
                ctx.Response.Close();
                return;
            }
            string sPage = sPath.Length > sAppPath.Length ? sPath.Substring(sAppPath.Length) : "";
            HttpRuntime.ProcessRequest(new ListenerWorkerRequest(sPage, ctx));
        }

        /// <summary>One request from the listener, answered through ASP.NET; the answer is gathered, then sent whole.</summary>
        private class ListenerWorkerRequest : SimpleWorkerRequest
        {
            private readonly HttpListenerContext _ctx;
            private readonly MemoryStream _body = new MemoryStream();

            public ListenerWorkerRequest(string sPage, HttpListenerContext ctx)
                : base(sPage, ctx.Request.Url.Query.TrimStart('?'), TextWriter.Null)
            {
                _ctx = ctx;
            }

            public override string GetHttpVerbName() { return _ctx.Request.HttpMethod; }
            public override string GetHttpVersion() { return "HTTP/" + _ctx.Request.ProtocolVersion; }
            public override string GetRawUrl() { return _ctx.Request.RawUrl; }
            public override string GetRemoteAddress() { return _ctx.Request.RemoteEndPoint.Address.ToString(); }
            public override int GetRemotePort() { return _ctx.Request.RemoteEndPoint.Port; }
            public override string GetLocalAddress() { return _ctx.Request.LocalEndPoint.Address.ToString(); }
            public override int GetLocalPort() { return _ctx.Request.LocalEndPoint.Port; }
            public override string GetServerName() { return _ctx.Request.Url.Host; }

            public override string GetKnownRequestHeader(int index)
            {
                return _ctx.Request.Headers[GetKnownRequestHeaderName(index)];
            }

            public override string GetUnknownRequestHeader(string name) { return _ctx.Request.Headers[name]; }

            public override string[][] GetUnknownRequestHeaders()
            {
                var lst = new System.Collections.Generic.List<string[]>();
                foreach (string sKey in _ctx.Request.Headers.AllKeys)
                    if (GetKnownRequestHeaderIndex(sKey) < 0)
                        lst.Add(new[] { sKey, _ctx.Request.Headers[sKey] });
                return lst.ToArray();
            }

            public override byte[] GetPreloadedEntityBody() { return null; }
            public override bool IsEntireEntityBodyIsPreloaded() { return false; }

            public override int ReadEntityBody(byte[] buffer, int size)
            {
                return _ctx.Request.InputStream.Read(buffer, 0, size);
            }

            public override void SendStatus(int statusCode, string statusDescription)
            {
                _ctx.Response.StatusCode = statusCode;
                _ctx.Response.StatusDescription = statusDescription;
            }

            public override void SendKnownResponseHeader(int index, string value)
            {
                SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value);
            }

            public override void SendUnknownResponseHeader(string name, string value)
            {
                switch (name.ToLowerInvariant())
                {
                    case "content-length":
                    case "transfer-encoding":
                    case "keep-alive":
                    case "connection":
                        return; // the whole answer is sent with its own length
                    case "content-type":
                        _ctx.Response.ContentType = value;
                        return;
                    default:
                        _ctx.Response.AppendHeader(name, value);
                        return;
                }
            }

            public override void SendResponseFromMemory(byte[] data, int length) { _body.Write(data, 0, length); }

            public override void SendResponseFromFile(string filename, long offset, long length)
            {
                using (var fs = File.OpenRead(filename))
                    SendResponseFromFile(fs.SafeFileHandle.DangerousGetHandle(), offset, length, fs);
            }

            public override void SendResponseFromFile(IntPtr handle, long offset, long length)
            {
                using (var fs = new FileStream(new Microsoft.Win32.SafeHandles.SafeFileHandle(handle, false), FileAccess.Read))
                    SendResponseFromFile(handle, offset, length, fs);
            }

            private void SendResponseFromFile(IntPtr handle, long offset, long length, FileStream fs)
            {
                if (length < 0) length = fs.Length - offset;
                fs.Seek(offset, SeekOrigin.Begin);
                var buf = new byte[length];
                int n = fs.Read(buf, 0, buf.Length);
                _body.Write(buf, 0, n);
            }

            public override void FlushResponse(bool finalFlush) { }

            public override void EndOfRequest()
            {
                try
                {
                    _ctx.Response.ContentLength64 = _body.Length;
                    _body.WriteTo(_ctx.Response.OutputStream);
                    _ctx.Response.Close();
                }
                catch (Exception) { } // the caller went away
            }
        }
    }
}
