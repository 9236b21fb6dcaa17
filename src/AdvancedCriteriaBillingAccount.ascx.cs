/*
 * Turns the billing-account search controls of a map applet into database filter criteria.
 * GatherMiscSearchCriteria reads the account status drop-down, four check boxes and the customer
 * text box from the applet by name. For each one that is filled in, it appends a criterion to the
 * caller's whereOperatives collection. SeparateStringInWords splits the customer text into words
 * for it. A control left empty, set to "ALL" or unchecked adds nothing, so it does not narrow the
 * search. The rest of the class is the ASP.NET user control that holds the form's child controls,
 * with an empty load handler.
 */
using System;
using System.Collections;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Configurator;
using Welririx.UI.Web.Controls;
using Welririx.Core.UI.Web;
using Welririx.Security.Authentication;
using Welririx.Security.Authorization;
using Welririx.Billing;


namespace Welririx.GIS
{
	public class AdvancedCriteriaBillingAccount: System.Web.UI.UserControl
	{

	#region Methods

		/// <summary>
		/// Only appends to whereOperatives and never clears or replaces it, so criteria the caller
		/// added earlier are kept and these are combined with them.
		/// </summary>
		public static void GatherMiscSearchCriteria(MainMapApplet applet , ref DBOperativeCollection whereOperatives)
		{
			string accountStatus;
			Object ctrlVal;
			string strCustomerQuery;
			DBOperativeCollection customerWordOperatives;
			ArrayList arrWords;
			int i;

            // The untyped lookup tests whether the control is present; the typed call then fetches
            // its value as a string.
            if (applet.GetControlValContaining("ddQuickSearchAccountStatus") != null)
            {
                accountStatus = applet.GetControlValContaining<string>("ddQuickSearchAccountStatus");
                // Upper-casing makes "all" or "All" hit the ALL case, and any other status is
                // compared in upper case.
                accountStatus = accountStatus.ToUpper();
                switch (accountStatus)
                {
                    // ALL means any status, so no criterion is added.
                    case "ALL":
                        break;
                    default:
                        whereOperatives.Add(new IDOperativeByCommonID(m_PRODUCTFAMILYBilling, "Account.Status", ComparisonOperator.Equal, accountStatus));
                        break;
                }
            }

            ctrlVal = applet.GetControlValContaining("cbPreSelected");
            if (ctrlVal != null)
            {
                Boolean checkState = Convert.ToBoolean(ctrlVal);
                // A checked box adds a "field == true" test; an unchecked box adds nothing rather
                // than a "field == false" test, so it never excludes accounts.
                if (checkState == true)
                {
                    whereOperatives.Add<IAccount>(x => x.IsPreselectedForBillRun == checkState);
                }
            }
            // Same rule as the pre-selected box: a criterion is added only when the box is
            // checked.
            ctrlVal = applet.GetControlValContaining("cbIsSuspended");
            if (ctrlVal != null)
            {
                Boolean checkState = Convert.ToBoolean(ctrlVal);
                if (checkState == true)
                {
                    whereOperatives.Add<IAccount>(x => x.IsSuspended == checkState);
                }
            }
            ctrlVal = applet.GetControlValContaining("cbHasCredits");
            if (ctrlVal != null)
            {
                Boolean checkState = Convert.ToBoolean(ctrlVal);
                if (checkState == true)
                {
                    whereOperatives.Add<IAccount>(x => x.HasCredits == checkState);
                }
            }
            ctrlVal = applet.GetControlValContaining("cbPaymentArrangement");
            if (ctrlVal != null)
            {
                Boolean checkState = Convert.ToBoolean(ctrlVal);
                if (checkState == true)
                {
                    whereOperatives.Add<IAccount>(x => x.IsArranged == checkState);
                }
            }

            ctrlVal = applet.GetControlValContaining("ebCustomer");
            if (ctrlVal != null)
            {
                strCustomerQuery = Convert.ToString(ctrlVal);
                // An empty customer box adds no criterion.
                if (strCustomerQuery.Length > 0)
                {
                    // A '%' in the text means the user typed a pattern, which goes to a Like
                    // comparison unchanged; otherwise the text is split into words.
                    if (strCustomerQuery.IndexOf("%") == -1)
                    {
                        customerWordOperatives = new DBOperativeCollection();
                        arrWords = new ArrayList();
                        SeparateStringInWords(strCustomerQuery, ref arrWords);
                        if (arrWords.Count > 0)
                        {
                            for (i = 0; i < arrWords.Count; i++)
                            {
                                // Each word gets its own BeginsWith test on Account.Customer; e.g.
                                // "Smith John" yields BeginsWith "Smith" and BeginsWith "John".
                                customerWordOperatives.Add(new IDOperativeByCommonID(m_PRODUCTFAMILYBilling, "Account.Customer", ComparisonOperator.BeginsWith, arrWords[i].ToString().Trim()));
                            }
                        }

                        // The word tests are added as one nested group. Text made only of spaces
                        // passes the length check but yields no words, and the empty group is
                        // still added.
                        whereOperatives.Add(new IDOpNestCollection(customerWordOperatives));
                    }
                    else
                    {
                        // e.g. "Sm%th" is passed as typed to the Like comparison.
                        whereOperatives.Add(new IDOperativeByCommonID(m_PRODUCTFAMILYBilling, "Account.Customer", ComparisonOperator.Like, strCustomerQuery));
                    }
                }
            }
		}


