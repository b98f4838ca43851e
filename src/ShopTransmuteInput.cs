/*
 * Handles clicks and horizontal drags on the transmute screen, moving it between the states held
 * in ShopTransmuteSetup.CurrentState. Back, Transmute, Yes and No act only in the states their
 * switches name, calling the setup script's Display methods or CombineItems. Two scroll areas
 * record the pointer on mouse down and compare it on mouse up to scroll their reagent menu one
 * step. During intro phase 2, leaving is blocked until the inventory holds a battle item.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ShopTransmuteInput : MonoBehaviour {
		
		private ShopTransmuteSetup setupScript;
		/// <summary>
		/// Set on mouse down over a scroll area; mouse up on the same area compares its x with
		/// ScrollEnd.x.
		/// </summary>
		private Vector2 ScrollStart = new Vector2();
		private Vector2 ScrollEnd = new Vector2();
		public string ButtonId = string.Empty;
		
		void Start() {
				setupScript = GameObject.Find("SceneLoad").GetComponent<ShopTransmuteSetup>();
		}

		void OnMouseDown() {
				if (ButtonId == "ScrollArea1") {
						ScrollStart = Input.mousePosition;
				} else if (ButtonId == "ScrollArea2") {
						ScrollStart = Input.mousePosition;
				}
		}

		void OnMouseUp()  {
				if (ButtonId == "Back") {
						switch (setupScript.CurrentState) {
						case ShopTransmuteSetup.ShopState.Browsing:
            case ShopTransmuteSetup.ShopState.InventoryEmpty:
                // During intro phase 2 the player may not leave until the crafted battle item
                // appears under the BattleItems key.
                if (GameData.IntroPhase == 2 && !GameData.CharacterInventory.ItemsBySubCategory.ContainsKey((int)ItemCategory.BattleItems)) {
                    SfxPlayer.Instance.PlayNoBeep();
                    setupScript.DisplayDontLeave();
                }else {
                    if (GameData.IntroPhase == 2 && GameData.CharacterInventory.ItemsBySubCategory.ContainsKey((int)ItemCategory.BattleItems)) {
                        // Crafting done: the intro moves to phase 3, so the main shop opens with
                        // its phase-3 conversation.
                        GameData.IntroPhase++;
                    }
                    SfxPlayer.Instance.PlayBackOneScreenBeep();
                    Application.LoadLevel("Shop_Main");
                }
                break;
						// Back from the confirmation or result screen returns to browsing.
						case ShopTransmuteSetup.ShopState.TransationConfirmation:
						case ShopTransmuteSetup.ShopState.ResultScreen:
								SfxPlayer.Instance.PlayNoBeep();
								setupScript.DisplayBrowsing();
								break;
						case ShopTransmuteSetup.ShopState.Loading: case ShopTransmuteSetup.ShopState.Thanks:
								break;
						}
				} else if (ButtonId == "Transmute") {
						// First press asks for confirmation; a second press while confirming
						// performs the combine.
						switch (setupScript.CurrentState) {
						case ShopTransmuteSetup.ShopState.Browsing:
								SfxPlayer.Instance.PlayMenuBeep();
								setupScript.DisplayTransmuteConfirmation();
								break;
						case ShopTransmuteSetup.ShopState.TransationConfirmation:
								SfxPlayer.Instance.PlayYesBeep();
								setupScript.CombineItems();
								break;
						case ShopTransmuteSetup.ShopState.Loading: case ShopTransmuteSetup.ShopState.ResultScreen: case ShopTransmuteSetup.ShopState.Thanks:   case ShopTransmuteSetup.ShopState.InventoryEmpty:
								break;
						}
				} else if (ButtonId == "Yes") {
						switch (setupScript.CurrentState) {
						case ShopTransmuteSetup.ShopState.ResultScreen:
								SfxPlayer.Instance.PlayYesBeep();
								setupScript.DisplayBrowsing();
								break;
						case ShopTransmuteSetup.ShopState.TransationConfirmation:
								SfxPlayer.Instance.PlayYesBeep();
								setupScript.CombineItems();
								break;
						case ShopTransmuteSetup.ShopState.Loading: case ShopTransmuteSetup.ShopState.Browsing: case ShopTransmuteSetup.ShopState.Thanks: case ShopTransmuteSetup.ShopState.InventoryEmpty:
								break;
						}
				} else if (ButtonId == "No") {
						// No returns to browsing whatever the current state.
						SfxPlayer.Instance.PlayNoBeep();
						setupScript.DisplayBrowsing();
				} else if (ButtonId == "ScrollArea1") {
						ScrollEnd = Input.mousePosition;
						// The drag direction decides the scroll: pressing at x 100 and releasing
						// at x 300 scrolls right, the reverse scrolls left, and an unchanged x
						// does nothing.
						if (ScrollEnd.x > ScrollStart.x) {
								// Scrolling is ignored outside the Browsing state so menus stay
								// fixed during confirmation and results.
								if (setupScript.CurrentState == ShopTransmuteSetup.ShopState.Browsing) {
										setupScript.reagentMenu1.ScrollRight();
										SfxPlayer.Instance.PlayMenuBeep();
								}
						} else if (ScrollEnd.x < ScrollStart.x) {
								if (setupScript.CurrentState == ShopTransmuteSetup.ShopState.Browsing) {
										setupScript.reagentMenu1.ScrollLeft();
										SfxPlayer.Instance.PlayMenuBeep();
								}
						}
				} else if (ButtonId == "ScrollArea2") {
						ScrollEnd = Input.mousePosition;
						if (ScrollEnd.x > ScrollStart.x) {
								if (setupScript.CurrentState == ShopTransmuteSetup.ShopState.Browsing) {
										setupScript.reagentMenu2.ScrollRight();
										SfxPlayer.Instance.PlayMenuBeep();
								}
						} else if (ScrollEnd.x < ScrollStart.x) {
								if (setupScript.CurrentState == ShopTransmuteSetup.ShopState.Browsing) {
										setupScript.reagentMenu2.ScrollLeft();
										SfxPlayer.Instance.PlayMenuBeep();
								}
						}
				}
		}
}
