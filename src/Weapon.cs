/*
 * Builds weapons from a generic Item, deriving price and combat stats from the required level and
 * a power modifier. Attack falls and dexterity rises with the modifier, while speed, crit chance
 * and crit multiplier fall with its inverse powers.
 */
using System;
using System.Linq;

public class Weapon : Item
{
	// Weapon
	private int _damage;
	public int Attack
	{
		get { return _damage; }
	}
	private float _speed;
	public float Speed
	{
		get { return _speed; }
	}
	private int _dexterity;
	public int Dexterity
	{
		get { return _dexterity; }
	}
	private int _critical = 5;
	public int CriticalPercentage
	{
		get { return _critical; }
	}
	private int _critMultiplier = 2;
	public int CriticalMultiplier
	{
		get { return _critMultiplier; }
	}

	public Weapon()
		: base()
	{

	}

	public Weapon(Item e, double powerModifier)
		: base()
	{
		this.CharacterLevelRequired = e.CharacterLevelRequired;

		// Uses the same price base as armor pieces: this level's battle gold scaled by
		// EquipmentCostConstant, plus the previous level's amount over SellConstant. The cost is
		// then 30% of that, with a floor of 3.
		int goldYield = (int)Math.Ceiling(GameData.BattlesRequiredForNextLevel(this.CharacterLevelRequired) * Monster.CalculateGoldYield(this.CharacterLevelRequired) * GameData.EquipmentCostConstant);
		if (this.CharacterLevelRequired > 1) {
			goldYield += (int)Math.Ceiling(GameData.BattlesRequiredForNextLevel(this.CharacterLevelRequired - 1) * Monster.CalculateGoldYield(this.CharacterLevelRequired - 1) * GameData.EquipmentCostConstant) / (int)GameData.SellConstant;
		}
		this.Cost = Math.Max(3, (int)(goldYield * .3));
		// With modifier 0.8 at level 3 (max 33), attack is 41, dexterity 72, speed 1.25, crit
		// floor(5/0.32768) = 15 and multiplier round(2/0.64) = 3.
		this._damage = (int)((float)CalculateMaxEquipmentAttackForLevel(this.CharacterLevelRequired) / powerModifier);
		this._dexterity = (int)((float)(90) * powerModifier);
		this._speed = 1.0f / (float)powerModifier;
		this._critical = (int)Math.Floor(5.0f / (float)(powerModifier * powerModifier * powerModifier * powerModifier * powerModifier));
		this._critMultiplier = (int)Math.Round(2.0f / (float)(powerModifier * powerModifier));
		this.Description = e.Description;
		this.Id = e.Id;
		this.Name = StringFormatter.PrintCapitalized(e.Name);
		this.SpriteLocation = e.SpriteLocation;
		this.Subcategory = e.Subcategory;
	}

	/// <summary>
	/// Returns the max attack of an equippable sword of the corresponding level.
	/// </summary>
	public static int CalculateMaxEquipmentAttackForLevel(int level)
	{
		// Level 3 gives 15 + ceil(3*3*4/2) = 33.
		return (int)(15 + Math.Ceiling((3.0f * ((double)level * ((double)level + 1.0f) / 2.0f))));
	}
}
