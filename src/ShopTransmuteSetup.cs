using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// Shop state machine

// 1. Loading - Load the components and wait for componenets to load
// 2. Browsing - There is a list of selectable items and the user can select
// 3. Purchase screen - Once an item is selected, bring up the purchase screen
// 4. Result screen - Display what the user combined, briefly. Move back to browsing screen
// 5. Inventory empty - Accessed from browsing screen - Tell the user they don't have any reagents to combine
// 6. Thanks screen - A short message that closes itself after a delay

public class ShopTransmuteSetup : MonoBehaviour
{
    public enum ShopState {Loading,Browsing,TransationConfirmation,ResultScreen,Thanks,InventoryEmpty};

    private const int X2ReagentUsage = 17; // Usage of the reagent that doubles the result instead of producing an item

    public ScrollingItemMenu reagentMenu1;
    public ScrollingItemMenu reagentMenu2;
	public SpriteRenderer messageBoxFrame; // If it's enabled, we're in state ResultScreen, Thanks, InventoryEmpty, or TransationConfirmation
    public SpriteRenderer greyOverlay;
	public GUIText costLabel;
	public GUIText res1Text;
	public GUIText res2Text;
	public GUIText res3Text;
	public GUIText messageBoxLabel;
	public GUIText reagent1Label;
    public GUIText reagent2Label;
	public GUIText buyText;
	public GUIText backText;
	public BoxCollider2D btnBuyCollider;
    public BoxCollider2D btnBackCollider;
	public BoxCollider2D btnYesCollider;
	public BoxCollider2D btnNoCollider;
	public SpriteRenderer btnBuyRenderer;
    public SpriteRenderer btnBackRenderer;
	public SpriteRenderer btnYesRenderer;
	public SpriteRenderer btnNoRenderer;
	public SpriteRenderer iconBuy;
	public SpriteRenderer res1Renderer;
	public SpriteRenderer res2Renderer;
	public SpriteRenderer res3Renderer;

	private Reagent selectedReagent1; // The item highlighted in the first scrolling list
	private Reagent selectedReagent2; // The item highlighted in the second scrolling list
    public ShopState CurrentState;


    private BattleItem potentialItem1; // One of two potential items that would be generated
    private BattleItem potentialItem2; // One of two potential items that would be generated

	private bool potential1IsX2; // True if the first result of the transaction is x2 a certain potion - prevents using a null value for potential item
	private bool potential2IsX2; // True if the second result of the transaction is x2 a certain potion - prevents using a null value for potential item

	private void Start()
    {
        // This must run first, because every later call uses these fields.
        LoadComponents();
		this.iconBuy.enabled = true;
		this.btnBuyRenderer.enabled = true;

		buyText.text = "COMBINE";

        // Only list 1 is filled here. List 2 waits until Update sees a first selection, because
        // PopulateReagent2 needs selectedReagent1.
        PopulateReagent1();

		// The UpdateDescription call inside does nothing yet, as no reagent is selected.
		DisplayBrowsing();
    }

