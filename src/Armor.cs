/*
 * Builds armor pieces from a generic Item, deriving defense, evade and price from the required
 * character level and the item's subcategory. The constructor copies the base fields first,
 * because calculateBaseStats reads CharacterLevelRequired and Subcategory.
 */
using System;
using System.Linq;

public class Armor : Item
{
	// Armor
	private int _evade;
	public int Evade
	{
		get { return _evade; }
	}
	private int _defense;
	public int Defense
	{
		get { return _defense; }
	}

	public Armor(Item e)
		: base()
	{
		this.CharacterLevelRequired = e.CharacterLevelRequired;
		this.Description = e.Description;
		this.Id = e.Id;
		this.Name = StringFormatter.PrintCapitalized(e.Name);
		this.SpriteLocation = e.SpriteLocation;
		this.Subcategory = e.Subcategory;

		calculateBaseStats();
	}

	private void calculateBaseStats()
	{
		int maxDefense = CalculateMaxEquipmentDefenseForLevel(this.CharacterLevelRequired);
		// The price base is the ceiling of battles-to-next-level × monster gold yield ×
		// EquipmentCostConstant at this level. Above level 1 it also adds the previous level's
		// amount, integer-divided by SellConstant truncated to int.
		int goldYield = (int)Math.Ceiling(GameData.BattlesRequiredForNextLevel(this.CharacterLevelRequired) * Monster.CalculateGoldYield(this.CharacterLevelRequired) * GameData.EquipmentCostConstant);
		if (this.CharacterLevelRequired > 1) {
			goldYield += (int)Math.Ceiling(GameData.BattlesRequiredForNextLevel(this.CharacterLevelRequired - 1) * Monster.CalculateGoldYield(this.CharacterLevelRequired - 1) * GameData.EquipmentCostConstant) / (int)GameData.SellConstant;
		}

		int maxEvade = this.CharacterLevelRequired * 10;

		// Body, shield, helmet and footwear take 25, 20, 15 and 10 seventieths of the caps, so a
		// full set comes to about the maximum. At level 3 the max defense is 60, so body defense
		// is 60*25/70 = 21 and body evade is round(30*25/70) = 11.
		if (this.Subcategory.Id == (int)ItemCategory.BodyArmor)
		{
			this._defense = maxDefense * 25 / 70;
			this._evade = (int)(Math.Round(maxEvade * 25.0f / 70.0f));
			this.Cost = Math.Max(3, (int)(goldYield * .25));
		}
		else if (this.Subcategory.Id == (int)ItemCategory.Shields)
		{
			this._defense = maxDefense * 20 / 70;
			this._evade = (int)(Math.Round(maxEvade * 20.0f / 70.0f));
			this.Cost = Math.Max(2, (int)(goldYield * .20));
		}
		else if (this.Subcategory.Id == (int)ItemCategory.Helmets)
		{
			this._defense = maxDefense * 15 / 70;
			this._evade = (int)(Math.Round(maxEvade * 15.0f / 70.0f));
			this.Cost = Math.Max(1, (int)(goldYield * .15));
		}
		else if (this.Subcategory.Id == (int)ItemCategory.Footwear)
		{
			this._defense = maxDefense * 10 / 70;
			this._evade = (int)(Math.Round(maxEvade * 10.0f / 70.0f));
			this.Cost = Math.Max(1, (int)(goldYield * .10));
		}
		else
		{
			// Any other subcategory gets zero defense, zero evade and zero cost.
			this._defense = 0;
			this._evade = 0;
			this.Cost = 0;
		}
	}

	/// <summary>
	/// Returns the max defense of an equippable armor of the corresponding level.
	/// </summary>
	public static int CalculateMaxEquipmentDefenseForLevel(int level)
	{
		return (int)(30 + Math.Round((5.0f * ((double)level * ((double)level + 1.0f) / 2.0f))));
	}
}
