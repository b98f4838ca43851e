/*
 * Plays background music through one object that survives scene loads. Clips are cached by
 * resource path in a static dictionary that PlayTrack and loadResources share. loadResources
 * preloads a fixed set of tracks plus one area track chosen from the last completed level.
 * PlayTrack and StopTrack track the current path, so replaying the same path is skipped until
 * StopTrack clears it.
 */
using System.Collections.Generic;
using UnityEngine;

public class MusicPlayer : MonoBehaviour
{
    private static string currentlyPlaying = string.Empty;
    private static MusicPlayer instance = null;

    public static MusicPlayer Instance { get { return instance; } }

    public static Dictionary<string, AudioClip> audioCache = new Dictionary<string, AudioClip>();

    void Awake()
    {
        // Keeps the first instance. Any later copy, such as one from a reloaded scene, destroys
        // itself before becoming the instance.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void PlayTrack(string path, bool loop)
    {
        // Returns without touching currentlyPlaying, so the same path plays normally once music is
        // enabled again.
        if (!GameData.MusicEnabled)
        {
            return;
        }

        // Asking for the current track again does nothing, which keeps it from restarting between
        // scenes.
        if (currentlyPlaying != path)
        {
            AudioClip track;
            if (audioCache.ContainsKey(path))
            {
                track = audioCache[path];
            }
            else
            {
                track = (AudioClip)Resources.Load(path);
                audioCache.Add(path, track);
            }
            
            AudioSource audio = gameObject.GetComponent<AudioSource>();
            audio.clip = track;
            audio.loop = loop;
            // Stopping before Play makes the new clip start from its beginning.
            audio.Stop();
            audio.Play();

            currentlyPlaying = path;
        }
    }

    public static void loadResources()
    {
        string[] resources = new string[] {
            "Sound/0_Intro",
            "Sound/A_Battle", 
            "Sound/D_Victory", 
            "Sound/E_Lose", 
            "Sound/F_Levelup",
            "Sound/B_Boss",
            "Sound/C_FinalBoss",
            "placeholder"};

        // The last slot is always replaced by one of these branches. For example, level 70 fails
        // the checks for 26 and 64, passes the check for 79, and gets "Sound/3_Caverns".
        if(GameData._SavedData.LastCompletedLevelId < 26)
        {
            resources[resources.Length - 1] = "Sound/1_Plains";
        }
        else if (GameData._SavedData.LastCompletedLevelId < 64)
        {
            resources[resources.Length - 1] = "Sound/2_woods";
        }
        else if (GameData._SavedData.LastCompletedLevelId < 79)
        {
            resources[resources.Length - 1] = "Sound/3_Caverns";
        }
        else if (GameData._SavedData.LastCompletedLevelId < 110)
        {
            resources[resources.Length - 1] = "Sound/4_Mines";
        }
        else if (GameData._SavedData.LastCompletedLevelId < 138)
        {
            resources[resources.Length - 1] = "Sound/5_Keep";
        }
        else if (GameData._SavedData.LastCompletedLevelId < 174)
        {
            resources[resources.Length - 1] = "Sound/6_Glacier";
        }
        else if (GameData._SavedData.LastCompletedLevelId < 214)
        {
            resources[resources.Length - 1] = "Sound/7_Desert";
        }
        else if (GameData._SavedData.LastCompletedLevelId < 266)
        {
            resources[resources.Length - 1] = "Sound/8_Volcano";
        }
        else
        {
            resources[resources.Length - 1] = "Sound/9_Lair";
        }

        foreach (string trackPath in resources)
        {
            // Already-cached paths are skipped, so calling this again loads only new area tracks.
            if(!audioCache.ContainsKey(trackPath))
            {
                AudioClip track = (AudioClip)Resources.Load(trackPath);
                audioCache.Add(trackPath, track);
            }
        }
    }

    public void StopTrack()
    {
        // Clearing the path lets a later PlayTrack call for the same track play it again.
        currentlyPlaying = string.Empty;
        gameObject.GetComponent<AudioSource>().Stop();
    }
}
