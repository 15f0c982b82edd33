using System.Data;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Billing
{
	/// <summary>
	/// Lookup popup: a grid of one table of Billing.xml with the passed code's row selected.
	/// </summary>
	public abstract class LookupApplet : ChildVisualApplet
	{
		readonly string m_Table;
		readonly string[] m_Columns;

		/// <summary>
		/// The lookup's grid.
		/// </summary>
		public GridState GridState { get; } = new GridState();

		/// <summary>
		/// A lookup of p_Columns of p_Table; the first column is the code.
		/// </summary>
		protected LookupApplet(string p_Table, params string[] p_Columns)
		{
			m_Table = p_Table;
			m_Columns = p_Columns;
		}

		/// <summary>
		/// PageUrl Property
		/// </summary>
		override protected string PageUrl
		{
			get { return base.PagePath + "/Lookup.aspx"; }
		}

		/// <summary>
		/// Fills the grid, selects the row of p_Code and opens the page.
		/// </summary>
		public Result InitView(string p_Code)
		{
			foreach ( DataRow row in BillingData.Load().Tables[m_Table].Rows )
			{
				GridRow gridRow = new GridRow();
				foreach ( string sColumn in m_Columns )
				{
					gridRow.Cells.Add(new GridCell { Value = row[sColumn] });
				}
				GridState.Rows.Add(gridRow);
				if ( Converter.CastToString(row[m_Columns[0]]) == p_Code )
				{
					GridState.SelectedRows.Add(gridRow);
				}
			}
			return OpenModalWindow(PageUrl, 400, 300, m_Table);
		}

		/// <summary>
		/// Event handler invoked by client OK button: closes back to the caller with the grid state.
		/// </summary>
		public Result OnClickOK()
		{
			return CloseApplet(GridState);
		}
	}

	/// <summary>
	/// Bill type lookup: code, description, key.
	/// </summary>
	public class TransactionLookupBillTypePopupApplet : LookupApplet
	{
		/// <summary>
		/// A bill type lookup.
		/// </summary>
		public TransactionLookupBillTypePopupApplet() : base("BillType", "Code", "Description", "BillTypeKey")
		{
		}
	}

	/// <summary>
	/// Account class lookup: code, description.
	/// </summary>
	public class LookupAccountClassApplet : LookupApplet
	{
		/// <summary>
		/// An account class lookup.
		/// </summary>
		public LookupAccountClassApplet() : base("AccountClass", "Code", "Description")
		{
		}
	}
}
