/*
 * Builds the objects of the character selection and home scenes: buttons bound to each scene's
 * input script by id, the equip pages' setup scripts on SceneLoad, and the labels the item page
 * formats.
 */
using System.Collections.Generic;
using UnityEngine;

public static partial class SceneTable
{
    static void CharacterSelection()
    {
        foreach (string id in new[] { "WARRIOR_M", "WARRIOR_F", "THIEF_M", "THIEF_F", "PRIEST_M", "PRIESTESS_F" })
            Button(id, typeof(CharacterSelection_Input), id);
    }

    static void HomeMain()
    {
        foreach (string id in new[] { "Equip", "Options", "Reset", "Back" })
            Button(id, typeof(HomeMain_Input), id);
    }

    static void HomeEquip()
    {
        Make("SceneLoad", typeof(HomeEquip_setup));
        foreach (string id in new[] { "Head", "Body", "Foot", "Weapon", "Shield", "Back" })
            Button(id, typeof(HomeEquip_input), id);
    }

    /// <summary>The item page: its 16 inventory slots (the inspector list), its buttons, and the labels it formats.</summary>
    static void HomeEquipPhase2()
    {
        // The setup's slot list is replaced with a fresh one and filled in order, so index i holds
        // InventorySlot i, whose id is also InventorySlot i.
        HomeEquip_phase2_Setup setup = Make("SceneLoad", typeof(HomeEquip_phase2_Setup)).GetComponent<HomeEquip_phase2_Setup>();
        setup.InventorySlots = new List<GameObject>();
        for (int i = 0; i < 16; i++) setup.InventorySlots.Add(Button("InventorySlot" + i, typeof(HomeEquip_phase2_Input), "InventorySlot" + i));
        // Each pair is the object name, then its id, so btnRemove reports Unequip and btnExit
        // reports Back.
        foreach (string[] b in new[] { new[] { "btnCloseMessageBox", "CloseMessageBox" }, new[] { "btnEquip", "Equip" },
            new[] { "btnRemove", "Unequip" }, new[] { "btnExit", "Back" }, new[] { "btnPrevPage", "PreviousPage" }, new[] { "btnNextPage", "NextPage" } })
            Button(b[0], typeof(HomeEquip_phase2_Input), b[1]);
        foreach (string label in new[] { "MessageBoxDesc", "text1", "text2", "text3", "text6" })
            Make(label, typeof(GUIText), typeof(StringFormatter));
    }

}
