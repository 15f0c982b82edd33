// Stand-in for the Welririx framework (the host): applets, their state, pages and child applets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Resources;
using System.Text.RegularExpressions;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.UI.Web
{
	/// <summary>
	/// How the host validates a page.
	/// </summary>
	public enum PageValidationMode { Full, None }

	/// <summary>
	/// What the browser posted: the control that raised the event and the control values.
	/// </summary>
	public class ViewContext
	{
		/// <summary>
		/// Id of the control that raised the event.
		/// </summary>
		public string SourceID;

		/// <summary>
		/// Posted control values by id.
		/// </summary>
		public readonly Dictionary<string, object> Values = new Dictionary<string, object>();
	}

	/// <summary>
	/// Server-wide services.
	/// </summary>
	public static class ServerApplication
	{
		/// <summary>
		/// Local strings.
		/// </summary>
		public static readonly LocalStrings Strings = new LocalStrings();
	}

	/// <summary>
	/// Reads local strings.
	/// </summary>
	public class LocalStrings
	{
		/// <summary>
		/// The string from the applet class's own .resx.
		/// </summary>
		public string LoadLocalString(string p_ID, object p_Applet)
		{
			return new ResourceManager(p_Applet.GetType()).GetString(p_ID);
		}
	}

	/// <summary>
	/// An applet with a page.
	/// </summary>
	public abstract class VisualApplet
	{
		readonly Dictionary<string, object> m_State = new Dictionary<string, object>();
		string m_Title;
		bool m_IsCleanedUp;

		/// <summary>
		/// The applet's page, once opened.
		/// </summary>
		public Page Page { get; private set; }

		/// <summary>
		/// The applet's components.
		/// </summary>
		public ComponentList CompList { get; } = new ComponentList();

		/// <summary>
		/// What the browser posted.
		/// </summary>
		public ViewContext VContext { get; } = new ViewContext();

		/// <summary>
		/// The child applet last called.
		/// </summary>
		public ChildVisualApplet Child { get; private set; }

		/// <summary>
		/// The signed-in user.
		/// </summary>
		protected string CurrentUser { get { return Environment.UserName; } }

		/// <summary>
		/// How the page is validated.
		/// </summary>
		protected PageValidationMode PageValidationMode { get; set; }

		/// <summary>
		/// Send the changes back to the client window.
		/// </summary>
		protected bool PerformToWindow { get; set; }

		/// <summary>
		/// The applet holds no unsaved changes.
		/// </summary>
		protected bool IsClean { get; set; }

		/// <summary>
		/// Set true, the applet ends and its state is cleaned up.
		/// </summary>
		public bool IsCleanedUp
		{
			get { return m_IsCleanedUp; }
			protected set { m_IsCleanedUp = value; if (value) CleanUpStateSettings(); }
		}

		/// <summary>
		/// The folder the pages are deployed to: the program's own.
		/// </summary>
		protected string PagePath { get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'); } }

		/// <summary>
		/// The applet's page.
		/// </summary>
		protected abstract string PageUrl { get; }

		/// <summary>
		/// Saves a state value.
		/// </summary>
		protected void SaveStateValue(string p_Key, object p_Value) { m_State[p_Key] = p_Value; }

		/// <summary>
		/// A saved state value; null when absent.
		/// </summary>
		public object GetStateValue(string p_Key)
		{
			object value;
			m_State.TryGetValue(p_Key, out value);
			return value;
		}

		/// <summary>
		/// Clears a state value.
		/// </summary>
		protected void ClearStateValue(string p_Key) { m_State.Remove(p_Key); }

		/// <summary>
		/// Creates the applet's components.
		/// </summary>
		protected virtual Result SetDefaultValues() { return Result.Success; }

		/// <summary>
		/// Loads the components.
		/// </summary>
		protected virtual Result InitialLoad() { return Result.Success; }

		/// <summary>
		/// Clears the applet's state.
		/// </summary>
		protected virtual void CleanUpStateSettings() { }

		/// <summary>
		/// A new object of the class whose full name is the moniker; null when there is none.
		/// </summary>
		protected object NewComponent(string p_Moniker, string p_User) { return Create(p_Moniker); }

		/// <summary>
		/// Opens the page at p_Url: creates the class it inherits, runs its Init and Load, then
		/// SetDefaultValues and InitialLoad.
		/// </summary>
		protected Result OpenModalWindow(string p_Url, int p_Width, int p_Height, string p_Title)
		{
			m_Title = p_Title;
			Page = (Page)Create(Regex.Match(File.ReadAllText(p_Url), "Inherits=\"([^\"]+)\"").Groups[1].Value);
			Page.Start();
			return SetDefaultValues() + InitialLoad();
		}

		/// <summary>
		/// Creates the child applet of a moniker and calls its InitView(p_Args); p_Close gets its result.
		/// </summary>
		protected Result CallChildApplet(string p_Moniker, EventDelegate p_Close, params object[] p_Args)
		{
			Child = (ChildVisualApplet)Create(p_Moniker);
			Child.m_Close = p_Close;
			return (Result)Child.GetType().GetMethod("InitView").Invoke(Child, p_Args);
		}

		/// <summary>
		/// Opens a message box titled as the window.
		/// </summary>
		protected Result OpenMessageBox(string p_Message) { return OpenMessageBox(m_Title, p_Message, Page); }

		/// <summary>
		/// Opens a message box on a page.
		/// </summary>
		public static Result OpenMessageBox(string p_Title, string p_Message, Page p_Page)
		{
			return p_Page.AddCommand(new CmdOpenMessageBox(p_Title, p_Message));
		}

		/// <summary>
		/// A string of the applet's own .resx.
		/// </summary>
		protected string LoadLocalString(string p_ID) { return ServerApplication.Strings.LoadLocalString(p_ID, this); }

		/// <summary>
		/// The posted value of a control id; null when absent.
		/// </summary>
		protected object GetControlValue(string p_ID)
		{
			object value;
			VContext.Values.TryGetValue(p_ID, out value);
			return value;
		}

		/// <summary>
		/// The posted value of the first control whose id contains p_ID; null when absent.
		/// </summary>
		protected object GetControlValueContaining(string p_ID)
		{
			return VContext.Values.FirstOrDefault(v => v.Key.Contains(p_ID)).Value;
		}

		// A new object of a loaded class by full name; null when there is none.
		static object Create(string p_ClassName)
		{
			Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(p_ClassName)).FirstOrDefault(t => t != null);
			return type == null ? null : Activator.CreateInstance(type);
		}
	}

	/// <summary>
	/// An applet that a parent applet calls.
	/// </summary>
	public abstract class ChildVisualApplet : VisualApplet
	{
		internal EventDelegate m_Close;

		/// <summary>
		/// Ends the applet and hands p_Args back to the parent.
		/// </summary>
		protected Result CloseApplet(params object[] p_Args)
		{
			IsCleanedUp = true;
			return m_Close(p_Args);
		}
	}
}
