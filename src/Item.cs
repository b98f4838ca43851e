/*
 * Base item type whose equality, hashing and ordering all depend only on Id. Subclasses copy their
 * fields from a plain Item. Setting SpriteLocation also loads the resource and builds ItemSprite.
 */
using System;
using UnityEngine;

public class Item : IComparable<Item>
{

	public int Id { get; set; }
	public string Name { get; set; }
	public string Description { get; set; }
	public Subcategory Subcategory { get; set; }
	public int Cost { get; set; }
	public int CharacterLevelRequired { get; set; }
	public Sprite ItemSprite { get; set; }
    protected string spriteLocation = String.Empty;
    public string SpriteLocation { 
		get { return spriteLocation; }
		set {
			spriteLocation = value;
			Texture2D texture = Resources.Load(spriteLocation) as Texture2D;
			ItemSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(.5f, .5f));
		}
	}

	public int CompareTo(Item x) {
		// A null argument counts as smaller, so nulls sort before items.
		if (x == null) {
			return 1;
		} else { 
			return this.Id.CompareTo (x.Id);
		}
	}

	public static bool operator ==(Item x, Item y)
	{
		if (object.ReferenceEquals(x, null) && object.ReferenceEquals(y, null)) {
			return true;
		}

		if (object.ReferenceEquals(x, null) || object.ReferenceEquals(y, null)) {
			return false;
		}

		return x.Id == y.Id;
	}

	public static bool operator !=(Item x, Item y)
	{
		return !(x == y);
	}

	public static bool operator >(Item x, Item y)
	{
		return x.Id > y.Id;
	}

	public static bool operator <(Item x, Item y)
	{
		return x.Id < y.Id;
	}

	public static bool operator >=(Item x, Item y)
	{
		return x.Id >= y.Id;
	}

	public static bool operator <=(Item x, Item y)
	{
		return x.Id <= y.Id;
	}

	public override bool Equals (object o) {
		// Routes through operator ==, so two separate instances with the same Id are Equals.
		// GetHashCode on Id keeps dictionary and set lookups consistent with that.
		return o is Item && ((o as Item) == this);
	}

	public override int GetHashCode () {
		return this.Id.GetHashCode ();
	}

}
