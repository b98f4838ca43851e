/*
 * Turns clicks on a shop screen's colliders into actions on the scene's ShopBrowseSetup, which
 * Start finds on the SceneLoad object. Each instance is configured by ButtonId. On mouse-up it
 * checks the setup's CurrentState, or the static CurrentMode for Yes and No, to decide whether to
 * navigate, confirm, buy, sell or equip, usually with a matching beep. The two scroll areas record
 * the press position in OnMouseDown and compare its x with the release position.
 */
using UnityEngine;

public class ShopBrowseInput : MonoBehaviour {

	/// <summary>
	/// Must equal one of the ids tested in OnMouseUp; any other id makes clicks do nothing.
	/// </summary>
	public string ButtonId = string.Empty;
	private Vector2 ScrollStart = new Vector2();
	private Vector2 ScrollEnd = new Vector2();
	
	private ShopBrowseSetup setupScript;
	
	// Use this for initialization
	void Start () {
		
		// Every handler below uses setupScript, so the scene needs a SceneLoad object holding a
		// ShopBrowseSetup.
		setupScript = GameObject.Find("SceneLoad").GetComponent<ShopBrowseSetup>();
		
	}

	void OnMouseDown() 
	{ 
		if (ButtonId == "ScrollArea1")
		{
			ScrollStart = Input.mousePosition ;
		}
		else if (ButtonId == "ScrollArea2") 
		{
			ScrollStart = Input.mousePosition ;
		}
	} 
	
	void OnMouseUp() {
		
		if (ButtonId == "Back") {

			// Browsing or InventoryEmpty leaves for Shop_Main. NotEnoughMoney or confirmation only
			// returns to browsing, and any other state ignores Back.
			switch ( setupScript.CurrentState )
			{
				case ShopBrowseSetup.ShopState.Thanks:
					// Do nothing. The back button is disabled and locked down
					// during the canvas in which we're showing a thank you message
					break;
				
				case ShopBrowseSetup.ShopState.Browsing:
				case ShopBrowseSetup.ShopState.InventoryEmpty:
					SfxPlayer.Instance.PlayBackOneScreenBeep();
					Application.LoadLevel("Shop_Main");
					break;

				case ShopBrowseSetup.ShopState.NotEnoughMoney:
				case ShopBrowseSetup.ShopState.TransationConfirmation:
					setupScript.DisplayBrowsing();
					break;
			}			
		
		} else if (ButtonId == "Buy") {

			// Buying takes two presses: the first in Browsing shows a confirmation, and a second
			// in TransationConfirmation completes the purchase.
			switch ( setupScript.CurrentState )
			{
				case ShopBrowseSetup.ShopState.Thanks:
				case ShopBrowseSetup.ShopState.InventoryEmpty:
				case ShopBrowseSetup.ShopState.NotEnoughMoney:
					// Do nothing. 
					break;

				case ShopBrowseSetup.ShopState.Browsing:
					setupScript.DisplayBuyConfirmation();
				break;

				case ShopBrowseSetup.ShopState.TransationConfirmation:
				SfxPlayer.Instance.PlayYesBeep();
					setupScript.BuyCurrentItem();
				break;				
			}
		
		} else if (ButtonId == "Sell") {

			switch ( setupScript.CurrentState )
			{
				case ShopBrowseSetup.ShopState.Thanks:
				case ShopBrowseSetup.ShopState.InventoryEmpty:
				case ShopBrowseSetup.ShopState.NotEnoughMoney:
					// Do nothing. 
					break;

				case ShopBrowseSetup.ShopState.Browsing:
					SfxPlayer.Instance.PlayMenuBeep();
					setupScript.DisplaySellConfirmation();
				break;

				case ShopBrowseSetup.ShopState.TransationConfirmation:
				SfxPlayer.Instance.PlayYesBeep();
					setupScript.SellCurrentItem();
				break;
			}
			
		} else if (ButtonId == "Yes") {

			// Yes is routed by mode, not state. In Buy mode, the EquipNow and SellOld states get
			// their own follow-up, and any other state buys the current item.
			switch ( ShopBrowseSetup.CurrentMode )
			{
				case ShopMode.Sell:
				SfxPlayer.Instance.PlayYesBeep();
					setupScript.SellCurrentItem();
					break;

				case ShopMode.Buy:
					if ( setupScript.CurrentState == ShopBrowseSetup.ShopState.EquipNow )
					{
				SfxPlayer.Instance.PlayYesBeep();
						setupScript.EquipCurrentItem();
					} else if ( setupScript.CurrentState == ShopBrowseSetup.ShopState.SellOld )
					{
				SfxPlayer.Instance.PlayYesBeep();
						setupScript.SellOld();
					} else
					{
				SfxPlayer.Instance.PlayYesBeep();
						setupScript.BuyCurrentItem();
					}
					break;
			}
			
		} else if (ButtonId == "No") {

			switch ( ShopBrowseSetup.CurrentMode )
			{
				case ShopMode.Sell:
					SfxPlayer.Instance.PlayNoBeep();
					setupScript.DisplayBrowsing();
					break;

				case ShopMode.Buy:
					SfxPlayer.Instance.PlayNoBeep();
					// Declining in EquipNow or SellOld goes through DisplayThankYou instead of
					// straight back to browsing.
					if ( setupScript.CurrentState == ShopBrowseSetup.ShopState.EquipNow || setupScript.CurrentState == ShopBrowseSetup.ShopState.SellOld )
					{
						setupScript.DisplayThankYou("DisplayBrowsing");
					} else
					{
						setupScript.DisplayBrowsing();
					}
					break;
			}		
		
		} else if (ButtonId == "ScrollArea1") {
			ScrollEnd = Input.mousePosition ;				
			
			// For example, a press at x 100 and release at 140 scrolls right. Equal x, as in a
			// plain tap, scrolls neither way, and nothing scrolls outside Browsing.
			if (ScrollEnd.x > ScrollStart.x) { //scroll to right
				if ( setupScript.CurrentState == ShopBrowseSetup.ShopState.Browsing )
				{
					setupScript.subCategoryMenu.ScrollRight();
					SfxPlayer.Instance.PlayMenuBeep();
				}
			} else if (ScrollEnd.x < ScrollStart.x) { //scroll to left
				if ( setupScript.CurrentState == ShopBrowseSetup.ShopState.Browsing )
				{
					setupScript.subCategoryMenu.ScrollLeft();
					SfxPlayer.Instance.PlayMenuBeep();
				}
			} 
			 
		} else if (ButtonId == "ScrollArea2") {
			// Same swipe test as ScrollArea1, but it moves the item menu instead of the
			// sub-category menu.
			ScrollEnd = Input.mousePosition ;				
			
			if (ScrollEnd.x > ScrollStart.x) { //scroll to right
				if ( setupScript.CurrentState == ShopBrowseSetup.ShopState.Browsing )
				{
					setupScript.itemMenu.ScrollRight();			
					SfxPlayer.Instance.PlayMenuBeep();
				}
			} else if (ScrollEnd.x < ScrollStart.x) { //scroll to left
				if ( setupScript.CurrentState == ShopBrowseSetup.ShopState.Browsing )
				{
					setupScript.itemMenu.ScrollLeft();			
					SfxPlayer.Instance.PlayMenuBeep();
				}
			} 				
		}		
	} 		
	
}
