/*
 * Routes clicks on the second equipment screen to the HomeEquip_phase2_Setup component found on
 * the SceneLoad object. Each button object carries its own instance, told apart by ButtonId.
 * Paging and slot clicks call into the setup script. Equip and Unequip move items between
 * GameData.CharacterInventory and the equipped slot chosen by
 * HomeEquip_setup.EquipmentCategoryForEquipmentScreen. A slot click must come before Equip,
 * because Equip acts on the item that the slot click stored.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class HomeEquip_phase2_Input : MonoBehaviour {
	public string ButtonId = string.Empty;

	private HomeEquip_phase2_Setup _setupScript;
	/// <summary>
	/// Static so that the item chosen through one slot button's instance is visible to the separate
	/// Equip button's instance; it keeps its value until the next slot click.
	/// </summary>
	private static Item _itemClicked;

	void Start() {
		_setupScript = GameObject.Find("SceneLoad").GetComponent<HomeEquip_phase2_Setup>();
	}

	void OnMouseUp() {
		if (ButtonId == "Back") {
			SfxPlayer.Instance.PlayBackOneScreenBeep();
			SceneManager.LoadScene("Home_Equip");
		} else {
			if (ButtonId == "NextPage") {
				SfxPlayer.Instance.PlayMenuBeep();
				_setupScript.NextPage();
			} else if (ButtonId == "PreviousPage") {
				SfxPlayer.Instance.PlayMenuBeep();
				_setupScript.PreviousPage();
			} else if (ButtonId.StartsWith("InventorySlot")) {
				SfxPlayer.Instance.PlayMenuBeep();
				// The prefix InventorySlot is 13 characters, so ButtonId InventorySlot5 parses to
				// slot 5; empty slots have their colliders disabled by the setup script, so they
				// cannot reach this branch.
				int slotNumber = int.Parse(ButtonId.Substring(13));
				_itemClicked = _setupScript.GetItemInInventorySlot(slotNumber);
				_setupScript.ShowMessageBox(_itemClicked);
			}

			// Last option should be the message box buttons
			else if (ButtonId == "CloseMessageBox") {
				SfxPlayer.Instance.PlayYesBeep();
				_setupScript.HideMessageBox();
			} else if (ButtonId == "Equip") {
				if (_itemClicked != null)
				{
					SfxPlayer.Instance.PlayYesBeep();

					// The chosen item leaves the inventory first, then any item already worn in
					// that category goes back in, so one unit of each ends up on the right side;
					// the cast relies on the item belonging to the screen's category.
					GameData.CharacterInventory.Remove(_itemClicked, 1);
					switch (HomeEquip_setup.EquipmentCategoryForEquipmentScreen)
					{
						case ItemCategory.Helmets:
							if (GameData.EquippedHelmet != null)
							{
								GameData.CharacterInventory.Add(GameData.EquippedHelmet, 1);
							}
							GameData.EquippedHelmet = (Armor) _itemClicked;
							break;
						case ItemCategory.Footwear:
							if (GameData.EquippedFootwear != null)
							{
								GameData.CharacterInventory.Add(GameData.EquippedFootwear, 1);
							}
							GameData.EquippedFootwear = (Armor) _itemClicked;
							break;
						case ItemCategory.BodyArmor:
							if (GameData.EquippedBodyArmor != null)
							{
								GameData.CharacterInventory.Add(GameData.EquippedBodyArmor, 1);
							}
							GameData.EquippedBodyArmor = (Armor) _itemClicked;
							break;
						case ItemCategory.Shields:
							if (GameData.EquippedShield != null)
							{
								GameData.CharacterInventory.Add(GameData.EquippedShield, 1);
							}
							GameData.EquippedShield = (Armor) _itemClicked;
							break;
						case ItemCategory.Weapons:
							if (GameData.EquippedWeapon != null)
							{
								GameData.CharacterInventory.Add(GameData.EquippedWeapon, 1);
							}
							GameData.EquippedWeapon = (Weapon) _itemClicked;
							break;
					}

					// Reloading the first equipment screen replaces this scene, so no page refresh
					// is needed after an equip.
					SceneManager.LoadScene("Home_Equip");
				}
			} else if (ButtonId == "Unequip") {
				SfxPlayer.Instance.PlayYesBeep();

				switch (HomeEquip_setup.EquipmentCategoryForEquipmentScreen)
				{
					case ItemCategory.Helmets:
						if (GameData.EquippedHelmet != null)
						{
							GameData.CharacterInventory.Add(GameData.EquippedHelmet, 1);
							GameData.EquippedHelmet = null;
						}
						break;
					case ItemCategory.Footwear:
						if (GameData.EquippedFootwear != null)
						{
							GameData.CharacterInventory.Add(GameData.EquippedFootwear, 1);
							GameData.EquippedFootwear = null;
						}
						break;
					case ItemCategory.BodyArmor:
						if (GameData.EquippedBodyArmor != null)
						{
							GameData.CharacterInventory.Add(GameData.EquippedBodyArmor, 1);
							GameData.EquippedBodyArmor = null;
						}
						break;
					case ItemCategory.Shields:
						if (GameData.EquippedShield != null)
						{
							GameData.CharacterInventory.Add(GameData.EquippedShield, 1);
							GameData.EquippedShield = null;
						}
						break;
					case ItemCategory.Weapons:
						if (GameData.EquippedWeapon != null)
						{
							GameData.CharacterInventory.Add(GameData.EquippedWeapon, 1);
							GameData.EquippedWeapon = null;
						}
						break;
				}
				// Unlike Equip, this stays in the scene and sets the flag so the setup script's
				// next Update rebuilds the lists and labels.
				_setupScript.InventoryChangedOrFirstLoad = true;
			}
		}
	}
}
