namespace Welririx.GIS
{
  using System;

  /// <summary>
  ///		Summary description for ResultsGridServiceRequest.
  /// </summary>
  public class ResultsGridServiceRequest : System.Web.UI.UserControl
  {
    /// <summary>
    /// The protected fields are bound by ID to the controls declared in the matching .ascx markup,
    /// so each name, including the numbered ones and SERVLINK, must match a control ID there
    /// exactly.
    /// </summary>
    protected Welririx.UI.Web.Controls.Grid gridSearchResults;
    protected Welririx.UI.Web.Controls.GridColumn gridColumn1;
    protected Welririx.UI.Web.Controls.GridColumn gridColumn2;
    protected Welririx.UI.Web.Controls.GridColumn gridColumn3;
    protected Welririx.UI.Web.Controls.GridColumn gridColumn8;
    protected Welririx.UI.Web.Controls.GridColumn gridColumn4;
    protected Welririx.UI.Web.Controls.GridColumn gridColumn5;
    protected Welririx.UI.Web.Controls.GridColumn gridColumn6;
    protected Welririx.UI.Web.Controls.GridColumn SERVLINK;
    protected Welririx.UI.Web.Controls.GridColumn gridColumn7;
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
