// The scene table: for each scene, the objects that carry its scripts, on the names the scripts look them
// up by, with what the unwritten scene would hand them. Objects a script only looks up are made by Find.
using System;
using UnityEngine;

public static partial class SceneTable
{
    public static void Register()
    {
        Engine.Scenes["_Splash"] = Splash;
        Engine.Scenes["_MainOptions"] = MainOptions;
        Engine.Scenes["_Loading"] = Loading;
    }

    /// <summary>An object with these components, added in order (so Awake sees the ones before it).</summary>
    internal static GameObject Make(string name, params Type[] components)
    {
        GameObject go = new GameObject(name);
        foreach (Type t in components) go.AddComponent(t);
        return go;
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
    }

    static void Loading()
    {
        Make("syncText", typeof(UnityEngine.UI.Text));
        Make("AndroidGoogleIntegration", typeof(sync));
        Make("SceneLoad", typeof(LoadingScreenSetup));
    }
}
