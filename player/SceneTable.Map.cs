using System;
using UnityEngine;

public static partial class SceneTable
{
    static void CityMap()
    {
        Make("syncText", typeof(UnityEngine.UI.Text));
        Make("AndroidGoogleIntegration", typeof(sync));
        Transform hud = Make("Hud").transform;
        foreach (string text in new[] { "txtHP", "txtMoney", "txtLevel", "txtXp", "txtSteps" })
            Make(text, typeof(UnityEngine.UI.Text)).transform.parent = hud;
        hud.gameObject.AddComponent<HudLogic>();
        Make("Main Camera", typeof(Camera));
        Make("DialogWindow", typeof(DialogBoxHud));
        WithSprite("Character", typeof(Animator));
        WithSprite("Npc", typeof(Animator));
        Make("map_part1", typeof(BoxCollider2D), typeof(ScreenScroller));
        foreach (string id in new[] { "Store", "Home", "Temple", "Cavern" })
            Make(id, typeof(BoxCollider2D), typeof(CityMapButtonInput)).GetComponent<CityMapButtonInput>().buttonId = id;
        foreach (string area in new[] { "Plains", "Forest", "Caverns", "Mines", "Keep", "Glacier", "Desert", "Volcano", "Lair" })
            Make(area);
        Textures(Make("SceneLoad", typeof(CityMapScreenSetup)).GetComponent<CityMapScreenSetup>());
    }

}
