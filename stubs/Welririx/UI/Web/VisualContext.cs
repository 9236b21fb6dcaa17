// Stand-in for the Welririx platform: the request context an applet handler runs in.
using System;
using System.Collections;
using System.Web;
using System.Web.SessionState;

namespace Welririx.UI.Web
{
    /// <summary>An applet's moniker (its full type name).</summary>
    [Serializable]
    public class Moniker
    {
        public Moniker(string name) { MonikerName = name; }
        public string MonikerName { get; private set; }
        public override string ToString() { return MonikerName; }

        /// <summary>"Welririx.CDR.Use.UseApplication" gives "CDR.Use".</summary>
        public static string GetFamilyName(string moniker)
        {
            string[] parts = (moniker ?? "").Split('.');
            return parts.Length < 3 ? "" : string.Join(".", parts, 1, parts.Length - 2);
        }

        /// <summary>"Welririx.CDR.Use.UseApplication" gives "UseApplication".</summary>
        public static string GetCompName(string moniker)
        {
            string[] parts = (moniker ?? "").Split('.');
            return parts[parts.Length - 1];
        }
    }

    /// <summary>
    /// What a request hands to an applet: the control that raised it, the page, the posted control
    /// values (keys are control IDs), the applet instance and the page's XML data.
    /// </summary>
    public class VisualContext
    {
        private readonly IDictionary m_oLocalSession = new Hashtable();

        public VisualContext(string sourceId, Welririx.UI.Web.Controls.Page page, Hashtable controlValues,
            string instanceId, string moniker, string data)
        {
            SourceID = sourceId;
            Page = page;
            ControlValues = controlValues ?? new Hashtable();
            InstanceId = instanceId;
            Moniker = new Moniker(moniker);
            Data = string.IsNullOrEmpty(data) ? "<DATA/>" : data;
        }

        public string SourceID { get; set; }
        public Welririx.UI.Web.Controls.Page Page { get; set; }
        public Hashtable ControlValues { get; private set; }
        public string InstanceId { get; private set; }
        public Moniker Moniker { get; private set; }
        public string Data { get; set; }

        /// <summary>The user's session (the ASP.NET session when there is a request).</summary>
        public SessionView Session
        {
            get
            {
                HttpContext http = HttpContext.Current;
                return new SessionView(http != null && http.Session != null ? (object)http.Session : m_oLocalSession);
            }
        }
    }

    /// <summary>Indexer over the ASP.NET session, or over a private table outside a request.</summary>
    public class SessionView
    {
        private readonly object m_oStore;
        internal SessionView(object store) { m_oStore = store; }

        public object this[string key]
        {
            get { var s = m_oStore as HttpSessionState; return s != null ? s[key] : ((IDictionary)m_oStore)[key]; }
            set { var s = m_oStore as HttpSessionState; if (s != null) s[key] = value; else ((IDictionary)m_oStore)[key] = value; }
        }

        public void Remove(string key)
        {
            var s = m_oStore as HttpSessionState; if (s != null) s.Remove(key); else ((IDictionary)m_oStore).Remove(key);
        }
    }
}
