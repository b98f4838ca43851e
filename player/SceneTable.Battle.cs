/*
 * Builds the objects of the cavern menu and battle scenes by name. It makes GUIText labels with a
 * StringFormatter, and buttons that are each bound to an input script with the id they report.
 * Each scene's setup script sits on bg and is added last.
 */
using UnityEngine;

public static partial class SceneTable
{
    static void CavernMain()
    {
        Make("MessageBoxLabel", typeof(GUIText), typeof(StringFormatter));
        foreach (var (name, id) in new[] { ("Button_Embarassing", "embarassing"), ("Button_VeryEasy", "veryeasy"), ("Button_Easy", "easy"),
                                           ("Button_Normal", "normal"), ("ButtonBack", "back"), ("btnYes", "yes"), ("btnNo", "no") })
            Button(name, typeof(CavernMain_Input), id);
        Make("bg", typeof(CavernMain_Setup));
    }

    static void CavernBattle()
    {
        // The four action layouts, each with its own buttons; Start keeps one active.
        string[][] layouts = { new[] { "Attack" }, new[] { "Attack", "Run" }, new[] { "Attack", "Run", "Item" }, new[] { "Attack", "Run", "Item", "Magic", "Defend" } };
        // Layout i goes under ButtonMode(i+1), so btnAttack exists under all four. GameObject.Find
        // returns the first active object of a name, so a tap on btnAttack reaches the one under
        // whichever mode is active.
        for (int i = 0; i < 4; i++)
        {
            Transform mode = Make("ButtonMode" + (i + 1)).transform;
            foreach (string id in layouts[i]) Button("btn" + id, typeof(CavernBattle_Input), id, mode);
        }
        Transform victory = Make("VictoryFrame").transform;
        // These are parented to VictoryFrame, so deactivating the frame hides them all, because
        // activeInHierarchy follows the parent.
        foreach (string text in new[] { "victoryText_desc", "victoryText_XP", "victoryText_GP", "victoryText_ITEM", "victoryText_NOitem" })
            Make(text, typeof(GUIText)).transform.parent = victory;
        Make("victoryItem", typeof(SpriteRenderer)).transform.parent = victory;
        Button("battleDone", typeof(CavernBattle_Input), "battleDone", victory);
        // The item and spell lists: usage N on its button (CavernBattle_Setup.populateQuantities).
        string[] usages = { "HealthPotion", "XpPotion", "Atk", "Agi", "Dex", "Spd", "Def", "Crit", "Gold", "Heal", "Fire", "Ice", "Earth", "Spark", "Holy", "Rage" };
        // Ids count from 1 in list order, so BtnHealthPotion gets Usage1 and BtnRage gets Usage16.
        for (int i = 0; i < usages.Length; i++) Button("Btn" + usages[i], typeof(CavernBattle_Input), "Usage" + (i + 1));
        Button("btnCloseMessageBox", typeof(CavernBattle_Input), "CloseMessageBox");
        Button("btnYes", typeof(CavernBattle_Input), "yes");
        Button("btnNo", typeof(CavernBattle_Input), "no");
        for (int i = 1; i <= 5; i++) Make("BattleText" + i, typeof(GUIText), typeof(StringFormatter));
        WithSprite("monster", typeof(Animator));
        // The damage popup prefab: a uGUI Text, kept out of the scene (inactive) as an asset is.
        GameObject popup = Make("Popup", typeof(UnityEngine.UI.Text));
        // Kept inactive, so show skips it and GameObject.Find never returns it; only BattlePopup's
        // prefab field reaches it.
        popup.SetActive(false);
        Make("PopupCanvas", typeof(BattlePopup)).GetComponent<BattlePopup>().prefab = popup;
        Make("bg", typeof(CavernBattle_Setup));
    }

}
