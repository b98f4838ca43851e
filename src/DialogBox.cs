using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The keepers' dialog in the shop, the arena and the temple. The line is typed into the scene's
/// GUIText "TextArea" (the object the arena and temple grey out behind their message box), and
/// the speaker's sprite is shown on a portrait beside the window, on the side of entryPosition.
/// A tap (Action) first completes the line being typed, then moves to the next one, and on the
/// last line marks the dialog done.
/// </summary>
public class DialogBox : MonoBehaviour
{
	public enum Position { Left, Right }

	// Parallel lists, one entry per line. The callers fill them and then call Initialize.
	public List<Position> entryPosition = new List<Position> ();
	public List<Sprite> entrySprites = new List<Sprite> ();
	public List<string> entrytext = new List<string> ();

	/// <summary>
	/// How far the text moves right, as a share of the screen width, to clear a portrait on the
	/// left. Text beside a portrait on the right stays where the scene placed it.
	/// </summary>
	public float TextOffset;

	private const float CharactersPerSecond = 40f;
	// Distance of the portrait from the window's centre, in world units.
	private const float PortraitDistance = 2.2f;

	private int currentEntry = 0;
	// Characters of the current line typed so far; fractional between frames.
	private float typedCharacters = 0f;
	private bool done = false;

	private GUIText textArea;
	// Where the scene placed the text, before any TextOffset.
	private Vector3 textAreaPosition;
	private SpriteRenderer portrait;

	void Awake ()
	{
		portrait = new GameObject ("DialogPortrait").AddComponent<SpriteRenderer> ();
		portrait.transform.parent = transform;
	}

	/// <summary>
	/// Starts the dialog over at the first line, whether or not the previous one was finished.
	/// </summary>
	public void Initialize ()
	{
		// Looked up here rather than in Awake, because the scenes call Initialize from their Start,
		// possibly before this component's own Start.
		if (textArea == null) {
			textArea = GameObject.Find ("TextArea").GetComponent<GUIText> ();
			textAreaPosition = textArea.transform.position;
		}
		currentEntry = 0;
		done = false;
		ShowEntry ();
	}

	/// <summary>
	/// The player's tap. A line still being typed is completed. Otherwise the next line starts, or,
	/// on the last line, the dialog is done and the last line stays on screen.
	/// </summary>
	public void Action ()
	{
		if (currentEntry < entrytext.Count && (int)typedCharacters < entrytext [currentEntry].Length) {
			typedCharacters = entrytext [currentEntry].Length;
			textArea.text = entrytext [currentEntry];
		} else if (currentEntry < entrytext.Count - 1) {
			currentEntry++;
			ShowEntry ();
		} else {
			done = true;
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
				textArea.text = line;
			} else {
				textArea.text = line.Substring (0, (int)typedCharacters);
			}
		}
	}

	/// <summary>
	/// Clears the text for the current line, places the text and the portrait for its speaker, and
	/// gives it the voice. The keepers' scenes clear DialogBoxHud.CurrentVoiceId, so they speak
	/// silently unless a voice is set.
	/// </summary>
	private void ShowEntry ()
	{
		typedCharacters = 0f;
		textArea.text = string.Empty;
		if (currentEntry < entrytext.Count) {
			if (entryPosition [currentEntry] == Position.Left) {
				textArea.transform.position = new Vector3 (textAreaPosition.x + TextOffset, textAreaPosition.y, textAreaPosition.z);
				portrait.transform.position = transform.position + new Vector3 (-PortraitDistance, 0f, 0f);
			} else {
				textArea.transform.position = textAreaPosition;
				portrait.transform.position = transform.position + new Vector3 (PortraitDistance, 0f, 0f);
			}
			portrait.sprite = entrySprites [currentEntry];
		} else {
			portrait.sprite = null;
		}
		SfxPlayer.Instance.PlayVoiceBeep ();
	}
}
