// Stand-in for the Welririx platform: keeps applet instances in the ASP.NET session and creates them by moniker.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.UI;
using Welririx.Core;
using Welririx.UI.Web.Controls;

namespace Welririx.UI.Web
{
    public static class AppletHost
    {
        private const string m_SESSIONKEY = "__WX_APPLETS";
        private static readonly IDictionary<string, VisualApplet> m_oNoSession = new System.Collections.Concurrent.ConcurrentDictionary<string, VisualApplet>();

        private static IDictionary<string, VisualApplet> Applets
        {
            get
            {
                HttpContext http = HttpContext.Current;
                if (http == null || http.Session == null) return m_oNoSession;
                var d = http.Session[m_SESSIONKEY] as Dictionary<string, VisualApplet>;
                if (d == null) http.Session[m_SESSIONKEY] = d = new Dictionary<string, VisualApplet>();
                return d;
            }
        }

        public static Type FindType(string moniker)
        {
            return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(moniker, false)).FirstOrDefault(t => t != null);
        }

        /// <summary>Creates the applet whose full type name is the moniker.</summary>
        public static VisualApplet Create(string moniker, VisualApplet parent, string instanceId = null)
        {
            Type t = FindType(moniker);
            if (t == null || !typeof(VisualApplet).IsAssignableFrom(t)) throw new ArgumentException("Unknown applet moniker " + moniker);
            var applet = (VisualApplet)Activator.CreateInstance(t);
            applet.InstanceId = instanceId ?? Guid.NewGuid().ToString("N").Substring(0, 12);
            applet.ParentId = parent == null ? null : parent.InstanceId;
            Applets[applet.InstanceId] = applet;
            return applet;
        }

        public static VisualApplet Get(string instanceId)
        {
            VisualApplet a; return instanceId != null && Applets.TryGetValue(instanceId, out a) ? a : null;
        }

        public static void Remove(string instanceId) { if (instanceId != null) Applets.Remove(instanceId); }

        /// <summary>The view URL with the applet instance id.</summary>
        public static string Url(string url, string instanceId)
        {
            return url + (url.Contains("?") ? "&" : "?") + "appletid=" + instanceId;
        }

        /// <summary>Calls the applet's public InitView overload that takes the arguments.</summary>
        public static Result CallInitView(VisualApplet applet, object[] args)
        {
            MethodInfo m = applet.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .Where(x => x.Name == "InitView" && Fits(x, args))
                .OrderByDescending(x => x.GetParameters().Count(p => !p.IsDefined(typeof(ParamArrayAttribute), false)))
                .FirstOrDefault();
            if (m == null) return Result.Error("No InitView of " + applet.GetType().FullName + " takes " + args.Length + " arguments");
            return (Result)m.Invoke(applet, FitArguments(m, args));
        }

        private static bool Fits(MethodInfo m, object[] args)
        {
            ParameterInfo[] ps = m.GetParameters();
            bool isParams = ps.Length > 0 && ps[ps.Length - 1].IsDefined(typeof(ParamArrayAttribute), false);
            if (!isParams && ps.Length != args.Length) return false;
            if (isParams && args.Length < ps.Length - 1) return false;
            for (int i = 0; i < Math.Min(args.Length, isParams ? ps.Length - 1 : ps.Length); i++)
            {
                if (args[i] != null && !ps[i].ParameterType.IsInstanceOfType(args[i]) && !(args[i] is string && ps[i].ParameterType.IsPrimitive)) return false;
            }
            return true;
        }

        /// <summary>Arranges arguments for a method: params arrays are packed, strings converted.</summary>
        public static object[] FitArguments(MethodInfo m, object[] args)
        {
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 1 && ps[0].IsDefined(typeof(ParamArrayAttribute), false))
            {
                return new object[] { args ?? new object[0] };
            }
            var result = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                object a = args != null && i < args.Length ? args[i] : (ps[i].HasDefaultValue ? ps[i].DefaultValue : null);
                if (a is string && ps[i].ParameterType != typeof(string) && ps[i].ParameterType.IsPrimitive)
                    a = Convert.ChangeType(a, ps[i].ParameterType);
                result[i] = a;
            }
            return result;
        }
    }

    /// <summary>Finds controls by ID through naming containers.</summary>
    public static class ControlFinder
    {
        public static IEnumerable<Control> All(Control root)
        {
            var page = root as Welririx.UI.Web.Controls.Page;
            // The queued commands hold their content themselves (not as child controls), also once rendered.
            if (page != null)
                foreach (Control c in page.Commands.Items.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)))) yield return c;
            foreach (Control c in root.Controls)
            {
                yield return c;
                foreach (Control d in All(c)) yield return d;
            }
        }

        public static Control Find(Control root, string id)
        {
            return All(root).FirstOrDefault(c => c.ID == id) ?? All(root).FirstOrDefault(c => c.ID != null && SafeClientId(c) == id);
        }

        public static Control FindContaining(Control root, string part)
        {
            var values = All(root).Where(c => c.ID != null && c is IValueControl).ToList();
            return values.FirstOrDefault(c => c.ID == part) ?? values.FirstOrDefault(c => SafeClientId(c).Contains(part));
        }

        private static string SafeClientId(Control c) { try { return c.ClientID; } catch (Exception) { return c.ID; } }
    }
}
