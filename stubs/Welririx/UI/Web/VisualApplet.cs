// Stand-in for the Welririx platform: the applet base classes (state, control values, views, children).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.UI.Web
{
    public enum PageValidationMode { Full, None }
    public enum WindowOptions { None, SingleWindow }

    /// <summary>A child applet as its parent knows it.</summary>
    public class VisualDelegate
    {
        public VisualDelegate(string appletId, string moniker) { AppletID = appletId; Moniker = moniker; }
        public string AppletID { get; private set; }
        public string Moniker { get; private set; }
    }

    public class VisualDelegateCollection : List<VisualDelegate> { }

    /// <summary>
    /// Base of every applet. Instances live in the ASP.NET session (see <see cref="AppletHost"/>);
    /// state values stay live objects. The page that shows the applet sets <see cref="Page"/> and
    /// <see cref="VContext"/> on every request.
    /// </summary>
    public class VisualApplet
    {
        private readonly Dictionary<string, object> m_oState = new Dictionary<string, object>();
        private Hashtable m_oControlValues = new Hashtable();
        private readonly VisualDelegateCollection m_oChildren = new VisualDelegateCollection();
        private VisualContext m_oContext;

        #region Identity and context

        public VisualContext Context { get { return VContext; } }

        public VisualContext VContext
        {
            get { return m_oContext ?? (m_oContext = new VisualContext(null, Page, m_oControlValues, InstanceId, GetType().FullName, null)); }
            set { m_oContext = value; }
        }

        public string InstanceId { get; internal set; }
        public string ParentId { get; internal set; }
        public EventDelegate CloseDelegate { get; internal set; }
        /// <summary>Values set by the code or posted by the user, by control key.</summary>
        public Hashtable ControlValues { get { return m_oControlValues; } }
        public Welririx.UI.Web.Controls.Page Page { get; set; }
        /// <summary>The page this applet shows (app-relative URL), the latest last.</summary>
        public List<string> Views { get; } = new List<string>();
        /// <summary>The views (app-relative paths) that have had their initial load.</summary>
        internal HashSet<string> LoadedViews { get; } = new HashSet<string>();
        /// <summary>Swapped-in views by destination, re-created on every request.</summary>
        public Dictionary<string, string> SwappedViews { get; } = new Dictionary<string, string>();
        /// <summary>
        /// Controls moved from another view into this applet's views, moved there again on every request:
        /// (view URL, control ID there, destination ID, true to move its children, its client ID mode).
        /// </summary>
        public List<Tuple<string, string, string, bool, ClientIDMode>> MovedControls { get; } = new List<Tuple<string, string, string, bool, ClientIDMode>>();
        /// <summary>The binds of the bound controls the last page showed, by client id.</summary>
        public Dictionary<string, string> RenderedBinds { get; } = new Dictionary<string, string>();
        public PageValidationMode PageValidationMode { get; set; }
        public bool InViewPage { get { return Page != null && Views.Count > 0; } }
        protected VisualDelegateCollection ChildDelegates { get { return m_oChildren; } }
        protected virtual string PageUrl { get { return PagePath + "/Main.aspx"; } }
        /// <summary>The applet's view URL (its PageUrl), for hosts.</summary>
        public string ViewUrl { get { return PageUrl; } }
        protected virtual string PreferencesPageName { get { return GetType().Name; } }
        protected string PagePath { get { return "~/Core/MapDrawerApplet"; } }
        public IAccessUser CurrentUser { get { return Welririx.Authentication.SecurityService.UserSecurityService.CurrentUser; } }

        #endregion

        #region Life cycle (called by the page)

        protected virtual Result SetDefaultValues() { return Result.Success; }
        protected virtual void CleanUpStateSettings() { }
        protected virtual Result InitialLoad() { return Result.Success; }
        protected virtual Result RetrieveStateSettings() { return Result.Success; }
        protected virtual void SaveStateSettings(bool final) { }
        public virtual Result InitView() { return SetViewPage(PageUrl); }
        public virtual Result OnReport(string reportIdentifier) { return OnReport(reportIdentifier, new Hashtable()); }

        /// <summary>Opens the ad hoc report applet with the report id and the keys by record type.</summary>
        public virtual Result OnReport(string reportIdentifier, IDictionary parameters)
        {
            return CallChildApplet("Welririx.Core.Reporting.AdhocReportingApplet", null, reportIdentifier, parameters);
        }

        public virtual Result ChangeAssetContainerChild(string id, string apid, string assetTypeCode, string bind, bool clean, params object[] args)
        {
            return Result.Success;
        }

        internal Result RunSetDefaultValues() { return SetDefaultValues(); }
        internal Result RunInitialLoad() { return InitialLoad(); }
        internal Result RunRetrieve() { return RetrieveStateSettings(); }
        internal void RunSave(bool final) { SaveStateSettings(final); }

        #endregion

        #region State

        public void SaveStateValue(string key, object value) { m_oState[key] = value; }
        public object GetStateValue(string key) { object v; return m_oState.TryGetValue(key, out v) ? v : null; }
        public T GetStateValue<T>(string key) { object v = GetStateValue(key); return v is T ? (T)v : default(T); }
        public void ClearStateValue(string key) { m_oState.Remove(key); }

        #endregion

        #region Control values

        /// <summary>The key under which the control with this ID keeps its value (its client ID).</summary>
        public string GetDecoratedName(string id)
        {
            if (id == null || m_oControlValues.ContainsKey(id)) return id;
            Control c = Page == null ? null : ControlFinder.Find(Page, id);
            if (c != null) return c.ClientID;
            return m_oControlValues.Keys.Cast<string>().FirstOrDefault(k => k.EndsWith("_" + id)) ?? id;
        }

        /// <summary>Works on the control values of the applet whose page hosts this one.</summary>
        internal void UseControlValuesOf(VisualApplet host) { m_oControlValues = host.m_oControlValues; }

        public object GetControlValue(string id) { return id == null ? null : m_oControlValues[GetDecoratedName(id)]; }

        public object GetControlValueContaining(string part)
        {
            string key = FindKeyContaining(part);
            return key == null ? null : m_oControlValues[key];
        }

        public T GetControlValueContaining<T>(string part)
        {
            object v = GetControlValueContaining(part);
            return v is T ? (T)v : default(T);
        }

        public Result SetControlValue(string id, object value)
        {
            m_oControlValues[GetDecoratedName(id)] = value;
            return Result.Success;
        }

        public Result SetControlValueContaining(string part, object value)
        {
            m_oControlValues[FindKeyContaining(part) ?? GetDecoratedName(part)] = value;
            return Result.Success;
        }

        private string FindKeyContaining(string part)
        {
            if (string.IsNullOrEmpty(part)) return null;
            if (m_oControlValues.ContainsKey(part)) return part;
            Control c = Page == null ? null : ControlFinder.FindContaining(Page, part);
            if (c != null) return c.ClientID;
            return m_oControlValues.Keys.Cast<string>().Where(k => k.Contains(part)).OrderBy(k => k.Length).FirstOrDefault();
        }

        public bool ValidatePageControls() { return Page == null || Page.ValidateControls(this); }

        public Result SetValidationMessage(string controlId, string message)
        {
            return AddCommand(new CmdSetValidationMsg(controlId, message));
        }

        #endregion

        #region Controls and views

        public Control FindControl(string id) { return Page == null ? null : ControlFinder.Find(Page, id); }
        public T FindControl<T>(string id) where T : class { return FindControl(id) as T; }
        public Control FindControlChild(Control parent, string id) { return parent == null ? null : ControlFinder.Find(parent, id); }

        /// <summary>Loads the user control at <paramref name="url"/> into the destination and keeps it there.</summary>
        public Result SwapView(string destination, string url, out CmdSwapView swap)
        {
            swap = new CmdSwapView(destination, url, GetType().FullName, InstanceId, false) { Page = Page };
            Control previous = FindControl(destination);
            if (previous != null) previous.Controls.Clear();
            SwappedViews[destination] = url;
            Result r = AddCommand(swap);
            return r + swap.PreloadChildControls();
        }

        internal Result AddCommand(Command c) { return Page == null ? Result.Success : Page.AddCommand(c); }

        public Result SetViewPage(string url) { Views.Clear(); Views.Add(url); return AddCommand(new CmdOpenWindow(AppletHost.Url(url, InstanceId), false)); }
        public Result OpenWindow(string url, int width, int height) { return OpenWindow(url, width, height, WindowOptions.None); }
        public Result OpenWindow(string url, int width, int height, WindowOptions options) { return SetViewPage(url); }
        public Result OpenModalWindow(string url, int width, int height) { return OpenModalWindow(url, width, height, null); }

        public Result OpenModalWindow(string url, int width, int height, string title)
        {
            Views.Add(url);
            return AddCommand(new CmdOpenWindow(AppletHost.Url(url, InstanceId), true) { Title = title });
        }

        public Result CloseView() { return CloseModalView(false); }
        public Result CloseModalView() { return CloseModalView(false); }

        /// <summary>Closes the latest view; when none is left, the applet is done and its opener's delegate runs with the values.</summary>
        public Result CloseModalView(bool callDelegate, params object[] values)
        {
            Result r = Result.Success;
            if (Views.Count > 0) Views.RemoveAt(Views.Count - 1);
            VisualApplet opener = Views.Count > 0 ? this : AppletHost.Get(ParentId);
            r += AddCommand(new CmdCloseWindow(opener == null || opener.Views.Count == 0 ? null
                : AppletHost.Url(opener.Views[opener.Views.Count - 1], opener.InstanceId)));
            if (Views.Count == 0)
            {
                CleanUpStateSettings();
                if (opener != null) opener.m_oChildren.RemoveAll(d => d.AppletID == InstanceId);
                if (callDelegate && CloseDelegate != null) r += CloseDelegate(values ?? new object[0]);
            }
            return r;
        }

        /// <summary>Closes the latest view and calls the named method on the applet that opened it.</summary>
        public Result CloseModalView(string method, params object[] args)
        {
            VisualApplet target = Views.Count > 1 ? this : AppletHost.Get(ParentId) ?? this;
            Result r = CloseModalView(false);
            MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            return m == null ? r + Result.Error("No method " + method) : r + (Result)m.Invoke(target, AppletHost.FitArguments(m, args));
        }

        public Result OpenMessageBox(string message) { return OpenMessageBox(message, CmdShowMessageBox.MessageBoxType.Information); }
        public Result OpenMessageBox(string message, CmdShowMessageBox.MessageBoxType type) { return AddCommand(new CmdShowMessageBox(message, type, null)); }

        /// <summary>Shows a message; its OK button posts back and runs <paramref name="onClose"/>.</summary>
        public Result OpenMessageBox(string message, EventDelegate onClose)
        {
            SaveStateValue(CmdShowMessageBox.CloseStateKey, onClose);
            return AddCommand(new CmdShowMessageBox(message, CmdShowMessageBox.MessageBoxType.Information, CmdShowMessageBox.CloseHandler));
        }

        public Result OpenErrorBox(Exception ex) { return OpenMessageBox(ex.Message, CmdShowMessageBox.MessageBoxType.Error); }

        /// <summary>Runs the close delegate of the message box (posted by its OK button).</summary>
        public Result OnMessageBoxClosed()
        {
            EventDelegate d = GetStateValue<EventDelegate>(CmdShowMessageBox.CloseStateKey);
            ClearStateValue(CmdShowMessageBox.CloseStateKey);
            return d == null ? Result.Success : d();
        }

        public string LoadLocalString(string key, params object[] args)
        {
            string s = null;
            Welririx.Core.ServerApplication.Strings.LoadLocalString(ref s, this, key, args);
            return s;
        }

        #endregion

        #region Children and components

        /// <summary>Creates the child applet by moniker and calls its InitView with the arguments.</summary>
        public Result CallChildApplet(string moniker, EventDelegate onClose, params object[] args)
        {
            VisualApplet child = AppletHost.Create(moniker, this);
            child.CloseDelegate = onClose;
            m_oChildren.Add(new VisualDelegate(child.InstanceId, moniker));
            child.Page = Page;
            return AppletHost.CallInitView(child, args ?? new object[0]);
        }

        public Result SystemPopupSearch(string moniker, string bind, EventDelegate onClose)
        {
            return CallChildApplet("Welririx.Core.SystemSearchPopupApplet", onClose, moniker, bind);
        }

        public Result OpenCustomSearchWindow(EventDelegate onClose, bool modal, bool single, string controlUrl)
        {
            return CallChildApplet("Welririx.Core.CustomSearchPopupApplet", onClose, controlUrl);
        }

        public VisualDelegate FindChild(string idOrMoniker)
        {
            return m_oChildren.FirstOrDefault(d => d.AppletID == idOrMoniker) ?? m_oChildren.FirstOrDefault(d => d.Moniker == idOrMoniker);
        }

        internal void AddChild(VisualApplet child) { m_oChildren.Add(new VisualDelegate(child.InstanceId, child.GetType().FullName)); }

        /// <summary>
        /// Adds the search conditions of this applet's view to <paramref name="operatives"/>,
        /// under the bind path <paramref name="path"/>. Applets without criteria add nothing.
        /// </summary>
        public virtual Result GetSearchParams(System.Collections.IDictionaryEnumerator values, string family, string path, object selects, Welririx.Core.Data.DBOperativeCollection operatives, object unions, bool required = false)
        {
            return Result.Success;
        }

        public Result GetSearchParams(string family, string path, object selects, Welririx.Core.Data.DBOperativeCollection operatives, object unions, bool required = false)
        {
            return GetSearchParams(ControlValues.GetEnumerator(), family, path, selects, operatives, unions, required);
        }

        /// <summary>The records behind the grid's rows (selected or all), by the grid's key column.</summary>
        public Result GetCompsFromGrid(string gridId, Welririx.Core.ConfigurationNew.Derived.GIS.MapDrawerDisplayRows rows, ref List<IComponent> comps)
        {
            var state = GetControlValue(gridId) as GridState;
            if (state == null || state.PrimaryColumn == null) return Result.Success;
            Result r = Result.Success;
            var list = rows == Welririx.Core.ConfigurationNew.Derived.GIS.MapDrawerDisplayRows.SelectedRow ? state.SelectedRows : state.Rows;
            foreach (GridState.GridRow row in list)
            {
                GridState.GridCell cell = row.Cells[state.PrimaryColumn];
                IComponent comp = NewComponent(cell.Column.Moniker, CurrentUser);
                comp.PrimaryKey = cell.Value;
                r += comp.LoadByKey();
                comps.Add(comp);
            }
            return r;
        }

        public void RemoveChild(string appletId) { m_oChildren.RemoveAll(d => d.AppletID == appletId); AppletHost.Remove(appletId); }

        public static Result GetAppletInstance(out VisualApplet applet, VisualContext context)
        {
            applet = AppletHost.Get(context.InstanceId);
            if (applet == null && !string.IsNullOrEmpty(context.Moniker.MonikerName))
            {
                applet = AppletHost.Create(context.Moniker.MonikerName, null, string.IsNullOrEmpty(context.InstanceId) ? null : context.InstanceId);
            }
            if (applet != null && context.Page != null) applet.Page = context.Page;
            if (applet != null && context.ControlValues.Count > 0 && context.ControlValues != applet.ControlValues) applet.VContext = context;
            return applet == null ? Result.Error("No applet " + context.InstanceId) : Result.Success;
        }

        public IComponent NewComponent(string moniker, IAccessUser user) { return Welririx.ServerApplication.NewComponent(moniker, user); }
        public T NewComponent<T>() { return Welririx.ServerApplication.NewComponent<T>(); }

        /// <summary>The applet's component property by moniker (a new component of that moniker).</summary>
        public object GetComponentProperty(string moniker) { return NewComponent(moniker, CurrentUser); }

        public T GetPreferenceService<T>() where T : new() { return new T(); }

        #endregion
    }

    /// <summary>An applet opened by another applet (a popup or child window).</summary>
    public class ChildVisualApplet : VisualApplet { }

    /// <summary>An applet hosted inside a <see cref="UserControlContainer"/> of another view.</summary>
    public class ContainedVisualApplet : VisualApplet
    {
        /// <summary>None: a contained applet shows a view only where it names one.</summary>
        protected override string PageUrl { get { return null; } }

        public virtual Result InitViewEx(object key, UserControlContainer ucc)
        {
            return Result.Success;
        }
    }
}
