using UnityEngine;
using System;
using System.Text;

/// <summary>
/// Static helpers for item and monster names, and a component that sizes and wraps the text of
/// the GUIText on its own object.
/// </summary>
public class StringFormatter : MonoBehaviour
{
	// Font size as a share of the screen width. Set it before FormatText.
	public float fontRatio = .07f;

	// Average glyph width as a share of the font size, and the share of the screen width a line
	// may fill.
	private const float CharWidthRatio = .5f;
	private const float LineWidthRatio = .9f;

	/// <summary>
	/// Capitalises the first letter of every word and leaves the rest as it is, so applying it
	/// twice changes nothing: "wooden sword" gives "Wooden Sword".
	/// </summary>
	public static string PrintCapitalized(string s)
	{
		char[] chars = s.ToCharArray();
		for (int i = 0; i < chars.Length; i++)
		{
			if (i == 0 || char.IsWhiteSpace(chars[i - 1]))
			{
				chars[i] = char.ToUpper(chars[i]);
			}
		}
		return new string(chars);
	}

	/// <summary>
	/// The name capitalised, with no article.
	/// </summary>
	public static string PrettyPrint(string name)
	{
		return PrintCapitalized(name);
	}

	/// <summary>
	/// The name capitalised, after "the" when definite, else after "a"/"an" when indefinite, else
	/// alone. capitalizeFirst upper-cases the first letter, for the start of a sentence:
	/// (Slime, false, true, true) gives "A Slime", (Health Potion, true, true, false) "the Health
	/// Potion".
	/// </summary>
	public static string PrettyPrint(string name, bool definite, bool indefinite, bool capitalizeFirst)
	{
		string text = PrintCapitalized(name);
		if (definite)
		{
			text = "the " + text;
		}
		else if (indefinite)
		{
			text = ("aeiouAEIOU".IndexOf(text[0]) >= 0 ? "an " : "a ") + text;
		}

		if (capitalizeFirst)
		{
			text = char.ToUpper(text[0]) + text.Substring(1);
		}
		return text;
	}

	public void FormatText()
	{
		FormatText(false);
	}

	/// <summary>
	/// Sets the font size from fontRatio and the screen width, then, unless singleLine, breaks
	/// each line of the text at spaces so it fits the screen. Lines that already fit are kept, so
	/// formatting twice gives the same text.
	/// </summary>
	public void FormatText(bool singleLine)
	{
		GUIText label = GetComponent<GUIText>();
		label.fontSize = (int)(fontRatio * Screen.width);

		if (singleLine || string.IsNullOrEmpty(label.text))
		{
			return;
		}

		int maxChars = Math.Max(1, (int)(Screen.width * LineWidthRatio / (label.fontSize * CharWidthRatio)));
		string[] lines = label.text.Split('\n');
		for (int i = 0; i < lines.Length; i++)
		{
			lines[i] = wrapLine(lines[i], maxChars);
		}
		label.text = string.Join("\n", lines);
	}

	/// <summary>
	/// Breaks at the last space that fits; a word longer than a line stays whole.
	/// </summary>
	private static string wrapLine(string line, int maxChars)
	{
		StringBuilder wrapped = new StringBuilder();
		while (line.Length > maxChars)
		{
			int breakAt = line.LastIndexOf(' ', maxChars);
			if (breakAt <= 0 || line.Substring(0, breakAt).Trim().Length == 0)
			{
				breakAt = line.IndexOf(' ', maxChars + 1);
			}
			if (breakAt < 0)
			{
				break;
			}
			wrapped.Append(line.Substring(0, breakAt)).Append('\n');
			line = line.Substring(breakAt + 1);
		}
		wrapped.Append(line);
		return wrapped.ToString();
	}
}
