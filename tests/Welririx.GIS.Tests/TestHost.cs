using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.Compilation;
using System.Web.Hosting;
using Welririx.UI.Web;

// The tests share one application and its records, which some tests change: they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Welririx.GIS.Tests
{
    /// <summary>
    /// Runs test code inside an ASP.NET application over a site assembled as site.sh does, so
    /// that views load and pages run their whole life cycle.
    /// </summary>
    public class WebHost : MarshalByRefObject
    {
        private static readonly Lazy<WebHost> s_oHost = new Lazy<WebHost>(Create);

        public override object InitializeLifetimeService() { return null; }

        /// <summary>Runs the (static or non-capturing lambda) method inside the application.</summary>
        public static void Run(Action test)
        {
            string error = s_oHost.Value.Invoke(test.Method.DeclaringType.AssemblyQualifiedName, test.Method.Name);
            if (error != null) throw new Xunit.Sdk.XunitException(error);
        }

        public string Invoke(string type, string method)
        {
            try
            {
                MethodInfo m = Type.GetType(type).GetMethod(method, BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                m.Invoke(m.IsStatic ? null : Activator.CreateInstance(m.DeclaringType, true), null);
                return null;
            }
            catch (TargetInvocationException ex) { return ex.InnerException.ToString(); }
        }

        private static WebHost Create()
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            string top = bin;
            while (!File.Exists(Path.Combine(top, "src", "Welririx.GIS.csproj"))) top = Path.GetDirectoryName(top.TrimEnd('/'));
            string site = Path.Combine(Path.GetTempPath(), "wx-test-site-" + System.Diagnostics.Process.GetCurrentProcess().Id);
            Copy(bin, Path.Combine(site, "bin"), f => f.EndsWith(".dll") || f.Contains("/Data/"));
            Copy(Path.Combine(top, "src"), Path.Combine(site, "Core", "MapDrawerApplet"), f => f.EndsWith(".aspx") || f.EndsWith(".ascx"));
            Copy(Path.Combine(top, "stubs", "Web"), site, f => true);
            File.Copy(Path.Combine(top, "src", "web.config"), Path.Combine(site, "web.config"), true);
            return (WebHost)ApplicationHost.CreateApplicationHost(typeof(WebHost), "/", site);
        }

        private static void Copy(string from, string to, Func<string, bool> which)
        {
            foreach (string f in Directory.GetFiles(from, "*", SearchOption.AllDirectories).Where(which))
            {
                string target = Path.Combine(to, f.Substring(from.Length).TrimStart('/'));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(f, target, true);
            }
        }
    }

    /// <summary>Inside the application: opens applets and requests their views as a browser would.</summary>
    internal static class Site
    {
        /// <summary>The HTML of the latest request.</summary>
        [ThreadStatic] public static string Html;

        /// <summary>Creates the applet, calls its InitView with the arguments and requests the view it opened.</summary>
        public static T Open<T>(params object[] initArgs) where T : VisualApplet
        {
            var applet = (T)AppletHost.Create(typeof(T).FullName, null);
            var r = AppletHost.CallInitView(applet, initArgs);
            if (applet.Views.Count == 0) throw new InvalidOperationException("No view opened: " + r);
            Get(applet);
            return applet;
        }

        /// <summary>Opens a map page, which the licence refuses, and begins behind the check: the refusal's message is taken away.</summary>
        public static T OpenBehindLicence<T>(params object[] initArgs) where T : VisualApplet
        {
            var applet = Open<T>(initArgs);
            Xunit.Assert.Contains("You are not licensed to use the map.", Html);
            applet.ClearStateValue(Welririx.UI.Web.Controls.CmdShowMessageBox.CloseStateKey);
            return applet;
        }

        public static string Get(VisualApplet applet) { return Request(applet, null); }

        /// <summary>Posts the form: the handler ("Method|arg") and control fields ("name=value").</summary>
        public static string Post(VisualApplet applet, string handler, params string[] fields)
        {
            return Request(applet, string.Join("&", new[] { "__WXHANDLER=" + HttpUtility.UrlEncode(handler), "appletid=" + applet.InstanceId }
                .Concat(fields.Select(f => HttpUtility.UrlEncode(f.Substring(0, f.IndexOf('='))) + "=" + HttpUtility.UrlEncode(f.Substring(f.IndexOf('=') + 1))))));
        }

        /// <summary>GETs a page by its app-relative path and query string; gives the body and its content type.</summary>
        public static byte[] GetFile(string path, string query, out string contentType)
        {
            var request = new FormRequest(path.Substring(2), query, new StringWriter(), null);
            var context = new HttpContext(request);
            HttpContext.Current = context;
            ((IHttpHandler)BuildManager.CreateInstanceFromVirtualPath(path, typeof(System.Web.UI.Page))).ProcessRequest(context);
            context.Response.Flush();
            contentType = context.Response.ContentType;
            return request.Body.ToArray();
        }

        private static string Request(VisualApplet applet, string body)
        {
            string view = VirtualPathUtility.ToAppRelative(applet.Views[applet.Views.Count - 1]);
            var output = new StringWriter();
            var context = new HttpContext(new FormRequest(view.Substring(2), "appletid=" + applet.InstanceId, output, body));
            HttpContext.Current = context;
            var page = (IHttpHandler)BuildManager.CreateInstanceFromVirtualPath(view, typeof(System.Web.UI.Page));
            context.Handler = page;
            page.ProcessRequest(context);
            context.Response.Flush();
            return Html = output.ToString();
        }

        private class FormRequest : SimpleWorkerRequest
        {
            private readonly string m_strBody;
            public readonly MemoryStream Body = new MemoryStream();
            public override void SendResponseFromMemory(byte[] data, int length) { Body.Write(data, 0, length); base.SendResponseFromMemory(data, length); }
            public FormRequest(string page, string query, TextWriter output, string body) : base(page, query, output) { m_strBody = body; }
            public override string GetHttpVerbName() { return m_strBody == null ? "GET" : "POST"; }
            public override byte[] GetPreloadedEntityBody() { return m_strBody == null ? null : Encoding.UTF8.GetBytes(m_strBody); }
            public override bool IsEntireEntityBodyIsPreloaded() { return true; }
            public override string GetKnownRequestHeader(int index)
            {
                if (m_strBody != null && index == HeaderContentType) return "application/x-www-form-urlencoded";
                if (m_strBody != null && index == HeaderContentLength) return Encoding.UTF8.GetByteCount(m_strBody).ToString();
                return base.GetKnownRequestHeader(index);
            }
        }
    }
}
