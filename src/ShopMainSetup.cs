/*
 * Sets up the main shop screen and provides the dialog helpers that the shop's input scripts call.
 * On start it picks the opening conversation from GameData.IntroPhase: scripted two-speaker scenes
 * for phases 2, 3 and 7, and a single greeting otherwise. Each frame it watches the Escape key and
 * handles it like the Back button, including the intro checks, but without sound effects. Both
 * MakeShopOwnerTalk overloads fill the "DialogWindow" DialogBox with text, positions and speaker
 * sprites and then call Initialize.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System;

public class ShopMainSetup : MonoBehaviour
{
		void Start ()
		{
				// The voice id is reached through the type name, so it is shared across scenes;
				// clearing it keeps a value set elsewhere out of this shop's dialog.
				DialogBoxHud.CurrentVoiceId = string.Empty;
				if (GameData.IntroPhase == 2) {
						List<string> startingLines = new List<string> ();
						startingLines.Add ("Welcome to my shop! How can I help you?");
						startingLines.Add ("Hi, Jazak and I found an injured animal in the field");
						startingLines.Add ("I don't have any healing items for sale in my shop, but try crafting a potion out of these shells");
						startingLines.Add ("(Tap on \"Combine\" to craft various useful battle items)");
						// One position for each line, in the same order; Left lines get the player
						// character's sprite and Right lines get the shopkeeper's.
						List<DialogBox.Position> Positions = new List<DialogBox.Position> ();
						Positions.Add (DialogBox.Position.Right);
						Positions.Add (DialogBox.Position.Left);
						Positions.Add (DialogBox.Position.Right);
						Positions.Add (DialogBox.Position.Right);
						MakeShopOwnerTalk (startingLines, Positions);
				} else if (GameData.IntroPhase == 3) {
						List<string> startingLines = new List<string> ();
						startingLines.Add ("It worked!");
						startingLines.Add ("Hurry, go help that poor animal.");
						startingLines.Add ("(Tap on \"Back to Map\" to continue)");
						List<DialogBox.Position> Positions = new List<DialogBox.Position> ();
						Positions.Add (DialogBox.Position.Left);
						Positions.Add (DialogBox.Position.Right);
						Positions.Add (DialogBox.Position.Right);
						MakeShopOwnerTalk (startingLines, Positions);
				}
				else if (GameData.IntroPhase == 7) {
						MusicPlayer.Instance.PlayTrack ("Sound/0_Intro",true);
						List<string> startingLines = new List<string> ();
						startingLines.Add ("I'm glad you woke up!");
						startingLines.Add ("I followed you to the field and got there just in time");
						startingLines.Add ("What happened?");
						startingLines.Add ("Some beast attacked you.  I managed to scare it away");
						startingLines.Add ("Thanks, I owe you my life");
						startingLines.Add ("Don't wory about it.  Just go to the temple and speak to the healer there.");
						startingLines.Add ("(Tap on \"Back to Map\" to continue)");
						// Nine positions are listed for seven lines; the talk loop runs over the
						// line count, so only the first seven positions are read.
						List<DialogBox.Position> Positions = new List<DialogBox.Position> ();
						Positions.Add (DialogBox.Position.Right);
						Positions.Add (DialogBox.Position.Right);
						Positions.Add (DialogBox.Position.Left);
						Positions.Add (DialogBox.Position.Right);
						Positions.Add (DialogBox.Position.Left);
						Positions.Add (DialogBox.Position.Right);
						Positions.Add (DialogBox.Position.Right);
						Positions.Add (DialogBox.Position.Right);
						Positions.Add (DialogBox.Position.Right);
						MakeShopOwnerTalk (startingLines, Positions);
				} else {
						List<string> startingLines = new List<string> ();
						startingLines.Add ("Welcome to my shop! How can I help you?");
						MakeShopOwnerTalk (startingLines);
				}
		}
		
		void Update ()
		{
				if (Input.GetKeyUp (KeyCode.Escape)) {
						// As with a button click, Escape first advances an unfinished dialog, and
						// during intro phases 2, 3 and 7 it does nothing more.
						if (!(GameObject.Find ("DialogWindow").GetComponent<DialogBox> ().IsDone())) {
								GameObject.Find ("DialogWindow").GetComponent<DialogBox> ().Action ();
								if (GameData.IntroPhase == 2 || GameData.IntroPhase == 3 || GameData.IntroPhase == 7) {
										return;
								}
						}
						if (GameData.IntroPhase <= 0) {
								SaveDataManager.Instance.Save();
								SceneManager.LoadScene ("CityMapScene");
						} else if (GameData.IntroPhase == 2) {
								MakeShopOwnerTalk (new List<string> () {
										"Don't leave yet. Try combining the two shells I gave you."
								});
						} else if (GameData.IntroPhase == 3) {
								// Matches the Back button for phase 3: the intro step advances and
								// the phase is unchanged.
								GameData.IntroStep++;
								SceneManager.LoadScene ("CityMapScene");
						} else if (GameData.IntroPhase == 7) {
								// Matches the Back button for phase 7: the phase moves to 8 and
								// the step advances.
								GameData.IntroPhase++;
								GameData.IntroStep++;
								SceneManager.LoadScene ("CityMapScene");
						}
				}
		}

		/// <summary>
		/// Every line is placed on the right with the shopkeeper's sprite, one position and one
		/// sprite for each line of text.
		/// </summary>
		public void MakeShopOwnerTalk (List<string> text)
		{
				DialogBox dialogBox = GameObject.Find ("DialogWindow").GetComponent<DialogBox> ();
				dialogBox.TextOffset = 0.2f;
				Sprite speaker = GameData.getShopKeeperSprite ();
				// Fresh lists replace any left from an earlier conversation, so the position and
				// sprite counts match the new text count.
				dialogBox.entryPosition = new List<DialogBox.Position> ();
				dialogBox.entrySprites = new List<Sprite> ();
				for (int i = 0; i < text.Count; i++) {
						dialogBox.entryPosition.Add (DialogBox.Position.Right);
						dialogBox.entrySprites.Add (speaker);
				}
				// The caller's list itself is handed to the dialog box.
				dialogBox.entrytext = text;
				dialogBox.Initialize ();
		}

		/// <summary>
		/// positions must hold at least as many entries as text, or positions[i] throws; extra
		/// entries are ignored.
		/// </summary>
		public void MakeShopOwnerTalk (List<string> text, List<DialogBox.Position> positions)
		{
				DialogBox dialogBox = GameObject.Find ("DialogWindow").GetComponent<DialogBox> ();
				dialogBox.TextOffset = 0.2f;
				Sprite speaker = GameData.getShopKeeperSprite ();
				// The first character sprite stands for the player on every Left line.
				Sprite character = GameData.getCharacterSprites()[0];
				dialogBox.entryPosition = new List<DialogBox.Position> ();
				dialogBox.entrySprites = new List<Sprite> ();
				for (int i = 0; i < text.Count; i++) {
						dialogBox.entryPosition.Add (positions[i]);
						if (positions[i]==DialogBox.Position.Left) {
								dialogBox.entrySprites.Add (character);
						} else {
								dialogBox.entrySprites.Add (speaker);
						}
				}
				dialogBox.entrytext = text;
				dialogBox.Initialize ();
		}
}
