// Stand-in for the Welririx platform: the asset control (asset type choice and type code box) and the
// image generator page base.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Web.UI;
using Welririx.AssetManagement;
using Welririx.Core;

namespace Welririx.UI.Web.Controls
{
    /// <summary>
    /// Lets the user pick an asset type (posted as "{id}_ddl") and type a type code (posted as
    /// "SearchEdit_{id}typecodeEB"); its value is the chosen asset type.
    /// </summary>
    public class AssetControl : WxControl, IValueControl
    {
        public string Bind_Moniker { get; set; }
        public string Bind_AssetTypeCode { get; set; }
        public int AssetTypeValue { get; set; }
        public AssetControlRenderMode DisplayMode { get; set; }

        /// <summary>The asset types the control offers (all types of the record store).</summary>
        public IEnumerable<IAssetType> GetAssets() { return BaseClassUtil.GetAssetTypes(); }

        /// <summary>The control renders its content from its settings, so there is nothing to load ahead.</summary>
        public void LoadAssetContent() { }

        public object Value { get { return AssetTypeValue; } set { AssetTypeValue = Converter.CastToInt(value); } }

        public void LoadPosted(NameValueCollection form)
        {
            if (form[UniqueID + "$ddl"] != null) AssetTypeValue = Converter.CastToInt(form[UniqueID + "$ddl"]);
        }

        /// <summary>
        /// A chosen asset type starts the control's applet, a child of the page's applet, that
        /// gives the search conditions of the chosen assets; no choice ends it.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            var page = Page as Page;
            if (page == null || page.Applet == null || Page.Request.HttpMethod != "POST") return;
            LoadPosted(Page.Request.Form);
            string key = "__ASSETCONTROL_" + UniqueID;
            page.Applet.RemoveChild(page.Applet.GetStateValue<string>(key));
            page.Applet.ClearStateValue(key);
            if (AssetTypeValue <= 1) return;
            var child = (AssetControl_AssetApplet)AppletHost.Create(typeof(AssetControl_AssetApplet).FullName, page.Applet);
            child.AssetType = AssetTypeValue;
            page.Applet.AddChild(child);
            page.Applet.SaveStateValue(key, child.InstanceId);
        }

        protected override void Render(HtmlTextWriter w)
        {
            string prefix = NamingContainer is System.Web.UI.Page ? "" : NamingContainer.UniqueID + "$";
            w.Write("<span id=\"" + ClientID + "\" class=\"wx-asset\"><select name=\"" + UniqueID + "$ddl\"><option value=\"0\"></option>");
            foreach (IAssetType t in GetAssets())
                w.Write("<option value=\"" + t.AssetType + "\"" + (t.AssetType == AssetTypeValue ? " selected=\"selected\"" : "") + ">" + Enc(t.Description) + "</option>");
            w.Write("</select> Type code <input type=\"text\" name=\"" + prefix + "SearchEdit_" + ID + "typecodeEB\" value=\"\"/></span>");
        }
    }

    /// <summary>Areas of a generated image that link somewhere (none in the stand-in's images).</summary>
    public class ClientImageMap { }

    /// <summary>A page that answers with a generated PNG image.</summary>
    public abstract class ImageGenerator : System.Web.UI.Page
    {
        protected abstract void Generate(out ClientImageMap map, out System.Drawing.Image im);

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            ClientImageMap map;
            System.Drawing.Image im;
            Generate(out map, out im);
            using (var buffer = new MemoryStream())
            {
                im.Save(buffer, ImageFormat.Png);
                Response.Clear();
                Response.ContentType = "image/png";
                buffer.WriteTo(Response.OutputStream);
            }
            Response.End();
        }

        /// <summary>An image of the given size (300 x 200 when unknown) showing the failed result.</summary>
        protected void CreateErrorImage(Result r, int width, int height, out System.Drawing.Image im, out ClientImageMap map)
        {
            width = width > 0 ? width : 300;
            height = height > 0 ? height : 200;
            map = new ClientImageMap();
            var bitmap = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bitmap)) DrawErrorImage(g, map, r, 0, 0, width, height);
            im = bitmap;
        }

        protected virtual void DrawErrorImage(Graphics g, ClientImageMap map, Result r, int x, int y, int w, int h)
        {
            g.FillRectangle(Brushes.LightGray, x, y, w, h);
            g.DrawString(r.ToString(), new Font("Arial", 8), Brushes.Black, new RectangleF(x, y, w, h));
        }
    }
}