		//This method separates string into words.
		//It is used in method gatherMiscSearchCriteria for criteria related to some names.

		private static Result SeparateStringInWords(string strSearchText , ref ArrayList arrayWords)
		{
			// Stays Success unless an exception is caught; words are appended to arrayWords, which
			// the caller must create.
			Result r = Result.Success;
			int index;
			int startIdx=0;
			try
			{
				strSearchText = strSearchText.Trim();
				if(strSearchText.Length>0)
				{
					index=0;
					// The loop stops only when IndexOf finds no further space, because a found
					// index is always below the length.
					while (index>-1 && index<strSearchText.Length)
					{
						// Trace for "Smith John": the space at 5 adds "Smith" and sets startIdx to
						// 6; no space follows, so "John" is added and index becomes -1.
						index = strSearchText.IndexOf(" ", startIdx);
						if ( index != -1 )
						{
							arrayWords.Add(strSearchText.Substring(startIdx,index-startIdx).Trim());
							startIdx = index+1;
						}
						else
						{
							arrayWords.Add(strSearchText.Substring(startIdx).Trim());
						}
					}
				}
			}
			catch(Exception ex)
			{
				// An exception is returned as an error Result with its message and the method name
				// instead of being thrown.
				r = new Result(0,ResultSeverity.Error,Converter.CastToString(ex.Message) + " in SeparateStringInWords()"  );
			}
			return r;

		}


	#endregion Methods

	#region Fields

		protected Welririx.UI.Web.Controls.EditBox ebAccountNo;
		protected Welririx.UI.Web.Controls.EditBox ebCustomerNo;
		protected Welririx.UI.Web.Controls.EditBox ebCustomer;
		protected Welririx.UI.Web.Controls.EditBox ebIDLast4;
		protected Welririx.UI.Web.Controls.EditBox ebLastName;
		protected Welririx.UI.Web.Controls.EditBox ebFirstName;
		protected Welririx.UI.Web.Controls.EditBox ebMiddleName;
		protected Welririx.UI.Web.Controls.EditBox ebCapacity;
		protected Welririx.UI.Web.Controls.EditBox ebGroup;
		protected Welririx.UI.Web.Controls.EditBox ebSubGroup;
		protected Welririx.UI.Web.Controls.EditBox ebClass;
		/// <summary>
		/// Product family passed as the first argument of every string-keyed criterion built in
		/// GatherMiscSearchCriteria.
		/// </summary>
		private const string m_PRODUCTFAMILYBilling = "Billing";
        private const string m_PRODUCTFAMILYResources = "Resources";
		protected Welririx.UI.Web.Controls.EditBox ebArea;
		protected Welririx.UI.Web.Controls.EditBox ebResponsibility;
		protected Welririx.UI.Web.Controls.EditBox ebAssignedTo;
		protected Welririx.UI.Web.Controls.EditBox ebCycle;
		protected Welririx.UI.Web.Controls.DropDownBox ddDelinquencyStatus;
		protected Welririx.UI.Web.Controls.EditBox ebScheme;
		protected Welririx.UI.Web.Controls.EditBox ebMilestone;
		protected Welririx.UI.Web.Controls.EditBox ebBillType;
		protected Welririx.UI.Web.Controls.EditBox ebService;
		protected Welririx.UI.Web.Controls.EditBox ebWaterMeterID;
		protected Welririx.UI.Web.Controls.SearchRange srBillingStatusDate;
		protected Welririx.UI.Web.Controls.EditBox srBillingStatusDateFrom;
		protected Welririx.UI.Web.Controls.EditBox srBillingStatusDateTo;
		protected Welririx.UI.Web.Controls.DropDownBox ddAdvancedSearchAccountStatus;
		protected Welririx.UI.Web.Controls.EditBox ebBillingStatus;
		/// <summary>
		/// These check box names are the ones GatherMiscSearchCriteria looks up on the applet.
		/// </summary>
		protected Welririx.UI.Web.Controls.CheckBox cbPreSelected;
		protected Welririx.UI.Web.Controls.CheckBox cbIsSuspended;
		protected Welririx.UI.Web.Controls.CheckBox cbHasCredits;
		protected Welririx.UI.Web.Controls.CheckBox cbPaymentArrangement;
		protected Welririx.UI.Web.Controls.GroupBox grpAddress;
		protected Welririx.UI.Web.Controls.UserControlContainer BillingAddressAddrCtrlContainer;

	#endregion Fields
		/// <summary>
		/// Nothing runs on load; the control only hosts its child controls.
		/// </summary>
		protected void Page_Load(object sender, System.EventArgs e)
		{

		}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so Page_Load is subscribed before the Load
		/// event can fire.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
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
