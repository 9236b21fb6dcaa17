// Stand-in for the Welririx platform: the web controls, as plain Web Forms controls rendering plain HTML.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.Core;

namespace Welririx.UI.Web.Controls
{
    /// <summary>A control the search service reads: its bind is the "Table.Column" path it searches.</summary>
    public interface ISearchableControl
    {
        string Bind { get; }
        string ID { get; }
    }

    /// <summary>Marks a control that hosts an applet's view.</summary>
    public interface IContainerControl { }

    /// <summary>Base of the controls: children declared in markup stay child controls.</summary>
    [ParseChildren(false), PersistChildren(true)]
    public class WxControl : WebControl
    {
        public WxControl() : base(HtmlTextWriterTag.Div) { }
        public string Text { get; set; }
        public bool FollowsRightEdge { get; set; }
        public bool FollowsBottomEdge { get; set; }
        public bool CanGrow { get; set; }
        protected static string Enc(object s) { return HttpUtility.HtmlEncode(Convert.ToString(s)); }
        protected static string Attr(object s) { return HttpUtility.HtmlAttributeEncode(Convert.ToString(s)); }
    }

    [ValidationProperty("Text")]
    public class EditBox : WxControl, IValueControl, ISearchableControl
    {
        public string Bind { get; set; }
        public object Value
        {
            get { return Text; }
            set { Text = Convert.ToString(value); }
        }
        public void LoadPosted(NameValueCollection form) { if (form[UniqueID] != null) Text = form[UniqueID]; }
        protected override void Render(HtmlTextWriter w)
        {
            w.Write("<input type=\"text\" id=\"" + ClientID + "\" name=\"" + UniqueID + "\" value=\"" + Attr(Text) + "\"/>");
        }
    }

    public class CheckBox : WxControl, IValueControl, ISearchableControl
    {
        public string Bind { get; set; }
        public bool Checked { get; set; }
        public object Value { get { return Checked; } set { Checked = value is bool ? (bool)value : "true,on,y,yes".Split(',').Contains(Convert.ToString(value).ToLower()); } }
        public void LoadPosted(NameValueCollection form) { Checked = form[UniqueID] != null; }
        protected override void Render(HtmlTextWriter w)
        {
            w.Write("<label><input type=\"checkbox\" id=\"" + ClientID + "\" name=\"" + UniqueID + "\"" + (Checked ? " checked=\"checked\"" : "") + "/>" + Enc(Text) + "</label>");
        }
    }

    public class Label : WxControl
    {
        protected override void Render(HtmlTextWriter w) { w.Write("<span id=\"" + ClientID + "\">" + Enc(Text) + "</span>"); }
    }

    /// <summary>A submit button; <see cref="Handler"/> is "Method|arg|arg", <see cref="Source"/> the control it serves.</summary>
    public class Button : WxControl
    {
        public string Handler { get; set; }
        public string Source { get; set; }
        protected override void Render(HtmlTextWriter w)
        {
            w.Write("<button type=\"submit\" id=\"" + ClientID + "\" name=\"" + Welririx.UI.Web.Controls.Page.HandlerField + "\" value=\""
                + Attr((Source == null ? "" : Source + ">") + Handler) + "\">" + Enc(Text ?? ID) + "</button>");
        }
    }

    public class DropDownItem : WxControl
    {
        public string Value { get; set; }
    }

    public class DropDownBox : WxControl, IValueControl, ISearchableControl
    {
        private readonly List<DropDownItem> m_oAdded = new List<DropDownItem>();
        public string Bind { get; set; }
        public string SelectedValue { get; set; }
        /// <summary>Selects the item with this value.</summary>
        public string SelectedItem { get { return SelectedValue; } set { SelectedValue = value; } }
        public List<DropDownItem> Items { get { return Controls.OfType<DropDownItem>().Concat(m_oAdded).ToList(); } }
        public void AddItem(DropDownItem item) { m_oAdded.Add(item); }
        public void ClearItems() { m_oAdded.Clear(); foreach (DropDownItem i in Controls.OfType<DropDownItem>().ToList()) Controls.Remove(i); }
        public object Value { get { return SelectedValue ?? Items.Select(i => i.Value).FirstOrDefault(); } set { SelectedValue = Convert.ToString(value); } }
        public void LoadPosted(NameValueCollection form) { if (form[UniqueID] != null) SelectedValue = form[UniqueID]; }
        protected override void Render(HtmlTextWriter w)
        {
            w.Write("<select id=\"" + ClientID + "\" name=\"" + UniqueID + "\">");
            foreach (DropDownItem i in Items)
                w.Write("<option value=\"" + Attr(i.Value) + "\"" + (i.Value == SelectedValue ? " selected=\"selected\"" : "") + ">" + Enc(i.Text ?? i.Value) + "</option>");
            w.Write("</select>");
        }
    }

