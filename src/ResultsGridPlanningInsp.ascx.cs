namespace Welririx.GIS
{
  using System;

  /// <summary>
  ///		Summary description for ResultsGridPlanningInsp.
  /// </summary>
  public class ResultsGridPlanningInsp : System.Web.UI.UserControl
  {
    /// <summary>
    /// The protected fields are bound by ID to the controls declared in the matching .ascx markup,
    /// so each name must match a control ID there; renaming one on either side leaves the field
    /// null.
    /// </summary>
    protected Welririx.UI.Web.Controls.Grid gridSearchResults;
    protected Welririx.UI.Web.Controls.GridColumn gcInspNo;
    protected Welririx.UI.Web.Controls.GridColumn gcInspType;
    protected Welririx.UI.Web.Controls.GridColumn gcInspTypeNo;
    protected Welririx.UI.Web.Controls.GridColumn gcAPNo;
    protected Welririx.UI.Web.Controls.GridColumn gcApplicationType;
    protected Welririx.UI.Web.Controls.GridColumn gcInspCallDateTime;
    protected Welririx.UI.Web.Controls.GridColumn gcReviewResult;
    protected Welririx.UI.Web.Controls.GridColumn gcInspLocation;
    protected Welririx.UI.Web.Controls.GridColumn gcAddress;
    protected Welririx.UI.Web.Controls.GridColumn gcInspApplKey;

    /// <summary>
    /// Empty on purpose: the grid gets its data and columns from the markup and the search page,
    /// not from this code.
    /// </summary>
    protected void Page_Load(object sender, System.EventArgs e)
    {
    }

    protected override void OnInit(EventArgs e)
    {
      //
      // CODEGEN: This call is required by the ASP.NET Web Form Designer.
      //
      InitializeComponent();
      // InitializeComponent runs before base.OnInit so the Load handler is attached before any
      // Init handlers of the base class run.
      base.OnInit(e);
    }

    /// <summary>
    ///		Required method for Designer support - do not modify
    ///		the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.Load += new System.EventHandler(this.Page_Load);
    }
  }
}
