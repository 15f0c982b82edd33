using System;
using System.Globalization;
using Welririx.Core;
using Welririx.UI.Web;

namespace Welririx.Billing.Example
{
	/// <summary>
	/// Plays the parent applet and the browser for the Cancel/ReBill popup.
	/// </summary>
	public static class Program
	{
		/// <summary>
		/// Arguments: accountKey billType accountClass from to [generate].
		/// </summary>
		public static int Main(string[] p_Args)
		{
			if ( p_Args.Length < 5 )
			{
				Console.WriteLine("usage: <accountKey> <billType> <accountClass> <from yyyy-mm-dd> <to yyyy-mm-dd> [generate]");
				return 2;
			}
			CancelReBillPopupApplet applet = new CancelReBillPopupApplet();
			if ( !Print(applet, "Open", applet.InitView(int.Parse(p_Args[0]))) )
			{
				return 1;
			}
			ICancelReBill objCancelReBill = (ICancelReBill)applet.CompList.GetByID("CancelReBill");
			Console.WriteLine("Area " + objCancelReBill.AccountArea.Code + ", class " + objCancelReBill.AccountClass.Code + ", group " + objCancelReBill.AccountGroup.Code +
				", subgroup " + objCancelReBill.AccountSubGroup.Code + ", cycle " + objCancelReBill.BillingCycle.Code);

			// The user types a bill type and an account class, presses their lookups and OK.
			applet.VContext.Values["ebBillType"] = p_Args[1];
			Print(applet, "Bill type lookup", applet.OnClickBillTypePopup() + ((LookupApplet)applet.Child).OnClickOK());
			applet.VContext.SourceID = "ebAccountClass";
			applet.VContext.Values["ebAccountClass"] = p_Args[2];
			Print(applet, "Account class lookup", applet.OnClickAccountClassPopup() + ((LookupApplet)applet.Child).OnClickOK());
			Console.WriteLine("Bill type " + objCancelReBill.BillType.BillType + " (key " + objCancelReBill.BillType.BillTypeKey + "), account class " + objCancelReBill.AccountClass.Code);

			// What the page's binding puts into the component.
			objCancelReBill.BillingPeriodStartDate = DateTime.Parse(p_Args[3], CultureInfo.InvariantCulture);
			objCancelReBill.BillingPeriodStopDate  = DateTime.Parse(p_Args[4], CultureInfo.InvariantCulture);

			Print(applet, "Calculate Adjustment", applet.OnClickCalculateAdjustment());
			Console.WriteLine("Adjustment: " + objCancelReBill.AdjustmentAmount.ToString("C"));
			if ( p_Args.Length > 5 && p_Args[5] == "generate" )
			{
				Print(applet, "Generate", applet.OnClickGenerate());
			}
			return 0;
		}

		// Prints a step's result and the commands it queued on the page.
		static bool Print(VisualApplet p_Applet, string p_Step, Result p_Result)
		{
			Console.WriteLine("== " + p_Step + ": " + p_Result);
			p_Applet.Page.Commands.ForEach(c => Console.WriteLine("   " + c));
			p_Applet.Page.Commands.Clear();
			return p_Result.IsSuccess;
		}
	}
}
