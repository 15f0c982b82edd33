using Welririx.Core;

namespace Welririx.Billing
{
	/// <summary>
	/// A component that holds a code.
	/// </summary>
	public class CodeComponent
	{
		/// <summary>
		/// The code.
		/// </summary>
		public string Code = NullDefault.StringDefault;
	}

	/// <summary>
	/// An account.
	/// </summary>
	public interface IAccount
	{
		/// <summary>
		/// Key of the account.
		/// </summary>
		int AccountKey { get; set; }

		/// <summary>
		/// Area code.
		/// </summary>
		CodeComponent Area { get; }

		/// <summary>
		/// Account class code.
		/// </summary>
		CodeComponent Class { get; }

		/// <summary>
		/// Group code.
		/// </summary>
		CodeComponent AccountGroup { get; }

		/// <summary>
		/// Subgroup code.
		/// </summary>
		CodeComponent Subgroup { get; }

		/// <summary>
		/// Billing cycle code.
		/// </summary>
		CodeComponent BillingCycle { get; }

		/// <summary>
		/// Loads the account of AccountKey.
		/// </summary>
		Result LoadByKey();
	}

	/// <summary>
	/// An account of Billing.xml.
	/// </summary>
	public class Account : IAccount
	{
		// Result code for an unknown key.
		const long m_NOTFOUNDAccount = 1;

		/// <summary>
		/// Key of the account.
		/// </summary>
		public int AccountKey { get; set; }

		/// <summary>
		/// Area code.
		/// </summary>
		public CodeComponent Area { get; } = new CodeComponent();

		/// <summary>
		/// Account class code.
		/// </summary>
		public CodeComponent Class { get; } = new CodeComponent();

		/// <summary>
		/// Group code.
		/// </summary>
		public CodeComponent AccountGroup { get; } = new CodeComponent();

		/// <summary>
		/// Subgroup code.
		/// </summary>
		public CodeComponent Subgroup { get; } = new CodeComponent();

		/// <summary>
		/// Billing cycle code.
		/// </summary>
		public CodeComponent BillingCycle { get; } = new CodeComponent();

		/// <summary>
		/// Loads the account of AccountKey; an unknown key gives an error.
		/// </summary>
		public Result LoadByKey()
		{
			// Return result
			Result result = Result.Success;

			System.Data.DataRow rowAccount = BillingData.Find("Account", "AccountKey", AccountKey);
			if ( rowAccount != null )
			{
				Area.Code         = Converter.CastToString(rowAccount["Area"]);
				Class.Code        = Converter.CastToString(rowAccount["Class"]);
				AccountGroup.Code = Converter.CastToString(rowAccount["AccountGroup"]);
				Subgroup.Code     = Converter.CastToString(rowAccount["Subgroup"]);
				BillingCycle.Code = Converter.CastToString(rowAccount["BillingCycle"]);
			}
			else
			{
				result += new Result(this, m_NOTFOUNDAccount, ResultSeverity.Error, "Account " + AccountKey + " not found.");
			}

			// return result
			return result;
		}
	}
}
