using UnityEngine;

public static partial class SceneTable
{
    /// <summary>The shop's front: the keeper's dialog and one button per ButtonId, named after it.</summary>
    static void ShopMain()
    {
        Make("DialogWindow", typeof(DialogBox));
        foreach (string id in new[] { "Buy", "Sell", "Talk", "Help", "Transmute", "Back" })
            Button(id, typeof(ShopMainInput), id);
        Make("SceneLoad", typeof(ShopMainSetup));
    }

    /// <summary>Buy or sell: the two item lists, the buttons and swipe areas, the labels it formats, the HUD.</summary>
    static void ShopBrowse()
    {
        ShopLists();
        foreach (string label in new[] { "text1", "text2", "text3", "text4" })
            Make(label, typeof(GUIText), typeof(StringFormatter));
        foreach (var (name, id) in new[] { ("btnBuy", "Buy"), ("btnSell", "Sell"), ("btnBack", "Back"), ("btnYes", "Yes"), ("btnNo", "No"),
                                           ("ScrollArea1", "ScrollArea1"), ("ScrollArea2", "ScrollArea2") })
            Button(name, typeof(ShopBrowseInput), id);
        Hud();
        Make("SceneLoad", typeof(ShopBrowseSetup));
    }

    /// <summary>Combine: the two reagent lists, the buttons (COMBINE on btnBuy) and swipe areas.</summary>
    static void ShopTransmute()
    {
        ShopLists();
        foreach (var (name, id) in new[] { ("btnBuy", "Transmute"), ("btnBack", "Back"), ("btnYes", "Yes"), ("btnNo", "No"),
                                           ("ScrollArea1", "ScrollArea1"), ("ScrollArea2", "ScrollArea2") })
            Button(name, typeof(ShopTransmuteInput), id);
        Make("SceneLoad", typeof(ShopTransmuteSetup));
    }

    /// <summary>The temple: the priest's dialog, the heal (gold), heal (steps) and back buttons, Yes/No, the HUD.</summary>
    static void TempleMain()
    {
        Make("DialogWindow", typeof(DialogBox));
        Make("MessageBoxLabel", typeof(GUIText), typeof(StringFormatter));
        foreach (var (name, id) in new[] { ("ButtonHeal", "MenuHeal"), ("ButtonSave", "MenuSave"), ("ButtonBack", "MenuBack"), ("btnYes", "Yes"), ("btnNo", "No") })
            Button(name, typeof(TempleMain_Input), id);
        Hud();
        Make("bg", typeof(TempleMain_Setup));
    }

    /// <summary>What both shop screens share: the two scrolling lists and the message box label.</summary>
    static void ShopLists()
    {
        Make("IngredientSubTypeScrollingList", typeof(SpriteRenderer), typeof(ScrollingItemMenu));
        Make("IngredientScrollingList", typeof(SpriteRenderer), typeof(ScrollingItemMenu));
        Make("MessageBoxLabel", typeof(GUIText), typeof(StringFormatter));
    }

}
