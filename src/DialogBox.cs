using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The keepers' dialog in the shop, the arena and the temple. The line is typed into the scene's
/// GUIText "TextArea" (the object the arena and temple grey out behind their message box), and
/// the speaker's sprite is shown on a portrait beside the window, on the side of entryPosition.
/// </summary>
public class DialogBox : TypedDialog
{
	public enum Position { Left, Right }

	// Parallel to entrytext, one entry per line.
	public List<Position> entryPosition = new List<Position> ();
	public List<Sprite> entrySprites = new List<Sprite> ();

	/// <summary>
	/// How far the text moves right, as a share of the screen width, to clear a portrait on the
	/// left. Text beside a portrait on the right stays where the scene placed it.
	/// </summary>
	public float TextOffset;

	// Distance of the portrait from the window's centre, in world units.
	private const float PortraitDistance = 2.2f;

	private GUIText textArea;
	// Where the scene placed the text, before any TextOffset.
	private Vector3 textAreaPosition;
	private SpriteRenderer portrait;

	void Awake ()
	{
		portrait = new GameObject ("DialogPortrait").AddComponent<SpriteRenderer> ();
		portrait.transform.parent = transform;
	}

	public override void Initialize ()
	{
		// Looked up here rather than in Awake, because the scenes call Initialize from their Start,
		// possibly before this component's own Start.
		if (textArea == null) {
			textArea = GameObject.Find ("TextArea").GetComponent<GUIText> ();
			textAreaPosition = textArea.transform.position;
		}
		base.Initialize ();
	}

	protected override void ShowText (string text, bool complete)
	{
		textArea.text = text;
	}

	/// <summary>
	/// Places the text and the portrait for the line's speaker. The keepers' scenes clear
	/// DialogBoxHud.CurrentVoiceId, so they speak silently unless a voice is set.
	/// </summary>
	protected override void ShowSpeaker (bool hasLine)
	{
		if (hasLine) {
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
	}
}
