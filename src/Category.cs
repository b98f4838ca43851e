/*
 * Holds a named category, its subcategories keyed by id, and a sprite loaded from resources;
 * equality depends only on Id.
 */
using UnityEngine;
using System.Collections.Generic;

public class Category {

	public int Id = -1;
	public string Name = string.Empty;
	public Dictionary<int, Subcategory> Subcategories = new Dictionary<int, Subcategory>();
    protected string spriteLocation = string.Empty;
	public Sprite CategorySprite { get; set; }
	public string SpriteLocation { 
		get { return spriteLocation; }
		set {
			spriteLocation = value;
			// Setting the path loads a Texture2D from Resources at once and wraps the whole
			// texture in a centre-pivot Sprite, so assigning this property has a load side effect.
			Texture2D texture = Resources.Load(spriteLocation) as Texture2D;
			CategorySprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(.5f, .5f));
		}
	}

	public static bool operator ==(Category x, Category y)
	{
		if (object.ReferenceEquals(x, null) && object.ReferenceEquals(y, null)) {
			return true;
		}

		if (object.ReferenceEquals(x, null) || object.ReferenceEquals(y, null)) {
			return false;
		}

		// Equal Ids mean equal whatever the other fields, even when one side is a Subcategory.
		return x.Id == y.Id;
	}

	public static bool operator !=(Category x, Category y)
	{
		return !(x == y);
	}

	public override bool Equals (object o) {
		return o is Category && (o as Category == this);
	}

	public override int GetHashCode () {
		return Id.GetHashCode ();
	}
}