    /// <summary>A from/to range; its value is the control itself with the two texts in <see cref="Items"/>.</summary>
    public class SearchRange : WxControl, IValueControl, ISearchableControl
    {
        public SearchRange() { Items = new List<DropDownItem> { new DropDownItem(), new DropDownItem() }; }
        public string Bind { get; set; }
        public List<DropDownItem> Items { get; private set; }
        public object Value
        {
            get { return this; }
            set { var r = value as SearchRange; if (r != null && r != this) { Items[0].Text = r.Items[0].Text; Items[1].Text = r.Items[1].Text; } }
        }
        public void LoadPosted(NameValueCollection form)
        {
            Items[0].Text = form[UniqueID + "$From"] ?? Items[0].Text;
            Items[1].Text = form[UniqueID + "$To"] ?? Items[1].Text;
        }
        protected override void Render(HtmlTextWriter w)
        {
            w.Write("<span id=\"" + ClientID + "\"><input type=\"text\" name=\"" + UniqueID + "$From\" value=\"" + Attr(Items[0].Text)
                + "\"/> - <input type=\"text\" name=\"" + UniqueID + "$To\" value=\"" + Attr(Items[1].Text) + "\"/></span>");
        }
    }

    public class GroupBox : WxControl
    {
        protected override void Render(HtmlTextWriter w)
        {
            w.Write("<fieldset id=\"" + ClientID + "\"" + (Text == null ? ">" : "><legend>" + Enc(Text) + "</legend>"));
            RenderChildren(w);
            w.Write("</fieldset>");
        }
    }

    public class NavigationBar : WxControl
    {
        protected override void Render(HtmlTextWriter w)
        {
            w.Write("<nav id=\"" + ClientID + "\" class=\"wx-nav\">" + Enc(Text ?? Page.Title));
            RenderChildren(w);
            w.Write("</nav>");
        }
    }

    public class Splitter : WxControl { }

    /// <summary>A page of a tab pane; its content is set by code and kept by its path.</summary>
    public class TabPage : WxControl
    {
        /// <summary>The page's content; a loaded user control is kept and loaded again on later requests.</summary>
        public Control Content
        {
            get { return Controls.Count > 0 ? Controls[0] : null; }
            set
            {
                Controls.Clear();
                if (value == null) return;
                var uc = value as UserControl;
                value.ID = ID + "_" + (uc == null || uc.AppRelativeVirtualPath == null ? "content" : System.IO.Path.GetFileNameWithoutExtension(uc.AppRelativeVirtualPath));
                Controls.Add(value);
                var page = HttpContext.Current == null ? null : HttpContext.Current.Handler as Page;
                if (page != null && page.Applet != null && uc != null && uc.AppRelativeVirtualPath != null)
                    page.Applet.SwappedViews[ID] = uc.AppRelativeVirtualPath;
            }
        }
    }

    public class TabPane : WxControl
    {
        public bool EnablePreferences { get; set; }
        public List<TabPage> Pages { get { return Controls.OfType<TabPage>().ToList(); } }
        public TabPage Current { get; set; }
        protected override void Render(HtmlTextWriter w)
        {
            w.Write("<div id=\"" + ClientID + "\" class=\"wx-tabpane\">");
            foreach (TabPage p in Pages)
            {
                w.Write("<div class=\"wx-tab" + (p == Current ? " wx-current" : "") + "\"><h3>" + Enc(p.Text ?? p.ID) + "</h3>");
                p.RenderControl(w);
                w.Write("</div>");
            }
            w.Write("</div>");
        }
    }

