/*
 * Runs the shop's browse screen, where the player buys from the shop's stock or sells from their
 * own inventory, depending on the static mode set before the scene starts. Start resolves scene
 * references, fills the subcategory menu and switches to browsing. Each frame while browsing,
 * Update reads both scrolling menus, rebuilds the item menu when the subcategory changes and
 * refreshes the name, price and stat labels. Buy, sell, equip and sell-old actions move items
 * between GameData's shop and character inventories, adjust gold and rebuild the menus. Every
 * prompt goes through ShowMessageBox and HideMessageBox, and CurrentState decides whether Update
 * acts on the menus.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ShopBrowseSetup : MonoBehaviour
{
    /// <summary>
    /// Screen states. Update reads the menus only in Browsing. Every other state marks a prompt, a
    /// rebuild in progress or an empty screen, and leaves the menus untouched.
    /// </summary>
    public enum ShopState
    {
        Loading,
        Browsing,
        TransationConfirmation,
        Thanks,
        EquipNow,
        NotEnoughMoney,
        InventoryEmpty,
        SellOld

    }
    public ScrollingItemMenu subCategoryMenu;
    public ScrollingItemMenu itemMenu;
    public SpriteRenderer messageBoxFrame;
    public SpriteRenderer greyOverlay;

    public GUIText costLabel;
    public GUIText messageBoxLabel;
    public GUIText subcategoryLabel;
    public GUIText itemLabel;

    public GUIText sellText;
    public GUIText buyText;
    public GUIText backText;
   
    public BoxCollider2D btnBuyCollider;
    public BoxCollider2D btnSellCollider;
    public BoxCollider2D btnBackCollider;
    public BoxCollider2D btnYesCollider;
    public BoxCollider2D btnNoCollider;

    public SpriteRenderer btnBuyRenderer;
    public SpriteRenderer btnSellRenderer;
    public SpriteRenderer btnBackRenderer;
    public SpriteRenderer btnYesRenderer;
    public SpriteRenderer btnNoRenderer;

    public SpriteRenderer iconBuy;
    public SpriteRenderer iconSell;

    public SpriteRenderer icon1, icon2, icon3, icon4;
    /// <summary>
    /// Private and not serialized, so these stay null until LoadComponents finds them by name. They
    /// show the weapon or armor stat values next to icon1 to icon4.
    /// </summary>
    GUIText txt1, txt2, txt3, txt4;

    /// <summary>
    /// Static, so its value comes from whatever set it before this scene loaded. It chooses which
    /// inventory is listed, which action button is shown and how prices are computed.
    /// </summary>
    public static ShopMode CurrentMode;
    
    public ShopState CurrentState = ShopState.Loading;
    /// <summary>
    /// Id of the subcategory just bought from. PopulateSubCategory uses it to reselect that
    /// subcategory after a rebuild. -1 matches no subcategory, so the selection stays at index 0.
    /// </summary>
    public int AffectedSubcategoryId = -1;

    /// <summary>
    /// Last values read from the two menus. Update compares them by reference to notice a new
    /// selection, and the actions read them as the current choice.
    /// </summary>
    object selectedSubCategory;
    object selectedItem;
    /// <summary>
    /// Item taken out of an equipment slot by EquipCurrentItem. DisplaySellOld and SellOld offer
    /// and sell it. DisplayEquipNow resets it to null before each equip.
    /// </summary>
    private Item ItemJustRemoved;

    
    void Start()
    {
        // Must run first, because every step below uses the fields it fills.
        LoadComponents();

        // Shows only the button and icon for the current mode and disables the other button's
        // collider. SetButtonState keeps that collider disabled afterwards.
        if (CurrentMode == ShopMode.Sell)
        {

            iconSell.enabled = true;
            btnSellRenderer.enabled = true;
            sellText.text = "SELL";

            iconBuy.enabled = false;
            btnBuyRenderer.enabled = false;
            btnBuyCollider.enabled = false;

            buyText.text = string.Empty;
        }
        else if (CurrentMode == ShopMode.Buy)
        {

            iconBuy.enabled = true;
            btnBuyRenderer.enabled = true;
            buyText.text = "BUY";
            iconSell.enabled = false;
            btnSellRenderer.enabled = false;
            btnSellCollider.enabled = false;

            sellText.text = string.Empty;
        }

        PopulateSubCategory();
        // Leaves the Loading state and hides any message box so input is accepted.
        DisplayBrowsing();
    }

    void Update()
    {



        // Escape first closes an open prompt, which the grey overlay marks. Only when no prompt is
        // open does it leave for the main shop scene.
        if (Input.GetKeyUp(KeyCode.Escape))
        {

            if (greyOverlay.enabled == true)
            {
                DisplayBrowsing();
            }
            else
            {
                SceneManager.LoadScene("Shop_Main");
            }
        }

        //go ahead and return if we're not browsing.
        bool somethingChanged = false;

        // Prompts, rebuilds and empty screens keep CurrentState off Browsing, so nothing below
        // runs while they are shown.
        if (CurrentState != ShopState.Browsing)
        {
            return;
        }


        //make sure there is an inventory for us to display.
        if (CurrentMode == ShopMode.Buy && GameData.EquipmentStore.ShopInventory.ItemQuantities.Count == 0)
        {
            // The sold-out screen changes the state away from Browsing, so this check runs once
            // rather than every frame.
            DisplayShopSoldOut();
            return;
        }


        //right here, we should have a subinventory.
        object newSubCategory = subCategoryMenu.getSelectedValue();

        // A null value is the placeholder entry the empty screens put in the menu.
        if (newSubCategory == null)
        {
            //we selected an empty subcategory - display some message and return;
            DisplayInventoryEmpty();
            return;

        }

        // Reference comparison. Only a different subcategory object triggers a rebuild of the item
        // menu, which then changes the selected item too.
        if (newSubCategory != selectedSubCategory)
        {
            selectedSubCategory = newSubCategory;
            PopulateIngredient();
            somethingChanged = true;
        }

        //by now we should have an ingredient menu.

        object iItem = itemMenu.getSelectedValue();

        if (iItem != selectedItem)
        {
            selectedItem = iItem;
            somethingChanged = true;
        }

        // The labels are refreshed only when a selection changes, not on every frame.
        if (somethingChanged)
        {

            //the subcategory or the item changed - go update the description.
            UpdateDescription();
        }

    }


    /// <summary>
    /// Rebuilds the subcategory menu from all subcategory lists of the chosen inventory, flattened
    /// into one list. The values and spriteList entries are added at the same index, so entry i's
    /// sprite belongs to entry i.
    /// </summary>
    public void PopulateSubCategory()
    {
        List<Subcategory> subCategoryToAdd = new List<Subcategory>();

        if (CurrentMode == ShopMode.Buy)
        {

            //get all tools and equipements from the shop inventory.
            foreach (KeyValuePair<int, List<Subcategory>> entry in GameData.EquipmentStore.ShopInventory.SubCategories)
            {

                foreach (Subcategory sb in entry.Value)
                {
                    subCategoryToAdd.Add(sb);

                }

            }
        }
        else if (CurrentMode == ShopMode.Sell)
        {


            //get all tools and equipements from the character inventory.
            foreach (KeyValuePair<int, List<Subcategory>> entry in GameData.CharacterInventory.SubCategories)
            {
                foreach (Subcategory sb in entry.Value)
                {
                    //remove the quest collectibles - we can't sell them.
                    if (sb.Id == (int)ItemCategory.Reserved_1 || sb.Id == (int)ItemCategory.Reserved_2 || sb.Id == (int)ItemCategory.Reagent)
                    {
                        continue;
                    }

                    subCategoryToAdd.Add(sb);

                }

            }

        }

        subCategoryMenu.values = new List<object>();
        subCategoryMenu.spriteList = new List<Sprite>();
        // Defaults to the first entry. The loop below moves the selection to the subcategory last
        // bought from, if it is still listed.
        subCategoryMenu.selectedIndex = 0;


        int i = 0;
        foreach (Subcategory submenu in subCategoryToAdd)
        {


            if (submenu.Id == AffectedSubcategoryId)
            {
                subCategoryMenu.selectedIndex = i;
            }

            subCategoryMenu.values.Add(submenu);
            subCategoryMenu.spriteList.Add(submenu.CategorySprite);
            i++;
        }



    }


    /// <summary>
    /// Fills the item menu for the subcategory currently selected in the menu itself, not the
    /// cached selectedSubCategory field. Callers therefore run it after that menu's selection is
    /// final.
    /// </summary>
    public void PopulateIngredient()
    {


        int currentSubcategoryKey = (subCategoryMenu.getSelectedValue() as Subcategory).Id;
        List<Item> itemsToAdd = new List<Item>();

        if (CurrentMode == ShopMode.Buy)
        {

            // The list is looked up directly by subcategory id in the inventory for the current
            // mode.
            itemsToAdd = GameData.EquipmentStore.ShopInventory.ItemsBySubCategory[currentSubcategoryKey];
        }
        else if (CurrentMode == ShopMode.Sell)
        {

            itemsToAdd = GameData.CharacterInventory.ItemsBySubCategory[currentSubcategoryKey];
        }


        itemMenu.values = new List<object>();
        itemMenu.spriteList = new List<Sprite>();
        itemMenu.selectedIndex = 0;

        foreach (Item itm in itemsToAdd)
        {

            itemMenu.values.Add(itm);
            itemMenu.spriteList.Add(itm.ItemSprite);

        }
        // Replaces the 0 set above, so the selection ends on the last item added. For example,
        // with three items the selected index is 2.
        itemMenu.selectedIndex = itemsToAdd.Count - 1;
    }


    /// <summary>
    /// Fills the subcategory, item and price labels and the stat block. When either cached
    /// selection is null it changes nothing.
    /// </summary>
    public void UpdateDescription()
    {

        if (selectedSubCategory != null && selectedItem != null)
        {

            subcategoryLabel.text = (selectedSubCategory as Subcategory).Name;

            itemLabel.text = (selectedItem as Item).Name;


            if (CurrentMode == ShopMode.Buy)
            {
                costLabel.text = (selectedItem as Item).Cost.ToString("0 $");
            }
            else if (CurrentMode == ShopMode.Sell)
            {
                // Sell price is the cost divided by GameData.SellConstant, rounded down, and never
                // below 1. For example, a cost of 25 with a constant of 2 gives 12, and a cost of
                // 1 gives 0, which is raised to 1. DisplaySellConfirmation, SellCurrentItem and
                // the sell-old path use the same formula.
                int sellValue = Math.Max(1, (int)Math.Floor((double)((selectedItem as Item).Cost / GameData.SellConstant)));
                costLabel.text = sellValue.ToString("0 $");
            }


            displayItemStats((selectedItem as Item));
        }
    }


    /// <summary>
    /// Chooses one of three layouts by subcategory id. Weapons show attack and dexterity in slots 1
    /// and 2, the four armor subcategories show defense and evade in slots 3 and 4, and anything
    /// else shows no stats.
    /// </summary>
    private void displayItemStats(Item itemToDescribe)
    {

        if (itemToDescribe.Subcategory.Id == (int)ItemCategory.Weapons)
        {

            //weapon
            icon1.enabled = true;
            icon2.enabled = true;
            icon3.enabled = false;
            icon4.enabled = false;


            // Each stat reads as value then difference, for example "7 (+2)". The two are computed
            // separately from the equipped gear.
            txt1.text = (itemToDescribe as Weapon).Attack + " (" + calculateDamageDelta(itemToDescribe) + ")";
            txt1.GetComponent<StringFormatter>().FormatText(true);

            txt2.text = (itemToDescribe as Weapon).Dexterity + " (" + calculateDexterityDelta(itemToDescribe) + ")";
            txt2.GetComponent<StringFormatter>().FormatText(true);

            txt3.text = string.Empty;
            txt4.text = string.Empty;


        }
        else if (itemToDescribe.Subcategory.Id == (int)ItemCategory.Helmets || itemToDescribe.Subcategory.Id == (int)ItemCategory.BodyArmor || itemToDescribe.Subcategory.Id == (int)ItemCategory.Footwear || itemToDescribe.Subcategory.Id == (int)ItemCategory.Shields)
        {
            //armor

            icon1.enabled = false;
            icon2.enabled = false;
            icon3.enabled = true;
            icon4.enabled = true;

            txt1.text = string.Empty;
            txt2.text = string.Empty;

            txt3.text = (itemToDescribe as Armor).Defense + " (" + calculateDrDelta(itemToDescribe) + ")";
            txt3.GetComponent<StringFormatter>().FormatText(true);

            txt4.text = (itemToDescribe as Armor).Evade + " (" + calculateEvadeDelta(itemToDescribe) + ")";
            txt4.GetComponent<StringFormatter>().FormatText(true);



        }
        else
        {

            //wearable items such as small ring.
            icon1.enabled = false;
            icon2.enabled = false;
            icon3.enabled = false;
            icon4.enabled = false;

            txt1.text = string.Empty;
            txt2.text = string.Empty;
            txt3.text = string.Empty;
            txt4.text = string.Empty;

        }

        

    }
    
  
    /// <summary>
    /// Difference between this armor's defense and that of the item worn in the same slot. An empty
    /// slot counts as 0, so the full defense shows as a gain. For example, a new helmet with 5
    /// against a worn helmet with 3 gives "+2".
    /// </summary>
    private string calculateDrDelta(Item itemToDescribe)
    {
        int defenseDelta = (itemToDescribe as Armor).Defense;
        if (itemToDescribe.Subcategory.Id == (int)ItemCategory.Helmets && GameData.EquippedHelmet != null)
        {
            defenseDelta -= GameData.EquippedHelmet.Defense;
        }
        else if (itemToDescribe.Subcategory.Id == (int)ItemCategory.BodyArmor && GameData.EquippedBodyArmor != null)
        {
            defenseDelta -= GameData.EquippedBodyArmor.Defense;
        }
        else if (itemToDescribe.Subcategory.Id == (int)ItemCategory.Footwear && GameData.EquippedFootwear != null)
        {
            defenseDelta -= GameData.EquippedFootwear.Defense;
        }
        else if (itemToDescribe.Subcategory.Id == (int)ItemCategory.Shields && GameData.EquippedShield != null)
        {
            defenseDelta -= GameData.EquippedShield.Defense;
        }

        // Shared formatting in all four delta helpers: a negative number keeps its own minus sign,
        // a positive one gets "+", and zero shows a lone "-".
        if (defenseDelta < 0)
        {
            return defenseDelta.ToString();
        }
        else if (defenseDelta > 0)
        {
            return "+" + defenseDelta.ToString();
        }
        else
        {
            return "-";
        }

    }
    
   
    /// <summary>
    /// Same slot matching as calculateDrDelta, applied to evade.
    /// </summary>
    private string calculateEvadeDelta(Item itemToDescribe)
    {
        int evadeDelta = (itemToDescribe as Armor).Evade;
        if (itemToDescribe.Subcategory.Id == (int)ItemCategory.Helmets && GameData.EquippedHelmet != null)
        {
            evadeDelta -= GameData.EquippedHelmet.Evade;
        }
        else if (itemToDescribe.Subcategory.Id == (int)ItemCategory.BodyArmor && GameData.EquippedBodyArmor != null)
        {
            evadeDelta -= GameData.EquippedBodyArmor.Evade;
        }
        else if (itemToDescribe.Subcategory.Id == (int)ItemCategory.Footwear && GameData.EquippedFootwear != null)
        {
            evadeDelta -= GameData.EquippedFootwear.Evade;
        }
        else if (itemToDescribe.Subcategory.Id == (int)ItemCategory.Shields && GameData.EquippedShield != null)
        {
            evadeDelta -= GameData.EquippedShield.Evade;
        }

        if (evadeDelta < 0)
        {
            return evadeDelta.ToString();
        }
        else if (evadeDelta > 0)
        {
            return "+" + evadeDelta.ToString();
        }
        else
        {
            return "-";
        }

    }
    
   
    /// <summary>
    /// With no weapon equipped, the new weapon is compared with GameData.UnarmedAttack instead of
    /// 0. For example, attack 6 against an unarmed value of 2 gives "+4".
    /// </summary>
    private string calculateDamageDelta(Item itemToDescribe)
    {


        //based on your current equipment.
        int damageDelta = (itemToDescribe as Weapon).Attack;

        if (GameData.EquippedWeapon != null)
        {
            damageDelta -= GameData.EquippedWeapon.Attack;

        }
        else if (GameData.EquippedWeapon == null)
        {
            damageDelta -= GameData.UnarmedAttack;
        }



        if (damageDelta < 0)
        {
            return damageDelta.ToString();
        }
        else if (damageDelta > 0)
        {
            return "+" + damageDelta.ToString();
        }
        else
        {
            return "-";
        }

    }
   
    private string calculateDexterityDelta(Item itemToDescribe)
    {

        // Compared with GameData.Dexterity, not with the equipped weapon's dexterity.
        int dexDelta = (itemToDescribe as Weapon).Dexterity - GameData.Dexterity;


        if (dexDelta < 0)
        {
            return dexDelta.ToString();
        }
        else if (dexDelta > 0)
        {
            return "+" + dexDelta.ToString();
        }
        else
        {
            return "-";
        }

    }


    /// <summary>
    /// Reached after the purchase prompt. DisplayBuyConfirmation has already checked the gold at
    /// that point.
    /// </summary>
    public void BuyCurrentItem()
    {

        if (selectedSubCategory != null && selectedItem != null)
        {

            // Remembered so the rebuilt subcategory menu reopens on this subcategory.
            AffectedSubcategoryId = (selectedSubCategory as Subcategory).Id;
            GameData.CharacterInventory.Add(selectedItem as Item, 1);
            GameData._SavedData.CurrentGold = GameData._SavedData.CurrentGold -= (selectedItem as Item).Cost;
            GameObject.Find("Hud").GetComponent<HudLogic>().RefreshAll();
            // Loading keeps Update away from the menus while they are rebuilt. DisplayEquipNow
            // below then moves on to EquipNow.
            CurrentState = ShopState.Loading;

            GameData.EquipmentStore.ShopInventory.Remove(selectedItem as Item, 1);
            // If the subcategory still has stock, only the item list is rebuilt. Otherwise the
            // subcategory list is rebuilt, dropping the emptied subcategory if the shop no longer
            // lists it.
            if (GameData.EquipmentStore.ShopInventory.ItemsBySubCategory.ContainsKey((selectedSubCategory as Subcategory).Id) && GameData.EquipmentStore.ShopInventory.ItemsBySubCategory[(selectedSubCategory as Subcategory).Id].Count > 0)
            {
                PopulateIngredient();
            }
            else
            {
                PopulateSubCategory();
            }

            DisplayEquipNow();
        }
    }


    /// <summary>
    /// Moves one copy of the selected item from the player to the shop and credits the rounded-down
    /// sell price.
    /// </summary>
    public void SellCurrentItem()
    {
        if (selectedSubCategory != null && selectedItem != null)
        {
            GameData.CharacterInventory.Remove(selectedItem as Item, 1);
            GameData.EquipmentStore.ShopInventory.Add(selectedItem as Item, 1);

            int sellValue = Math.Max(1, (int)Math.Floor((double)((selectedItem as Item).Cost / GameData.SellConstant)));

            GameData._SavedData.CurrentGold = GameData._SavedData.CurrentGold += sellValue;
            GameObject.Find("Hud").GetComponent<HudLogic>().RefreshAll();

            if (GameData.CharacterInventory.ItemQuantities.Count == 0)
            {
                // After the thank-you message has shown for 0.5 s, Invoke calls
                // DisplayInventoryEmpty by name.
                DisplayThankYou("DisplayInventoryEmpty");
                
            }
            else
            {
                CurrentState = ShopState.Loading;



                // The player still owns a copy, so both menus stay as they are. Otherwise the item
                // list is rebuilt if the subcategory still has items, and the subcategory list is
                // rebuilt if it has none.
                if (GameData.CharacterInventory.ItemQuantities.ContainsKey((selectedItem as Item).Id) && GameData.CharacterInventory.ItemQuantities[(selectedItem as Item).Id] > 0)
                {

                }
                else if (GameData.CharacterInventory.ItemsBySubCategory.ContainsKey((selectedSubCategory as Subcategory).Id) && GameData.CharacterInventory.ItemsBySubCategory[(selectedSubCategory as Subcategory).Id].Count > 0)
                {

                    PopulateIngredient();
                }
                else
                {

                    PopulateSubCategory();
                }



                DisplayThankYou("DisplayBrowsing");
            }


        }

    }
    
    
    /// <summary>
    /// Replaces both menus with one null entry and a placeholder sprite, and shows a message with
    /// only the action and back buttons enabled. The InventoryEmpty state stops Update from reading
    /// the menus, so the null placeholder is never treated as a selection.
    /// </summary>
    public void DisplayInventoryEmpty()
    {
        CurrentState = ShopState.InventoryEmpty;

        //clear both menus.
        string emptyInventoryPath = "Graphics/Empty";
        // Loaded from Resources at runtime, with a sprite built over the whole texture and its
        // pivot at the centre.
        Texture2D emptyInventoryTexture = (Texture2D)Resources.Load(emptyInventoryPath);
        Sprite emptyInventorySprite = Sprite.Create(emptyInventoryTexture, new Rect(0, 0, emptyInventoryTexture.width, emptyInventoryTexture.height), new Vector2(0.5f, 0.5f));


        string emptyCategoryPath = "Graphics/Empty_Small";
        Texture2D emptyCategoryTexture = (Texture2D)Resources.Load(emptyCategoryPath);
        Sprite emptyCategorySprite = Sprite.Create(emptyCategoryTexture, new Rect(0, 0, emptyCategoryTexture.width, emptyCategoryTexture.height), new Vector2(0.5f, 0.5f));

        subCategoryMenu.values = new List<object>() { null };
        itemMenu.values = new List<object>() { null };

        subCategoryMenu.spriteList = new List<Sprite>() { emptyCategorySprite };
        itemMenu.spriteList = new List<Sprite>() { emptyInventorySprite };

        subCategoryMenu.selectedIndex = 0;
        itemMenu.selectedIndex = 0;


        subcategoryLabel.text = "Empty";

        ShowMessageBox("Your inventory is empty and have nothing to sell...", true, true, false, false, false, 0, string.Empty);
        itemLabel.text = "Empty";

        // Drawn at sorting order 7 and colored blue so the back button stands out over the grey
        // overlay. Escape also leaves the screen.
        btnBackRenderer.sortingOrder = 7;
        backText.color = Color.blue;
    }
    
    
    /// <summary>
    /// Buy-mode counterpart of DisplayInventoryEmpty, with the same placeholder menus and only the
    /// message text changed.
    /// </summary>
    public void DisplayShopSoldOut()
    {
        CurrentState = ShopState.InventoryEmpty;

        //clear both menus.
        string emptyInventoryPath = "Graphics/Empty";
        Texture2D emptyInventoryTexture = (Texture2D)Resources.Load(emptyInventoryPath);
        Sprite emptyInventorySprite = Sprite.Create(emptyInventoryTexture, new Rect(0, 0, emptyInventoryTexture.width, emptyInventoryTexture.height), new Vector2(0.5f, 0.5f));


        string emptyCategoryPath = "Graphics/Empty_Small";
        Texture2D emptyCategoryTexture = (Texture2D)Resources.Load(emptyCategoryPath);
        Sprite emptyCategorySprite = Sprite.Create(emptyCategoryTexture, new Rect(0, 0, emptyCategoryTexture.width, emptyCategoryTexture.height), new Vector2(0.5f, 0.5f));


        subCategoryMenu.values = new List<object>() { null };
        itemMenu.values = new List<object>() { null };
        subCategoryMenu.spriteList = new List<Sprite>() { emptyCategorySprite };
        itemMenu.spriteList = new List<Sprite>() { emptyInventorySprite };
        subCategoryMenu.selectedIndex = 0;
        itemMenu.selectedIndex = 0;

        subcategoryLabel.text = "Empty";
        ShowMessageBox("The shop is sold out of everything...", true, true, false, false, false, 0, string.Empty);
        itemLabel.text = "Empty";
        btnBackRenderer.sortingOrder = 7;
        backText.color = Color.blue;
    }

    public void DisplayEquipNow()
    {
        CurrentState = ShopState.EquipNow;

        // Reset here so that EquipCurrentItem only sets it when equipping actually replaces an
        // item.
        this.ItemJustRemoved = null;
        ShowMessageBox("Thank you!  Equip your purchase now?", false, false, true, true, false, 0, string.Empty);
    }

    public void DisplaySellOld()
    {

        CurrentState = ShopState.SellOld;
        // Uses the same rounded-down price, with a minimum of 1, as a normal sale. ItemJustRemoved
        // must be set first, which EquipCurrentItem ensures before calling this.
        int sellValue = Math.Max(1, (int)Math.Floor((double)(this.ItemJustRemoved.Cost / GameData.SellConstant)));

        string messageToDisplay = string.Empty;
        messageToDisplay = "Sell your old " + this.ItemJustRemoved.Name + " for " + sellValue.ToString() + "$ ?";

        ShowMessageBox(messageToDisplay, false, false, true, true, false, 0, string.Empty);
    }

    /// <summary>
    /// Sells the item displaced by the last equip, then rebuilds both menus in order.
    /// PopulateSubCategory sets the selection that PopulateIngredient then reads.
    /// </summary>
    public void SellOld()
    {


        GameData.CharacterInventory.Remove(this.ItemJustRemoved, 1);
        GameData.EquipmentStore.ShopInventory.Add(this.ItemJustRemoved, 1);


        int sellValue = Math.Max(1, (int)Math.Floor((double)(this.ItemJustRemoved.Cost / GameData.SellConstant)));

        GameData._SavedData.CurrentGold = GameData._SavedData.CurrentGold += sellValue;
        GameObject.Find("Hud").GetComponent<HudLogic>().RefreshAll();

        PopulateSubCategory();
        PopulateIngredient();

        DisplayThankYou("DisplayBrowsing");

    }

    public void EquipCurrentItem()
    {


        if (selectedSubCategory != null && selectedItem != null)
        {

            // The chosen item leaves the inventory first. For slot subcategories, the old occupant
            // of the slot goes back into the inventory in its place.
            GameData.CharacterInventory.Remove(selectedItem as Item, 1);


            // Subcategories without a slot go back to the inventory, unequipped.
            switch ((selectedSubCategory as Subcategory).Id)
            {

                case (int)ItemCategory.Helmets:
                    if (GameData.EquippedHelmet != null)
                    {
                        GameData.CharacterInventory.Add(GameData.EquippedHelmet, 1);
                        // Remembered so the player can be offered a sale of the replaced item
                        // right away.
                        this.ItemJustRemoved = GameData.EquippedHelmet;
                    }
                    GameData.EquippedHelmet = (Armor)selectedItem;
                    break;
                case (int)ItemCategory.Footwear:
                    if (GameData.EquippedFootwear != null)
                    {
                        GameData.CharacterInventory.Add(GameData.EquippedFootwear, 1);
                        this.ItemJustRemoved = GameData.EquippedFootwear;
                    }
                    GameData.EquippedFootwear = (Armor)selectedItem;
                    break;
                case (int)ItemCategory.BodyArmor:
                    if (GameData.EquippedBodyArmor != null)
                    {
                        GameData.CharacterInventory.Add(GameData.EquippedBodyArmor, 1);
                        this.ItemJustRemoved = GameData.EquippedBodyArmor;
                    }
                    GameData.EquippedBodyArmor = (Armor)selectedItem;
                    break;
                case (int)ItemCategory.Shields:
                    if (GameData.EquippedShield != null)
                    {
                        GameData.CharacterInventory.Add(GameData.EquippedShield, 1);
                        this.ItemJustRemoved = GameData.EquippedShield;
                    }
                    GameData.EquippedShield = (Armor)selectedItem;
                    break;
                case (int)ItemCategory.Weapons:
                    if (GameData.EquippedWeapon != null)
                    {
                        GameData.CharacterInventory.Add(GameData.EquippedWeapon, 1);
                        this.ItemJustRemoved = GameData.EquippedWeapon;
                    }
                    GameData.EquippedWeapon = (Weapon)selectedItem;
                    break;
                default:
                    GameData.CharacterInventory.Add(selectedItem as Item, 1);
                    break;

            }

        }


        // A replaced item leads to the sell-old prompt. Filling an empty slot, or equipping a
        // non-slot item, goes straight to the thank-you message.
        if (this.ItemJustRemoved != null)
        {
            DisplaySellOld();
        }
        else
        {
            DisplayThankYou("DisplayBrowsing");
        }

    }

    /// <summary>
    /// Auto-closes after 0.5 s by having Invoke call the named method on this component. The name
    /// must match one of its methods, such as "DisplayBrowsing".
    /// </summary>
    public void DisplayThankYou(string nextFunctionCall)
    {
        CurrentState = ShopState.Thanks;
        ShowMessageBox("Let me know if you need anything else", false, false, false, false, true, 0.5f, nextFunctionCall);
    }

    public void DisplayBuyConfirmation()
    {

        //display confirmation

        if ((selectedItem as Item).Cost > GameData._SavedData.CurrentGold)
        {

            SfxPlayer.Instance.PlayNoBeep();
            CurrentState = ShopState.NotEnoughMoney;
            // With autoClose on and nextFunctionCall set to "DisplayBrowsing", the screen returns
            // to browsing after 0.5 s with no button press.
            ShowMessageBox("You do not have enough funds...", false, false, false, false, true, 0.5f, "DisplayBrowsing");
        }
        else
        {

            SfxPlayer.Instance.PlayMenuBeep();
            CurrentState = ShopState.TransationConfirmation;
            string messageToDisplay = "Purchase " + (selectedItem as Item).Name + " for " + (selectedItem as Item).Cost + "$ ?";
            ShowMessageBox(messageToDisplay, false, false, true, true, false, 0, string.Empty);
        }
    }


    public void DisplaySellConfirmation()
    {

        //display confirmation
        CurrentState = ShopState.TransationConfirmation;
        int sellValue = Math.Max(1, (int)Math.Floor((double)((selectedItem as Item).Cost / GameData.SellConstant)));

        string messageToDisplay = string.Empty;
        messageToDisplay = "Sell your " + (selectedItem as Item).Name + " for " + sellValue.ToString() + "$ ?";

        ShowMessageBox(messageToDisplay, false, false, true, true, false, 0, string.Empty);
    }

    public void DisplayBrowsing()
    {
        CurrentState = ShopState.Browsing;
        HideMessageBox();
    }

  
    /// <summary>
    /// Puts up a modal prompt. It dims the button and menu labels, clears the price, item name and
    /// stat slots, shows the overlay and frame, and sets the buttons from the four flags. When
    /// autoClose is true, autoCloseFunction is invoked by name after autoCloseDelay seconds.
    /// </summary>
    private void ShowMessageBox(string messageBoxText, bool enableActionButton, bool enableBackButton, bool showConfirmationButtons, bool enableConfirmationButtons, bool autoClose, float autoCloseDelay, string autoCloseFunction)
    {
        backText.color = new Color(0.05f, 0.05f, 0.05f);
        buyText.color = new Color(0.05f, 0.05f, 0.05f);
        sellText.color = new Color(0.05f, 0.05f, 0.05f);
        itemLabel.text = string.Empty;
        greyOverlay.enabled = true;
        costLabel.text = string.Empty;

        subcategoryLabel.color = new Color(0.05f, 0.05f, 0.05f);
        itemLabel.color = new Color(0.05f, 0.05f, 0.05f);
        SetButtonState(enableActionButton, enableBackButton, showConfirmationButtons, enableConfirmationButtons);

        messageBoxLabel.text = messageBoxText;
        messageBoxLabel.GetComponent<StringFormatter>().FormatText();

        icon1.enabled = false;
        icon2.enabled = false;
        icon3.enabled = false;
        icon4.enabled = false;

        txt1.text = string.Empty;
        txt2.text = string.Empty;
        txt3.text = string.Empty;
        txt4.text = string.Empty;

        messageBoxFrame.enabled = true;

        if (autoClose)
        {
            Invoke(autoCloseFunction, autoCloseDelay);
        }

    }

  
    /// <summary>
    /// Undoes ShowMessageBox. UpdateDescription refills the item name, price and stats that the
    /// prompt cleared, and the buttons return to action and back enabled with yes/no hidden.
    /// </summary>
    private void HideMessageBox()
    {



        backText.color = Color.blue;
        buyText.color = new Color(0, 0.25f, 0);
        sellText.color = new Color(0, 0.25f, 0);


        subcategoryLabel.color = Color.white;
        itemLabel.color = Color.white;
        UpdateDescription();
        messageBoxLabel.text = string.Empty;
        messageBoxFrame.enabled = false;
        greyOverlay.enabled = false;
        SetButtonState(true, true, false, false);
    }


    /// <summary>
    /// Only the action button for the current mode can be enabled, and the other mode's collider is
    /// always turned off. The yes/no buttons take their visibility and clickability from separate
    /// flags, so a prompt can show them while they stay unclickable.
    /// </summary>
    private void SetButtonState(bool actionButtonEnabled, bool backButtonEnabled, bool yesNoVisible, bool yesNoEnabled)
    {
        if (CurrentMode == ShopMode.Buy)
        {

            btnBuyCollider.enabled = actionButtonEnabled;
            btnSellCollider.enabled = false;
        }
        else if (CurrentMode == ShopMode.Sell)
        {
            btnSellCollider.enabled = actionButtonEnabled;
            btnBuyCollider.enabled = false;
        }

        btnBackCollider.enabled = backButtonEnabled;
        btnYesCollider.enabled = yesNoEnabled;
        btnYesRenderer.enabled = yesNoVisible;
        btnNoCollider.enabled = yesNoEnabled;
        btnNoRenderer.enabled = yesNoVisible;

    }

    /// <summary>
    /// Fills only the references left unassigned in the inspector, by looking up scene objects by
    /// name. If a named object is absent, GameObject.Find returns null and the GetComponent call
    /// throws. txt1 to txt4 are private, so they are always looked up here.
    /// </summary>
    private void LoadComponents() {

        if (buyText == null)
        {
            buyText = GameObject.Find("BuyText").GetComponent<GUIText>();
        }

        if (sellText == null)
        {
            sellText = GameObject.Find("SellText").GetComponent<GUIText>();
        }

        if (backText == null)
        {
            backText = GameObject.Find("BackText").GetComponent<GUIText>();
        }

        if (subCategoryMenu == null)
        {
            subCategoryMenu = GameObject.Find("IngredientSubTypeScrollingList").GetComponent<ScrollingItemMenu>();
        }


        if (itemMenu == null)
        {
            itemMenu = GameObject.Find("IngredientScrollingList").GetComponent<ScrollingItemMenu>();
        }

        if (costLabel == null)
        {
            costLabel = GameObject.Find("CostLabel").GetComponent<GUIText>();
        }


        if (messageBoxLabel == null)
        {
            messageBoxLabel = GameObject.Find("MessageBoxLabel").GetComponent<GUIText>();
        }


        if (subcategoryLabel == null)
        {
            subcategoryLabel = GameObject.Find("SubcategoryText").GetComponent<GUIText>();
        }


        if (itemLabel == null)
        {
            itemLabel = GameObject.Find("ItemText").GetComponent<GUIText>();
        }


        if (messageBoxFrame == null)
        {
            messageBoxFrame = GameObject.Find("MessageBoxBackground").GetComponent<SpriteRenderer>();
        }

        if (greyOverlay == null)
        {
            greyOverlay = GameObject.Find("GreyOverlay").GetComponent<SpriteRenderer>();
        }

        if (btnBuyCollider == null)
        {
            btnBuyCollider = GameObject.Find("btnBuy").GetComponent<BoxCollider2D>();
        }

        if (btnSellCollider == null)
        {
            btnSellCollider = GameObject.Find("btnSell").GetComponent<BoxCollider2D>();
        }

        if (btnYesCollider == null)
        {
            btnYesCollider = GameObject.Find("btnYes").GetComponent<BoxCollider2D>();
        }

        if (btnNoCollider == null)
        {
            btnNoCollider = GameObject.Find("btnNo").GetComponent<BoxCollider2D>();
        }

        if (btnBackCollider == null)
        {
            btnBackCollider = GameObject.Find("btnBack").GetComponent<BoxCollider2D>();
        }

        // The buy and sell buttons each carry both a collider and a sprite renderer on the same
        // scene object, so each is looked up twice by the same name.
        if (btnBuyRenderer == null)
        {
            btnBuyRenderer = GameObject.Find("btnBuy").GetComponent<SpriteRenderer>();
        }

        if (btnSellRenderer == null)
        {
            btnSellRenderer = GameObject.Find("btnSell").GetComponent<SpriteRenderer>();
        }

        if (btnYesRenderer == null)
        {
            btnYesRenderer = GameObject.Find("btnYes").GetComponent<SpriteRenderer>();
        }

        if (btnNoRenderer == null)
        {
            btnNoRenderer = GameObject.Find("btnNo").GetComponent<SpriteRenderer>();
        }

        if (btnBackRenderer == null)
        {
            btnBackRenderer = GameObject.Find("btnBack").GetComponent<SpriteRenderer>();
        }

        if (iconBuy == null)
        {
            iconBuy = GameObject.Find("iconBuy").GetComponent<SpriteRenderer>();
        }

        if (iconSell == null)
        {
            iconSell = GameObject.Find("iconSell").GetComponent<SpriteRenderer>();
        }

        if (icon1 == null)
        {
            icon1 = GameObject.Find("image1").GetComponent<SpriteRenderer>();
        }

        if (icon2 == null)
        {
            icon2 = GameObject.Find("image2").GetComponent<SpriteRenderer>();
        }

        if (icon3 == null)
        {
            icon3 = GameObject.Find("image3").GetComponent<SpriteRenderer>();
        }

        if (icon4 == null)
        {
            icon4 = GameObject.Find("image4").GetComponent<SpriteRenderer>();
        }

        if (txt1 == null)
        {
            txt1 = GameObject.Find("text1").GetComponent<GUIText>();
        }

        if (txt2 == null)
        {
            txt2 = GameObject.Find("text2").GetComponent<GUIText>();
        }

        if (txt3 == null)
        {
            txt3 = GameObject.Find("text3").GetComponent<GUIText>();
        }

        if (txt4 == null)
        {
            txt4 = GameObject.Find("text4").GetComponent<GUIText>();
        }

    }


}
