using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Welririx.Billing.Tests
{
	public class CancelReBillPopupAppletTests
	{
		static CancelReBillPopupApplet Open()
		{
			CancelReBillPopupApplet applet = new CancelReBillPopupApplet();
			// The tests depend on the contents of Billing.xml, starting with account 1001.
			Assert.True(applet.InitView(1001).IsSuccess);
			return applet;
		}

		/// <summary>
		/// This sets the bill type and the period that the expected amounts below are computed for.
		/// </summary>
		static ICancelReBill Component(CancelReBillPopupApplet p_Applet, string p_BillType = "REB")
		{
			ICancelReBill objCancelReBill = (ICancelReBill)p_Applet.CompList.GetByID("CancelReBill");
			objCancelReBill.BillType.BillType = p_BillType;
			objCancelReBill.BillingPeriodStartDate = new DateTime(2026, 1, 1);
			objCancelReBill.BillingPeriodStopDate = new DateTime(2026, 2, 28);
			return objCancelReBill;
		}

		static string LastCommand(CancelReBillPopupApplet p_Applet)
		{
			// Last() throws if no command was queued.
			return p_Applet.Page.Commands.Last().ToString();
		}

		[Fact]
		public void OpenCopiesTheAccountCodesAndFocusesBillType()
		{
			CancelReBillPopupApplet applet = Open();
			ICancelReBill objCancelReBill = (ICancelReBill)applet.CompList.GetByID("CancelReBill");
			Assert.Equal("NORTH RES RG R1 M1", string.Join(" ", objCancelReBill.AccountArea.Code, objCancelReBill.AccountClass.Code,
				objCancelReBill.AccountGroup.Code, objCancelReBill.AccountSubGroup.Code, objCancelReBill.BillingCycle.Code));
			Assert.Equal("SetFocus ebBillType", LastCommand(applet));
		}

		[Fact]
		public void OpenWithUnknownAccountFails()
		{
			Welririx.Core.Result result = new CancelReBillPopupApplet().InitView(9999);
			Assert.False(result.IsSuccess);
			// The account's not-found error surfaces as a failed initial load.
			Assert.Contains("Initial Load failed.", result.ToString());
		}

		[Fact]
		public void CalculateEstimatesWithoutWriting()
		{
			CancelReBillPopupApplet applet = Open();
			ICancelReBill objCancelReBill = Component(applet);
			string sBefore = File.ReadAllText(BillingData.FilePath);
			Assert.True(applet.OnClickCalculateAdjustment().IsSuccess);
			// (500 + 420) x 0.12 - (50 + 42)
			Assert.Equal(18.40m, objCancelReBill.AdjustmentAmount);
			// An estimate must leave the file byte for byte as it was.
			Assert.Equal(sBefore, File.ReadAllText(BillingData.FilePath));
		}

		/// <summary>
		/// Each case fails validation: REB without a stop date, and NONE or XYZ with both dates.
		/// The click itself still succeeds and reports through a message box.
		/// </summary>
		[Theory]
		[InlineData("REB", false)]
		[InlineData("NONE", true)]
		[InlineData("XYZ", true)]
		public void CalculateWithoutDatesOrUsableBillTypeShowsValidation(string p_BillType, bool p_WithDates)
		{
			CancelReBillPopupApplet applet = Open();
			ICancelReBill objCancelReBill = Component(applet, p_BillType);
			if ( !p_WithDates )
			{
				// DateTime.MinValue counts as an unset date.
				objCancelReBill.BillingPeriodStopDate = Welririx.Core.NullDefault.DateTimeDefault;
			}
			Assert.True(applet.OnClickCalculateAdjustment().IsSuccess);
			Assert.Equal("MessageBox [Cancel/ReBill] Enter a bill type that can re-bill and both billing period dates.", LastCommand(applet));
		}

		[Fact]
		public void BillTypeLookupSetsCodeAndKey()
		{
			CancelReBillPopupApplet applet = Open();
			applet.VContext.Values["ebBillType"] = "REB";
			Assert.True(applet.OnClickBillTypePopup().IsSuccess);
			Assert.True(((LookupApplet)applet.Child).OnClickOK().IsSuccess);
			ICancelReBill objCancelReBill = (ICancelReBill)applet.CompList.GetByID("CancelReBill");
			Assert.Equal("REB 3", objCancelReBill.BillType.BillType + " " + objCancelReBill.BillType.BillTypeKey);
			Assert.Equal("SetFocus ebBillingFromDate", LastCommand(applet));
		}

		[Fact]
		public void BillTypeLookupClosedWithoutGridStateChangesNothing()
		{
			CancelReBillPopupApplet applet = Open();
			// A null first argument is the lookup closing without a grid state.
			Assert.True(applet.OnBillTypePopupClose(new object[] { null }).IsSuccess);
			Assert.Equal("", ((ICancelReBill)applet.CompList.GetByID("CancelReBill")).BillType.BillType);
		}

		[Fact]
		public void BillTypeLookupWithoutPostedValueFailsButOpens()
		{
			CancelReBillPopupApplet applet = Open();
			Welririx.Core.Result result = applet.OnClickBillTypePopup();
			// The missing posted value yields an error item, yet the child page is still opened.
			Assert.Contains("Control ebBillType value is null", result.ToString());
			Assert.NotNull(applet.Child.Page);
		}

		[Fact]
		public void AccountClassLookupRepricesTheEstimate()
		{
			CancelReBillPopupApplet applet = Open();
			applet.VContext.SourceID = "ebAccountClass";
			applet.VContext.Values["ebAccountClass"] = "COM";
			Assert.True(applet.OnClickAccountClassPopup().IsSuccess);
			Assert.True(((LookupApplet)applet.Child).OnClickOK().IsSuccess);
			ICancelReBill objCancelReBill = Component(applet);
			Assert.Equal("COM", objCancelReBill.AccountClass.Code);
			applet.OnClickCalculateAdjustment();
			// (500 + 420) x 0.15 - (50 + 42)
			Assert.Equal(46.00m, objCancelReBill.AdjustmentAmount);
		}

		[Fact]
		public void GenerateCancelsAndReBills()
		{
			// This test writes Billing.xml. The finally restores it for the other tests, which
			// xUnit runs one after another within a class.
			string sBefore = File.ReadAllText(BillingData.FilePath);
			try
			{
				CancelReBillPopupApplet applet = Open();
				Component(applet);
				applet.OnClickCalculateAdjustment();
				Assert.True(applet.OnClickGenerate().IsSuccess);
				// Index 1 holds only if exactly one command was queued before Generate disabled
				// its button.
				Assert.Equal("SetButtonDisabled btnGenerate True", applet.Page.Commands[1].ToString());
				// The "C" format follows the current culture, so the expected text does too.
				Assert.Equal("MessageBox [Cancel/ReBill] Cancel Re-Bill finished successfully for " + 18.40m.ToString("C") + ".", LastCommand(applet));
				Assert.True(applet.IsCleanedUp);
				// Cleaning up the applet clears its saved state.
				Assert.Null(applet.GetStateValue("AccountKey"));

				var bills = BillingData.Load().Tables["Bill"].Select().Select(r => r["BillTypeKey"] + " " + r["Amount"] + " " + r["Cancelled"]).ToList();
				// The two bills inside the period (50.00 and 42.00) are cancelled. They are
				// re-billed under key 3 at 60.00 and 50.40, from usage 500 and 420 at 0.12, and
				// the re-bills are appended last.
				Assert.Equal(new[] { "2 50.00 true", "2 42.00 true", "2 61.00 false", "2 150.00 false", "3 60.00 false", "3 50.40 false" }, bills);
			}
			finally
			{
				File.WriteAllText(BillingData.FilePath, sBefore);
			}
		}
	}
}
