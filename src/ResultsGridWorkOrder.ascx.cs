/*
 * Code-behind for a user control that lists work order search results in a grid. It keeps
 * references to the grid and its columns, and during initialization it hooks an empty Page_Load to
 * the Load event, so what is shown comes from the markup and the grid control.
 */
namespace Welririx.GIS
{
  using System;

  /// <summary>
  ///		Summary description for ResultsGridWorkOrder.
  /// </summary>
  public class ResultsGridWorkOrder : System.Web.UI.UserControl
  {
    /// <summary>
    /// ASP.NET fills protected fields whose names match control IDs in the markup, so renaming a
    /// field needs the same change there.
    /// </summary>
    protected Welririx.UI.Web.Controls.Grid gridSearchResults;
    protected Welririx.UI.Web.Controls.GridColumn gcWorkOrderKey;
    protected Welririx.UI.Web.Controls.GridColumn gcWorkOrderPhase;
    protected Welririx.UI.Web.Controls.GridColumn gcActivityCode;
    protected Welririx.UI.Web.Controls.GridColumn gcAsset;
    protected Welririx.UI.Web.Controls.GridColumn gcAssetFrom;
    protected Welririx.UI.Web.Controls.GridColumn gcUnitID;
    protected Welririx.UI.Web.Controls.GridColumn gcAssetTo;
    protected Welririx.UI.Web.Controls.GridColumn gcUnitID2;
    protected Welririx.UI.Web.Controls.GridColumn gcPLNumber;
    protected Welririx.UI.Web.Controls.GridColumn gcRefNo;
    protected Welririx.UI.Web.Controls.GridColumn gcAssignedTo;
    protected Welririx.UI.Web.Controls.GridColumn gcInitiatedOn;
    protected Welririx.UI.Web.Controls.GridColumn gcScheduledOn;
    protected Welririx.UI.Web.Controls.GridColumn gcStartedOn;    
    protected Welririx.UI.Web.Controls.GridColumn gcDueOn;
    protected Welririx.UI.Web.Controls.GridColumn gcCompletedOn;
    protected Welririx.UI.Web.Controls.GridColumn gcMaintType;    
    protected Welririx.UI.Web.Controls.GridColumn gcPriority;    
    protected Welririx.UI.Web.Controls.GridColumn gcProblem;    
    protected Welririx.UI.Web.Controls.GridColumn gcArea;    
    protected Welririx.UI.Web.Controls.GridColumn gcSubArea;    
    protected Welririx.UI.Web.Controls.GridColumn gcMagic;  
       
    /// <summary>
    /// Does nothing, but it runs on every Load because InitializeComponent attaches it.
    /// </summary>
    protected void Page_Load(object sender, System.EventArgs e)
    {
    }

    /// <summary>
    /// InitializeComponent must run here, before Load fires, or Page_Load would never be attached.
    /// </summary>
    protected override void OnInit(EventArgs e)
    {
      //
      // CODEGEN: This call is required by the ASP.NET Web Form Designer.
      //
      InitializeComponent();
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
