using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// What the two dialogs (DialogBox, DialogBoxHud) share: each line is typed out a few characters
/// per frame; a tap (Action) first completes the line, then moves to the next one, and on the last
/// line marks the dialog done. Where the text shows, and who speaks it, is the subclass's.
/// </summary>
public abstract class TypedDialog : MonoBehaviour
{
	// One entry per line, parallel to the subclass's lists. The callers fill them and then call Initialize.
	public List<string> entrytext = new List<string> ();

	private const float CharactersPerSecond = 40f;

	protected int currentEntry = 0;
	// Characters of the current line typed so far; fractional between frames.
	private float typedCharacters = 0f;
	private bool done = false;

	/// <summary>
	/// Starts the dialog over at the first line, whether or not the previous one was finished.
	/// </summary>
	public virtual void Initialize ()
	{
		Restart ();
		StartEntry ();
	}

	/// <summary>
	/// The player's tap. A line still being typed is completed. Otherwise the next line starts, or,
	/// on the last line, the dialog is done and the last line stays on screen.
	/// </summary>
	public void Action ()
	{
		if (currentEntry < entrytext.Count && (int)typedCharacters < entrytext [currentEntry].Length) {
			typedCharacters = entrytext [currentEntry].Length;
			ShowText (entrytext [currentEntry], true);
		} else if (currentEntry < entrytext.Count - 1) {
			currentEntry++;
			StartEntry ();
		} else {
			done = true;
			OnDone ();
		}
	}

	/// <summary>
	/// True once Action has been called on the fully typed last line.
	/// </summary>
	public bool IsDone ()
	{
		return done;
	}

	void Update ()
	{
		if (currentEntry < entrytext.Count) {
			string line = entrytext [currentEntry];
			if ((int)typedCharacters < line.Length) {
				typedCharacters += Time.deltaTime * CharactersPerSecond;
			}
			if ((int)typedCharacters >= line.Length) {
				ShowText (line, true);
			} else {
				ShowText (line.Substring (0, (int)typedCharacters), false);
			}
		}
	}

	protected void Restart ()
	{
		currentEntry = 0;
		typedCharacters = 0f;
		done = false;
	}

	/// <summary>
	/// The current line with nothing typed yet, its speaker, and its voice.
	/// </summary>
	private void StartEntry ()
	{
		typedCharacters = 0f;
		ShowText (string.Empty, false);
		ShowSpeaker (currentEntry < entrytext.Count);
		SfxPlayer.Instance.PlayVoiceBeep ();
	}

	/// <summary>Shows the text typed so far; complete once the whole line is.</summary>
	protected abstract void ShowText (string text, bool complete);

	/// <summary>Shows who speaks the current line, or nobody when the dialog has no lines.</summary>
	protected abstract void ShowSpeaker (bool hasLine);

	/// <summary>Called by the Action that passes the last line.</summary>
	protected virtual void OnDone ()
	{
	}
}
