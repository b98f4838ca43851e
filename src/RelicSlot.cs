/*
 * Holds at most one Relic. SetRelic fills only an empty slot and returns false otherwise, and
 * RetrieveRelic empties the slot and returns its relic or null.
 */
using UnityEngine;

public class RelicSlot
{
	private Relic AssignedRelic;
	/// <summary>
	/// This field has to stay above EmptySlotSprite, since static initializers run in textual
	/// order.
	/// </summary>
	private static UnityEngine.Texture2D texture = Resources.Load("Graphics/Empty") as Texture2D;
	public static Sprite EmptySlotSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(.5f, .5f));

	public RelicSlot()
	{
	}

	public Relic CurrentRelic()
	{
		return AssignedRelic;
	}

	public bool SetRelic(Relic r)
	{
		if (AssignedRelic == null)
		{
			AssignedRelic = r;
			return true;
		}
		return false;
	}

	public Relic RetrieveRelic()
	{
		if (AssignedRelic != null)
		{
			Relic temp = AssignedRelic;
			AssignedRelic = null;
			return temp;
		}
		return null;
	}
}
