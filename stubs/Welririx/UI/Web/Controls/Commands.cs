// Stand-in for the Welririx platform: commands an applet queues for the page; each is written out plainly.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using Welririx.Core;

namespace Welririx.UI.Web.Controls
{
    /// <summary>Base of the page commands.</summary>
    public class Command : Control
    {
        private Control m_oParent;
        public new Control Parent { get { return m_oParent ?? base.Parent; } set { m_oParent = value; } }
        protected static string Enc(string s) { return HttpUtility.HtmlEncode(s ?? ""); }
        /// <summary>Applies the command to the page's controls before rendering (most commands only render).</summary>
        public virtual void Apply(Welririx.UI.Web.Controls.Page page) { }
        protected void Write(HtmlTextWriter w, string name, string body)
        {
            w.Write("<div class=\"wx-cmd\" data-cmd=\"" + name + "\">" + body + "</div>\n");
        }
    }

    public class CmdRenderScript : Command
    {
        public CmdRenderScript(string script) { Script = script; }
        public string Script { get; private set; }
        protected override void Render(HtmlTextWriter w) { w.Write("<script type=\"text/javascript\">\n" + Script + "\n</script>\n"); }
    }

    public class CmdShowMessageBox : Command
    {
        public enum MessageBoxType { Information, Warning, Error }
        public const string CloseStateKey = "__MESSAGEBOXCLOSE";
        public const string CloseHandler = "OnMessageBoxClosed";

        public CmdShowMessageBox(string message, MessageBoxType type, string handler) { Message = message; Type = type; Handler = handler; }
        public string Message { get; private set; }
        public MessageBoxType Type { get; private set; }
        public string Handler { get; private set; }

        protected override void Render(HtmlTextWriter w)
        {
            Write(w, "MessageBox", "<div class=\"wx-msgbox wx-" + Type.ToString().ToLower() + "\">" + Enc(Message) + "</div>"
                + (Handler == null ? "" : "<button type=\"submit\" name=\"" + Welririx.UI.Web.Controls.Page.HandlerField + "\" value=\"" + Handler + "\">OK</button>"));
        }
    }

    /// <summary>Opens a view (a window, modal window or the next page) by its URL.</summary>
    public class CmdOpenWindow : Command
    {
        public CmdOpenWindow(string url, bool modal) { Url = url; Modal = modal; }
        public string Url { get; private set; }
        public bool Modal { get; private set; }
        public string Title { get; set; }

        protected override void Render(HtmlTextWriter w)
        {
            string href = base.Page != null ? base.Page.ResolveUrl(Url) : Url;
            Write(w, Modal ? "OpenModalWindow" : "OpenWindow", "<a class=\"wx-open\" href=\"" + Enc(href) + "\">" + Enc(Title ?? href) + "</a>");
        }
    }

    /// <summary>Closes the current view and returns to the opener's view.</summary>
    public class CmdCloseWindow : Command
    {
        public CmdCloseWindow(string returnUrl) { ReturnUrl = returnUrl; }
        public string ReturnUrl { get; private set; }

        protected override void Render(HtmlTextWriter w)
        {
            Write(w, "CloseView", "View closed." + (ReturnUrl == null ? "" :
                " <a class=\"wx-return\" href=\"" + Enc(base.Page.ResolveUrl(ReturnUrl)) + "\">Back</a>"));
        }
    }

    public class CmdSetValidationMsg : Command
    {
        public CmdSetValidationMsg(string controlId, string message) { ControlId = controlId; Message = message; }
        public string ControlId { get; private set; }
        public string Message { get; private set; }
        protected override void Render(HtmlTextWriter w) { Write(w, "ValidationMsg", Enc(ControlId) + ": " + Enc(Message)); }
    }

    public class CmdSetPageLevelMsg : Command
    {
        public CmdSetPageLevelMsg(string title, string message, bool isError) { Title = title; Message = message; }
        public string Title { get; private set; }
        public string Message { get; private set; }
        protected override void Render(HtmlTextWriter w) { Write(w, "PageLevelMsg", Enc(Title + " " + Message)); }
    }

    public class CmdClearDropDownBox : Command
    {
        public CmdClearDropDownBox(string id) { ControlId = id; }
        public string ControlId { get; private set; }
        public override void Apply(Welririx.UI.Web.Controls.Page page)
        {
            var box = ControlFinder.Find(page, ControlId) as DropDownBox;
            if (box != null) box.ClearItems();
        }
        protected override void Render(HtmlTextWriter w) { Write(w, "ClearDropDownBox", Enc(ControlId)); }
    }

    public class CmdAddDropDownSelection : Command
    {
        public CmdAddDropDownSelection(string id, string text, string value) { ControlId = id; Text = text; Value = value; }
        public string ControlId { get; private set; }
        public string Text { get; private set; }
        public string Value { get; private set; }
        public override void Apply(Welririx.UI.Web.Controls.Page page)
        {
            var box = ControlFinder.Find(page, ControlId) as DropDownBox;
            if (box != null) box.AddItem(new DropDownItem { Text = Text, Value = Value });
        }
        protected override void Render(HtmlTextWriter w) { Write(w, "AddDropDownSelection", Enc(ControlId) + ": <option value=\"" + Enc(Value) + "\">" + Enc(Text) + "</option>"); }
    }

