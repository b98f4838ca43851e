using System.Collections.Generic;

/// <summary>
/// Items held, each listed once under its subcategory id (the ItemCategory value) with its count
/// in ItemQuantities. Items match by Id, so a fresh instance from the database finds the held one.
/// </summary>
public class Inventory
{
	public Dictionary<int, List<Item>> ItemsBySubCategory = new Dictionary<int, List<Item>>();
	public Dictionary<int, int> ItemQuantities = new Dictionary<int, int>();
	// Keyed by main category id.
	public Dictionary<int, List<Subcategory>> SubCategories = new Dictionary<int, List<Subcategory>>();
	public Dictionary<int, Category> MainCategories = new Dictionary<int, Category>();

	/// <summary>
	/// A null item is ignored.
	/// </summary>
	public void Add(Item item, int quantity)
	{
		if (item == null)
		{
			return;
		}

		if (ItemQuantities.ContainsKey(item.Id))
		{
			ItemQuantities[item.Id] += quantity;
			return;
		}

		ItemQuantities[item.Id] = quantity;

		Subcategory subcategory = item.Subcategory;
		if (!ItemsBySubCategory.ContainsKey(subcategory.Id))
		{
			ItemsBySubCategory[subcategory.Id] = new List<Item>();
		}
		ItemsBySubCategory[subcategory.Id].Add(item);

		Category mainCategory = subcategory.ParentCategory;
		if (!SubCategories.ContainsKey(mainCategory.Id))
		{
			SubCategories[mainCategory.Id] = new List<Subcategory>();
			MainCategories[mainCategory.Id] = mainCategory;
		}
		if (!SubCategories[mainCategory.Id].Contains(subcategory))
		{
			SubCategories[mainCategory.Id].Add(subcategory);
		}
	}

	/// <summary>
	/// A null item or one not held does nothing. At zero the item goes, then its subcategory and
	/// main category once they hold nothing.
	/// </summary>
	public void Remove(Item item, int quantity)
	{
		if (item == null || !ItemQuantities.ContainsKey(item.Id))
		{
			return;
		}

		ItemQuantities[item.Id] -= quantity;
		if (ItemQuantities[item.Id] > 0)
		{
			return;
		}

		ItemQuantities.Remove(item.Id);

		Subcategory subcategory = item.Subcategory;
		List<Item> items = ItemsBySubCategory[subcategory.Id];
		items.Remove(item);
		if (items.Count > 0)
		{
			return;
		}
		ItemsBySubCategory.Remove(subcategory.Id);

		int mainCategoryId = subcategory.ParentCategory.Id;
		List<Subcategory> subcategories = SubCategories[mainCategoryId];
		subcategories.Remove(subcategory);
		if (subcategories.Count == 0)
		{
			SubCategories.Remove(mainCategoryId);
			MainCategories.Remove(mainCategoryId);
		}
	}

	public void Clear()
	{
		ItemsBySubCategory.Clear();
		ItemQuantities.Clear();
		SubCategories.Clear();
		MainCategories.Clear();
	}

	/// <summary>
	/// Battle item usage code to the total quantity held of that usage.
	/// </summary>
	public Dictionary<int, int> GetBattleItemCountsPerType()
	{
		Dictionary<int, int> counts = new Dictionary<int, int>();
		foreach (List<Item> items in ItemsBySubCategory.Values)
		{
			foreach (Item item in items)
			{
				BattleItem battleItem = item as BattleItem;
				if (battleItem == null)
				{
					continue;
				}

				if (!counts.ContainsKey(battleItem.Usage))
				{
					counts[battleItem.Usage] = 0;
				}
				counts[battleItem.Usage] += ItemQuantities[battleItem.Id];
			}
		}
		return counts;
	}
}
