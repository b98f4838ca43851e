using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

/// <summary>
/// The paged dialog of the map and the endings. It draws nothing itself: the scene's OnGUI draws
/// the window from the static Current* members, which always hold the line on screen. Each line
/// is typed out a few characters per frame; a tap (Action) first completes the line, then moves
/// to the next one, and on the last line marks the dialog done.
/// </summary>
public class DialogBoxHud : MonoBehaviour
{
	// Stored as integers in the inspector lists, so the order must stay Left = 0, Right = 1.
	public enum Position { Left, Right }

	// Parallel lists, one entry per line. The callers fill them and then call Initialize.
	public List<Position> entryPosition = new List<Position> ();
	public List<Texture2D> entryTextures = new List<Texture2D> ();
	public List<string> entrytext = new List<string> ();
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
	private const float CharactersPerSecond = 40f;

	private int currentEntry = 0;
	// Characters of the current line typed so far; fractional between frames.
	private float typedCharacters = 0f;
	private bool done = false;

	/// <summary>
	/// Starts the dialog over at the first line, whether or not the previous one was finished.
	/// </summary>
	public void Initialize ()
	{
		currentEntry = 0;
		done = false;
		ShowEntry ();
	}

	/// <summary>
	/// The player's tap. A line still being typed is completed. Otherwise the next line starts, or,
	/// on the last line, the dialog is done and ScreenToLoadWhenDone is loaded if set.
	/// </summary>
	public void Action ()
	{
		if (IsTyping ()) {
			typedCharacters = entrytext [currentEntry].Length;
			CurrentTextToDisplay = entrytext [currentEntry];
			CurrentElipsisTextToDisplay = Elipsis;
		} else if (currentEntry < entrytext.Count - 1) {
			currentEntry++;
			ShowEntry ();
		} else {
			// The last line stays on screen; the caller decides what follows.
			done = true;
			if (!string.IsNullOrEmpty (ScreenToLoadWhenDone)) {
				SceneManager.LoadScene (ScreenToLoadWhenDone);
			}
		}
	}

	/// <summary>
	/// True once Action has been called on the fully typed last line.
	/// </summary>
	public bool IsDone ()
	{
		return done;
	}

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
		currentEntry = 0;
		typedCharacters = 0f;
		done = false;

		CurrentTextToDisplay = string.Empty;
		CurrentNameTagToDisplay = string.Empty;
		CurrentElipsisTextToDisplay = string.Empty;
		CurrentTextureToDisplay = null;
		CurrentTextPosition = Position.Left;
		CurrentVoiceId = string.Empty;
	}

	void Update ()
	{
		// Types the current line: a few characters each frame, then the whole line and the
		// elipsis once it is complete.
		if (currentEntry < entrytext.Count) {
			string line = entrytext [currentEntry];
			if ((int)typedCharacters < line.Length) {
				typedCharacters += Time.deltaTime * CharactersPerSecond;
			}
			if ((int)typedCharacters >= line.Length) {
				CurrentTextToDisplay = line;
				CurrentElipsisTextToDisplay = Elipsis;
			} else {
				CurrentTextToDisplay = line.Substring (0, (int)typedCharacters);
			}
		}
	}

	private bool IsTyping ()
	{
		return currentEntry < entrytext.Count && (int)typedCharacters < entrytext [currentEntry].Length;
	}

	/// <summary>
	/// Publishes the current line with nothing typed yet, and gives it the speaker's voice. An empty
	/// dialog publishes blanks.
	/// </summary>
	private void ShowEntry ()
	{
		typedCharacters = 0f;
		CurrentTextToDisplay = string.Empty;
		CurrentElipsisTextToDisplay = string.Empty;
		if (currentEntry < entrytext.Count) {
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
		SfxPlayer.Instance.PlayVoiceBeep ();
	}
}
