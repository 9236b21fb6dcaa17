/*
 * Serves an image for an asset and a measure range given in the query string. Generate parses the
 * asset id, the begin and end measures, the size and the thumbnail flag. It then draws a pink
 * bitmap of the requested size with those values written on it as text. Any exception during
 * parsing or drawing becomes an error Result, and the base class's CreateErrorImage then produces
 * the image instead.
 */
namespace MapDrawer
{
	using System;
	using System.Drawing;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using System.Xml;
    using System.Xml.Serialization;
    using Welririx.Core;
    using Welririx.UI.Web.Controls;
    using System.Drawing.Drawing2D;
    using Welririx.GIS;
    using Welririx.Core.ServerApplication;


    /// <summary>
    /// Station Viewer Image
    /// </summary>
    public class LinearViewerImage : ImageGenerator
    {
        /// <summary>The longest side, in pixels, that an image request may ask for.</summary>
        private const float m_MAXIMAGESIZE = 4096;

        protected override void Generate(out ClientImageMap map, out System.Drawing.Image im)
        {            
            // Width and height stay 0 if parsing fails, and those zeros are what reaches
            // CreateErrorImage.
            int width = 0;
            int height = 0;
            im = null;
            map = null;
            Result l_oResult = Result.Success;
            try
            {
                #region Parse the Query String

                string l_strAssetKey = base.Request.QueryString["assetid"];
                // These Parse calls throw on a missing or malformed value, and the catch below
                // turns that into an error result.
                double l_dBeginMeasure = double.Parse(base.Request.QueryString["begin"]);
                double l_dEndMeasure = double.Parse(base.Request.QueryString["end"]);

                float l_fImageWidth = float.Parse(base.Request.QueryString["width"]);
                float l_fImageHeight = float.Parse(base.Request.QueryString["height"]);
                bool l_bThumb = bool.Parse(base.Request.QueryString["thumb"]);
                // A larger size is bad input too, so no bitmap of that size is allocated.
                if (l_fImageWidth > m_MAXIMAGESIZE || l_fImageHeight > m_MAXIMAGESIZE)
                    throw new ArgumentOutOfRangeException("width, height", "An image side may be at most " + m_MAXIMAGESIZE + " pixels.");

                // Casting truncates, so a width of 300.9 becomes 300. A width of exactly 4096
                // passes the check above; 4096.5 does not.
                width = (int)l_fImageWidth;
                height = (int)l_fImageHeight;
                #endregion

                // A zero or negative size makes the Bitmap constructor throw, which also ends in
                // the error image.
                Bitmap l_oBitmap = new Bitmap(width, height);
                im = l_oBitmap;

                Graphics g = Graphics.FromImage(l_oBitmap);
                g.FillRectangle(Brushes.Pink, 0, 0, width, height);

                // The verbatim string keeps its line breaks and the source indentation, so the
                // later lines of the caption begin with tab characters.
                string l_strCaption = String.Format(@"asset key: {0}
				begin Lineage: {1}
				end lineage: {2}
				thumbnail: {3}", l_strAssetKey, l_dBeginMeasure, l_dEndMeasure, l_bThumb);

            using (Font l_oFont = new Font("Arial", 12)) g.DrawString(l_strCaption, l_oFont, Brushes.Black, 0, 0);
            g.Dispose();

            
            }
            catch (Exception ex)
            {
                l_oResult = new Result(1L,
                    ResultSeverity.Error, ex);
            }

            // im is set as soon as the bitmap exists, so a failure while drawing still counts as
            // an error and replaces the image.
            if (!l_oResult.IsSuccess || im == null)
            {
                CreateErrorImage(l_oResult, width, height, out im, out map);
            }
        }

        protected override void DrawErrorImage(System.Drawing.Graphics g, ClientImageMap map, Result r, int x, int y, int w, int h)
        {
            Brush b = new SolidBrush(Color.FromArgb(200, 200, 200));
            Brush b2 = new SolidBrush(Color.FromArgb(120, 120, 120));
            Font f = new Font("arial", 20);
            Font f2 = new Font("arial", 7);
            Brush b3 = new SolidBrush(Color.FromArgb(150, 150, 150));

            // Lines are stacked from the top with a 10-pixel left margin. Each line is measured
            // against the box width so that it wraps, and the next line starts below its measured
            // height, with 5 extra pixels after the description.
            g.FillRectangle(b, x, y, w, h);
            float l = 10;
            float v = 0;
            SizeF size;
            string strTemp = "";
            ServerApplication.Strings.LoadLocalString(ref strTemp, "MapDrawerImage_MapImageNotAvailable");
            size = g.MeasureString(strTemp, f, w);
            g.DrawString(strTemp, f, b2, new RectangleF(l, v, size.Width, size.Height));
            v = v + size.Height + 0;

            strTemp = "Code: " + r.Code;
            size = g.MeasureString(strTemp, f2, w);
            g.DrawString(strTemp, f2, b3, new RectangleF(l, v, size.Width, size.Height));
            v = v + size.Height + 0;

            strTemp = "Description: " + r.Description;
            size = g.MeasureString(strTemp, f2, w);
            g.DrawString(strTemp, f2, b3, new RectangleF(l, v, size.Width, size.Height));
            v = v + size.Height + 5;

            if (r.Exception != null)
            {
                // The stack trace line is added only when the result carries an exception.
                strTemp = "Trace:" + r.Exception.StackTrace.ToString();
                size = g.MeasureString(strTemp, f2, w);
                g.DrawString(strTemp, f2, b3, new RectangleF(l, v, size.Width, size.Height));
                v = v + size.Height + 0;
            }
            b.Dispose(); b2.Dispose(); b3.Dispose(); f.Dispose(); f2.Dispose();
        }

        private string GetParamVal(XmlDocument dom, enumMapDrawerGeneratorParams WhichParam)
        {
            string p = "";

            // Builds an XPath of the form /NODES/NODE[@ID='Param'] from the generator constants.
            // The root name is the node name plus "S", and Param is the enum member's name.
            string sQry = @"/" + MapDrawerMapGenerationConstants.GENERATORPARAMNODE + "S" +
                @"/" + MapDrawerMapGenerationConstants.GENERATORPARAMNODE + @"[@" + MapDrawerMapGenerationConstants.GENERATORPARAMNODEIDATTR +
                "='" + WhichParam.ToString() + @"']";

            XmlNode node = dom.SelectSingleNode(sQry);

            // Returns the value attribute only when the node and attribute exist and the value is
            // non-empty; otherwise returns the empty string.
            if (node != null && node.Attributes[MapDrawerMapGenerationConstants.GENERATORPARAMNODEVALATTR] != null
                && node.Attributes[MapDrawerMapGenerationConstants.GENERATORPARAMNODEVALATTR].Value.Length > 0)
            {
                p = node.Attributes[MapDrawerMapGenerationConstants.GENERATORPARAMNODEVALATTR].Value;
            }

            return p;
        }


        protected void Page_Load(object sender, System.EventArgs e)
        {
        }
    }
}
