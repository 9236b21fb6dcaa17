using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.GIS;
using Welririx.UI.Web.Controls;
using System.Data;

namespace Welririx.GIS 
{
	/// <summary>
	/// Shows the attributes of one identified feature in a modal window.
	/// </summary>
	public class GISInfoApplet : Welririx.UI.Web.VisualApplet
	{
        #region Constant Def

        #region Map State Def
        private const string m_STATE_MAP = "STATE_MAP";
        #endregion

        #endregion

		/// <summary>
		/// Returns the user associated with this applet.
		/// </summary>
		public IAccessUser User
		{
			get
			{
				return CurrentUser;
			}	
		}
        protected override string PageUrl
        {
            get
            {
                return PagePath + @"/GISInfo.aspx";
            }
        }
        protected override Result SetDefaultValues()
        {
            Result l_oResult = Result.Success;
            l_oResult += base.SetDefaultValues();
            return l_oResult;
        }
        protected override void CleanUpStateSettings()
        {
            ClearStateValue(m_STATE_MAP);

            base.CleanUpStateSettings();
        }

        /// <summary>
        /// this starts the InitView and calls the mapobject server
        /// </summary>
        /// <param name="p_oState">The map state object contains what to do</param>
        /// <returns>A global result. </returns>
        public Result InitView(MapState p_oState)
        {
            Result l_oResult = Result.Success;
            MapApplication l_oMapApp = new MapApplication(this.CurrentUser);
            l_oResult += l_oMapApp.HandleMapEvent(ref p_oState);
            SaveStateValue(m_STATE_MAP, p_oState);
            l_oResult += OpenModalWindow(this.PageUrl, 500, 636);
            return l_oResult;
        }

        protected override Result InitialLoad()
        {
            Result l_oResult = Result.Success;

            // The response value here must be a list of features; only the first one is shown.
            MapState l_oMapState = GetStateValue(m_STATE_MAP) as MapState;
            if (l_oMapState.Event.Response.ObjValue != null)
            {
                List<MapFeature> l_lstFeatures = l_oMapState.Event.Response.ObjValue as List<MapFeature>;

                if (l_lstFeatures.Count > 0)
                {
                    MapFeature l_oFeature = l_lstFeatures[0];
                    DataTable l_dtAttributes = new DataTable();
                    l_dtAttributes.Columns.Add(new DataColumn("colName", typeof(string)));
                    l_dtAttributes.Columns.Add(new DataColumn("colValue", typeof(string)));
                    foreach (MapField l_oField in l_oFeature.Fields)
                    {
                        // Position fields are left out of this grid.
                        if (l_oField.FieldType != MapFieldType.GeoPositioning)
                        {
                            string l_strFieldValue = GetFieldValue(l_oField);
                            l_dtAttributes.Rows.Add(new object[] { l_oField.Name, l_strFieldValue });
                        }
                    }
                    Grid gridGISInfoAttributes = FindControl(GetDecoratedName("gridGISInfo")) as Grid;
                    l_oResult += gridGISInfoAttributes.AddData(l_dtAttributes);
                }

            }

            l_oResult += base.InitialLoad();
            return l_oResult;
        }
        /// <summary>
        /// Formats the field if it is an url so that it can be a
        /// clickable link and open a new window
        /// </summary>
        /// <param name="oField">Field to be rendered</param>
        /// <returns>Formatted Field respect to its type</returns>
        public static string GetFieldValue(MapField oField)
        {
            string fieldValue = oField.FieldValue.ToString();
            if (oField.FieldType != MapFieldType.String)
            {
                return fieldValue;
            }
            if (string.IsNullOrWhiteSpace(fieldValue))
            {
                return fieldValue;
            }
            if (!fieldValue.StartsWith("http://")
                && !fieldValue.StartsWith("https://"))
            {
                return fieldValue;
            }
            Uri uriResult;
            //check to see if the url is a valid absolute url
            if (Uri.TryCreate(fieldValue, UriKind.Absolute, out uriResult))
            {
                // AbsoluteUri is the parsed, escaped form, so the text shown can differ from the
                // stored value. It is HTML-encoded, since a quote in it would end the attribute.
                return string.Format("<a href='{0}' target='_blank'>{0}</a>", System.Web.HttpUtility.HtmlEncode(uriResult.AbsoluteUri));
            }

            return fieldValue;
        }
        #region Button Push Handlers


        #endregion


    }
}
