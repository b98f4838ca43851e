using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A swipeable list of the shops: values holds the entries (subcategories, items or reagents, or a
/// single null placeholder) and spriteList their pictures, index for index. The selected entry's
/// sprite is shown on this object's SpriteRenderer every frame, so the callers can replace the
/// lists and the index at any time without asking for a redraw.
/// </summary>
public class ScrollingItemMenu : MonoBehaviour
{
	public List<object> values = new List<object> ();
	public List<Sprite> spriteList = new List<Sprite> ();
	// May be -1 or past the end, for example after an empty list was filled in.
	public int selectedIndex = 0;

	private SpriteRenderer spriteRenderer;

	void Awake ()
	{
		spriteRenderer = GetComponent<SpriteRenderer> ();
	}

	void Update ()
	{
		if (selectedIndex >= 0 && selectedIndex < spriteList.Count) {
			spriteRenderer.sprite = spriteList [selectedIndex];
		} else {
			spriteRenderer.sprite = null;
		}
	}

	/// <summary>
	/// The selected entry, or null when there is none (empty list or index out of range).
	/// </summary>
	public object getSelectedValue ()
	{
		if (selectedIndex >= 0 && selectedIndex < values.Count) {
			return values [selectedIndex];
		}
		return null;
	}

	/// <summary>
	/// One step back towards the first entry; stays on the first.
	/// </summary>
	public void ScrollLeft ()
	{
		if (selectedIndex > 0) {
			selectedIndex--;
		}
	}

	/// <summary>
	/// One step on towards the last entry; stays on the last.
	/// </summary>
	public void ScrollRight ()
	{
		if (selectedIndex < values.Count - 1) {
			selectedIndex++;
		}
	}
}
