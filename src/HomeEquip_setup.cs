using UnityEngine;

/// <summary>
/// Script of the Home_Equip scene. The static slot survives the load of Home_Equip_Phase_2, which
/// reads it; its default, Equipment, matches no slot.
/// </summary>
public class HomeEquip_setup : MonoBehaviour {
	public static ItemCategory EquipmentCategoryForEquipmentScreen;
}
