/// <summary>
/// Relic built by copying an Item's fields, capitalizing the name and zeroing Cost; StatAffected
/// and StatBoost keep their defaults.
/// </summary>
public class Relic : Item
{

	public int StatAffected { get; set; }
	public double StatBoost { get; set; }

	public Relic()
		: base()
	{

	}

	public Relic(Item e)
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
