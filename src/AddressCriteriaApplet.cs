/*
 * Chooses which address-search user control an embedded applet loads, based on the configured
 * culture and on a search type that defaults to "Quick". PageUrl builds the path from the applet's
 * own folder, or from a fixed relative folder when the hosting page is not the Welririx page type.
 * It then adds either a culture-specific quick control or the US expanded control. Cleanup removes
 * the map state entry before handing off to the base class.
 */
namespace Welririx.GIS
{
    using System;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using Welririx.Core;
    using Welririx.Core.AccessControl;
    using Welririx.UI.Web.Controls;

    public class AddressCriteriaApplet : Welririx.UI.Web.ContainedVisualApplet
    {
        #region Private const variables

        private const string m_STATE_MAP = "STATE_MAP";

        #endregion

        // default to normal quick search
        string _SearchType = "Quick";

        public AddressCriteriaApplet(){}
        /// <summary>
        /// Any string is accepted. The comparisons in PageUrl are ordinal and case-sensitive, so
        /// "quick" selects the expanded US control, not a quick one.
        /// </summary>
        public string SearchType
        {
            set { _SearchType = value; }
            get { return _SearchType; }
        }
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
                //
                // Returns the url of the control that defines the
                //	user-interface of the applet.
                string l_strParentPath = PagePath + @"/Search/";
                
                // When the hosting page is of another type, PagePath is not used and the fixed
                // relative folder takes its place.
                if (!(this.Page is Welririx.UI.Web.Controls.Page))
                {
                    l_strParentPath = @"Core/MapDrawerApplet/Search/";
                }

                string PageName = string.Empty;

                // Any culture not listed here throws when the quick search is wanted.
                switch (Welririx.Core.ServerApplication.SysConfig.Culture.Name)
                {
                    // en-ZA shares the US quick control. Example: culture en-GB with search type
                    // "Quick" yields PagePath + "/Search/AddressCriteriaQuickGB.ascx".
                    case "en-US":
                    case "en-ZA":
                        PageName = "AddressCriteriaQuickUS.ascx";
                        break;
                    case "en-AU":
                        PageName = "AddressCriteriaQuickAU.ascx";
                        break;
                    case "en-CA":
                        PageName = "AddressCriteriaQuickCA.ascx";
                        break;
                    case "en-GB":
                        PageName = "AddressCriteriaQuickGB.ascx";
                        break;
                    case "en-NZ":
                        PageName = "AddressCriteriaQuickNZ.ascx";
                        break;
                    case "ja-JP":
                        PageName = "AddressCriteriaQuickJP.ascx";
                        break;
                    default:
                        // For a culture such as fr-FR, the throw happens only for "Quick". Any
                        // other search type leaves PageName empty, and the expanded branch below
                        // does not use PageName.
                        if (_SearchType == "Quick")
                            throw new NotSupportedException(
                                "Current locale not supported"
                            );
                        break;
                    }

                switch (_SearchType)
                {
                    case "Quick":
                    return l_strParentPath + PageName;                    
                    
                    default:
                    // Any type other than "Quick" returns the US expanded control, with no locale
                    // choice.
                    return l_strParentPath + "AddressCriteriaExpandedUS.ascx";
                    }
 



            }
        }

        /// <summary>
        /// Adds no defaults of its own; the result is the base result combined onto Success.
        /// </summary>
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
        /// Set the view to the UI
        /// </summary>
        /// <returns>A global result</returns>
        public override Result InitViewEx(object key, UserControlContainer ucc)
        {
            return base.InitViewEx(key, ucc);
        }

        #region Button Push Handlers
            #endregion
    }
}
