// Stand-in for the Welririx platform: the launcher page. It creates an applet from its moniker, calls
// the InitView the platform would call, and goes to the page the applet opened.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web;
using Welririx.Core;

namespace Welririx.UI.Web
{
    public class Launcher : System.Web.UI.Page
    {
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            string moniker = Request.QueryString["applet"];
            if (string.IsNullOrEmpty(moniker)) { Response.Write("Start.aspx?applet=&lt;moniker&gt;"); return; }
            VisualApplet applet = AppletHost.Create(moniker, null);
            Result r = AppletHost.CallInitView(applet, InitArguments(applet));
            if (!r.IsSuccess || applet.Views.Count == 0)
            {
                Response.Write(HttpUtility.HtmlEncode(moniker + ": " + r));
                return;
            }
            Response.Redirect(AppletHost.Url(applet.Views[applet.Views.Count - 1], applet.InstanceId), false);
        }

        /// <summary>
        /// The arguments the platform hands to InitView: a map state for applets that the map
        /// client opens, the "mywelririx" flag for the browser map, else none.
        /// </summary>
        private object[] InitArguments(VisualApplet applet)
        {
            MethodInfo[] inits = applet.GetType().GetMethods().Where(m => m.Name == "InitView").ToArray();
            MethodInfo byState = inits.FirstOrDefault(m => m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.Name == "MapState");
            if (byState != null) return new[] { MapClient.BuildState(applet, Request.QueryString) };
            if (inits.Any(m => m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == typeof(bool)))
                return new object[] { Request.QueryString["mywelririx"] == "true" };
            return new object[0];
        }
    }
}
