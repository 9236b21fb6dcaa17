// Stand-in for the Welririx platform: the other modules' applets that the map module opens. Each shows
// what it was given; a lookup also lists the records of its kind from the data file, and OK hands the
// selection (a GridState) to the opener's close delegate.
using System;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI.Web.Controls;

namespace Welririx.UI.Web
{
    public class StandInApplet : ChildVisualApplet
    {
        private const string m_STATE_GIVEN = "GIVEN";
        private readonly string m_strRecordMoniker;

        public StandInApplet() { }
        public StandInApplet(string recordMoniker) { m_strRecordMoniker = recordMoniker; }

        protected override string PageUrl { get { return "~/Stubs/StandIn.aspx"; } }

        /// <summary>Shows the arguments and, for a lookup, the records of the moniker it was created with.</summary>
        public Result InitView(params object[] args) { return Show(m_strRecordMoniker, args); }

        /// <summary>True where the opener turns the chosen record's key into its ID itself (parcel, property).</summary>
        protected virtual bool ReturnsKey { get { return false; } }

        /// <summary>
        /// Lists the records; the chosen row's value (the selected key) is the column
        /// <paramref name="column"/> names, else the record's ID (what a criteria field searches),
        /// or its key where <see cref="ReturnsKey"/>.
        /// </summary>
        protected Result Show(string recordMoniker, object[] args, string column = null)
        {
            SaveStateValue(m_STATE_GIVEN, GetType().FullName + "(" + string.Join(", ", (args ?? new object[0]).Select(Describe)) + ")");
            if (recordMoniker != null && DataProvider.Default.HasRecords(recordMoniker))
            {
                var grid = new GridState();
                grid.AddData(DataProvider.Default.Search(recordMoniker, null, null, null, true));
                var record = Welririx.ServerApplication.NewComponent(recordMoniker, CurrentUser);
                string key = "." + (ReturnsKey || record.IDColumns.Count == 0 ? record.KeyColumns[0] : record.IDColumns[0]).CommonID;
                grid.PrimaryColumn = grid.Columns.Select(c => c.ID).FirstOrDefault(c => column != null && c.EndsWith("." + column))
                    ?? grid.Columns.Select(c => c.ID).First(c => c.EndsWith(key));
                SetControlValue("gridRecords", grid);
            }
            return OpenModalWindow(PageUrl, 600, 400, GetType().Name);
        }

        private static string Describe(object o)
        {
            var list = o as System.Collections.IEnumerable;
            if (o is System.Collections.DictionaryEntry) return Describe(((System.Collections.DictionaryEntry)o).Key) + "=" + Describe(((System.Collections.DictionaryEntry)o).Value);
            return o == null ? "null" : o is string || list == null ? o.ToString() : "[" + string.Join(", ", list.Cast<object>().Select(Describe)) + "]";
        }

        protected override Result InitialLoad()
        {
            var label = FindControl<Label>("lblGiven");
            if (label != null) label.Text = GetStateValue<string>(m_STATE_GIVEN);
            return base.InitialLoad();
        }

        public Result OnOK() { return CloseModalView(true, GetControlValue("gridRecords")); }
        public Result OnCancel() { return CloseModalView(false); }
    }
}

namespace Welririx.Core
{
    /// <summary>The platform's generic record lookup: arguments are the record moniker and the bind to fill.</summary>
    public class SystemSearchPopupApplet : Welririx.UI.Web.StandInApplet
    {
        /// <summary>The bind "Comp.Relation….Column" lists the records at the end of the relations and returns the column.</summary>
        public new Result InitView(params object[] args)
        {
            string moniker = args.Length > 0 ? args[0] as string : null;
            string[] bind = ((args.Length > 1 ? args[1] as string : null) ?? "").Split('.');
            for (int i = 1; i < bind.Length - 1 && moniker != null && DataProvider.Default.HasRecords(moniker); i++)
            {
                var related = Welririx.ServerApplication.NewComponent(moniker, CurrentUser).GetProperty(bind[i]) as Welririx.Core.Business.IComponent;
                moniker = related == null ? null : related.MonikerName;
            }
            return Show(moniker, args, bind.Length > 1 ? bind[bind.Length - 1] : null);
        }
    }
}

