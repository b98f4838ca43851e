using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

/// <summary>
/// The paged dialog of the map and the endings. It draws nothing itself: the scene's OnGUI draws
/// the window from the static Current* members, which always hold the line on screen.
/// </summary>
public class DialogBoxHud : TypedDialog
{
	// Stored as integers in the inspector lists, so the order must stay Left = 0, Right = 1.
	public enum Position { Left, Right }

	// Parallel to entrytext, one entry per line.
	public List<Position> entryPosition = new List<Position> ();
	public List<Texture2D> entryTextures = new List<Texture2D> ();
	public List<string> entryNames = new List<string> ();
	public List<string> entryVoices = new List<string> ();

	/// <summary>
	/// Scene loaded by the Action that passes the last line. Empty loads nothing.
	/// </summary>
	public string ScreenToLoadWhenDone = string.Empty;

	// What the scenes' OnGUI draws. They outlive the scene, and OnGUI reads the strings without a
	// null check, so they are never null.
	public static string CurrentTextToDisplay = string.Empty;
	public static string CurrentNameTagToDisplay = string.Empty;
	public static string CurrentElipsisTextToDisplay = string.Empty;
	public static Texture2D CurrentTextureToDisplay = null;
	public static Position CurrentTextPosition = Position.Left;
	// Read by SfxPlayer.PlayVoiceBeep. Empty is silent.
	public static string CurrentVoiceId = string.Empty;

	// Shown at the end of a fully typed line, meaning a tap goes on.
	private const string Elipsis = "...";

	/// <summary>
	/// Back to an empty, idle dialog with nothing to draw.
	/// </summary>
	public void Reset ()
	{
		entryPosition = new List<Position> ();
		entryTextures = new List<Texture2D> ();
		entrytext = new List<string> ();
		entryNames = new List<string> ();
		entryVoices = new List<string> ();
		ScreenToLoadWhenDone = string.Empty;
		Restart ();

		CurrentTextToDisplay = string.Empty;
		CurrentNameTagToDisplay = string.Empty;
		CurrentElipsisTextToDisplay = string.Empty;
		CurrentTextureToDisplay = null;
		CurrentTextPosition = Position.Left;
		CurrentVoiceId = string.Empty;
	}

	protected override void ShowText (string text, bool complete)
	{
		CurrentTextToDisplay = text;
		CurrentElipsisTextToDisplay = complete ? Elipsis : string.Empty;
	}

	/// <summary>
	/// Publishes the line's speaker, portrait, side and voice. An empty dialog publishes blanks.
	/// </summary>
	protected override void ShowSpeaker (bool hasLine)
	{
		if (hasLine) {
			CurrentNameTagToDisplay = entryNames [currentEntry];
			CurrentTextureToDisplay = entryTextures [currentEntry];
			CurrentTextPosition = entryPosition [currentEntry];
			CurrentVoiceId = entryVoices [currentEntry];
		} else {
			CurrentNameTagToDisplay = string.Empty;
			CurrentTextureToDisplay = null;
			CurrentTextPosition = Position.Left;
			CurrentVoiceId = string.Empty;
		}
	}

	/// <summary>
	/// The last line stays on screen; the caller decides what follows, and ScreenToLoadWhenDone is loaded if set.
	/// </summary>
	protected override void OnDone ()
	{
		if (!string.IsNullOrEmpty (ScreenToLoadWhenDone)) {
			SceneManager.LoadScene (ScreenToLoadWhenDone);
		}
	}
}
