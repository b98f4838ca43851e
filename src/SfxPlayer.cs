/*
 * Plays one-shot sound effects through a single AudioSource kept on a persistent object. Awake
 * keeps the first instance as the static Instance across scene loads and destroys later copies.
 * PlayTrack loads clips by resource path and caches them in a static dictionary, which
 * loadResources can fill ahead of time. The named beep and voice methods only choose a path, and
 * nothing plays while GameData.SoundEnabled is false.
 */
using UnityEngine;
using System.Collections.Generic;


public class SfxPlayer : MonoBehaviour
{		
	
	void Awake()
	{
		// instance is static, so a copy of this object in a later scene finds the survivor and
		// destroys itself without touching audio_player.
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		} else {
			// audio_player is static and set only here, so PlayTrack relies on the surviving
			// object carrying an AudioSource.
			audio_player = gameObject.GetComponent<AudioSource>();
		
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
	}
	
	private static SfxPlayer instance = null;
	public static SfxPlayer Instance
	{
		get
		{
			return instance;
		}
	}
	
	// PlayTrack is a public function which can be called by any object to play a particular sound clip.
	public void PlayTrack(string path)
	{
        if (GameData.SoundEnabled == false)
            return;

		AudioClip clip;
		// A path missing from the cache is loaded once and stored, even when Resources.Load
		// returns null, so it is never looked up again.
		if (audioCache.ContainsKey(path)) {
			clip = audioCache[path];
		} else {
			clip = (AudioClip) Resources.Load(path);
			audioCache.Add(path, clip);
		}
		
		// One AudioSource serves every effect, so a new clip cuts off whatever was playing.
		audio_player.clip = clip;
		audio_player.loop = false;
		audio_player.Play();
	}

	public static Dictionary<string, AudioClip> audioCache = new Dictionary<string, AudioClip>();
	/// <summary>
	/// Static preload that can run before any instance exists. Paths already cached are skipped, so
	/// calling it twice adds no duplicate keys.
	/// </summary>
	public static void loadResources()
	{
			string[] sfxList = {
				"Sound/Sfx/Boss_Dead",
				"Sound/Sfx/Critical_1",
				"Sound/Sfx/Critical_2",
				"Sound/Sfx/Critical_3",
				"Sound/Sfx/Critical_4",
				"Sound/Sfx/Defend",
				"Sound/Sfx/Hit_1",
				"Sound/Sfx/Hit_10",
				"Sound/Sfx/Hit_2",
				"Sound/Sfx/Hit_3",
				"Sound/Sfx/Hit_4",
				"Sound/Sfx/Hit_5",
				"Sound/Sfx/Hit_6",
				"Sound/Sfx/Hit_7",
				"Sound/Sfx/Hit_8",
				"Sound/Sfx/Hit_9",
				"Sound/Sfx/Hurt_1",
				"Sound/Sfx/Hurt_2",
				"Sound/Sfx/Hurt_3",
				"Sound/Sfx/Item",
				"Sound/Sfx/Miss",
				"Sound/Sfx/Monster_Dead",
				"Sound/Sfx/Run",
				"Sound/Sfx/Beeps/Beep_01",
				"Sound/Sfx/Beeps/Beep_02",
				"Sound/Sfx/Beeps/Beep_03",
				"Sound/Sfx/Beeps/Beep_04",
				"Sound/Sfx/Beeps/Beep_05",
				"Sound/Sfx/Voices/Voice_character_female",
				"Sound/Sfx/Voices/Voice_character_jazak",
				"Sound/Sfx/Voices/Voice_character_male",
				"Sound/Sfx/Voices/Voice_draphylia",
				"Sound/Sfx/Voices/Voice_generic",
				"Sound/Sfx/Voices/Voice_monster",
				"Sound/Sfx/Voices/Voice_morgoth",
				"Sound/Sfx/Voices/Voice_zordak",
				};
			foreach (string path in sfxList) {
				if (audioCache.ContainsKey(path) == false) {
					AudioClip clip = (AudioClip) Resources.Load(path);
					audioCache.Add(path, clip);
				}
			}
	}
	private static AudioSource audio_player;

    public void PlayMenuBeep()
    {
        PlayTrack("Sound/Sfx/Beeps/Beep_05");
    }
	
	public void PlayVoiceBeep()
	{
		// An empty id plays nothing. CHARACTER picks the female voice when the selected
		// character's name contains "_F", and any unknown id falls back to the generic voice.
		string voiceName = DialogBoxHud.CurrentVoiceId ;
		if (voiceName == string.Empty)
			return;
		if (voiceName == "GENERIC")
			PlayTrack("Sound/Sfx/Voices/Voice_generic");
		else if (voiceName == "CHARACTER")
		{
			if (GameData._SavedData.SelectedCharacter.Contains("_F"))
				PlayTrack("Sound/Sfx/Voices/Voice_character_female");
			else
				PlayTrack("Sound/Sfx/Voices/Voice_character_male");
		}
		else if (voiceName == "JAZAK")
			PlayTrack("Sound/Sfx/Voices/Voice_character_jazak");
		else if (voiceName == "DRAPHYLIA")
			PlayTrack("Sound/Sfx/Voices/Voice_draphylia");
		else if (voiceName == "MONSTER")
			PlayTrack("Sound/Sfx/Voices/Voice_monster");
		else if (voiceName == "ZORDAK")
			PlayTrack("Sound/Sfx/Voices/Voice_zordak");
		else if (voiceName == "MORGOTH")
			PlayTrack("Sound/Sfx/Voices/Voice_morgoth");
		else
			PlayTrack("Sound/Sfx/Voices/Voice_generic");		
	}

    public void PlayYesBeep()
    {
        PlayTrack("Sound/Sfx/Beeps/Beep_02");
    }

    public void PlayNoBeep()
    {
        PlayTrack("Sound/Sfx/Beeps/Beep_03");
    }

	public void PlayBackToMapBeep()
	{
		PlayTrack("Sound/Sfx/Beeps/Beep_05");
	}
			
	public void PlayBackOneScreenBeep()
	{
		PlayTrack("Sound/Sfx/Beeps/Beep_05");
	}

}
