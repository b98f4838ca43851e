/// <summary>
/// Battle item built by copying an Item's fields, with the name capitalized and Cost forced to
/// zero.
/// </summary>
public class BattleItem : Item
{
	public int Usage;

	public BattleItem()
		: base()
	{

	}

	public BattleItem(Item e)
		: base()
	{
		this.CharacterLevelRequired = e.CharacterLevelRequired;
		this.Cost = 0;
		this.Description = e.Description;
		this.Id = e.Id;
		this.Name = StringFormatter.PrintCapitalized(e.Name);
		this.SpriteLocation = e.SpriteLocation;
		this.Subcategory = e.Subcategory;
	}
}
