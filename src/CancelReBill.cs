using System;
using System.Data;
using System.Globalization;
using Welririx.Core;

namespace Welririx.Billing
{
	/// <summary>
	/// A bill type, loaded by its code.
	/// </summary>
	public class BillTypeComponent
	{
		/// <summary>
		/// Code of the bill type.
		/// </summary>
		public string BillType = NullDefault.StringDefault;

		/// <summary>
		/// Key of the bill type.
		/// </summary>
		public int BillTypeKey;

		/// <summary>
		/// Loads BillTypeKey of the code; an unknown code gives no-data-found.
		/// </summary>
		public Result Load()
		{
			DataRow rowBillType = BillingData.Find("BillType", "Code", BillType);
			BillTypeKey = rowBillType == null ? 0 : Converter.CastToInt(rowBillType["BillTypeKey"]);
			return rowBillType == null ? new Result(this, 0, ResultSeverity.NoDataFound, "Bill type " + BillType + " not found.") : Result.Success;
		}
	}

	/// <summary>
	/// Cancels an account's bills of a billing period and re-bills them.
	/// </summary>
	public interface ICancelReBill
	{
		/// <summary>
		/// Area code.
		/// </summary>
		CodeComponent AccountArea { get; }

		/// <summary>
		/// Account class code, whose rate prices the re-bills.
		/// </summary>
		CodeComponent AccountClass { get; }

		/// <summary>
		/// Group code.
		/// </summary>
		CodeComponent AccountGroup { get; }

		/// <summary>
		/// Subgroup code.
		/// </summary>
		CodeComponent AccountSubGroup { get; }

		/// <summary>
		/// Billing cycle code.
		/// </summary>
		CodeComponent BillingCycle { get; }

		/// <summary>
		/// Bill type of the re-bills.
		/// </summary>
		BillTypeComponent BillType { get; }

		/// <summary>
		/// First day of the billing period.
		/// </summary>
		DateTime BillingPeriodStartDate { get; set; }

		/// <summary>
		/// Last day of the billing period.
		/// </summary>
		DateTime BillingPeriodStopDate { get; set; }

		/// <summary>
		/// New total less old total.
		/// </summary>
		decimal AdjustmentAmount { get; }

		/// <summary>
		/// Computes the adjustment; unless p_EstimateFlag, cancels the bills and re-bills them.
		/// </summary>
		Result ProcessCancelReBill(int p_AccountKey, bool p_EstimateFlag);
	}

	/// <summary>
	/// Cancel/re-bill of Billing.xml.
	/// </summary>
	public class CancelReBill : ICancelReBill
	{
		// Result code for an unknown account class.
		const long m_NOTFOUNDAccountClass = 1;

		/// <summary>
		/// Area code.
		/// </summary>
		public CodeComponent AccountArea { get; } = new CodeComponent();

		/// <summary>
		/// Account class code, whose rate prices the re-bills.
		/// </summary>
		public CodeComponent AccountClass { get; } = new CodeComponent();

		/// <summary>
		/// Group code.
		/// </summary>
		public CodeComponent AccountGroup { get; } = new CodeComponent();

		/// <summary>
		/// Subgroup code.
		/// </summary>
		public CodeComponent AccountSubGroup { get; } = new CodeComponent();

		/// <summary>
		/// Billing cycle code.
		/// </summary>
		public CodeComponent BillingCycle { get; } = new CodeComponent();

		/// <summary>
		/// Bill type of the re-bills.
		/// </summary>
		public BillTypeComponent BillType { get; } = new BillTypeComponent();

		/// <summary>
		/// First day of the billing period.
		/// </summary>
		public DateTime BillingPeriodStartDate { get; set; } = NullDefault.DateTimeDefault;

		/// <summary>
		/// Last day of the billing period.
		/// </summary>
		public DateTime BillingPeriodStopDate { get; set; } = NullDefault.DateTimeDefault;

		/// <summary>
		/// New total less old total.
		/// </summary>
		public decimal AdjustmentAmount { get; private set; }

		/// <summary>
		/// Re-prices the account's bills not yet cancelled inside the period at the account class's
		/// rate; unless p_EstimateFlag, marks them cancelled, adds the re-bills and saves.
		/// </summary>
		public Result ProcessCancelReBill(int p_AccountKey, bool p_EstimateFlag)
		{
			// Return result
			Result result = Result.Success;

			DataRow rowClass = BillingData.Find("AccountClass", "Code", AccountClass.Code);
			if ( rowClass == null )
			{
				return result + new Result(this, m_NOTFOUNDAccountClass, ResultSeverity.Error, "Account class " + AccountClass.Code + " not found.");
			}
			decimal dRate = Convert.ToDecimal(rowClass["Rate"], CultureInfo.InvariantCulture);

			DataSet dsBilling = BillingData.Load();
			AdjustmentAmount = 0;
			foreach ( DataRow rowBill in dsBilling.Tables["Bill"].Select() )
			{
				if ( Converter.CastToInt(rowBill["AccountKey"]) != p_AccountKey ||
					Convert.ToBoolean(rowBill["Cancelled"]) ||
					Convert.ToDateTime(rowBill["FromDate"], CultureInfo.InvariantCulture) < BillingPeriodStartDate ||
					Convert.ToDateTime(rowBill["ToDate"], CultureInfo.InvariantCulture) > BillingPeriodStopDate )
				{
					continue;
				}
				decimal dAmount = Convert.ToDecimal(rowBill["Usage"], CultureInfo.InvariantCulture) * dRate;
				AdjustmentAmount += dAmount - Convert.ToDecimal(rowBill["Amount"], CultureInfo.InvariantCulture);

				if ( !p_EstimateFlag )
				{
					// The re-bill copies the bill under the new bill type and amount.
					DataRow rowReBill = rowBill.Table.Rows.Add(rowBill.ItemArray);
					rowReBill["BillTypeKey"] = BillType.BillTypeKey.ToString(CultureInfo.InvariantCulture);
					rowReBill["Amount"]      = dAmount.ToString(CultureInfo.InvariantCulture);
					rowBill["Cancelled"]     = "true";
				}
			}

			if ( !p_EstimateFlag )
			{
				BillingData.Save(dsBilling);
			}

			// return result
			return result;
		}
	}
}