    // Update is called once per frame
    private void Update ()
    {
        // Go running back to the main menu when the user hits ESC

		if (Input.GetKeyUp (KeyCode.Escape)) 
        {
			switch (CurrentState) 
            {
                case ShopState.Browsing:
                case ShopState.InventoryEmpty:
                    // During intro step 2 the player may only leave once the inventory holds a
                    // spell. Leaving then advances the intro.
                    if (GameData.IntroPhase == 2) // Player is in step 2 of the intro
                    {
                        if (!GameData.CharacterInventory.ItemsBySubCategory.ContainsKey((int)ItemCategory.BattleItems))
                        {
                            // Display a message
                            DisplayDontLeave();
                            // DisplayDontLeave sets Thanks, so Escape is ignored until it
                            // auto-closes back to browsing.
                            return;
                        }
                        else // Player can leave
                        {
                            GameData.IntroPhase++;
                            Application.LoadLevel("Shop_Main");
                        }
                    }
                    else
                    {
                        Application.LoadLevel("Shop_Main");
                    }
                    break;
                // Escape on a confirmation or result returns to browsing instead of leaving the
                // shop.
                case ShopState.TransationConfirmation:
                case ShopState.ResultScreen:
				    DisplayBrowsing ();
				    break;
                // Escape does nothing while loading or while a timed message is showing.
                case ShopState.Loading:
                case ShopState.Thanks:
                    break;
			}

		} 

		bool updated = false;

		if (CurrentState == ShopState.Browsing)
        {
			Reagent newSelectedReagent1 = (Reagent)reagentMenu1.getSelectedValue ();

            // DisplayInventoryEmpty leaves the Browsing state, so this check does not run again
            // each frame.
            if (newSelectedReagent1 == null) // No reagents in inventory
            {
                DisplayInventoryEmpty();
                return;
            }

            // This compares references. A change in list 1 repopulates list 2 before list 2 is
            // read below, so the pair is never built against a stale first choice.
            if (newSelectedReagent1 != this.selectedReagent1) 
            {
                this.selectedReagent1 = newSelectedReagent1;
                // X2 reagents have no item of their own. The flag stands in for it, so
                // UpdateDescription and CombineItems never read the null item.
                if(selectedReagent1.Usage != X2ReagentUsage)
                {
                    potential1IsX2 = false;
                    potentialItem1 = DataAccess.GetBattleItemForUsage(selectedReagent1.Usage);
                }
                else
                {
                    potentialItem1 = null;
                    potential1IsX2 = true;
                }
 
                // Update the second scrolling list
                PopulateReagent2();
                updated = true;
            }

			Reagent newSelectedReagent2 = (Reagent)reagentMenu2.getSelectedValue ();

            if (newSelectedReagent2 == null) // No reagents in inventory
            {
                DisplayInventoryEmpty();
                return;
            }

            if (newSelectedReagent2 != this.selectedReagent2) 
            {
                this.selectedReagent2 = newSelectedReagent2;
                if(selectedReagent2.Usage != X2ReagentUsage)
                {
                    potential2IsX2 = false;
                    potentialItem2 = DataAccess.GetBattleItemForUsage(selectedReagent2.Usage);
                }
                else
                {
                    potentialItem2 = null;
                    potential2IsX2 = true;
                }
                updated = true;
            }

            if (updated)
            {
                UpdateDescription();
            }
        }
	}

    /// <summary>
    /// Fills list 1 with every reagent owned at least once.
    /// </summary>
    public void PopulateReagent1()
    {
        List<Reagent> newItemList = new List<Reagent>();

        if (GameData.CharacterInventory.ItemsBySubCategory.ContainsKey((int)ItemCategory.Reagent))
        {
            // Create the list of items
            foreach (Item i in GameData.CharacterInventory.ItemsBySubCategory[(int)ItemCategory.Reagent])
            {
                if (GameData.CharacterInventory.ItemQuantities[i.Id] > 0)
                {
                    // Only items that we own at least one of are added to the list
                    // If we don't own any of the items, we don't want to see it in the scrolling list
                    newItemList.Add((Reagent)i);
                }
            }
        }
        // Populate the scrolling item menu with the new item list and load the sprites

        reagentMenu1.values = new List<object>();
        reagentMenu1.spriteList = new List<Sprite>();

        // Selection resets to the first reagent, and Update picks up the change on the next frame.
        reagentMenu1.selectedIndex = 0;

        foreach (var i in newItemList)
        {
            reagentMenu1.values.Add(i);
            reagentMenu1.spriteList.Add(i.ItemSprite);
        }
    }

    public void PopulateReagent2()
    {
        // This keeps the player's position in list 2 across repopulates when it still fits. For
        // example, index 4 stays if five or more entries remain; otherwise it falls back to 0.
        int originalListIndex = reagentMenu2.selectedIndex;

        List<Reagent> newItemList = new List<Reagent>();

        if (GameData.CharacterInventory.ItemsBySubCategory.ContainsKey((int)ItemCategory.Reagent))
        {
            // Create the list of items
            foreach (Item i in GameData.CharacterInventory.ItemsBySubCategory[(int)ItemCategory.Reagent])
            {
                int availableOfFirst = 0;
                // This needs selectedReagent1 to be set. The first reagent is offered here again
                // only when at least two are owned, since a combine takes one from each list.
                if (GameData.CharacterInventory.ItemQuantities.ContainsKey(selectedReagent1.Id))
                {
                    availableOfFirst = GameData.CharacterInventory.ItemQuantities[selectedReagent1.Id];
                }

                if (i.Id != selectedReagent1.Id)
                {
                    // Any item except the one picked in the first list is allowed, so we can add it to the // second list
                    newItemList.Add((Reagent)i);
                }
                else if (availableOfFirst > 1)
                {
                    // We can allow this item, as we have enough of it to conduct transactions // Add it to the second list
                    newItemList.Add((Reagent)i);
                }
            }
        }
        // Populate the scrolling item menu with the new item list and load the sprites

        reagentMenu2.values = new List<object>();
        reagentMenu2.spriteList = new List<Sprite>();

        reagentMenu2.selectedIndex = 0;

        foreach (var i in newItemList)
        {
            reagentMenu2.values.Add(i);
            reagentMenu2.spriteList.Add(i.ItemSprite);
        }

        if (reagentMenu2.values.Count > originalListIndex)
        {
            reagentMenu2.selectedIndex = originalListIndex;
        }
    }

