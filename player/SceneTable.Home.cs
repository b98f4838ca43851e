using System;
using UnityEngine;

public static partial class SceneTable
{
    static void CharacterSelection()
    {
        foreach (string id in new[] { "WARRIOR_M", "WARRIOR_F", "THIEF_M", "THIEF_F", "PRIEST_M", "PRIESTESS_F" })
            Make(id, typeof(CharacterSelection_Input)).GetComponent<CharacterSelection_Input>().ButtonId = id;
    }

    static void HomeMain()
    {
        foreach (string id in new[] { "Equip", "Options", "Reset", "Back" })
            Make(id, typeof(HomeMain_Input)).GetComponent<HomeMain_Input>().ButtonId = id;
    }

    static void HomeEquip()
    {
    }

    static void HomeEquipPhase2()
    {
    }

}
