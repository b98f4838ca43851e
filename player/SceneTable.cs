// The scene table: for each scene, the objects that carry its scripts, on the names the scripts look them
// up by, with what the unwritten scene would hand them. Objects a script only looks up are made by Find.
using System;
using System.Reflection;
using UnityEngine;

public static partial class SceneTable
{
    public static void Register()
    {
        Engine.Scenes["_Splash"] = Splash;
        Engine.Scenes["_MainOptions"] = MainOptions;
        Engine.Scenes["_Loading"] = Loading;
        Engine.Scenes["CharacterSelectionScene"] = CharacterSelection;
        Engine.Scenes["CityMapScene"] = CityMap;
        Engine.Scenes["Home_Main"] = HomeMain;
        Engine.Scenes["Home_Equip"] = HomeEquip;
        Engine.Scenes["Home_Equip_Phase_2"] = HomeEquipPhase2;
        Engine.Scenes["Shop_Main"] = ShopMain;
        Engine.Scenes["Shop_Browse"] = ShopBrowse;
        Engine.Scenes["Shop_Transmute"] = ShopTransmute;
        Engine.Scenes["Temple_Main"] = TempleMain;
        Engine.Scenes["Cavern_Main"] = CavernMain;
        Engine.Scenes["Cavern_Battle"] = CavernBattle;
        Engine.Scenes["GoodEnding"] = GoodEnding;
        Engine.Scenes["BadEnding"] = BadEnding;
    }

    /// <summary>An object with these components, added in order (so Awake sees the ones before it).</summary>
    internal static GameObject Make(string name, params Type[] components)
    {
        GameObject go = new GameObject(name);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    /// <summary>Every unset Texture field of the script gets a blank texture named after the field (inspector textures).</summary>
    internal static void Textures(MonoBehaviour script)
    {
        foreach (var f in script.GetType().GetFields())
            if (f.FieldType == typeof(Texture) && f.GetValue(script) == null)
                f.SetValue(script, new Texture2D(32, 32) { name = f.Name });
    }

    /// <summary>A button: sprite, collider and the scene's input script with its ButtonId, under parent if given.</summary>
    internal static GameObject Button(string name, Type input, string id, Transform parent = null)
    {
        GameObject go = Make(name, typeof(SpriteRenderer), typeof(BoxCollider2D));
        input.GetField("ButtonId", BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance).SetValue(go.AddComponent(input), id);
        go.transform.parent = parent;
        return go;
    }

    /// <summary>An object with a SpriteRenderer showing a blank sprite of that name.</summary>
    internal static GameObject WithSprite(string name, params Type[] components)
    {
        GameObject go = Make(name, components);
        go.GetComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(32, 32) { name = name }, new Rect(0, 0, 32, 32), new Vector2(.5f, .5f));
        return go;
    }

    /// <summary>The HUD: HudLogic on Hud over its five texts.</summary>
    internal static void Hud()
    {
        Transform hud = Make("Hud").transform;
        foreach (string text in new[] { "txtHP", "txtMoney", "txtLevel", "txtXp", "txtSteps" })
            Make(text, typeof(UnityEngine.UI.Text)).transform.parent = hud;
        hud.gameObject.AddComponent<HudLogic>();
    }

    static void Splash()
    {
        Make("SaveDataManager", typeof(SaveDataManager));
        Make("MusicPlayer", typeof(AudioSource), typeof(MusicPlayer));
        Make("SfxPlayer", typeof(AudioSource), typeof(SfxPlayer));
        Make("SceneLoad", typeof(SplashScreenSetup));
    }

    static void MainOptions()
    {
        Make("SceneLoad", typeof(Options_Setup));
        foreach (string[] b in new[] { new[] { "btnMusicOn", "music_on" }, new[] { "btnMusicOff", "music_off" }, new[] { "btnSfxOn", "sfx_on" },
            new[] { "btnSfxOff", "sfx_off" }, new[] { "btnFlashingOn", "flashing_on" }, new[] { "btnFlashingOff", "flashing_off" },
            new[] { "btnDifficultyEasy", "difficulty_easy" }, new[] { "btnDifficultyNormal", "difficulty_normal" },
            new[] { "btnDifficultyHard", "difficulty_hard" }, new[] { "btnDifficultyHardcore", "difficulty_hardcore" },
            new[] { "btnStepNone", "step_none" }, new[] { "btnStepLow", "step_low" }, new[] { "btnStepNormal", "step_normal" },
            new[] { "btnStepHigh", "step_high" }, new[] { "btnYes", "yes" }, new[] { "btnContinue", "continue" } })
            Button(b[0], typeof(Options_Input), b[1]);
    }

    static void Loading()
    {
        Make("syncText", typeof(UnityEngine.UI.Text));
        Make("AndroidGoogleIntegration", typeof(sync));
        Make("SceneLoad", typeof(LoadingScreenSetup));
    }
}