    /// <summary>
    /// Shows the held counts, reading a missing entry as 0, and the possible results for the
    /// current pair.
    /// </summary>
    public void UpdateDescription()
    {
        if (selectedReagent1 != null && selectedReagent2 != null)
        {
            // Update the reagent text
            if (GameData.CharacterInventory.ItemQuantities.ContainsKey(selectedReagent1.Id))
            {
                reagent1Label.text = selectedReagent1.Name + " x " + GameData.CharacterInventory.ItemQuantities[selectedReagent1.Id];
            }
            else
            {
                reagent1Label.text = selectedReagent1.Name + " x 0";
            }

            if (GameData.CharacterInventory.ItemQuantities.ContainsKey(selectedReagent2.Id))
            {
                reagent2Label.text = selectedReagent2.Name + " x " + GameData.CharacterInventory.ItemQuantities[selectedReagent2.Id];
            }
            else
            {
                reagent2Label.text = selectedReagent2.Name + " x 0";
            }

            // Both reagents share a usage, so they would yield the same item, and only the centre
            // slot 3 shows it. The x2 flags are checked too, because two x2 reagents also share a
            // usage but have no item to show.
            if (selectedReagent1.Usage == selectedReagent2.Usage && !potential1IsX2 && !potential2IsX2)
            {
                this.res1Text.text = string.Empty;
                this.res2Text.text = string.Empty;
                this.res3Text.text = potentialItem1.Name;

                this.res1Renderer.enabled = false;
                this.res2Renderer.enabled = false;
                this.res3Renderer.enabled = true;

                this.res3Renderer.sprite = potentialItem1.ItemSprite;
            }
            else if (!potential1IsX2 && !potential2IsX2)
            {
                this.res1Text.text = potentialItem1.Name;
                this.res2Text.text = potentialItem2.Name;
                this.res3Text.text = string.Empty;

                this.res1Renderer.enabled = true;
                this.res2Renderer.enabled = true;
                this.res3Renderer.enabled = false;

                this.res1Renderer.sprite = potentialItem1.ItemSprite;
                this.res2Renderer.sprite = potentialItem2.ItemSprite;
            }
            else if (potential1IsX2 && !potential2IsX2)
            {
                this.res1Text.text = potentialItem2.Name;
                this.res2Text.text = "x2";
                this.res3Text.text = string.Empty;

                this.res1Renderer.enabled = true;
                this.res2Renderer.enabled = true;
                this.res3Renderer.enabled = false;

                this.res1Renderer.sprite = potentialItem2.ItemSprite;
                this.res2Renderer.sprite = Resources.Load<Sprite>("Graphics/Items/x2");
            }
            else if (!potential1IsX2 && potential2IsX2)
            {
                this.res1Text.text = potentialItem1.Name;
                this.res2Text.text = "x2";
                this.res3Text.text = string.Empty;

                this.res1Renderer.enabled = true;
                this.res2Renderer.enabled = true;
                this.res3Renderer.enabled = false;

                this.res1Renderer.sprite = potentialItem1.ItemSprite;
                this.res2Renderer.sprite = Resources.Load<Sprite>("Graphics/Items/x2");
            }
            else if (potential1IsX2 && potential2IsX2)
            {
                this.res1Text.text = "Random";
                this.res2Text.text = "x4";
                this.res3Text.text = string.Empty;

                this.res1Renderer.enabled = true;
                this.res2Renderer.enabled = true;
                this.res3Renderer.enabled = false;

                this.res1Renderer.sprite = Resources.Load<Sprite>("Graphics/Items/Random");
                this.res2Renderer.sprite = Resources.Load<Sprite>("Graphics/Items/x4");
            }
        }
    }

