// In-process ASP.NET host for the tests: serves a temporary copy of the example site (its
// web.config, the library in bin/) through System.Web.Hosting, and answers GETs and form POSTs.
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Hosting;

// The pages share one ASP.NET domain; its requests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace WebControls.Tests
{
    /// <summary>
    /// Created inside the ASP.NET domain and called from the test domain through a remoting proxy.
    /// </summary>
    public class PageHost : MarshalByRefObject
    {
        private static PageHost s_host;
        private static string s_site;

        /// <summary>
        /// A null lease means the proxy never expires, however long the test run idles between
        /// requests.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>The site folder; the host starts on first use.</summary>
        public static string Site
        {
            get { Start(); return s_site; }
        }

        public static PageHost Instance
        {
            get { Start(); return s_host; }
        }

        private static void Start()
        {
            // Guards the one-time start, so later callers reuse the host and the site folder.
            lock (typeof(PageHost))
            {
                if (s_host != null) return;
                string bin = AppDomain.CurrentDomain.BaseDirectory;
                // A new folder each run, so runs never share or overwrite one another's site.
                string site = Path.Combine(Path.GetTempPath(), "wc-tests-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(Path.Combine(site, "bin"));
                // ASP.NET loads assemblies from the site's bin, including this test assembly that
                // the host type lives in. They must be copied before the host is created.
                foreach (string file in Directory.GetFiles(bin, "*.dll"))
                    File.Copy(file, Path.Combine(site, "bin", Path.GetFileName(file)));
                // Satellite resource assemblies go into same-named culture subfolders, where the
                // resource lookup expects them.
                foreach (string dir in Directory.GetDirectories(bin))
                    foreach (string file in Directory.GetFiles(dir, "*.resources.dll"))
                    {
                        Directory.CreateDirectory(Path.Combine(site, "bin", Path.GetFileName(dir)));
                        File.Copy(file, Path.Combine(site, "bin", Path.GetFileName(dir), Path.GetFileName(file)));
                    }
                File.Copy(Path.Combine(Repository, "example", "web.config"), Path.Combine(site, "web.config"));
                // This starts a new AppDomain rooted at the site folder, with virtual path "/",
                // and instantiates PageHost there.
                s_host = (PageHost)ApplicationHost.CreateApplicationHost(typeof(PageHost), "/", site);
                s_site = site;
                // A delete that fails on exit is ignored, leaving the temp folder behind.
                AppDomain.CurrentDomain.ProcessExit += delegate { try { Directory.Delete(site, true); } catch (IOException) { } };
            }
        }

        public static string Repository
        {
            get
            {
                // This walks up to the folder holding WebControls.sln. If none exists, the parent
                // becomes null at the root and Path.Combine throws.
                string dir = AppDomain.CurrentDomain.BaseDirectory;
                while (!File.Exists(Path.Combine(dir, "WebControls.sln"))) dir = Path.GetDirectoryName(dir);
                return dir;
            }
        }

        /// <summary>Runs one request in the site's domain: status, Set-Cookie, Location and body.</summary>
        public string[] Process(string verb, string page, string query, string body, string cookie)
        {
            Worker request = new Worker(page, query, verb, body, cookie);
            // ProcessRequest can return before the response is complete, so the end of the request
            // is awaited separately.
            HttpRuntime.ProcessRequest(request);
            // Two minutes per request. After that a TimeoutException names the verb and page.
            if (!request.Ended.WaitOne(TimeSpan.FromMinutes(2)))
                throw new TimeoutException(verb + " " + page + " did not end");
            // The order is status, cookies, location, then the UTF-8 body. Callers index this
            // array.
            return new string[] { request.Status.ToString(), request.SetCookie, request.Location,
                Encoding.UTF8.GetString(request.Output.ToArray()) };
        }

        private class Worker : SimpleWorkerRequest
        {
            private readonly string _verb;
            private readonly byte[] _body;
            private readonly string _cookie;
            public readonly MemoryStream Output = new MemoryStream();
            public readonly ManualResetEvent Ended = new ManualResetEvent(false);
            public int Status = 200;
            public string SetCookie = "";
            public string Location = "";

            /// <summary>
            /// The text writer is unused because every response byte arrives through
            /// SendResponseFromMemory.
            /// </summary>
            public Worker(string page, string query, string verb, string body, string cookie)
                : base(page, query, TextWriter.Null)
            {
                _verb = verb;
                // A null body becomes empty, so the length headers read 0.
                _body = Encoding.UTF8.GetBytes(body ?? "");
                _cookie = cookie;
            }

            public override string GetHttpVerbName() { return _verb; }
            public override byte[] GetPreloadedEntityBody() { return _body; }
            /// <summary>
            /// The whole body is preloaded, so ReadEntityBody has nothing left and returns 0.
            /// </summary>
            public override bool IsEntireEntityBodyIsPreloaded() { return true; }
            public override int GetTotalEntityBodyLength() { return _body.Length; }
            public override int GetPreloadedEntityBodyLength() { return _body.Length; }
            public override int ReadEntityBody(byte[] buffer, int size) { return 0; }

            public override string GetKnownRequestHeader(int index)
            {
                switch (index)
                {
                    // POSTs are declared as form-urlencoded UTF-8, so ASP.NET fills Request.Form
                    // from the body.
                    case HeaderContentType: return _verb == "POST" ? "application/x-www-form-urlencoded; charset=utf-8" : null;
                    case HeaderContentLength: return _verb == "POST" ? _body.Length.ToString() : null;
                    case HeaderCookie: return _cookie;
                    // ASP.NET chooses its rendering by the detected browser, so a fixed user agent
                    // keeps the markup the tests match stable.
                    case HeaderUserAgent: return "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1)";
                }
                return base.GetKnownRequestHeader(index);
            }

            public override void SendStatus(int statusCode, string statusDescription) { Status = statusCode; }

            public override void SendKnownResponseHeader(int index, string value)
            {
                // Several cookies can be set in one response. They are joined with newlines.
                if (index == HeaderSetCookie) SetCookie += value + "\n";
                if (index == HeaderLocation) Location = value;
            }

            /// <summary>
            /// The same headers are also accepted when they arrive by name rather than by known
            /// index.
            /// </summary>
            public override void SendUnknownResponseHeader(string name, string value)
            {
                if (string.Equals(name, "Set-Cookie", StringComparison.OrdinalIgnoreCase)) SetCookie += value + "\n";
                if (string.Equals(name, "Location", StringComparison.OrdinalIgnoreCase)) Location = value;
            }

            public override void SendResponseFromMemory(byte[] data, int length) { Output.Write(data, 0, length); }

            public override void EndOfRequest() { Ended.Set(); }
        }
    }
}
