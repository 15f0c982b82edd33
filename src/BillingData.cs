using System;
using System.Data;
using System.IO;

namespace Welririx.Billing
{
	/// <summary>
	/// The billing data, Billing.xml beside the program.
	/// </summary>
	public static class BillingData
	{
		/// <summary>
		/// Path of the data file.
		/// </summary>
		public static string FilePath
		{
			get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Billing.xml"); }
		}

		/// <summary>
		/// Reads the data.
		/// </summary>
		public static DataSet Load()
		{
			DataSet dsBilling = new DataSet();
			dsBilling.ReadXml(FilePath);
			return dsBilling;
		}

		/// <summary>
		/// Writes the data.
		/// </summary>
		public static void Save(DataSet p_Billing)
		{
			p_Billing.WriteXml(FilePath);
		}

		/// <summary>
		/// The first row of a table whose column holds p_Value; null when there is none.
		/// </summary>
		public static DataRow Find(string p_Table, string p_Column, object p_Value)
		{
			foreach (DataRow row in Load().Tables[p_Table].Rows)
			{
				if (Convert.ToString(row[p_Column]) == Convert.ToString(p_Value))
				{
					return row;
				}
			}
			return null;
		}
	}
}