    /// <summary>
    /// Consumes one of each selected reagent and adds the result. It does nothing unless both
    /// reagents are selected.
    /// </summary>
    public void CombineItems()
    {
        int quantity = 1;
        if (selectedReagent1 != null && selectedReagent2 != null)
        {
            // Loading makes Update skip the browsing checks and ignore Escape until
            // DisplayTransmuteResult moves to ResultScreen.
            CurrentState = ShopState.Loading;

            int seed = GameData.RNG.Next(100);
            BattleItem itemGenerated = null;

            if (!potential1IsX2 && !potential2IsX2)
            {
                // Half of the 100 possible seeds go to each side, so it is an even split between
                // the two reagents' items.
                if (seed < 50)
                {
                    itemGenerated = potentialItem1;
                }
                else
                {
                    itemGenerated = potentialItem2;
                }
            }
            else if (!potential1IsX2 && potential2IsX2)
            {
                itemGenerated = potentialItem1;
                quantity = 2;

            }
            else if (potential1IsX2 && !potential2IsX2)
            {
                itemGenerated = potentialItem2;
                quantity = 2;
            }
            else if (potential1IsX2 && potential2IsX2)
            {
                // With an exclusive upper bound, as System.Random has, this picks a usage from 1
                // to 9. Two x2 reagents together give four of that item.
                seed = (GameData.RNG.Next(9)) + 1;
                itemGenerated = DataAccess.GetBattleItemForUsage(seed);
                quantity = 4;
            }

            // The result is added before the reagents are removed. When both lists hold the same
            // reagent, two of it are taken; PopulateReagent2 only offers that pairing when more
            // than one is owned.
            GameData.CharacterInventory.Add(itemGenerated, quantity);
            GameData.CharacterInventory.Remove(selectedReagent1, 1);
            GameData.CharacterInventory.Remove(selectedReagent2, 1);

            int itemRemaining1 = 0;
            int itemRemaining2 = 0;

            if (GameData.CharacterInventory.ItemQuantities.ContainsKey(selectedReagent1.Id))
            {
                itemRemaining1 = GameData.CharacterInventory.ItemQuantities[selectedReagent1.Id];
            }
            if (GameData.CharacterInventory.ItemQuantities.ContainsKey(selectedReagent2.Id))
            {
                itemRemaining2 = GameData.CharacterInventory.ItemQuantities[selectedReagent2.Id];
            }

            // A count missing from ItemQuantities is read as 0, so a reagent whose entry was
            // removed still triggers the refresh.
            if (itemRemaining1 <= 0 || itemRemaining2 <= 0)
            {
                // One or both of the combination items have been used up - we need to refresh
                // both scrolling lists

                PopulateReagent1();
                PopulateReagent2();
            }
            else if (itemRemaining1 <= 1)
            {
                // The first item has only one more - that means that it can't be used in the second
                // scrolling list any more. We need to refresh that list to remove it

                PopulateReagent2();
            }

            DisplayTransmuteResult(selectedReagent1, selectedReagent2, itemGenerated, quantity);
        }
    }

    public void DisplayTransmuteResult(Reagent reagent1, Reagent reagent2, BattleItem itemGenerated, int quantity)
    {
        CurrentState = ShopState.ResultScreen;

        string messageBoxText = StringFormatter.PrettyPrint(reagent1.Name, false, true, true) + " and " + StringFormatter.PrettyPrint(reagent2.Name, false, true, false) + " were combined to create " + StringFormatter.PrettyPrint(itemGenerated.Name, true, true, false);
        if (quantity > 1)
        {
            messageBoxText += " x " + quantity;
        }

        // Usages of 10 and above are spells, so the message names them as such.
        if (itemGenerated.Usage >= 10)
        {
            messageBoxText += " spell";
        }

        // Yes and No are shown with the result, then No is hidden below so Yes alone dismisses the
        // message.
        ShowMessageBox(messageBoxText, false, false, true, true);

        this.btnNoCollider.enabled = false;
        this.btnNoRenderer.enabled = false;
    }

