using System;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;

namespace Welririx.Billing
{
	/// <summary>
	/// Cancel ReBill Applet
	/// </summary>
	public class CancelReBillPopupApplet : ChildVisualApplet
	{
        // constant for product family
        const string m_sProductFamily = "Billing";

        // AppletStateKeys
        const string m_SVACCOUNTKEY = "AccountKey";

        // Component Monikers
        const string m_AccountMoniker        = "Welririx.Billing.Account";
        const string m_CancelReBillMoniker   = "Welririx.Billing.CancelReBill";

        // Component IDs
        const string m_CancelReBill = "CancelReBill";
        const string m_Account = "Account";

        // Control IDs
        const string m_BILLTYPE_ControlId = "ebBillType";
        const string m_BILLINGFROMDATE_ControlId = "ebBillingFromDate";

        // Applet Moniker
        const string m_BILLTYPEPOPUPAPPLET_Moniker = "Welririx.Billing.TransactionLookupBillTypePopupApplet";


        /// <summary>
		/// PageUrl Property
		/// </summary>
        override protected string PageUrl
        {
            get
            {
                // The markup page is resolved relative to the base page path.
                return base.PagePath + "/CancelReBillPopup.aspx";
            }	
        }

		public CancelReBillPopupApplet()
		{
		}

        #region ResultCodes
        /// <summary>
        /// ResultCodes used in CancelReBillPopupApplet.
        /// </summary>
        public struct ResultCodesApplet
        {
            /// <summary>
		    /// Null component.
            /// </summary>
            public const long NULLComponent       = 0;
            
            /// <summary>
            /// Failed operation.
            /// </summary>
            public const long FAILEDOperation     = 1;

            /// <summary>
            /// Control not found.
            /// </summary>
            public const long NOTFOUNDControl     = 2;

        }
        #endregion 

        protected override void CleanUpStateSettings()
        {
            // The saved account key is cleared along with base state so a later popup doesn't pick
            // up a stale account.
            base.CleanUpStateSettings();
            //Cleanup applet state setting
            ClearStateValue(m_SVACCOUNTKEY);
            
        }


        /// <summary>
        /// Initializes the Child Applet.
        /// </summary>
        /// <returns></returns>
        public Result InitView(int iAccountKey)
        {
            // Return result
            Result result = Result.Success;

            // Save states.
            SaveStateValue(m_SVACCOUNTKEY, iAccountKey);

            // Open the modal window.
            result += OpenModalWindow(PageUrl, 610, 361, "Cancel/ReBill");

            // return result
            return result;
        }

        /// <summary>
        /// Set default values.
        /// </summary>
        /// <returns></returns>
        override protected Result SetDefaultValues()
        {
            // Return result
            Result result = Result.Success;

            // Do not validate page.
            this.PageValidationMode = PageValidationMode.None;
            
            // Child must set defaults first
            result = result + base.SetDefaultValues();

            // Create a CancelReBill component.
            if (result.IsSuccess)
            {
                // Create a CancelReBill component.
                ICancelReBill objCancelReBill = NewComponent(m_CancelReBillMoniker, this.CurrentUser) as ICancelReBill;

                // A missing component adds an error but doesn't stop creation of the account
                // component, so both failures can be reported together.
                if ( objCancelReBill != null )
                {
                    // add to components collection
                    this.CompList.Add(objCancelReBill, m_CancelReBill);
                }
                else
                {
                    result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "CancelReBill component is null in SetDefaultValues().");
                }

                // Create an account component.
                IAccount objAccount = NewComponent(m_AccountMoniker, this.CurrentUser) as IAccount;

                if ( objAccount != null )
                {
                    // add to components collection.
                    this.CompList.Add(objAccount, m_Account);
                }
                else 
                {
                    result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Account component is null in SetDefaultValues().");
                }
            }
            

            // return result
            return result;
        }


