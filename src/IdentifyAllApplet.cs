/*
 * Shows the results of an identify-all map query as a tree of layers and features, plus a grid of
 * the chosen feature's attributes. InitView runs the map event, saves the resulting MapState under
 * STATE_MAP and opens the window. InitialLoad then reads that state and sends tree-building
 * commands to the page. When a node is acted on, DisplayNodeGrid parses the node id, finds the
 * matching feature in the same saved response and refills the attribute grid. The response object
 * is cast to a dictionary from layer name to that layer's features.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Core;

using System.Data;
using System.Drawing.Imaging;

using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Welririx.Core.ConfigurationNew.Derived.GIS;
using Welririx.Core.Business;
using Welririx.Core.AccessControl;
using System.Data.SqlClient;
using Welririx.GIS;

namespace Welririx.GIS {
	public class IdentifyAllApplet : VisualApplet
	{
		#region Constant Def

        #region Map State Def
        private const string m_STATE_MAP = "STATE_MAP";
        #endregion

        /// <summary>
        /// Id of the tree control on the page; every tree command and the selection lookup use it.
        /// </summary>
        private const string m_TREE_ID = "trIdentifyAllTree";
		///Legend image used for the tree nodes.
		private const string m_strTreeNodeIcon = "none";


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
				return PagePath + @"/IdentifyAll.aspx";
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
            // HandleMapEvent fills the state by reference. The state is saved before the window
            // opens, and AddLayerNodes later reads the filled response back from STATE_MAP.
            l_oResult += l_oMapApp.HandleMapEvent(ref p_oState);
            SaveStateValue(m_STATE_MAP, p_oState);
            l_oResult += OpenWindow(this.PageUrl, 800, 536);
            return l_oResult;
        }

        /// <summary>
        /// Load the dynamic things
        /// </summary>
        /// <returns>Result</returns>
        protected override Result InitialLoad()
        {
            Result l_oResult = Result.Success;
            // The tree is built only when the base load succeeds.
            l_oResult += base.InitialLoad();
            if (l_oResult.IsSuccess)
            {
                l_oResult += AddLayerNodes();               
            }
            return l_oResult;
        }

        #region Business Logic

        /// <summary>
        /// Create a node per layer
        /// </summary>
        /// <returns>Result </returns>
        private Result AddLayerNodes()
        {
            Result l_oResult = Result.Success;
            MapState l_oMapState = GetStateValue<MapState>(m_STATE_MAP);
            Dictionary<string, IList<MapFeature>> l_dictLayer2Features = (Dictionary<string, IList<MapFeature>>)l_oMapState.Event.Response.ObjValue;
            Boolean bFeatureFound = false;
            foreach (KeyValuePair<string, IList<MapFeature>> l_oLayerEntry in l_dictLayer2Features)
            {
                IList<MapFeature> l_lstFeatures = l_oLayerEntry.Value;
                // Layers with no features get no tree node at all.
                if (l_lstFeatures.Count == 0) continue;

                string l_strLayerName = l_oLayerEntry.Key;
                
                // The layer node's id is the layer name, and its text is the alias of the layer's
                // first feature.
                TreeNodeWeb tn = new TreeNodeWeb(l_strLayerName, l_lstFeatures[0].Alias)
				{
                    IconUrl = m_strTreeNodeIcon
				};
                CmdAddTreeNode l_oNode = new CmdAddTreeNode(m_TREE_ID, "Root", tn);
                l_oResult += Page.AddCommand(l_oNode);
                bFeatureFound = true;

                foreach (MapFeature l_feature in l_lstFeatures)
                {
                    string l_strFeatureId = (l_feature.GetField(MapFieldType.MapFeatureID)).FieldValue.ToString();
                    // Feature node ids join the layer name and the feature id with a colon. For
                    // example, layer "Parcels" and feature 42 give "Parcels:42", which
                    // DisplayNodeGrid splits apart again.
                    tn = new TreeNodeWeb(l_strLayerName + ":" + l_strFeatureId, l_strFeatureId)
					{
                        IconUrl = m_strTreeNodeIcon
					};
                    l_oNode = new CmdAddTreeNode(m_TREE_ID, l_strLayerName, tn, false);
                    l_oResult += Page.AddCommand(l_oNode);

                    l_oResult += Page.AddCommand(new CmdNoMoreTreeNodes(m_TREE_ID, l_strLayerName + ":" + l_strFeatureId));
                }
            }
            //Add commands to the root node if nothing is found.

            if (l_oResult.IsSuccess && !bFeatureFound)
            {
                // When no layer has any feature, the Root node itself receives the no-more-nodes
                // command.
                l_oResult += Page.AddCommand(new CmdNoMoreTreeNodes(m_TREE_ID, "Root"));
            }

            return l_oResult;
        }

        #endregion
        //All possible user interactions...
        #region Button Push Handlers

        /// <summary>
        /// Display the grid, it's different per node
        /// </summary>
        public void DisplayNodeGrid()
        {
            Result l_oResult = Result.Success;
            try
            {
                //Get the identified layer and feature to use to draw. 
                TreeSelectionState tss = GetControlValue(m_TREE_ID) as TreeSelectionState;
                // With no tree selection there is nothing to show, and the grid is left as it was.
                if (tss == null) return;

                MapState l_oMapState = GetStateValue<MapState>(m_STATE_MAP);
                // At most three parts are kept. "Root" gives one part and returns below.
                // "Parcels:42" gives layer "Parcels" and key "42". "Ns:Parcels:42" gives layer
                // "Ns:Parcels" and key "42". A bare layer id such as "Parcels" gives one part, and
                // that layer's first feature is shown.
                string[] l_astrParam = tss.ActionNodeId.Split(":".ToCharArray(), 3);
                string l_strNodeType = l_astrParam[0];
                string l_strFeatureKey = string.Empty;
                if (l_astrParam.Length > 1)
                {
                    l_strFeatureKey = l_astrParam[1];
                    if (3 == l_astrParam.Length)
                    {
                        l_strNodeType = (l_astrParam[0] + ":" + l_astrParam[1]);
                        l_strFeatureKey = l_astrParam[2];
                    }
                }
                
                IDictionary<string, IList<MapFeature>> l_dictLayer2Features = (IDictionary<string, IList<MapFeature>>)l_oMapState.Event.Response.ObjValue;
                if (l_strNodeType == "Root" || l_dictLayer2Features == null)
                {
                    return;
                }

                // Looks up the dictionary entry with the parsed layer name; the break at the end
                // of the body means at most one entry is handled.
                foreach (IList<MapFeature> l_lstFeatures in l_dictLayer2Features.Where(d => d.Key == l_strNodeType).
                    Select(d => d.Value))
                {
                    MapFeature l_oFeature = null;
                    if (l_astrParam.Length != 1)
                    {
                        // Single throws when no feature, or more than one, has a matching id, and
                        // the catch below shows that in an error box. The key is a string, so it
                        // matches only features whose id value equals that string.
                        l_oFeature = l_lstFeatures.Single(f => ((f.GetField(MapFieldType.MapFeatureID)).FieldValue.Equals(l_strFeatureKey)));
                    }
                    else
                    {
                        l_oFeature = l_lstFeatures.First();
                    }

                    //Set up the details grid.
                    DataTable l_dtAttributes = new DataTable();
                    l_dtAttributes.Columns.Add(new DataColumn("gcAttribute", typeof(string)));
                    l_dtAttributes.Columns.Add(new DataColumn("gcValue", typeof(string)));
                    foreach (MapField l_oField in l_oFeature.Fields)
                    {
                        string l_strFieldValue = "";
                        if (l_oField.FieldType == MapFieldType.GeoPositioning)
                        {
                            List<MapPoint> l_lstMapPoint = l_oField.FieldValue as List<MapPoint>;
                            // A position is shown as "X Y" only when the field holds exactly one
                            // point; otherwise the value stays empty.
                            if (l_lstMapPoint != null && l_lstMapPoint.Count == 1)
                            {
                                l_strFieldValue = l_lstMapPoint[0].X + " " + l_lstMapPoint[0].Y;
                            }
                        }
                        else
                        {
                            // Other fields go through GISInfoApplet.GetFieldValue, so absolute
                            // http and https strings become HTML links.
                            l_strFieldValue = GISInfoApplet.GetFieldValue(l_oField);
                        }

                        l_dtAttributes.Rows.Add(new object[] { l_oField.Name, l_strFieldValue });
                    }

                    object l_oGridValue = GetControlValue(GetDecoratedName("gdGISResult"));
                    // If the grid control named by the decorated id has no value, the loop ends
                    // and nothing is shown.
                    if (l_oGridValue == null)
                    {
                        break;
                    }

                    GridState l_oGrid = (GridState)l_oGridValue;
                    // Old rows are cleared first, and new rows are added only if the clear
                    // succeeded.
                    l_oResult += l_oGrid.ClearData();
                    if (!l_oResult.IsSuccess)
                    {
                        break;
                    }
                    l_oResult += l_oGrid.AddData(l_dtAttributes, false);
                    break;
                }
            }
            catch (Exception e)
            {
                // Any exception, including a failed cast of the response, is shown to the user in
                // an error box.
                OpenErrorBox(e);
            }
        }
        #endregion
    }
}
