using System.Collections.Generic;

/// <summary>
/// Short string helpers for the dialog texts.
/// </summary>
public static class DialogText
{
	/// <summary>
	/// Joins the parts with no separator; the spaces are in the literals.
	/// </summary>
	public static string ToString(params object[] parts)
	{
		return string.Concat(parts);
	}

	/// <summary>
	/// The lines in order, one entry each.
	/// </summary>
	public static List<string> ToList(params string[] items)
	{
		return new List<string>(items);
	}
}