        /// <summary>
        /// Loads and sets all components to an initial state.
        /// </summary>
        /// <returns></returns>
        override protected Result InitialLoad()
        {
            Result result = Result.Success;

            // Initial load from Child
            result = result + base.InitialLoad();

            if ( result.IsSuccess )
            {
                // get Account
                IAccount objAccount = CompList.GetByID( m_Account ) as IAccount;

                if ( objAccount != null )
                {
                    // The key saved by InitView is read back from state here, so InitView must run
                    // before the page's initial load.
                    objAccount.AccountKey = Converter.CastToInt(GetStateValue(m_SVACCOUNTKEY));
                    
                    result += objAccount.LoadByKey();
                }
                else
                {
                    result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Account Component is null in InitialLoad().");

                }

                // This branch also catches a failed LoadByKey, in which case the generic
                // initial-load failure is added on top of the load's own result.
                if ( result.IsSuccess )
                {
                    // Populate the editboxes from the account, and set focus.
                    ICancelReBill objCancelReBill = CompList.GetByID( m_CancelReBill ) as ICancelReBill;
                    if ( objCancelReBill != null )
                    {
                        // The area, class, group, subgroup and cycle codes are copied from the
                        // loaded account; this relies on LoadByKey having succeeded, which the
                        // outer IsSuccess check guarantees.
                        objCancelReBill.AccountArea.Code       = objAccount.Area.Code;
                        objCancelReBill.AccountClass.Code      = objAccount.Class.Code;
                        objCancelReBill.AccountGroup.Code      = objAccount.AccountGroup.Code;
                        objCancelReBill.AccountSubGroup.Code   = objAccount.Subgroup.Code;
                        objCancelReBill.BillingCycle.Code      = objAccount.BillingCycle.Code;
                        

                        // Set focus            
                        result += Page.AddCommand(new CmdSetFocus(m_BILLTYPE_ControlId));    
                    }
                    else
                    {
                        result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "CancelReBill Component is null in InitialLoad().");
                    }
                }
                else
                {
                    result += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, "Initial Load failed.");
                }
            }

            // return result
            return result;
        }

        /// <summary>
        /// Open Popup for ReBillType.
        /// </summary>
        /// <returns></returns>
        public Result OnClickBillTypePopup()
        {
            // Return result
            Result result = Result.Success;

            // Controls values will be passed as an arguments
            // to BillType popup applet - to display the selected BillType
            // before opening the popup.
            string sBillType = NullDefault.StringDefault;

            // When the control isn't found, an error is added but the call below still runs with
            // an empty bill type.
            result = result + GetFormControlValue(m_BILLTYPE_ControlId, ref sBillType);

            // OnBillTypePopupClose is called back with the popup's GridState when the lookup
            // closes.
            result = result + CallChildApplet(m_BILLTYPEPOPUPAPPLET_Moniker,
                new EventDelegate(OnBillTypePopupClose), 
                sBillType);

            return result;
        }

        
        /// <summary>
        /// Event delegate method that responds to completion of the
        /// Billtype popup applet invoked by OnClickBillTypePopup().
        /// <param name="p_BillType"></param> Object containing GridState
        /// information of BillType applet.
        /// <returns></returns>
        public Result OnBillTypePopupClose(params object [] p_BillType )
        {
            // Return result
            Result result = Result.Success;

            // Check arguments.
            if ( p_BillType != null && p_BillType.Length > 0 )
            {
                GridState gstate = p_BillType[0] as GridState;

                // The cast above gives null when the first argument isn't a GridState.
                if (gstate != null && gstate.SelectedRows.Count > 0 )
                {
                    // Only the first selected row is used, with cell 0 as the bill type code and
                    // cell 2 as its key.
                    result += LoadSelectedBillType(ref gstate);
                }
            }

            // Changes have made to client side controls
            // so we have to send the result back to client.
            PerformToWindow = true;

            // return result
            return result;
        }


        /// <summary>
        /// Event handler that opens the Account class popup applet.
        /// <returns></returns>
        public Result OnClickAccountClassPopup()
        {
            // Return result
            Result result = Result.Success;

            // Control values will be passed as an arguments
            // to Account class popup applet - to display the selected 
            // accout class before opening the popup.
            string strAccountClass = NullDefault.StringDefault;

            // Get the Account class code from the client.
            
            strAccountClass = (string) GetControlValue ( base.VContext.SourceID );

            result = result + CallChildApplet("Welririx.Billing.LookupAccountClassApplet",
                new EventDelegate(OnAccountClassPopupClose), 
                strAccountClass);

            return result;
        }

        /// <summary>
        /// Event delegate method that responds to completion of the
        /// Account class popup applet invoked by 
        /// OnClickAccountClassPopup().
        /// <param name="p_AccountClass"></param> Arguments of the popup; the first is its GridState.
        /// <returns></returns>
        public Result OnAccountClassPopupClose( params object [] p_AccountClass )
        {
            // Return result
            Result result = Result.Success;
            object oGridState = p_AccountClass != null && p_AccountClass.Length > 0 ? p_AccountClass[0] : null;

            // Check arguments.
            if ( oGridState != null  &&
                 oGridState is GridState &&
                 ( (GridState) oGridState ).SelectedRows.Count >= 1 )
            {
                // get CancelReBill
                ICancelReBill objCancelReBill = CompList.GetByID( m_CancelReBill ) as ICancelReBill;
                // Only the first selected row's first cell is taken as the account class code.
                objCancelReBill.AccountClass.Code = (( GridState) oGridState ).SelectedRows[0].Cells[0].Value.ToString();
            }  

            // return result
            return result;
        }

        /// <summary>
        /// Event handler invoked by client Generate button.
        /// <returns></returns>
        public Result OnClickGenerate()
        {
            // Return result
            Result result = Result.Success;
            
            // Block the navigation buttons
            result = result + DisableNavigationButton( "nbCancelReBill", "btnGenerate", true);
            
            
            // Perform the cancel re-bill process
            if ( result.IsSuccess )
            {
                // Passing false performs the real cancel and re-bill, while
                // OnClickCalculateAdjustment passes true to only estimate the amount.
                result = result + CalculateAdjustment( false );
            }
            
            // Notify the user
            if ( result.IsSuccess )
            {
                // The success message reads AdjustmentAmount, so it must come after
                // CalculateAdjustment has filled that amount in.
                result = result + NotifyUserDone();
            }

            // Terminate and unblock the navigation button.
            IsClean = true;
            // These flags are set whether or not the generate step succeeded, so the applet is
            // always terminated and the Generate button is released after one attempt.
            IsCleanedUp = true;


            // return result
            return result;
        }

        /// <summary>
        /// Event handler invoked by client Calculate Adjustment button.
        /// <returns></returns>
        public Result OnClickCalculateAdjustment()
        {
            // Return result
            Result result = Result.Success;

            // get Cancel ReBill component
            ICancelReBill objCancelReBill = CompList.GetByID( m_CancelReBill ) as ICancelReBill;
            bool isValidCalc = true;

            // read the bill type
            result = objCancelReBill.BillType.Load();

            // are the dates and bill type known?
            if ( result.IsSuccess )
            {
                // Load() can succeed yet find no row, so IsNoDataFound is tested inside the
                // success branch; a key of 1 or below is also treated as no usable bill type, and
                // the user gets the validation message instead of an estimate.
                if ( result.IsNoDataFound || 
                    objCancelReBill.BillType.BillTypeKey <= 1)
                {
                    isValidCalc = false;
                }
            }
            else
            {
                isValidCalc = false;
            }
            if ( result.IsSuccess )
            {
                if ( isValidCalc )
                {
                    // Both period dates must be set away from NullDefault.DateTimeDefault; an
                    // estimate is only run once the bill type and both dates are known.
                    if ( objCancelReBill.BillingPeriodStartDate == NullDefault.DateTimeDefault || 
                         objCancelReBill.BillingPeriodStopDate == NullDefault.DateTimeDefault)
                    {
                        isValidCalc = false;
                    }
                }
            }
            
            // When validation fails, CalculateAdjustment is never called and any error from
            // BillType.Load() is returned alongside the message box result.
            if (isValidCalc)
            {
                // Calculate the adjustment
                result = result + CalculateAdjustment( true );
            }
            else
            {
                result = result + OpenMessageBox( LoadLocalString("ValidateCancelRebill") );
            }

            // return result
            return result;
        }

        

        /// <summary>
        /// private method that sends client a message to indicate success.
        /// <returns></returns>
        private Result NotifyUserDone()
        {
            // Return result
            Result result = Result.Success;

            // get ReBill component
            ICancelReBill objCancelReBill = CompList.GetByID( m_CancelReBill ) as ICancelReBill;

            if ( objCancelReBill != null)
            {
                // The "C" format shows the amount as currency in the current culture.
                result = result + OpenMessageBox( "Cancel Re-Bill finished successfully for " + objCancelReBill.AdjustmentAmount.ToString("C") + "." );
            }
            else
            {
                result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "CancelReBill component is null in LoadSelectedBillType");

            }
            // The applet is marked clean once the message is queued, whether or not the component
            // was found.
            IsClean = true;
            // return result
            return result;
        }

        
        /// <summary>
        /// private method that loads the selected bill type into the 
        /// transaction component.
        /// <returns></returns>
        private Result LoadSelectedBillType( ref GridState p_gState )
        {
            // Return result
            Result result = Result.Success;
            

            // get CancelReBill component
            ICancelReBill objCancelReBill = CompList.GetByID( m_CancelReBill ) as ICancelReBill;

            if ( objCancelReBill != null)
            {
                // Set data to CancelReBill's BillType component.
                objCancelReBill.BillType.BillType    = Converter.CastToString( p_gState.SelectedRows[0].Cells[0].Value);
                // Column 2 of the lookup grid holds the key that OnClickCalculateAdjustment later
                // requires to be greater than 1.
                objCancelReBill.BillType.BillTypeKey = Converter.CastToInt(    p_gState.SelectedRows[0].Cells[2].Value);

                // Set focus on control                         
                result += Page.AddCommand(new CmdSetFocus(m_BILLINGFROMDATE_ControlId));    

            }
            else
            {
                result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "CancelReBill component is null in LoadSelectedBillType");

            }



            // return result
            return result;
        }

        
        /// <summary>
        /// private method that calculates the adjustment amount.
        /// <returns></returns>
        private Result CalculateAdjustment( bool estimateFlag)
        {
            // Return result
            Result result = Result.Success;

            // get account component
            IAccount objAccount = CompList.GetByID( m_Account ) as IAccount;

            // valid?
            if ( objAccount != null )
            {
                // get CancelReBill
                ICancelReBill objCancelReBill = CompList.GetByID( m_CancelReBill ) as ICancelReBill;
                if ( objCancelReBill != null )
                {
                    result = result + objCancelReBill.ProcessCancelReBill( objAccount.AccountKey, estimateFlag );
                }
                else
                {
                    result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "CancelReBill component is null in OnClickGenerate().");
                }

            }
            else
            {
                result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Account component is null in OnClickGenerate().");

            }


            // return result
            return result;
        }

        /// <summary>
        /// privte method to disable the navigation buttons if required.
        /// <param name="p_Disable"></param> Enable/Disable button.
        /// <returns></returns>
        private Result DisableNavigationButton(string p_Navbar, string p_BtnName, bool p_Disable)
        {
            // Return result
            Result result = Result.Success;

            // call the cmd setbuttondisabled
            result = result + Page.AddCommand(new CmdSetInternalButtonDisabled(p_BtnName, p_Disable));

            // return result
            return result;
        }

        /// <summary>
        /// Get the form control value.
        /// <param name="p_ControlID"></param> Control ID.
        /// <param name="p_ControlValue"></param> Control Value. (REF)
        /// <returns></returns>
        private Result GetFormControlValue(string p_ControlID, ref string p_ControlValue)
        {
            // Return result
            Result result = Result.Success;

            // get Control ID value from client
            object oControlValue = GetControlValueContaining(p_ControlID);

            // is control value valid?
            if ( oControlValue != null )
            {//yes
                p_ControlValue = Converter.CastToString(oControlValue);
            }
            else
            {
                result += new Result(this, ResultCodesApplet.NOTFOUNDControl, ResultSeverity.Error, "Control " + p_ControlID + " value is null in GetFormControlValue" );
            }
            // return result
            return result;
        }

        /// <summary>
        /// Display Message of public localization string
        /// <param name="p_sMessageID"></param> Message ID.
        /// <returns></returns>
        private Result DisplayMessage(string p_sMessageID)
        {
            // Return result
            Result result = Result.Success;

            // load message in context of Applet
            string sMessageString = ServerApplication.Strings.LoadLocalString( p_sMessageID, this );


            // open message box 
            if (result.IsSuccess)
            {//yes
                // The title is fixed; only the body is taken from localized strings.
                result += VisualApplet.OpenMessageBox("Account Message", sMessageString, Page);    
            }
            else
            {//no
                result += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, "Unable to read resource file in DisplayMessage()." );
            }

            // return result
            return result;
        }
        

	}
}