    /// <summary>A grid showing its <see cref="GridState"/>; rows are selected with check boxes.</summary>
    public class Grid : WxControl, IValueControl
    {
        private GridState m_oState;
        public string Bind { get; set; }
        public GridState State
        {
            get
            {
                if (m_oState == null)
                {
                    m_oState = new GridState();
                    foreach (GridColumn c in Controls.OfType<GridColumn>()) m_oState.AddColumn(c);
                }
                return m_oState;
            }
        }
        public Result AddData(DataTable table) { return State.AddData(table); }
        public object Value { get { return State; } set { if (value is GridState) m_oState = (GridState)value; } }
        public void LoadPosted(NameValueCollection form)
        {
            if (form[UniqueID + "$rows"] == null) return;
            State.SelectedIndexes.Clear();
            State.SelectedIndexes.AddRange((form.GetValues(UniqueID + "$sel") ?? new string[0]).Select(int.Parse));
        }
        protected override void Render(HtmlTextWriter w)
        {
            var cols = State.Columns.Where(c => !c.HideAlways).ToList();
            w.Write("<input type=\"hidden\" name=\"" + UniqueID + "$rows\" value=\"" + State.Data.Count + "\"/><table id=\"" + ClientID + "\" class=\"wx-grid\"><tr><th></th>");
            foreach (GridColumn c in cols) w.Write("<th>" + Enc(c.Text ?? c.ID) + "</th>");
            w.Write("</tr>");
            GridState.GridRowCollection rows = State.Rows;
            for (int i = 0; i < rows.Count; i++)
            {
                w.Write("<tr><td><input type=\"checkbox\" name=\"" + UniqueID + "$sel\" value=\"" + i + "\"" + (State.SelectedIndexes.Contains(i) ? " checked=\"checked\"" : "") + "/></td>");
                // A cell shows its value as HTML: the module puts links into cells (GIS info).
                foreach (GridColumn c in cols) w.Write("<td>" + Convert.ToString(rows[i].Cells[c.ID].Value) + "</td>");
                w.Write("</tr>");
            }
            w.Write("</table>");
        }
    }

    /// <summary>Which node of a tree was pressed.</summary>
    public class TreeSelectionState
    {
        public string ActionNodeId { get; set; }
    }

    /// <summary>A tree; its nodes are added by <see cref="CmdAddTreeNode"/>; pressing one calls <see cref="NodeHandler"/>.</summary>
    public class Tree : WxControl
    {
        public string NodeHandler { get; set; }
        public string RootText { get; set; }
        protected override void Render(HtmlTextWriter w)
        {
            w.Write("<div id=\"" + ClientID + "\" class=\"wx-tree\">" + Enc(RootText ?? "Root") + "</div>");
        }
    }

    /// <summary>Hosts a contained applet: creates it from <see cref="AppletMoniker"/> and shows its view.</summary>
    public class UserControlContainer : WxControl
    {
        public string AppletMoniker { get; set; }
        public string AppletId { get; set; }
        public string Bind { get; set; }
        public object Key { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (Controls.Count == 0 && !string.IsNullOrEmpty(AppletMoniker)) LoadAppletContent();
        }

        /// <summary>Creates (or finds) the applet, calls InitViewEx and loads the applet's view into this container.</summary>
        public Result LoadAppletContent()
        {
            var page = Page as Page;
            VisualApplet parent = page == null ? null : page.Applet;
            string stateKey = "__UCC_" + UniqueID;
            if (AppletId == null && parent != null) AppletId = parent.GetStateValue<string>(stateKey);
            var applet = AppletHost.Get(AppletId) as ContainedVisualApplet;
            // A container that names no applet yet (it names it on its load, or code fills it) has nothing to load.
            if (applet == null && string.IsNullOrEmpty(AppletMoniker)) return Result.Success;
            Result r = Result.Success;
            if (applet == null)
            {
                applet = (ContainedVisualApplet)AppletHost.Create(AppletMoniker, parent);
                if (parent != null) parent.AddChild(applet);
                applet.Page = page;
                r += applet.InitViewEx(Key, this);
                AppletId = applet.InstanceId;
                if (parent != null) parent.SaveStateValue(stateKey, AppletId);
            }
            applet.Page = page;
            string url = applet.ViewUrl;
            if (!string.IsNullOrEmpty(url) && Controls.Count == 0) Controls.Add(Page.LoadControl(url));
            return r;
        }
    }

    public enum AssetControlRenderMode { Normal, Network }
}
