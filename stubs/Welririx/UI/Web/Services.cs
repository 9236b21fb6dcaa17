// Stand-in for the Welririx platform: services the applets use (grid preferences, auto-complete).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using Welririx.Core.Business;
using Welririx.UI.Web.Controls;

namespace Welririx.UI.Web
{
    /// <summary>Applies the columns a user saved for a grid on a page (preference "page/grid/HiddenColumns").</summary>
    public class ControlPreferenceService
    {
        public List<Command> ApplyPreferences(string pageName, Control control)
        {
            var grid = control as Grid;
            if (grid == null) return null;
            string hidden = Welririx.Authentication.SecurityService.UserSecurityService.CurrentUser.Preferences.GetValue(pageName + "/" + grid.ID + "/HiddenColumns");
            if (string.IsNullOrEmpty(hidden)) return null;
            foreach (GridColumn c in grid.State.Columns.Where(c => hidden.Split(',').Contains(c.ID))) c.HideAlways = true;
            return new List<Command>();
        }
    }

    /// <summary>Marks the bound edit boxes under a control for auto-complete from the records of their bind.</summary>
    public class AutoCompleteSetupService
    {
        public AutoCompleteSetupService(Control root, Func<string, IComponent> componentOf)
        {
            foreach (EditBox box in ControlFinder.All(root).OfType<EditBox>().Where(b => !string.IsNullOrEmpty(b.Bind)))
                box.Attributes["data-autocomplete"] = box.Bind;
        }
    }
}
