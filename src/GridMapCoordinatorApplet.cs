/*
 * Keeps a map control in step with the rows selected in a grid control, both identified by IDs
 * read from the hosting GridMapCoordinatorControl. When the map tab is chosen, the selected grid
 * rows become a sorted list of primary-key strings, which is compared with the list last sent to
 * the map. Only a changed list causes a new map state to be built and pushed into the map control.
 * The IDs, flags and last-mapped list survive between requests through SaveStateSettings and
 * RetrieveStateSettings under the STATEID keys, and are removed in CleanUpStateSettings.
 */
using System;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using System.Collections.Generic;
using Welririx.Core.Business;
using Welririx.Core.ConfigurationNew.Derived.GIS;
using Welririx.GIS;

using System.Collections;
using Welririx.GIS.MapServer;


namespace Welririx.GIS 
{
    public class GridMapCoordinatorApplet : ContainedVisualApplet
    {
        private string m_GridID;
        private string m_MapID;
        private bool m_SyncMapSelectionsToGrid = false;
        private bool m_TabsFollowBottomEdge = false;
		
		bool RegenerateMap = false;

        /// <summary>
        /// Primary keys, as strings, of the components last drawn on the map. The list starts
        /// empty, so a first map-tab visit with no selected rows counts as unchanged (0 equals 0)
        /// and leaves the map alone.
        /// </summary>
        ArrayList m_PreviousMappedList = new ArrayList();
		
        public enum enumTabs
        {
            Grid,
            Map
        };
		#region STATE VALUES
        /// These are the constant strings that are used to save the state values to get around ST2
        /// The STATEID_xxx constants used as the key to the "name/value" pair.
        static protected string STATEID_GRIDID = "GRIDID";
        static protected string STATEID_MAPID = "MAPID";
        static protected string STATEID_SYNCMAPTOGRID = "SYNCMAPTOGRID";
        static protected string STATEID_TABSFOLLOWBOTTOMEDGE = "TABSFOLLOWBOTTOMEDGE";
        // ---- Add StateID Strings BEFORE this line
        static protected string STATEID_PREVIOUSMAPPEDLIST = "PREVIOUSMAPPEDLIST";
		#endregion
		  
        #region Init the Applet

        public override Result InitViewEx(object key, UserControlContainer ucc)
        {
            Result result = Result.Success;             
            // The container is stamped with this applet's instance id before the control's
            // settings are copied into fields.
            ucc.AppletId = VContext.InstanceId;
            GridMapCoordinatorControl oGMCC = ucc as GridMapCoordinatorControl;
            
            m_GridID = oGMCC.GridID;
            m_MapID = oGMCC.MapID;
            m_SyncMapSelectionsToGrid = oGMCC.SyncMapSelectionsToGrid;

            return result;        
        }
		#endregion


        #region Tab switching capabilities
		
		//react to the tabs being changed
        public Result OnGridTabSelected()
        {
            Result result = Result.Success;
    
            return result;
        }
        // When the map tab is chosen, update the map with new data
        public Result OnMapTabSelected()
        {
            Result result = Result.Success;
            
            //get all the selected key since the last time the map was regenerated
            List<IComponent> lstComp = new List<IComponent>();                           
            // Only rows in the selected state are gathered. A failing call leaves the key list
            // empty and skips the map update below.
            result += GetCompsFromGrid(m_GridID, MapDrawerDisplayRows.SelectedRow, ref lstComp);             			

            ArrayList SelectedKeyList = new ArrayList();
            
            if (result.IsSuccess)
            {
                foreach (IComponent component in lstComp)
                {
                    SelectedKeyList.Add(component.PrimaryKey.ToString());
                    SelectedKeyList.Sort();
                }
            }

            // Example: previously mapped keys {"12","7"} and newly selected {"7","12"} sort to the
            // same order, so nothing is redrawn. Selecting a third row makes the counts differ,
            // and the map is rebuilt.
            if (result.IsSuccess && KeyListsAreSame(SelectedKeyList, m_PreviousMappedList) == false)
            {
                MapApplication ma = new MapApplication(base.CurrentUser);
                if (lstComp != null)
                {
                    result += ma.InitMapState("","", lstComp, true);
                    if (result.IsSuccess)
                    {
                        // Client markers are cleared on the new state before it is handed to the
                        // map control through SetControlValue.
                        ma.State.ClearClientMarkers();
                        result += base.SetControlValue(m_MapID, ma.State);
                        // The list is recorded only after a successful push, so a failed update is
                        // tried again on the next map-tab selection.
                        m_PreviousMappedList = SelectedKeyList;
                    }
                }
            }

            return result;
        }
        #endregion
        #region Methods That Are Triggered By Other Applets
        public Result OnSearchAppletSearch(System.Data.DataTable dt)
        {
            Result result = Result.Success;

            return result;        
        }
        #endregion
        
        #region overridden methods
        /// <summary>
        /// When this applet reloads, set the values returned by the database
        /// </summary>
        /// <returns>Result</returns>
        protected override Result RetrieveStateSettings()
        {
            Result result = base.RetrieveStateSettings();

            if (result.IsSuccess)
            {
                m_GridID = (string)GetStateValue(STATEID_GRIDID);
                m_MapID = (string)GetStateValue(STATEID_MAPID);
                m_SyncMapSelectionsToGrid = (bool)GetStateValue(STATEID_SYNCMAPTOGRID);
                m_TabsFollowBottomEdge = (bool)GetStateValue(STATEID_TABSFOLLOWBOTTOMEDGE);

                m_PreviousMappedList = GetStateValue(STATEID_PREVIOUSMAPPEDLIST) as ArrayList;
            }

            return result;
        }

        protected override void SaveStateSettings(bool final)
        {
            base.SaveStateSettings(final);
            SaveStateValue(STATEID_GRIDID, m_GridID);
            SaveStateValue(STATEID_MAPID, m_MapID);
            SaveStateValue(STATEID_SYNCMAPTOGRID, m_SyncMapSelectionsToGrid);
            SaveStateValue(STATEID_TABSFOLLOWBOTTOMEDGE, m_TabsFollowBottomEdge);

            // Saving the last-mapped list lets the change check in OnMapTabSelected work across
            // postbacks.
            SaveStateValue(STATEID_PREVIOUSMAPPEDLIST, m_PreviousMappedList);
        }
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();

            ClearStateValue(STATEID_GRIDID);
            ClearStateValue(STATEID_MAPID);
            ClearStateValue(STATEID_SYNCMAPTOGRID);
            ClearStateValue(STATEID_TABSFOLLOWBOTTOMEDGE);

            ClearStateValue(STATEID_PREVIOUSMAPPEDLIST);

        }

        /// <summary>
        /// Checks to see if two arrays are the same
        /// </summary>
        /// <param name="a">First array</param>
        /// <param name="b">Second array</param>
        /// <returns>true or false</returns>
        private bool KeyListsAreSame(ArrayList a, ArrayList b)
        {
            // Compares the counts first, then each position after sorting both lists in place, so
            // the callers' lists are reordered as a side effect. Elements are compared through
            // ToString, so the integer 5 and the string "5" count as equal.
            if (a.Count != b.Count) return false;

            a.Sort();
            b.Sort();

            for (int i = 0; i < a.Count; i++)
            {
                if (a[i].ToString() != b[i].ToString())
                {
                    return false;
                }
            }

            return true;
        }

        #endregion



    }
}