    public class CmdSetCurrentTab : Command
    {
        public CmdSetCurrentTab(string tabPaneId, string tab) { TabPaneId = tabPaneId; Tab = tab; }
        public string TabPaneId { get; private set; }
        public string Tab { get; private set; }
        protected override void Render(HtmlTextWriter w) { Write(w, "SetCurrentTab", Enc(TabPaneId) + ": " + Enc(Tab)); }
    }

    public class CmdSetFocus : Command
    {
        public CmdSetFocus(string clientId) { ClientIdToFocus = clientId; }
        public string ClientIdToFocus { get; private set; }
        protected override void Render(HtmlTextWriter w) { Write(w, "SetFocus", Enc(ClientIdToFocus)); }
    }

    /// <summary>A tree node the applet adds to a tree on the page.</summary>
    public class TreeNodeWeb
    {
        public TreeNodeWeb(string id, string text) { Id = id; Text = text; }
        public string Id { get; private set; }
        public string Text { get; private set; }
        public string IconUrl { get; set; }
    }

    /// <summary>Adds a node; pressing it posts the tree's node handler with the node id.</summary>
    public class CmdAddTreeNode : Command
    {
        public CmdAddTreeNode(string treeId, string parentId, TreeNodeWeb node) : this(treeId, parentId, node, true) { }
        public CmdAddTreeNode(string treeId, string parentId, TreeNodeWeb node, bool hasChildren)
        {
            TreeId = treeId; ParentId = parentId; Node = node;
        }
        public string TreeId { get; private set; }
        public string ParentId { get; private set; }
        public TreeNodeWeb Node { get; private set; }

        protected override void Render(HtmlTextWriter w)
        {
            var tree = base.Page == null ? null : ControlFinder.Find(base.Page, TreeId) as Tree;
            string handler = tree == null ? "" : tree.NodeHandler;
            Write(w, "AddTreeNode", Enc(TreeId) + " / " + Enc(ParentId) + ": <button type=\"submit\" name=\"" + Welririx.UI.Web.Controls.Page.HandlerField
                + "\" value=\"" + Enc(handler + "|@" + TreeId + "=" + Node.Id) + "\">" + Enc(Node.Text) + "</button>");
        }
    }

    public class CmdNoMoreTreeNodes : Command
    {
        public CmdNoMoreTreeNodes(string treeId, string nodeId) { TreeId = treeId; NodeId = nodeId; }
        public string TreeId { get; private set; }
        public string NodeId { get; private set; }
        protected override void Render(HtmlTextWriter w) { Write(w, "NoMoreTreeNodes", Enc(TreeId) + " / " + Enc(NodeId)); }
    }

    /// <summary>
    /// Loads the user control at <see cref="Url"/> for the destination; rendered, it shows the
    /// control where the destination is.
    /// </summary>
    public class CmdSwapView : Command
    {
        public CmdSwapView(string destination, string url, string moniker, string appletId, bool keep)
        {
            Destination = destination; Url = url; Moniker = moniker; AppletID = appletId;
        }

        public string Destination { get; private set; }
        public string Url { get; private set; }
        public string Moniker { get; private set; }
        public string AppletID { get; private set; }
        public Control Content { get; private set; }

        /// <summary>Loads the control (once) and adds it under this command so that it can be found.</summary>
        public Result PreloadChildControls()
        {
            if (Content != null) return Result.Success;
            System.Web.UI.Page page = base.Page ?? (HttpContext.Current == null ? null : HttpContext.Current.Handler as System.Web.UI.Page);
            if (page == null) return Result.Error("No page to load " + Url);
            Content = page.LoadControl(Url);
            Content.ID = ContentId(Destination, Url);
            // As on joining the page, the content catches up on the page's life cycle (its controls load) before it is used.
            if (base.Parent == null && page.Form != null) { page.Form.Controls.Add(Content); page.Form.Controls.Remove(Content); }
            Controls.Add(Content);
            return Result.Success;
        }

        /// <summary>The ID swapped content gets, the same on every request, so its posted names stay the same.</summary>
        public static string ContentId(string destination, string url)
        {
            return destination + "_" + System.IO.Path.GetFileNameWithoutExtension(url);
        }

        /// <summary>Loads the control and the views of the applets it contains.</summary>
        public Result PreloadChildControlsRecursive() { return PreloadChildControls() + PreloadControlRecursive(Content); }
        public Result PreloadControlRecursive(Control control)
        {
            Result r = Result.Success;
            if (control == null) return r;
            foreach (UserControlContainer ucc in ControlFinder.All(control).OfType<UserControlContainer>().ToList()) r += ucc.LoadAppletContent();
            return r;
        }

        protected override void Render(HtmlTextWriter w)
        {
            w.Write("<div class=\"wx-cmd\" data-cmd=\"SwapView\" data-destination=\"" + Enc(Destination) + "\">");
            RenderChildren(w);
            w.Write("</div>\n");
        }
    }

    /// <summary>Small helpers for script text.</summary>
    public static class ControlUtils
    {
        public static string GetFindControlScript(string variable, string controlId)
        {
            return "var " + variable + " = document.getElementById(" + JSUtils.Quote(controlId) + ");";
        }
    }

    public static class JSUtils
    {
        public static string Quote(string s) { return "'" + HttpUtility.JavaScriptStringEncode(s ?? "") + "'"; }
    }
}
