/*
 * Creates a named store stocked with one item category over a level range.
 */
using System;
using System.Linq;

public class Shop
{
	public string Name = string.Empty;
	public ItemCategory CategorySoldAtThisStore;
	public Inventory ShopInventory = new Inventory();

	public Shop(string name, ItemCategory categorySoldAtThisStore, int minLevel, int maxLevel) {
		Name = name;
		CategorySoldAtThisStore = categorySoldAtThisStore;
		// The top level is capped at the saved CurrentLevel, so a 5–10 shop at level 7 fetches
		// levels 5–7.
		ShopInventory = DataAccess.GetStoreInventory(categorySoldAtThisStore, minLevel, Math.Min(maxLevel, GameData._SavedData.CurrentLevel));
	}
}