namespace Welririx.Core
{
    /// <summary>The platform's search window around a module's search control: search, choose a row, OK.</summary>
    public class CustomSearchPopupApplet : Welririx.Search.SearchApplet
    {
        private const string m_STATE_CONTROL = "CONTROL";
        protected override string PageUrl { get { return "~/Stubs/CustomSearch.aspx"; } }

        public Result InitView(string controlUrl)
        {
            SaveStateValue(m_STATE_CONTROL, controlUrl);
            return OpenModalWindow(PageUrl, 600, 400);
        }

        protected override Result InitialLoad()
        {
            Welririx.UI.Web.Controls.CmdSwapView swap;
            return SwapView("customSearch", GetStateValue<string>(m_STATE_CONTROL), out swap);
        }

        /// <summary>Hands on the chosen row; its value is the row's first column.</summary>
        public Result OnOK()
        {
            var grid = GetControlValueContaining<GridState>("gridSearchResults");
            if (grid != null && grid.Columns.Count > 0) grid.PrimaryColumn = grid.Columns[0].ID;
            return CloseModalView(true, grid);
        }

        public Result OnCancel() { return CloseModalView(false); }
    }
}

namespace Welririx.Core.Reporting
{
    public class AdhocReportingApplet : Welririx.UI.Web.StandInApplet { }
}

namespace Welririx.MyWelririx
{
    public class MyWelririxApplet : Welririx.UI.Web.StandInApplet { }
}

namespace Welririx.CRM
{
    public class InspectionApplet : Welririx.UI.Web.StandInApplet { }
    public class SRLookupLiteApplet : Welririx.UI.Web.StandInApplet { public SRLookupLiteApplet() : base("Welririx.CRM.ServiceRequest") { } }
}

namespace Welririx.Property
{
    public class PropertySearchPopupApplet : Welririx.UI.Web.StandInApplet
    {
        public PropertySearchPopupApplet() : base("Welririx.Property.PropertyInformation") { }
        protected override bool ReturnsKey { get { return true; } }
    }
}

namespace Welririx.AssetManagement
{
    public class BulkUpdateInspectionApplet : Welririx.UI.Web.StandInApplet { }
    public class InspectionCreateApplet : Welririx.UI.Web.StandInApplet { }
    public class AssetControl_GenericApplet : Welririx.UI.Web.StandInApplet { public AssetControl_GenericApplet() : base("Welririx.AssetManagement.Asset") { } }
}

namespace Welririx.CDR
{
    public class ApplicationGroupPopupApplet : Welririx.UI.Web.StandInApplet { public ApplicationGroupPopupApplet() : base("Welririx.CDR.ApplicationGroup") { } }
    public class ParcelSearchPopupApplet : Welririx.UI.Web.StandInApplet
    {
        public ParcelSearchPopupApplet() : base("Welririx.Property.Parcel") { }
        protected override bool ReturnsKey { get { return true; } }
    }
}

namespace Welririx.CDR.CodeEnforcement
{
    public class CaseProcessStatePopupApplet : Welririx.UI.Web.StandInApplet { public CaseProcessStatePopupApplet() : base("Welririx.CDR.CodeEnforcement.StatusCode") { } }
    public class CaseStatusCodeAppPopupApplet : Welririx.UI.Web.StandInApplet { public CaseStatusCodeAppPopupApplet() : base("Welririx.CDR.CodeEnforcement.StatusCode") { } }
    public class CodeEnforcementPopupApplet : Welririx.UI.Web.StandInApplet { public CodeEnforcementPopupApplet() : base("Welririx.CDR.CodeEnforcement.Case") { } }
    public class SearchCaseReviewsApplet : Welririx.UI.Web.StandInApplet { public SearchCaseReviewsApplet() : base("Welririx.CDR.CodeEnforcement.Review") { } }
}

