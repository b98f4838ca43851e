/*
 * Turns clicks on the main shop screen's buttons into shop actions, choosing the branch from the
 * public ButtonId string and the shared GameData.IntroPhase value. In normal play (IntroPhase zero
 * or below) the buttons open the browse or transmute scenes, show shopkeeper chatter, or save and
 * return to the city map. During intro phases 2, 3 and 7 most buttons are refused with a hint
 * line, routed through the ShopMainSetup script found on the "SceneLoad" object. A dialog that is
 * still playing gets the first click, and for some buttons and phases that click does nothing
 * else.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class ShopMainInput : MonoBehaviour {

		private ShopMainSetup setupScript;
		/// <summary>
		/// Compared case-sensitively against "Buy", "Sell", "Talk", "Help", "Transmute" and "Back";
		/// any other value leaves the click doing nothing beyond advancing an unfinished dialog.
		/// </summary>
		public string ButtonId = string.Empty;
		
		// Use this for initialization
		void Start ()
		{
				// The lookup runs only when no setup script is already held, so a reference
				// already present is kept; every branch below that makes the shopkeeper talk
				// depends on it.
				if (setupScript == null) {
						setupScript = GameObject.Find ("SceneLoad").GetComponent<ShopMainSetup> ();
				}
		}
		
		private void OnMouseUp ()
		{
		// While the dialog window still has text to show, the click first advances it.
		if (!(GameObject.Find ("DialogWindow").GetComponent<DialogBox> ().IsDone())) {
						GameObject.Find ("DialogWindow").GetComponent<DialogBox> ().Action ();
						// Talk and Help, and any button during intro phases 2, 3 or 7, stop here
						// so the click only advances text; in normal play a Buy, Sell, Transmute
						// or Back click also carries on to its action below.
						if (ButtonId == "Talk" || ButtonId == "Help" || GameData.IntroPhase == 2 || GameData.IntroPhase == 3 || GameData.IntroPhase == 7) {
								return;
						}
				}

				if (ButtonId == "Buy") {
						// Phase zero or below is normal play; phases 2, 3 and 7 get a refusal and
						// a hint, and any other phase makes this button do nothing.
						if (GameData.IntroPhase <= 0) {
								ShopBrowseSetup.CurrentMode = ShopMode.Buy;
								SfxPlayer.Instance.PlayMenuBeep ();
								SceneManager.LoadScene ("Shop_Browse");
						} else if (GameData.IntroPhase == 2) {
								SfxPlayer.Instance.PlayNoBeep ();
								setupScript.MakeShopOwnerTalk (new List<string> () {
										"Now is not the time for shopping,  try combining the two shells I gave you."
								});
						} else if (GameData.IntroPhase == 3) {
								SfxPlayer.Instance.PlayNoBeep ();
								setupScript.MakeShopOwnerTalk (new List<string> () {
										"Now is not the time for shopping,  go help that animal."
								});
						} else if (GameData.IntroPhase == 7) {
								SfxPlayer.Instance.PlayNoBeep ();
								setupScript.MakeShopOwnerTalk (new List<string> () {
										"Now is not the time for shopping, go get some rest at the temple"
								});
						}
				} else if (ButtonId == "Sell") {
						if (GameData.IntroPhase <= 0) {
								// With no main categories in the inventory there is nothing to
								// sell, so the sell screen is not opened.
								if (GameData.CharacterInventory.MainCategories.Count <= 0) {
										SfxPlayer.Instance.PlayNoBeep ();
										setupScript.MakeShopOwnerTalk (new List<string> () {
												"Oh... your inventory is empty!"
										});
								} else {
										SfxPlayer.Instance.PlayMenuBeep ();
										ShopBrowseSetup.CurrentMode = ShopMode.Sell;
										SceneManager.LoadScene ("Shop_Browse");
								}
						} else if (GameData.IntroPhase == 2) {
								SfxPlayer.Instance.PlayNoBeep ();
								setupScript.MakeShopOwnerTalk (new List<string> () {
										"Now is not the time for shopping,  try combining the two shells I gave you."
								});
						} else if (GameData.IntroPhase == 3) {
								SfxPlayer.Instance.PlayNoBeep ();
								setupScript.MakeShopOwnerTalk (new List<string> () {
										"Now is not the time for shopping,  go help that animal."
								});
						} else if (GameData.IntroPhase == 7) {
								SfxPlayer.Instance.PlayNoBeep ();
								setupScript.MakeShopOwnerTalk (new List<string> () {
										"Now is not the time for shopping, go get some rest at the temple"
								});
						}
				} else if (ButtonId == "Talk") {
						SfxPlayer.Instance.PlayMenuBeep ();
						if (GameData.IntroPhase <= 0) {
								List<string> phrases = new List<string> ();
								// The upper bound of Next is the tip count, so the index stays
								// inside the list; for example, with 4 tips it picks one of
								// indexes 0 to 3.
								phrases.Add (GameData.AvailableTips[GameData.RNG.Next (0, GameData.AvailableTips.Count)]);
								setupScript.MakeShopOwnerTalk (phrases);
						} else if (GameData.IntroPhase == 2) {
								setupScript.MakeShopOwnerTalk (new List<string> () {
										"Try combining the two shells I gave you."
								});
						} else if (GameData.IntroPhase == 3) {
								setupScript.MakeShopOwnerTalk (new List<string> () {
										"Click on \"Back to map\" to return to the main screen."
								});
						} else if (GameData.IntroPhase == 7) {
								setupScript.MakeShopOwnerTalk (new List<string> () {
										"Click on \"Back to map\" to return to the main screen. Then go get some rest at the temple"
								});
						}
				} else if (ButtonId == "Help") {
						if (GameData.IntroPhase <= 0) {
								SfxPlayer.Instance.PlayMenuBeep ();
								// The switch below has one line for each result from 0 to 9; any
								// other value falls to the default entry.
								int randomResponse = GameData.RNG.Next (0, 10);
								List<string> phrases = new List<string> ();
								switch (randomResponse) {
								case 0:
										phrases.Add ("I made myself a tuna sandwitch but after eating it, I realized I never had any tuna to begin with...");
										break;
								case 1:
										phrases.Add ("Going out for a walk always makes me feel better.");
										break;
								case 2:
										phrases.Add ("I think it's important to rest a bit once in a while.");
										break;
								case 3:
										phrases.Add ("I think I should re-decorate the store, but it's just too much work!");
										break;
								case 4:
										phrases.Add ("Did you know a day on Mercury lasts for 1408 hours? Same as a Monday on earth");
										break;
								case 5:
										phrases.Add ("Ahhhh, I remember the good old days were there were only 256 colors.");
										break;
								case 6:
										phrases.Add ("There exists legends of humans using something called \"Magic\" in ancient times.");
										break;
								case 7:
										phrases.Add ("I want to start selling potions but the legal paperwork is incredibly complicated.");
										break;
								case 8:
										phrases.Add ("It's not often that you see an RPG without a princess.");
										break;
								case 9:
										phrases.Add ("I AM ERROR");
										break;
								default:
										phrases.Add ("BUG");
										break;
								}
								setupScript.MakeShopOwnerTalk (phrases);
						} else if (GameData.IntroPhase == 2) {
								SfxPlayer.Instance.PlayNoBeep ();
								setupScript.MakeShopOwnerTalk (new List<string> () {
										"Now is not the time to chat. Try combining the two shells I gave you."
								});
						} else if (GameData.IntroPhase == 3) {
								SfxPlayer.Instance.PlayNoBeep ();
								setupScript.MakeShopOwnerTalk (new List<string> () {
										"Now is not the time to chat.  Go help that animal"
								});
						} else if (GameData.IntroPhase == 7) {
								SfxPlayer.Instance.PlayNoBeep ();
								setupScript.MakeShopOwnerTalk (new List<string> () {
										"You are still hurt.  Go get some rest at the temple"
								});
						}
				} else if (ButtonId == "Transmute") {
						// Phase 2 is allowed through because its hint asks the player to combine
						// shells, which happens on the transmute screen.
						if (GameData.IntroPhase <= 0 || GameData.IntroPhase == 2) {
								SfxPlayer.Instance.PlayMenuBeep ();
								SceneManager.LoadScene ("Shop_Transmute");
						} else if (GameData.IntroPhase == 3) {
								SfxPlayer.Instance.PlayNoBeep ();
								setupScript.MakeShopOwnerTalk (new List<string> () {
										"Now is not the time for this.  Go help that animal"
								});
						} else if (GameData.IntroPhase == 7) {
								SfxPlayer.Instance.PlayNoBeep ();
								setupScript.MakeShopOwnerTalk (new List<string> () {
										"Now is not the time for this.  Go get some rest at the temple"
								});
						}
				} else if (ButtonId == "Back") {
						// Only normal play saves before leaving; the intro exits below go to the
						// map without saving.
						if (GameData.IntroPhase <= 0) {
								SfxPlayer.Instance.PlayBackToMapBeep ();
								SaveDataManager.Instance.Save();
								SceneManager.LoadScene ("CityMapScene");
						} else if (GameData.IntroPhase == 2) {
								SfxPlayer.Instance.PlayNoBeep ();
								setupScript.MakeShopOwnerTalk (new List<string> () {
										"Don't leave yet. Try combining the two shells I gave you."
								});
						} else if (GameData.IntroPhase == 3) {
								SfxPlayer.Instance.PlayBackToMapBeep ();
								// Phase 3 advances only the intro step, leaving IntroPhase
								// unchanged.
								GameData.IntroStep++;
								SceneManager.LoadScene ("CityMapScene");
						} else if (GameData.IntroPhase == 7) {
								SfxPlayer.Instance.PlayBackToMapBeep ();
								// Phase 7 moves the intro on to phase 8 and also advances the step
								// before the map loads.
								GameData.IntroPhase ++;
								GameData.IntroStep++;
								SceneManager.LoadScene ("CityMapScene");
						}
				}
		}
}
