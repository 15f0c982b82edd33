// Stand-in for the Welririx framework (the host): results, conversions and defaults.
using System;
using System.Collections.Generic;

namespace Welririx.Core
{
	/// <summary>
	/// Severity of a result item; NoDataFound marks a load that found no row.
	/// </summary>
	public enum ResultSeverity { NoDataFound, Error }

	/// <summary>
	/// Result of an operation: a list of (source, code, severity, message).
	/// </summary>
	public class Result
	{
		readonly List<(object Source, long Code, ResultSeverity Severity, string Message)> m_Items = new List<(object, long, ResultSeverity, string)>();

		/// <summary>
		/// An empty result.
		/// </summary>
		public Result()
		{
		}

		/// <summary>
		/// A result of one item.
		/// </summary>
		public Result(object p_Source, long p_Code, ResultSeverity p_Severity, string p_Message)
		{
			m_Items.Add((p_Source, p_Code, p_Severity, p_Message));
		}

		/// <summary>
		/// A new empty result.
		/// </summary>
		public static Result Success
		{
			get { return new Result(); }
		}

		/// <summary>
		/// Joins two results.
		/// </summary>
		public static Result operator +(Result p_Left, Result p_Right)
		{
			Result result = new Result();
			result.m_Items.AddRange(p_Left.m_Items);
			result.m_Items.AddRange(p_Right.m_Items);
			return result;
		}

		/// <summary>
		/// True when no item is an error.
		/// </summary>
		public bool IsSuccess
		{
			get { return !m_Items.Exists(i => i.Severity == ResultSeverity.Error); }
		}

		/// <summary>
		/// True for a success that a load marked as no row found.
		/// </summary>
		public bool IsNoDataFound
		{
			get { return IsSuccess && m_Items.Exists(i => i.Severity == ResultSeverity.NoDataFound); }
		}

		/// <summary>
		/// The messages, a line each.
		/// </summary>
		public override string ToString()
		{
			return m_Items.Count == 0 ? "Success" : string.Join(Environment.NewLine, m_Items.ConvertAll(i => i.Severity + ": " + i.Message));
		}
	}

	/// <summary>
	/// Casts values.
	/// </summary>
	public static class Converter
	{
		/// <summary>
		/// The value as an int; 0 for null.
		/// </summary>
		public static int CastToInt(object p_Value)
		{
			return Convert.ToInt32(p_Value);
		}

		/// <summary>
		/// The value as a string; "" for null.
		/// </summary>
		public static string CastToString(object p_Value)
		{
			return Convert.ToString(p_Value);
		}
	}

	/// <summary>
	/// Values that stand for "not set".
	/// </summary>
	public static class NullDefault
	{
		/// <summary>
		/// Unset string.
		/// </summary>
		public const string StringDefault = "";

		/// <summary>
		/// Unset date.
		/// </summary>
		public static readonly DateTime DateTimeDefault = DateTime.MinValue;
	}
}

namespace Welririx.Core.Business
{
	/// <summary>
	/// An applet's components by id.
	/// </summary>
	public class ComponentList
	{
		readonly Dictionary<string, object> m_Components = new Dictionary<string, object>();

		/// <summary>
		/// Adds a component under an id.
		/// </summary>
		public void Add(object p_Component, string p_ID)
		{
			m_Components[p_ID] = p_Component;
		}

		/// <summary>
		/// The component of an id; null when absent.
		/// </summary>
		public object GetByID(string p_ID)
		{
			object component;
			m_Components.TryGetValue(p_ID, out component);
			return component;
		}
	}
}