    public void DisplayInventoryEmpty()
    {
        CurrentState = ShopState.InventoryEmpty;

        // Get the empty sprite
        Texture2D texture = (Texture2D)Resources.Load("Graphics/Empty");
        Sprite emptySprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));

        Texture2D texture2 = (Texture2D)Resources.Load("Graphics/Empty_Small");
        Sprite emptySmallSprite = Sprite.Create(texture2, new Rect(0, 0, texture2.width, texture2.height), new Vector2(0.5f, 0.5f));

        // Each menu holds one null entry beside a placeholder sprite, so no reagent can be picked.
        this.reagentMenu1.values = new List<object>() { null };
        this.reagentMenu2.values = new List<object>() { null };

        this.reagentMenu1.spriteList = new List<Sprite>() { emptySmallSprite };
        this.reagentMenu2.spriteList = new List<Sprite>() { emptySprite };

        this.reagentMenu1.selectedIndex = 0;
        this.reagentMenu2.selectedIndex = 0;

        this.reagent1Label.text = "Empty";

        ShowMessageBox("You do not have enough reagents to perform a combination...", true, true, false, false);
        this.reagent2Label.text = "Empty";

        // Buy and back stay enabled so the player can still leave. The back text is re-coloured
        // after ShowMessageBox greyed it.
        this.btnBackRenderer.sortingOrder = 7;

        backText.color = Color.blue;
    }

    public void DisplayThankYou(string nextFunctionCall)
    {
        CurrentState = ShopState.Thanks;

        this.ShowMessageBox("Let me know if you need anything else", false, false, false, false, true, 0.5f, nextFunctionCall);
    }

	public void DisplayTransmuteConfirmation()
	{
		CurrentState = ShopState.TransationConfirmation;

        string messageBoxText = "Combine " + StringFormatter.PrettyPrint(selectedReagent1.Name, false, true, false) + " and " + StringFormatter.PrettyPrint(selectedReagent2.Name, false, true, false) + "?";

        ShowMessageBox(messageBoxText, false, false, true, true);
	}

	public void DisplayDontLeave()
	{
        CurrentState = ShopState.Thanks;

        string messageBoxText = "Don't leave yet, combine the items I gave you";

        // Thanks makes Escape a no-op while the message is up. DisplayBrowsing is invoked by name
        // after 1 second, so renaming it breaks the auto-close.
        this.ShowMessageBox(messageBoxText, false, false, false, enableConfirmationButtons: false, autoClose: true, autoCloseDelay : 1f, autoCloseFunction: "DisplayBrowsing");
    }

	public void DisplayBrowsing()
	{
        CurrentState = ShopState.Browsing;

        HideMessageBox();
	}

    private void ShowMessageBox(string messageBoxText, bool enableActionButton, bool enableBackButton, bool showConfirmationButtons, bool enableConfirmationButtons = false, 
                                bool autoClose = false, float autoCloseDelay = 0, string autoCloseFunction = "")
    {
        // This greys the shop text behind the overlay; HideMessageBox restores these colours.
        backText.color = new Color(0.05f, 0.05f, 0.05f);
        buyText.color = new Color(0.05f, 0.05f, 0.05f);
        // reagent2Label stays cleared while the box is up; HideMessageBox refills it through
        // UpdateDescription.
        this.reagent2Label.text = string.Empty;

        this.greyOverlay.enabled = true;
        costLabel.text = string.Empty;

        this.reagent1Label.color = new Color(0.05f, 0.05f, 0.05f);
        this.reagent2Label.color = new Color(0.05f, 0.05f, 0.05f);

        SetButtonState(enableActionButton, enableBackButton, showConfirmationButtons, enableConfirmationButtons);

        this.messageBoxLabel.text = messageBoxText;

        this.messageBoxLabel.GetComponent<StringFormatter>().FormatText();
        this.messageBoxFrame.enabled = true;

        this.res1Text.text = string.Empty;
        this.res2Text.text = string.Empty;
        this.res3Text.text = string.Empty;
        this.res1Renderer.enabled = false;
        this.res2Renderer.enabled = false;
        this.res3Renderer.enabled = false;

        // Invoke looks the method up by name on this component, so the name must match a
        // parameterless method exactly.
        if (autoClose)
        {
            // NOTE: There is no way to pass an argument to the function, it will always be called with no args!
            this.Invoke(autoCloseFunction, autoCloseDelay);
        }
    }

    private void HideMessageBox()
    {
        backText.color = Color.blue;
        buyText.color = new Color(0, 0.25f, 0);

        reagent1Label.color = Color.white;
        this.reagent2Label.color = Color.white;

        // This runs before the frame is hidden, so the labels and result slots cleared by
        // ShowMessageBox are redrawn. It does nothing while either selected reagent is null.
        this.UpdateDescription();

        this.messageBoxLabel.text = string.Empty;
        this.messageBoxFrame.enabled = false;
        this.greyOverlay.enabled = false;

        // This is the browsing layout: buy and back are active, Yes and No are hidden.
        SetButtonState(true, true, false, false);
    }

    private void SetButtonState(bool actionButtonEnabled, bool backButtonEnabled, bool yesNoVisible, bool yesNoEnabled)
    {
        this.btnBuyCollider.enabled = actionButtonEnabled;
        this.btnBackCollider.enabled = backButtonEnabled;

        this.btnYesCollider.enabled = yesNoEnabled;
        this.btnYesRenderer.enabled = yesNoVisible;
        this.btnNoCollider.enabled = yesNoEnabled;
        this.btnNoRenderer.enabled = yesNoVisible;
    }

	// LoadComponents()
	// Load all the required components in the module - this only really needs to be run if some of the
	// components have not already been loaded properly
	//
	// Parameters: None
	//
	// Returns: Nothing
	private void LoadComponents()
	{
		// These are fallback lookups by scene object name, used only for fields not set in the
		// Inspector. A missing object makes GameObject.Find return null and GetComponent throw.
		if (this.buyText == null)
		{
			this.buyText = GameObject.Find("BuyText").GetComponent<GUIText>();
		}
		if (this.backText == null)
		{
			this.backText = GameObject.Find("BackText").GetComponent<GUIText>();
		}

		if (this.res1Text == null)
		{
			this.res1Text = GameObject.Find("res1txt").GetComponent<GUIText>();
		}
		if (this.res2Text == null)
		{
			this.res2Text = GameObject.Find("res2txt").GetComponent<GUIText>();
		}
		if (this.res3Text == null)
		{
			this.res3Text = GameObject.Find("res3txt").GetComponent<GUIText>();
		}

		if (this.res1Renderer == null)
		{
			this.res1Renderer = GameObject.Find("res1").GetComponent<SpriteRenderer>();
		}
		if (this.res2Renderer == null)
		{
			this.res2Renderer = GameObject.Find("res2").GetComponent<SpriteRenderer>();
		}
		if (this.res3Renderer == null)
		{
			this.res3Renderer = GameObject.Find("res3").GetComponent<SpriteRenderer>();
		}

		if (this.reagentMenu1 == null)
		{
			this.reagentMenu1 = GameObject.Find("IngredientSubTypeScrollingList").GetComponent<ScrollingItemMenu>();
		}
		if (this.reagentMenu2 == null)
		{
			this.reagentMenu2 = GameObject.Find("IngredientScrollingList").GetComponent<ScrollingItemMenu>();
		}
		if (this.costLabel == null)
		{
			this.costLabel = GameObject.Find("CostLabel").GetComponent<GUIText>();
		}
		if (this.messageBoxLabel == null)
		{
			this.messageBoxLabel = GameObject.Find("MessageBoxLabel").GetComponent<GUIText>();
		}
        if (this.reagent1Label == null)
		{
			this.reagent1Label = GameObject.Find("SubcategoryText").GetComponent<GUIText>();
		}
		if (this.reagent2Label == null)
		{
			this.reagent2Label = GameObject.Find("ItemText").GetComponent<GUIText>();
		}
		if (this.messageBoxFrame == null)
		{
			this.messageBoxFrame = GameObject.Find("MessageBoxBackground").GetComponent<SpriteRenderer>();
		}
		if (this.greyOverlay == null)
		{
			this.greyOverlay = GameObject.Find("GreyOverlay").GetComponent<SpriteRenderer>();
		}
		if (this.btnBuyCollider == null)
		{
			this.btnBuyCollider = GameObject.Find("btnBuy").GetComponent<BoxCollider2D>();
		}
		if (this.btnYesCollider == null)
		{
			this.btnYesCollider = GameObject.Find("btnYes").GetComponent<BoxCollider2D>();
		}
		if (this.btnNoCollider == null)
		{
			this.btnNoCollider = GameObject.Find("btnNo").GetComponent<BoxCollider2D>();
		}
        if (this.btnBackCollider == null)
        {
            this.btnBackCollider = GameObject.Find("btnBack").GetComponent<BoxCollider2D>();
        }
		if (this.btnBuyRenderer == null)
		{
			this.btnBuyRenderer = GameObject.Find("btnBuy").GetComponent<SpriteRenderer>();
		}
		if (this.btnYesRenderer == null)
		{
			this.btnYesRenderer = GameObject.Find("btnYes").GetComponent<SpriteRenderer>();
		}
		if (this.btnNoRenderer == null)
		{
			this.btnNoRenderer = GameObject.Find("btnNo").GetComponent<SpriteRenderer>();
		}
        if (this.btnBackRenderer == null)
        {
            this.btnBackRenderer = GameObject.Find("btnBack").GetComponent<SpriteRenderer>();
        }
        if (this.iconBuy == null)
		{
			this.iconBuy = GameObject.Find("iconBuy").GetComponent<SpriteRenderer>();
		}
	}
}
