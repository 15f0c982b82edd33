// Stand-in for the Welririx framework (the host): the page, its client commands and grid state.
using System;
using System.Collections.Generic;
using Welririx.Core;

namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// A page that queues commands for the client.
	/// </summary>
	public class Page : System.Web.UI.Page
	{
		/// <summary>
		/// The queued client commands.
		/// </summary>
		public readonly List<ClientCommand> Commands = new List<ClientCommand>();

		/// <summary>
		/// Queues a client command.
		/// </summary>
		public Result AddCommand(ClientCommand p_Command)
		{
			Commands.Add(p_Command);
			return Result.Success;
		}

		// Runs the page's Init and Load.
		internal void Start()
		{
			OnInit(EventArgs.Empty);
			OnLoad(EventArgs.Empty);
		}
	}

	/// <summary>
	/// A client command, printed readably.
	/// </summary>
	public abstract class ClientCommand
	{
		readonly string m_Text;

		/// <summary>
		/// A command that reads as p_Text.
		/// </summary>
		protected ClientCommand(string p_Text)
		{
			m_Text = p_Text;
		}

		/// <summary>
		/// The command, readable.
		/// </summary>
		public override string ToString()
		{
			return m_Text;
		}
	}

	/// <summary>
	/// Sets the focus on a control.
	/// </summary>
	public class CmdSetFocus : ClientCommand
	{
		/// <summary>
		/// Focus on p_ControlID.
		/// </summary>
		public CmdSetFocus(string p_ControlID) : base("SetFocus " + p_ControlID)
		{
		}
	}

	/// <summary>
	/// Disables or enables a button.
	/// </summary>
	public class CmdSetInternalButtonDisabled : ClientCommand
	{
		/// <summary>
		/// Disables p_ButtonName when p_Disabled.
		/// </summary>
		public CmdSetInternalButtonDisabled(string p_ButtonName, bool p_Disabled) : base("SetButtonDisabled " + p_ButtonName + " " + p_Disabled)
		{
		}
	}

	/// <summary>
	/// Opens a message box.
	/// </summary>
	public class CmdOpenMessageBox : ClientCommand
	{
		/// <summary>
		/// A message box with a title.
		/// </summary>
		public CmdOpenMessageBox(string p_Title, string p_Message) : base("MessageBox [" + p_Title + "] " + p_Message)
		{
		}
	}

	/// <summary>
	/// State of a grid: its rows and the selected ones.
	/// </summary>
	public class GridState
	{
		/// <summary>
		/// All rows.
		/// </summary>
		public readonly List<GridRow> Rows = new List<GridRow>();

		/// <summary>
		/// The selected rows.
		/// </summary>
		public readonly List<GridRow> SelectedRows = new List<GridRow>();
	}

	/// <summary>
	/// A grid row.
	/// </summary>
	public class GridRow
	{
		/// <summary>
		/// The row's cells.
		/// </summary>
		public readonly List<GridCell> Cells = new List<GridCell>();
	}

	/// <summary>
	/// A grid cell.
	/// </summary>
	public class GridCell
	{
		/// <summary>
		/// The cell's value.
		/// </summary>
		public object Value;
	}
}

namespace Welririx.UI.Web.Events
{
	/// <summary>
	/// Called back when a child applet closes.
	/// </summary>
	public delegate Result EventDelegate(params object[] p_Args);
}