namespace Welririx.CDR.Building
{
    public class BldgProcessStatePopupApplet : Welririx.UI.Web.StandInApplet { public BldgProcessStatePopupApplet() : base("Welririx.CDR.Building.StatusCode") { } }
    public class BldgStatusCodeAppPopupApplet : Welririx.UI.Web.StandInApplet { public BldgStatusCodeAppPopupApplet() : base("Welririx.CDR.Building.StatusCode") { } }
    public class BldgApplicationsPopupApplet : Welririx.UI.Web.StandInApplet { public BldgApplicationsPopupApplet() : base("Welririx.CDR.Building.BuildingApplication") { } }
}

namespace Welririx.CDR.Planning
{
    public class PlanProcessStatePopupApplet : Welririx.UI.Web.StandInApplet { public PlanProcessStatePopupApplet() : base("Welririx.CDR.Planning.StatusCode") { } }
    public class PlanStatusCodeAppPopupApplet : Welririx.UI.Web.StandInApplet { public PlanStatusCodeAppPopupApplet() : base("Welririx.CDR.Planning.StatusCode") { } }
    public class PlanApplicationsPopupApplet : Welririx.UI.Web.StandInApplet { public PlanApplicationsPopupApplet() : base("Welririx.CDR.Planning.PlanningApplication") { } }
}

namespace Welririx.CDR.Project
{
    public class ProjProcessStatePopupApplet : Welririx.UI.Web.StandInApplet { public ProjProcessStatePopupApplet() : base("Welririx.CDR.Project.ProjectStatus") { } }
    public class ProjStatusCodeAppPopupApplet : Welririx.UI.Web.StandInApplet { public ProjStatusCodeAppPopupApplet() : base("Welririx.CDR.Project.ProjectStatus") { } }
    public class ProjApplicationsPopupApplet : Welririx.UI.Web.StandInApplet { public ProjApplicationsPopupApplet() : base("Welririx.CDR.Project.ProjectApplication") { } }
}

namespace Welririx.CDR.Use
{
    public class UseProcessStatePopupApplet : Welririx.UI.Web.StandInApplet { public UseProcessStatePopupApplet() : base("Welririx.CDR.Use.StatusCode") { } }
    public class UseStatusCodeAppPopupApplet : Welririx.UI.Web.StandInApplet { public UseStatusCodeAppPopupApplet() : base("Welririx.CDR.Use.StatusCode") { } }
    public class UseApplicationsPopupApplet : Welririx.UI.Web.StandInApplet { public UseApplicationsPopupApplet() : base("Welririx.CDR.Use.UseApplication") { } }
}

namespace Welririx.CDR.BusinessLicense
{
    public class LicenseProcessStatePopupApplet : Welririx.UI.Web.StandInApplet { public LicenseProcessStatePopupApplet() : base("Welririx.CDR.BusinessLicense.StatusCode") { } }
    public class LicenseStatusCodeAppPopupApplet : Welririx.UI.Web.StandInApplet { public LicenseStatusCodeAppPopupApplet() : base("Welririx.CDR.BusinessLicense.StatusCode") { } }
    public class LicensesPopupApplet : Welririx.UI.Web.StandInApplet { public LicensesPopupApplet() : base("Welririx.CDR.BusinessLicense.LicenseApplication") { } }
    public class LicenseFilterCodePopupApplet : Welririx.UI.Web.StandInApplet { public LicenseFilterCodePopupApplet() : base("Welririx.CDR.BusinessLicense.LicenseType") { } }
    public class LicenseEndorsementPopupApplet : Welririx.UI.Web.StandInApplet { public LicenseEndorsementPopupApplet() : base("Welririx.CDR.BusinessLicense.Endorsement") { } }
}
