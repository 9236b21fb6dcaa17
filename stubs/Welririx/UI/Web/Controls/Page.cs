// Stand-in for the Welririx platform: the page base class that binds a view to its applet and runs its handlers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.UI;
using Welririx.Core;

namespace Welririx.UI.Web.Controls
{
    /// <summary>A control whose value the applet reads and sets by the control's key.</summary>
    public interface IValueControl
    {
        /// <summary>The value the applet sees; setting it shows it.</summary>
        object Value { get; set; }
        /// <summary>Reads the posted form into the value.</summary>
        void LoadPosted(System.Collections.Specialized.NameValueCollection form);
    }

    /// <summary>The queued commands of a request (rendered plainly at the end of the form).</summary>
    public class CommandCollection : Control
    {
        public IList Items { get { return m_oItems; } }
        private readonly ArrayList m_oItems = new ArrayList();

        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<div class=\"wx-commands\">");
            foreach (Command c in m_oItems.Cast<Command>().ToList()) c.RenderControl(writer);
            writer.Write("</div>");
        }
    }

    /// <summary>
    /// Base of the module's pages. The applet is found by the "appletid" in the URL. The first
    /// load runs SetDefaultValues and InitialLoad; a postback copies the posted values into the
    /// applet's control values and calls the handler named by the pressed button (field
    /// __WXHANDLER, "Method|arg|arg"). The values are then shown and the commands written out.
    /// </summary>
    public class Page : System.Web.UI.Page
    {
        public const string HandlerField = "__WXHANDLER";
        private readonly CommandCollection m_oCommands = new CommandCollection();

        public CommandCollection Commands { get { return m_oCommands; } }
        public VisualApplet Applet { get; private set; }
        public string HeaderTitle { get; set; }
        public bool ContainsSwappableItems { get; set; }
        /// <summary>The file name of this view (for example MainMap.aspx).</summary>
        public string ViewPage { get { return VirtualPathUtility.GetFileName(AppRelativeVirtualPath ?? ""); } }

        public Result AddCommand(Command command)
        {
            if (command != null && !m_oCommands.Items.Contains(command)) { command.Page = this; m_oCommands.Items.Add(command); }
            return Result.Success;
        }

        public Result AddCommand(IEnumerable<Command> commands)
        {
            Result r = Result.Success;
            if (commands != null) foreach (Command c in commands) r += AddCommand(c);
            return r;
        }

        /// <summary>Binds this page to an applet (used by the page itself and by tests).</summary>
        public void Bind(VisualApplet applet)
        {
            Applet = applet;
            applet.Page = this;
            applet.VContext = new VisualContext(null, this, applet.ControlValues, applet.InstanceId, applet.GetType().FullName, BuildData());
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            VisualApplet applet = AppletHost.Get(Request.QueryString["appletid"]);
            if (applet == null || applet.Views.Count == 0) return;
            Bind(applet);
            foreach (KeyValuePair<string, string> swap in applet.SwappedViews.ToList())
            {
                Control dest = ControlFinder.Find(this, swap.Key);
                if (dest == null) continue;
                Control content = LoadControl(swap.Value);
                if (dest is TabPage) { ((TabPage)dest).Content = content; continue; }
                content.ID = CmdSwapView.ContentId(swap.Key, swap.Value);
                dest.Controls.Clear();
                dest.Controls.Add(content);
            }
            var views = new Dictionary<string, Control>();
            foreach (Tuple<string, string, string, bool, ClientIDMode> move in applet.MovedControls)
            {
                Control dest = ControlFinder.Find(this, move.Item3), view = null;
                if (dest != null && !views.TryGetValue(move.Item1, out view)) views[move.Item1] = view = LoadControl(move.Item1);
                Control source = view == null ? null : ControlFinder.Find(view, move.Item2);
                if (source == null) continue;
                foreach (Control c in move.Item4 ? source.Controls.Cast<Control>().ToList() : new List<Control> { source })
                {
                    c.ClientIDMode = move.Item5;
                    dest.Controls.Add(c);
                }
            }
        }

        /// <summary>Runs after every control has loaded, so contained applets' views are there.</summary>
        protected override void OnLoadComplete(EventArgs e)
        {
            base.OnLoadComplete(e);
            if (Applet == null) return;
            Result r = Applet.RunRetrieve();
            // A view's first request is its initial load, even when it is posted: no handler runs
            // before the applet has loaded the view.
            if ((!IsPostBack && Request.HttpMethod != "POST") | Applet.LoadedViews.Add(AppRelativeVirtualPath))
            {
                r += Applet.RunSetDefaultValues();
                r += Applet.RunInitialLoad();
            }
            else
            {
                ReadPostedValues(Request.Form);
                Applet.VContext.Data = BuildData();
                r += Dispatch(Request.Form[HandlerField]);
            }
            if (!r.IsSuccess && r.Severity == ResultSeverity.Error) AddCommand(new CmdShowMessageBox(r.Description, CmdShowMessageBox.MessageBoxType.Error, null));
        }

        /// <summary>Copies the posted fields, then the typed values of the controls on the page.</summary>
        public void ReadPostedValues(System.Collections.Specialized.NameValueCollection form)
        {
            // Plain values (texts, flags, ranges) are the last form's; kept objects (map and grid
            // states) stay.
            foreach (object key in Applet.ControlValues.Keys.Cast<object>().ToList())
            {
                object v = Applet.ControlValues[key];
                if (v == null || v is string || v.GetType().IsValueType || v is Control) Applet.ControlValues.Remove(key);
            }
            foreach (string key in form.AllKeys.Where(k => k != null && !k.StartsWith("__")))
                Applet.ControlValues[key.Replace('$', '_')] = form[key];
            foreach (Control c in ControlFinder.All(this).Where(c => c is IValueControl && c.ID != null).ToList())
            {
                var vc = (IValueControl)c;
                object current = Applet.ControlValues[c.ClientID];
                if (current != null && !(current is string)) vc.Value = current;
                vc.LoadPosted(form);
                Applet.ControlValues[c.ClientID] = vc.Value;
            }
        }

        /// <summary>Calls "Method|arg|arg" on the applet (or a message box's close handler).</summary>
        public Result Dispatch(string handler)
        {
            if (string.IsNullOrEmpty(handler)) return Result.Success;
            // "Source>Method|arg|@key=value": the source control, the method, its arguments and
            // control values to set before the call.
            int source = handler.IndexOf('>');
            Applet.VContext.SourceID = source > 0 ? handler.Substring(0, source) : null;
            string[] parts = handler.Substring(source + 1).Split('|');
            foreach (string set in parts.Where(x => x.StartsWith("@")))
            {
                string[] kv = set.Substring(1).Split(new[] { '=' }, 2);
                Applet.ControlValues[kv[0]] = FindById(kv[0]) is Tree ? (object)new TreeSelectionState { ActionNodeId = kv[1] } : kv[1];
            }
            parts = parts.Where(x => !x.StartsWith("@")).ToArray();
            // An open message box with a close handler is modal: only its OK goes through.
            if (Applet.GetStateValue(CmdShowMessageBox.CloseStateKey) != null && parts[0] != CmdShowMessageBox.CloseHandler)
                return Result.Error("Close the message first");
            // A container as the source: the handler is its contained applet's, over the page's values.
            var container = source > 0 ? FindById(handler.Substring(0, source)) as UserControlContainer : null;
            VisualApplet target = container == null ? Applet : AppletHost.Get(container.AppletId) ?? Applet;
            target.UseControlValuesOf(Applet);
            MethodInfo m = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                .Where(x => x.Name == parts[0])
                .OrderBy(x => Math.Abs(x.GetParameters().Length - (parts.Length - 1))).FirstOrDefault();
            if (m == null) return Result.Error("No handler " + parts[0]);
            object[] args = parts.Skip(1).Cast<object>().ToArray();
            ParameterInfo[] ps = m.GetParameters();
            for (int i = 0; i < ps.Length && i < args.Length; i++)
                if (ps[i].ParameterType == typeof(Welririx.Core.Business.ComponentList)) args[i] = Map.SelectedComponents(Applet, (string)args[i]);
            if (ps.Length == 1 && ps[0].ParameterType == typeof(Welririx.Core.Business.ComponentList) && args.Length == 0)
                args = new object[] { Map.SelectedComponents(Applet, "mapMain") };
            if (ps.Length == 1 && ps[0].ParameterType == typeof(Welririx.Core.Business.IComponent) && args.Length == 0)
                args = new object[] { Map.SelectedComponents(Applet, "mapMain").FirstOrDefault() };
            try
            {
                return m.Invoke(target, AppletHost.FitArguments(m, args)) as Result ?? Result.Success;
            }
            catch (TargetInvocationException ex)
            {
                return new Result(0, ResultSeverity.Error, ex.InnerException);
            }
        }

        /// <summary>The page data the search reads: each bound control's ID and bind.</summary>
        private string BuildData()
        {
            var binds = new Dictionary<string, string>(Applet == null ? new Dictionary<string, string>() : Applet.RenderedBinds);
            foreach (Control c in ControlFinder.All(this).Where(c => c is ISearchableControl)) binds[c.ClientID] = ((ISearchableControl)c).Bind;
            return "<DATA>" + string.Concat(binds.Select(b => "<CONTROL ID=\"" + HttpUtility.HtmlAttributeEncode(b.Key) + "\" BIND=\""
                + HttpUtility.HtmlAttributeEncode(b.Value) + "\"/>")) + "</DATA>";
        }

        private Control FindById(string id) { return ControlFinder.Find(this, id); }

        public bool ValidateControls(VisualApplet applet)
        {
            Validate();
            return IsValid;
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (Applet == null) return;
            Applet.VContext.Data = BuildData();
            foreach (Control c in ControlFinder.All(this).Where(c => c is IValueControl && c.ID != null).ToList())
            {
                object v = Applet.ControlValues[c.ClientID] ?? Applet.ControlValues[c.ID];
                if (v != null) ((IValueControl)c).Value = v;
            }
            if (!string.IsNullOrEmpty(HeaderTitle)) Title = HeaderTitle;
            foreach (Command c in m_oCommands.Items.Cast<Command>().ToList()) c.Apply(this);
            Control host = (Control)Form ?? this;
            host.Controls.Add(new LiteralControl("<input type=\"hidden\" name=\"appletid\" value=\"" + Applet.InstanceId + "\"/>"));
            host.Controls.Add(m_oCommands);
        }

        protected override void OnPreRenderComplete(EventArgs e)
        {
            base.OnPreRenderComplete(e);
            if (Applet == null) return;
            Applet.RenderedBinds.Clear();
            foreach (Control c in ControlFinder.All(this).Where(c => c is ISearchableControl)) Applet.RenderedBinds[c.ClientID] = ((ISearchableControl)c).Bind;
        }

        protected override void OnUnload(EventArgs e)
        {
            if (Applet != null) Applet.RunSave(false);
            base.OnUnload(e);
        }
    }
}
