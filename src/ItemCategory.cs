/*
 * Defines the item categories as numbered enum members, and defines the two shop modes in
 * ShopMode. Each category carries a display name, a sprite resource path and a parent category.
 */
using UnityEngine;

public enum ItemCategory
{
    /// <summary>
    /// ParentCategory arguments match the numeric values of Equipment (0) and Items (1). The value
    /// -1 matches no member and is used on Equipment, Items and both reserved members.
    /// </summary>
    [Description("Equipment")]
    [SpritePath("Graphics/Categories/Equipment")]
    [ParentCategory(-1)]
    Equipment = 0,

    [Description("Items")]
    [SpritePath("Graphics/TODO")]
    [ParentCategory(-1)]
    Items = 1,

    [Description("Reserved 1")]
    [SpritePath("Graphics/TODO")]
    [ParentCategory(-1)]
    Reserved_1 = 2,

    [Description("Reserved 2")]
    [SpritePath("Graphics/TODO")]
    [ParentCategory(-1)]
    Reserved_2 = 3,

    [Description("Battle Items")]
    [SpritePath("Graphics/TODO")]
    [ParentCategory(1)]
    BattleItems = 4,

    [Description("Reagents")]
    [SpritePath("Graphics/TODO")]
    [ParentCategory(1)]
    Reagent = 5,

    [Description("Relics")]
    [SpritePath("Graphics/TODO")]
    [ParentCategory(0)]
    Relics = 6,

    [Description("Weapons")]
    [SpritePath("Graphics/Categories/Weapon")]
    [ParentCategory(0)]
    Weapons = 7,

    [Description("Helmets")]
    [SpritePath("Graphics/Categories/Helmet")]
    [ParentCategory(0)]
    Helmets = 8,

    [Description("Body Armor")]
    [SpritePath("Graphics/Categories/bodyArmor")]
    [ParentCategory(0)]
    BodyArmor = 9,

    [Description("Shields")]
    [SpritePath("Graphics/Categories/Shield")]
    [ParentCategory(0)]
    Shields = 10,

    [Description("Footwear")]
    [SpritePath("Graphics/Categories/Boot")]
    [ParentCategory(0)]
    Footwear = 11
}

public enum ShopMode
{
    Buy = 0,
    Sell = 1
}
