using System;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Configurator;
using Welririx.UI.Web.Controls;
using Welririx.Core.UI.Web;
using Welririx.Security.Authentication;
using Welririx.Security.Authorization;
using Welririx.Inspection;


namespace Welririx.GIS
{
	/// <summary>
	/// Code-behind for the building permit inspection search panel. It only declares the controls
	/// and wires up an empty Load handler, so the panel's criteria are read from these controls
	/// elsewhere.
	/// </summary>
	public class AdvancedCriteriaBuildingPermitInsp: System.Web.UI.UserControl
	{
		protected Welririx.UI.Web.Controls.EditBox ebApNumber;
		protected Welririx.UI.Web.Controls.EditBox ebApplType;
		protected Welririx.UI.Web.Controls.EditBox ebPriority;
		protected Welririx.UI.Web.Controls.EditBox ebApplName;
		protected Welririx.UI.Web.Controls.SearchRange srCallDate;
		protected Welririx.UI.Web.Controls.SearchRange srScheduledDate;
		protected Welririx.UI.Web.Controls.SearchRange srStartedDate;
		protected Welririx.UI.Web.Controls.SearchRange srCompletedDate;
		/// <summary>
		/// The inspection number is searched as a range rather than a single value.
		/// </summary>
		protected Welririx.UI.Web.Controls.SearchRange srInspNo;
		protected Welririx.UI.Web.Controls.EditBox ebInspType;
		protected Welririx.UI.Web.Controls.EditBox ebAssignedTo;
		protected Welririx.UI.Web.Controls.EditBox ebGroupName;
		protected Welririx.UI.Web.Controls.EditBox ebInspBy;
		protected Welririx.UI.Web.Controls.EditBox ebResult;
		protected Welririx.UI.Web.Controls.CheckBox cbAdvancedSearchOpenRecordCheck;
		protected Welririx.UI.Web.Controls.AssetControl assetControl;
		protected Welririx.UI.Web.Controls.GroupBox grpAddress;
		protected Welririx.UI.Web.Controls.UserControlContainer BuildingPermitInspAddrCtrlContainer;

		protected void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent is called before base.OnInit so that Page_Load is subscribed
			// before the base class raises Init.
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
