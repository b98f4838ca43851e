/*
 * Models an enemy whose stats come from its level. The constructor computes HP, damage, attack
 * speed, XP and gold from static formulas, then applies one shared random percentage to damage and
 * attack speed. Sprite data comes from SpriteLocation, and MonsterSprite and Texture are created
 * on first read and cached.
 */
using System;
using UnityEngine;
using System.Linq;

public class Monster
{

	public Monster(int level)
	{
		Level = level;
		MaxHp = CalculateMaxHp(level);
		Damage = CalculateEnemyAttack(level);
		AttackSpeed = CalculateAttackSpeed(level);
		XpYield = CalculateXpYield(level);
		GoldYield = CalculateGoldYield(level);

		// vary stats no more than 20%.
		int modifier = GameData.RNG.Next(-20, 20);
		// A modifier of -15 gives 0.85, so damage 40 becomes 34 after truncation. HP, XP and gold
		// are not scaled.
		float percentageModifier = 1 + ((float)modifier / 100f);
		Damage = (int)(Damage * percentageModifier);
		AttackSpeed = AttackSpeed * percentageModifier;
	}

	public int Id { get; set; }
	public string Name { get; set; }
	public int Level { get; set; }
	public int GoldYield;
	public int XpYield;
	public int MaxHp;
	public int Damage;
	public float AttackSpeed;
	public Reagent ItemDropped { get; set; }
	public Sprite ItemSprite { get; set; }
	public bool isBoss { get; set; }
	private Sprite _sprite;
	private Texture2D _texture;
	protected string spriteLocation = String.Empty;

	public static int CalculateGoldYield(int level)
	{
		// The division happens in integers before the double cast: level 3 gives 12/4 = 3, plus 2
		// = 5, and level 2 gives 6/4 = 1, so 3.
		return (int)(2 + (double)(level * (level + 1) / 4));
	}

	public static int CalculateXpYield(int level)
	{
		// Level 3 gives 3 + 3*4/2 = 9.
		return (int)Math.Ceiling(3 + (double)level * ((double)level + 1) / 2.0);
	}

	private static int CalculateEnemyAttack(int monsterLevel)
	{
		// lets give the monster the defense of an equippable armor for his level
		// assume 60% dmg reduction, 70% of total dodge from armor, 90th percentile death chances...
		return (int)(2 * monsterLevel + Math.Ceiling((((double)(GameData.CalculateMaxHpForLevel(monsterLevel) / 42)) / (1f - GameData.CalculateMaxDamageReductionPctForLevel(monsterLevel)))));
	}

	private static int CalculateMaxHp(int monsterLevel)
	{
		// Ten times the sum of the level's base attack and the best weapon attack for that level,
		// rounded up.
		return 10 * (int)Math.Ceiling(GameData.CalculateBaseAttackForLevel(monsterLevel) + (double)Weapon.CalculateMaxEquipmentAttackForLevel(monsterLevel));
	}

	private float CalculateAttackSpeed(int level)
	{
		return 1f;
	}

	/// <summary>
	/// Gets the image location.
	/// </summary>
	public string SpriteLocation { 
		get { return spriteLocation; }
		set {
			spriteLocation = value;
			Texture2D texture = Resources.Load(spriteLocation) as Texture2D;
			ItemSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(.5f, .5f));
		}
	}

	/// <summary>
	/// Gets the sprite.
	/// </summary>
	/// <value>The sprite.</value>
	public Sprite MonsterSprite { get {
			// Once cached, a later SpriteLocation change does not refresh this sprite.
			if (_sprite == null)
				_sprite = Resources.Load<Sprite>(spriteLocation);
			return _sprite;
		} }

	/// <summary>
	/// Gets the texture.
	/// </summary>
	/// <value>The texture.</value>
	public Texture2D Texture { get {
			if (_texture == null)
			{
				_texture = new Texture2D((int)MonsterSprite.rect.width, (int)MonsterSprite.rect.height);
				// Copies only the sprite's rectangle out of its source texture; Apply uploads the
				// pixels before the texture is returned.
				Color[] pixels = MonsterSprite.texture.GetPixels((int)MonsterSprite.rect.x, (int)MonsterSprite.rect.y, (int)MonsterSprite.rect.width, (int)MonsterSprite.rect.height);
				_texture.SetPixels(pixels);
				_texture.Apply();
			}
			return _texture;
		} }
}
