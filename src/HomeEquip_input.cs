/*
 * Handles clicks on the first equipment screen's buttons. Back returns to the Home_Main scene.
 * Each body-slot button plays a menu beep, stores its ItemCategory in the static
 * HomeEquip_setup.EquipmentCategoryForEquipmentScreen and loads Home_Equip_Phase_2, which reads
 * that static to decide what to list.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class HomeEquip_input : MonoBehaviour {
	public string ButtonId = string.Empty;

	void OnMouseUp() {
		if (ButtonId == "Back") {
			SfxPlayer.Instance.PlayBackOneScreenBeep();
			SceneManager.LoadScene("Home_Main");
		} else if (ButtonId == "Head") {
			SfxPlayer.Instance.PlayMenuBeep();
			// The category must be stored before LoadScene because the next scene reads it when it
			// starts; an unmatched ButtonId does nothing.
			HomeEquip_setup.EquipmentCategoryForEquipmentScreen = ItemCategory.Helmets;
			SceneManager.LoadScene("Home_Equip_Phase_2");
		} else if (ButtonId == "Body") {
			SfxPlayer.Instance.PlayMenuBeep();
			HomeEquip_setup.EquipmentCategoryForEquipmentScreen = ItemCategory.BodyArmor;
			SceneManager.LoadScene("Home_Equip_Phase_2");
		} else if (ButtonId == "Foot") {
			SfxPlayer.Instance.PlayMenuBeep();
			HomeEquip_setup.EquipmentCategoryForEquipmentScreen = ItemCategory.Footwear;
			SceneManager.LoadScene("Home_Equip_Phase_2");
		} else if (ButtonId == "Weapon") {
			SfxPlayer.Instance.PlayMenuBeep();
			HomeEquip_setup.EquipmentCategoryForEquipmentScreen = ItemCategory.Weapons;
			SceneManager.LoadScene("Home_Equip_Phase_2");
		} else if (ButtonId == "Shield") {
			SfxPlayer.Instance.PlayMenuBeep();
			HomeEquip_setup.EquipmentCategoryForEquipmentScreen = ItemCategory.Shields;
			SceneManager.LoadScene("Home_Equip_Phase_2");
		}
	}
}
