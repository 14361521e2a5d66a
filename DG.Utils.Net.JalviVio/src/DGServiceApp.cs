/*
 * Serves the web application over HTTP on loopback. OnStart reads the port from settings, starts
 * an HttpListener and begins an asynchronous accept. Each OnContext takes one request, queues the
 * next accept, answers 404 outside the application's virtual folder and passes the rest to
 * HttpRuntime.ProcessRequest through a ListenerWorkerRequest. That class maps ASP.NET's
 * worker-request calls onto the listener context, splits the URL into file and path info, and
 * buffers the whole answer. It then strips chunk framing and writes the answer with its length at
 * EndOfRequest. OnStop closes the listener, so the pending accept fails and the accept loop ends.
 */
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

        /// <summary>
        /// A null lifetime lease keeps this cross-domain object alive for as long as the domain
        /// runs, so its remoting proxy does not expire.
        /// </summary>
        public override object InitializeLifetimeService() { return null; }

        public void OnStart(string[] args, CrossAppDomainDelegate requestMoreTime)
        {
            string sPort;
            using (var settings = SharedResources.getUserSettingsManager())
                sPort = settings.Object.GetValue("listenport");
            // When listenport is missing or not a number, int.Parse throws and start fails; there
            // is no default port.
            int iPort = int.Parse(sPort);

            _listener = new HttpListener();
            // The listener matches the request's host name, so both loopback spellings of the same
            // port are registered.
            _listener.Prefixes.Add("http://127.0.0.1:" + iPort + "/");
            _listener.Prefixes.Add("http://localhost:" + iPort + "/");
            _listener.Start();
            // Only the first accept is started here; OnContext queues each later one.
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
                // The next accept is queued right after this one ends, so a new request can be
                // taken while this one is processed. After OnStop has closed the listener, these
                // calls throw and the loop stops.
                ctx = _listener.EndGetContext(ar);
                _listener.BeginGetContext(OnContext, null);
            }
            catch (Exception) { return; } // listener closed

            // With "/web", sAppPath is "/web/". A request for "/web" becomes "/web/" once the
            // slash is appended below and matches, while "/webx" becomes "/webx/" and gets 404. A
            // root application gives "/", which every path matches.
            string sAppPath = HttpRuntime.AppDomainAppVirtualPath.TrimEnd('/') + "/";
            string sPath = ctx.Request.Url.AbsolutePath;
            if (!(sPath + "/").StartsWith(sAppPath, StringComparison.OrdinalIgnoreCase))
            {
                ctx.Response.StatusCode = 404;
                ctx.Response.Close();
                return;
            }
            // The page is the path after the folder: "/web/res/a.js" gives "res/a.js", and both
            // "/web" and "/web/" give "".
            string sPage = sPath.Length > sAppPath.Length ? sPath.Substring(sAppPath.Length) : "";
            HttpRuntime.ProcessRequest(new ListenerWorkerRequest(sPage, ctx));
        }

        /// <summary>One request from the listener, answered through ASP.NET; the answer is gathered, then sent whole.</summary>
        private class ListenerWorkerRequest : SimpleWorkerRequest
        {
            private readonly HttpListenerContext _ctx;
            /// <summary>
            /// Gathers all output; nothing reaches the client before EndOfRequest.
            /// </summary>
            private readonly MemoryStream _body = new MemoryStream();
            private readonly string _sFilePath, _sPathInfo;
            /// <summary>
            /// Set when ASP.NET announces chunked transfer encoding, so that EndOfRequest removes
            /// the chunk framing.
            /// </summary>
            private bool _bChunked;

            public ListenerWorkerRequest(string sPage, HttpListenerContext ctx)
                : base(sPage, ctx.Request.Url.Query.TrimStart('?'), TextWriter.Null)
            {
                // The base writer is TextWriter.Null because the Send overrides below gather all
                // output in _body.
                _ctx = ctx;
                // The file is the path up to the first segment with an extension that is not a folder (pages, services,
                // handlers; static files under folders such as res/redist/jquery.jqGrid-4.6.0/); the rest is path info.
                string sPath = ctx.Request.Url.AbsolutePath;
                _sFilePath = sPath;
                _sPathInfo = "";
                // Each match is a "/name.ext" segment ending at a slash or at the end. For
                // "/web/res/redist/jquery.jqGrid-4.6.0/js/x.js", the folder "jquery.jqGrid-4.6.0"
                // is skipped and "/x.js" ends the file path, with no path info. For
                // "/web/svc.asmx/Run", the file is "/web/svc.asmx" and the path info is "/Run".
                // Without a match, the whole path is the file.
                foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(sPath, @"/[^/]+\.[^/]+(?=/|$)"))
                {
                    string sFile = sPath.Substring(0, m.Index + m.Length);
                    if (System.IO.Directory.Exists(Translate(sFile)))
                        continue;
                    _sFilePath = sFile;
                    _sPathInfo = sPath.Substring(sFile.Length);
                    break;
                }
            }

            /// <summary>The physical path of a virtual path under the application.</summary>
            private static string Translate(string sVirtualPath)
            {
                // Expects a path that begins with the application's virtual path, as OnContext
                // checks. That prefix is cut off and the rest is joined to the application folder
                // with local separators.
                string sRel = sVirtualPath.Substring(HttpRuntime.AppDomainAppVirtualPath.TrimEnd('/').Length).TrimStart('/');
                return Path.Combine(HttpRuntime.AppDomainAppPath, sRel.Replace('/', Path.DirectorySeparatorChar));
            }

            public override string GetUriPath() { return _ctx.Request.Url.AbsolutePath; }
            public override string GetFilePath() { return _sFilePath; }
            public override string GetPathInfo() { return _sPathInfo; }
            public override string GetQueryString() { return _ctx.Request.Url.Query.TrimStart('?'); }

            public override string GetFilePathTranslated() { return Translate(_sFilePath); }

            public override string GetHttpVerbName() { return _ctx.Request.HttpMethod; }
            /// <summary>
            /// ProtocolVersion is a Version, so 1.1 gives "HTTP/1.1".
            /// </summary>
            public override string GetHttpVersion() { return "HTTP/" + _ctx.Request.ProtocolVersion; }
            public override string GetRawUrl() { return _ctx.Request.RawUrl; }
            public override string GetRemoteAddress() { return _ctx.Request.RemoteEndPoint.Address.ToString(); }
            public override int GetRemotePort() { return _ctx.Request.RemoteEndPoint.Port; }
            public override string GetLocalAddress() { return _ctx.Request.LocalEndPoint.Address.ToString(); }
            public override int GetLocalPort() { return _ctx.Request.LocalEndPoint.Port; }
            public override string GetServerName() { return _ctx.Request.Url.Host; }

            public override string GetKnownRequestHeader(int index)
            {
                // The index becomes a header name through HttpWorkerRequest's table; an absent
                // header gives null.
                return _ctx.Request.Headers[GetKnownRequestHeaderName(index)];
            }

            public override string GetUnknownRequestHeader(string name) { return _ctx.Request.Headers[name]; }

            public override string[][] GetUnknownRequestHeaders()
            {
                var lst = new System.Collections.Generic.List<string[]>();
                // Only headers without a known index are listed, because ASP.NET reads the known
                // ones through GetKnownRequestHeader.
                foreach (string sKey in _ctx.Request.Headers.AllKeys)
                    if (GetKnownRequestHeaderIndex(sKey) < 0)
                        lst.Add(new[] { sKey, _ctx.Request.Headers[sKey] });
                return lst.ToArray();
            }

            /// <summary>
            /// No body is preloaded, so ASP.NET reads the whole request body through
            /// ReadEntityBody, which returns 0 at its end.
            /// </summary>
            public override byte[] GetPreloadedEntityBody() { return null; }
            public override bool IsEntireEntityBodyIsPreloaded() { return false; }

            public override int ReadEntityBody(byte[] buffer, int size)
            {
                return _ctx.Request.InputStream.Read(buffer, 0, size);
            }

            public override void SendStatus(int statusCode, string statusDescription)
            {
                // Only stored on the listener response; it goes out with the body at EndOfRequest.
                _ctx.Response.StatusCode = statusCode;
                _ctx.Response.StatusDescription = statusDescription;
            }

            public override void SendKnownResponseHeader(int index, string value)
            {
                SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value);
            }

            public override void SendUnknownResponseHeader(string name, string value)
            {
                // Header names are compared without regard to case.
                switch (name.ToLowerInvariant())
                {
                    case "transfer-encoding":
                        _bChunked = value.IndexOf("chunked", StringComparison.OrdinalIgnoreCase) >= 0;
                        return; // the body is sent whole, without ASP.NET's chunk framing
                    case "content-length":
                    case "keep-alive":
                    case "connection":
                        return; // the whole answer is sent with its own length
                    case "content-type":
                        // Content-Type is set through its property instead of being appended as a
                        // header.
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
                // The stream opened here is the one read; its handle is passed only to fill the
                // shared signature.
                using (var fs = File.OpenRead(filename))
                    SendResponseFromFile(fs.SafeFileHandle.DangerousGetHandle(), offset, length, fs);
            }

            public override void SendResponseFromFile(IntPtr handle, long offset, long length)
            {
                // ownsHandle is false, so disposing this stream leaves the caller's handle open.
                using (var fs = new FileStream(new Microsoft.Win32.SafeHandles.SafeFileHandle(handle, false), FileAccess.Read))
                    SendResponseFromFile(handle, offset, length, fs);
            }

            private void SendResponseFromFile(IntPtr handle, long offset, long length, FileStream fs)
            {
                // A negative length means "to the end": a 1000-byte file at offset 200 gives 800
                // bytes.
                if (length < 0) length = fs.Length - offset;
                fs.Seek(offset, SeekOrigin.Begin);
                var buf = new byte[length];
                // Only the byte count Read reports is appended to the body.
                int n = fs.Read(buf, 0, buf.Length);
                _body.Write(buf, 0, n);
            }

            /// <summary>
            /// Flushes send nothing; the answer goes out whole at EndOfRequest.
            /// </summary>
            public override void FlushResponse(bool finalFlush) { }

            /// <summary>The data of a chunked body ("size CRLF data CRLF ... 0 CRLF CRLF").</summary>
            private static byte[] Dechunk(byte[] ar)
            {
                var ms = new MemoryStream();
                int i = 0;
                while (i < ar.Length)
                {
                    // Each chunk starts with a hex size line; anything after ';' on that line is
                    // dropped.
                    int iEol = Array.IndexOf(ar, (byte)'\n', i);
                    if (iEol < 0) break;
                    string sSize = System.Text.Encoding.ASCII.GetString(ar, i, iEol - i).Trim().Split(';')[0];
                    int iSize = sSize.Length == 0 ? 0 : Convert.ToInt32(sSize, 16);
                    // A zero-size line or an empty size line ends the data.
                    if (iSize == 0) break;
                    // For "5\r\nhello\r\n0\r\n\r\n": the size line ends at 2, the five bytes from
                    // 3 are copied, and i moves to 3+5+2=10, past the data's CRLF. The next line
                    // is "0", which stops the loop. The copy is capped at the bytes left, so
                    // truncated data cannot read past the array.
                    ms.Write(ar, iEol + 1, Math.Min(iSize, ar.Length - iEol - 1));
                    i = iEol + 1 + iSize + 2;
                }
                return ms.ToArray();
            }

            public override void EndOfRequest()
            {
                try
                {
                    byte[] arBody = _bChunked ? Dechunk(_body.ToArray()) : _body.ToArray();
                    // The length is set from the gathered bytes, replacing the content-length,
                    // connection and keep-alive headers that ASP.NET sent and that were dropped.
                    _ctx.Response.ContentLength64 = arBody.Length;
                    _ctx.Response.OutputStream.Write(arBody, 0, arBody.Length);
                    _ctx.Response.Close();
                }
                catch (Exception) { } // the caller went away
            }
        }
    }
}
