/*
 * Drives the second equipment screen by listing the inventory items of the category in
 * HomeEquip_setup.EquipmentCategoryForEquipmentScreen across pages of 16 slots. It also shows what
 * is equipped in that category and opens a message box describing a clicked item, with stat
 * differences against the equipped one. Start caches scene components, then the first Update (and
 * any later one where InventoryChangedOrFirstLoad is set) runs PreparePage, which copies the
 * category's items, fills the slots and ends by hiding the message box. The box and the normal
 * page buttons toggle each other's renderers and colliders. SlotToItemMap links slot numbers back
 * to items for the input script.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class HomeEquip_phase2_Setup : MonoBehaviour {
	/// <summary>
	/// Must not exceed the number of InventorySlots, since the slot lists are indexed up to
	/// ItemsPerPage minus one.
	/// </summary>
	private const int ItemsPerPage = 16;
	public BoxCollider2D btnExitCollider;
	public BoxCollider2D btnPrevCollider;
	public BoxCollider2D btnNextCollider;
	public SpriteRenderer btnPrevRenderer;
	public SpriteRenderer btnNextRenderer;

	public GUIText backLabel;
	public GUIText equipLabel;

	/// <summary>
	/// Slot objects in display order; Start reads a SpriteRenderer and BoxCollider2D from each, and
	/// slot number i in SlotToItemMap refers to InventorySlots[i].
	/// </summary>
	public List<GameObject> InventorySlots;
	/// <summary>
	/// Zero-based page index; each new scene load starts back at page 0.
	/// </summary>
	private int currentPage = 0;

	public SpriteRenderer messageBoxFrame;

	public SpriteRenderer greyOverlay;

	public BoxCollider2D btnCloseMessageBoxCollider;
	public SpriteRenderer btnCloseMessageBoxRenderer;
	private GUIText messageBoxTitle;
	private GUIText messageBoxDescription;
	private SpriteRenderer messageBoxIcon;

	public BoxCollider2D btnEquipCollider;
	public SpriteRenderer btnEquipRenderer;
	public BoxCollider2D btnRemoveCollider;
	public SpriteRenderer btnRemoveRenderer;
	private SpriteRenderer messageBoxDivider;

	public SpriteRenderer icon1;
	public SpriteRenderer icon2;
	public SpriteRenderer icon3;
	public SpriteRenderer icon6;
	private GUIText txt1;
	private GUIText txt2;
	private GUIText txt3;
	private GUIText txt6;
	private GUIText currentlyEquippedLabel;
	private GUIText currentlyEquippedLabelTitle;

	public Inventory InventoryData;
	private List<SpriteRenderer> InventorySlotRenderers = new List<SpriteRenderer>();
	private List<BoxCollider2D> InventorySlotColliders = new List<BoxCollider2D>();

	/// <summary>
	/// A separate list refilled from the inventory each time the page is prepared, so paging reads
	/// this snapshot until the next rebuild.
	/// </summary>
	private List<Item> itemsInSelectedCategory = new List<Item>();

	/// <summary>
	/// Maps each slot number to its item on the current page; empty slots map to null, and the
	/// input script reads it through GetItemInInventorySlot.
	/// </summary>
	private Dictionary<int, Item> SlotToItemMap = new Dictionary<int, Item>();

	/// <summary>
	/// Starts true so the first Update prepares the page after Start has cached components; the
	/// input script sets it again after an unequip.
	/// </summary>
	public bool InventoryChangedOrFirstLoad = true;

	/// <summary>
	/// LoadComponents has to run here, before the first Update calls PreparePage, which writes to
	/// the labels it caches.
	/// </summary>
	void Start() {
		LoadComponents();
		for (int i = 0; i < InventorySlots.Count; i++)
		{
			InventorySlotRenderers.Add(InventorySlots[i].GetComponent<SpriteRenderer>());
			InventorySlotColliders.Add(InventorySlots[i].GetComponent<BoxCollider2D>());
		}
	}

	/// <summary>
	/// True only when the current screen's category has an item equipped, which decides whether the
	/// remove button is shown when the message box closes.
	/// </summary>
	private bool ShouldDisplayRemoveButton()
	{
		if (HomeEquip_setup.EquipmentCategoryForEquipmentScreen == ItemCategory.Helmets &&
		    GameData.EquippedHelmet != null)
		{
			return true;
		}
		else if (HomeEquip_setup.EquipmentCategoryForEquipmentScreen == ItemCategory.BodyArmor &&
		         GameData.EquippedBodyArmor != null)
		{
			return true;
		}
		else if (HomeEquip_setup.EquipmentCategoryForEquipmentScreen == ItemCategory.Footwear &&
		         GameData.EquippedFootwear != null)
		{
			return true;
		}
		else if (HomeEquip_setup.EquipmentCategoryForEquipmentScreen == ItemCategory.Shields &&
		         GameData.EquippedShield != null)
		{
			return true;
		}
		else if (HomeEquip_setup.EquipmentCategoryForEquipmentScreen == ItemCategory.Weapons &&
		         GameData.EquippedWeapon != null)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Rebuilds the whole screen from GameData: the item list, the current page of slots, the
	/// paging buttons, the equipped item's name and picture, and a closed message box.
	/// </summary>
	void PreparePage() {
		InventoryData = GameData.CharacterInventory;
		BuildDisplayableItemList();
		PopulateSubPageAndSelectionInformation();

		// Used as the picture when nothing is equipped in the category; the label then reads None.
		string spriteLocation = "Graphics/Empty";
		if (HomeEquip_setup.EquipmentCategoryForEquipmentScreen == ItemCategory.Helmets)
		{
			if (GameData.EquippedHelmet != null)
			{
				spriteLocation = GameData.EquippedHelmet.SpriteLocation;
				currentlyEquippedLabel.text = GameData.EquippedHelmet.Name;
			}
			else
			{
				currentlyEquippedLabel.text = "None";
			}
		}
		else if (HomeEquip_setup.EquipmentCategoryForEquipmentScreen == ItemCategory.BodyArmor)
		{
			if (GameData.EquippedBodyArmor != null)
			{
				spriteLocation = GameData.EquippedBodyArmor.SpriteLocation;
				currentlyEquippedLabel.text = GameData.EquippedBodyArmor.Name;
			}
			else
			{
				currentlyEquippedLabel.text = "None";
			}
		}
		else if (HomeEquip_setup.EquipmentCategoryForEquipmentScreen == ItemCategory.Footwear)
		{
			if (GameData.EquippedFootwear != null)
			{
				spriteLocation = GameData.EquippedFootwear.SpriteLocation;
				currentlyEquippedLabel.text = GameData.EquippedFootwear.Name;
			}
			else
			{
				currentlyEquippedLabel.text = "None";
			}
		}
		else if (HomeEquip_setup.EquipmentCategoryForEquipmentScreen == ItemCategory.Shields)
		{
			if (GameData.EquippedShield != null)
			{
				spriteLocation = GameData.EquippedShield.SpriteLocation;
				currentlyEquippedLabel.text = GameData.EquippedShield.Name;
			}
			else
			{
				currentlyEquippedLabel.text = "None";
			}
		}
		else if (HomeEquip_setup.EquipmentCategoryForEquipmentScreen == ItemCategory.Weapons)
		{
			if (GameData.EquippedWeapon != null)
			{
				spriteLocation = GameData.EquippedWeapon.SpriteLocation;
				currentlyEquippedLabel.text = GameData.EquippedWeapon.Name;
			}
			else
			{
				currentlyEquippedLabel.text = "None";
			}
		}
		// The equipped picture is loaded by resource path and wrapped in a sprite covering the
		// whole texture, with its pivot at the centre.
		Texture2D tex = (Texture2D) Resources.Load(spriteLocation);
		Sprite sprite = Sprite.Create(tex, new Rect(0.0f, 0.0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
		SpriteRenderer renderer = GameObject.Find("CurrentEquipSprite").GetComponent<SpriteRenderer>();
		renderer.sprite = sprite;
		// HideMessageBox also repopulates the slots and paging buttons, so it must come after
		// BuildDisplayableItemList has refilled the list.
		HideMessageBox();
	}

	void Update() {
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			// The grey overlay is enabled only while a message box is open, so Escape first closes
			// the box and leaves the scene only when none is showing.
			if (greyOverlay.enabled) {
				HideMessageBox();
			} else {
				SceneManager.LoadScene("Home_Equip");
			}
		}
		// The flag is cleared after PreparePage, so the page is rebuilt at most once per frame
		// however many changes set it.
		if (InventoryChangedOrFirstLoad) {
			PreparePage();
			InventoryChangedOrFirstLoad = false;
		}
	}

	private void BuildDisplayableItemList()
	{
		itemsInSelectedCategory.Clear();
		// Inventory groups items by the integer value of their subcategory; a missing key means
		// nothing of this category is owned, and the empty label says so.
		if (InventoryData.ItemsBySubCategory.ContainsKey((int) HomeEquip_setup.EquipmentCategoryForEquipmentScreen))
		{
			List<Item> itemsInCategory =
				InventoryData.ItemsBySubCategory[(int) HomeEquip_setup.EquipmentCategoryForEquipmentScreen];

			foreach (Item item in itemsInCategory)
			{
				itemsInSelectedCategory.Add(item);
			}

			GUIText inventoryEmptyLabel = GameObject.Find("InventoryEmptyLabel").GetComponent<GUIText>();
			inventoryEmptyLabel.text = string.Empty;
		}
		else
		{
			GUIText inventoryEmptyLabel = GameObject.Find("InventoryEmptyLabel").GetComponent<GUIText>();
			inventoryEmptyLabel.text = "Nothing to equip";
		}
	}

	public void PopulateSubPageAndSelectionInformation() {
		PopulateUIIcons(currentPage * ItemsPerPage);
		AdjustPagingButtons();
	}

	private void AdjustPagingButtons() {
		// Next is shown only if items remain past this page; with 16 items on page 0, 16 > 16 is
		// false and no next button appears, while 17 items show it.
		if (itemsInSelectedCategory.Count > (currentPage + 1) * ItemsPerPage) {
			btnNextRenderer.enabled = true;
			btnNextCollider.enabled = true;
		} else {
			btnNextRenderer.enabled = false;
			btnNextCollider.enabled = false;
		}

		if (currentPage > 0) {
			btnPrevRenderer.enabled = true;
			btnPrevCollider.enabled = true;
		} else {
			btnPrevRenderer.enabled = false;
			btnPrevCollider.enabled = false;
		}
		
	}

	/// <summary>
	/// Fills slots from startIndex onward; with 20 items and startIndex 16, slots 0 to 3 get items
	/// 16 to 19 and slots 4 to 15 are cleared.
	/// </summary>
	private void PopulateUIIcons(int startIndex) {
		int slotToPopulate = 0;
		// A fresh dictionary on each call lets the Add calls below run without duplicate-key
		// errors when pages change.
		SlotToItemMap = new Dictionary<int, Item>();
		for (int i = startIndex; i < startIndex + ItemsPerPage && i < itemsInSelectedCategory.Count; i++)
		{
			InventorySlotRenderers[slotToPopulate].sprite = itemsInSelectedCategory[i].ItemSprite;
			InventorySlotColliders[slotToPopulate].enabled = true;
			SlotToItemMap.Add(slotToPopulate, itemsInSelectedCategory[i]);
			slotToPopulate++;
		}

		for (int i = slotToPopulate; i < ItemsPerPage; i++)
		{
			InventorySlotRenderers[i].sprite = null;
			// Disabling the collider keeps an empty slot from being clicked, so the input script
			// never looks up a null item for it.
			InventorySlotColliders[i].enabled = false;
			SlotToItemMap.Add(i, null);
		}
	}

	public void NextPage() {
		// Repeats the AdjustPagingButtons test so that currentPage never moves past the last page
		// holding items.
		if (itemsInSelectedCategory.Count > (currentPage + 1) * ItemsPerPage) {
			currentPage++;
			PopulateSubPageAndSelectionInformation();
		}
	}

	public void PreviousPage() {
		if (currentPage > 0) {
			currentPage--;
			PopulateSubPageAndSelectionInformation();
		}
	}

	/// <summary>
	/// Public fields may already be set in the inspector; only null ones are looked up by scene
	/// object name.
	/// </summary>
	private void LoadComponents() {
		if (currentlyEquippedLabel == null) {
			currentlyEquippedLabel = GameObject.Find("CurrentEquipLabel").GetComponent<GUIText>();
		}

		if (currentlyEquippedLabelTitle == null) {
			currentlyEquippedLabelTitle = GameObject.Find("CurrentEquipLabel").GetComponent<GUIText>();
		}
		if (messageBoxTitle == null) {
			messageBoxTitle = GameObject.Find("MessageBoxTitle").GetComponent<GUIText>();
		}
		if (messageBoxDescription == null) {
			messageBoxDescription = GameObject.Find("MessageBoxDesc").GetComponent<GUIText>();
		}
		if (messageBoxDivider == null) {
			messageBoxDivider = GameObject.Find("Divider").GetComponent<SpriteRenderer>();
		}
		if (messageBoxIcon == null) {
			messageBoxIcon = GameObject.Find("MessageBoxIcon").GetComponent<SpriteRenderer>();
		}
		if (messageBoxFrame == null) {
			messageBoxFrame = GameObject.Find("MessageBoxFrame").GetComponent<SpriteRenderer>();
		}
		if (greyOverlay == null) {
			greyOverlay = GameObject.Find("GreyOverlay").GetComponent<SpriteRenderer>();
		}
		if (btnCloseMessageBoxCollider == null) {
			btnCloseMessageBoxCollider =
				GameObject.Find("btnCloseMessageBox").GetComponent<BoxCollider2D>();
		}
		if (equipLabel == null) {
			equipLabel = GameObject.Find("EquipText").GetComponent<GUIText>();
		}
		if (backLabel == null) {
			backLabel = GameObject.Find("BackText").GetComponent<GUIText>();
		}
		if (btnCloseMessageBoxRenderer == null) {
			btnCloseMessageBoxRenderer =
				GameObject.Find("btnCloseMessageBox").GetComponent<SpriteRenderer>();
		}
		if (btnEquipCollider == null) {
			btnEquipCollider =
				GameObject.Find("btnEquip").GetComponent<BoxCollider2D>();
		}
		if (btnEquipRenderer == null) {
			btnEquipRenderer =
				GameObject.Find("btnEquip").GetComponent<SpriteRenderer>();
		}
		if (btnRemoveCollider == null) {
			btnRemoveCollider =
				GameObject.Find("btnRemove").GetComponent<BoxCollider2D>();
		}
		if (btnRemoveRenderer == null) {
			btnRemoveRenderer =
				GameObject.Find("btnRemove").GetComponent<SpriteRenderer>();
		}
		if (btnExitCollider == null) {
			btnExitCollider = GameObject.Find("btnExit").GetComponent<BoxCollider2D>();
		}
		if (btnPrevCollider == null) {
			btnPrevCollider = GameObject.Find("btnPrevPage").GetComponent<BoxCollider2D>();
		}
		if (btnNextCollider == null) {
			btnNextCollider = GameObject.Find("btnNextPage").GetComponent<BoxCollider2D>();
		}
		if (btnNextRenderer == null) {
			btnNextRenderer = GameObject.Find("btnNextPage").GetComponent<SpriteRenderer>();
		}
		if (btnPrevRenderer == null) {
			btnPrevRenderer = GameObject.Find("btnPrevPage").GetComponent<SpriteRenderer>();
		}

		if (icon1 == null) {
			icon1 = GameObject.Find("image1").GetComponent<SpriteRenderer>();
		}
		if (icon2 == null) {
			icon2 = GameObject.Find("image2").GetComponent<SpriteRenderer>();
		}
		if (icon3 == null) {
			icon3 = GameObject.Find("image3").GetComponent<SpriteRenderer>();
		}
		if (icon6 == null) {
			icon6 = GameObject.Find("image6").GetComponent<SpriteRenderer>();
		}
		if (txt1 == null) {
			txt1 = GameObject.Find("text1").GetComponent<GUIText>();
		}
		if (txt2 == null) {
			txt2 = GameObject.Find("text2").GetComponent<GUIText>();
		}
		if (txt3 == null) {
			txt3 = GameObject.Find("text3").GetComponent<GUIText>();
		}
		if (txt6 == null) {
			txt6 = GameObject.Find("text6").GetComponent<GUIText>();
		}
	}

	/// <summary>
	/// Fills and shows the item box over a grey overlay; weapons show damage and accuracy
	/// differences in text1 and text2, other items show defence and evade in text3 and text6.
	/// </summary>
	public void ShowMessageBox(Item itemToDescribe) {
		greyOverlay.enabled = true;
		messageBoxTitle.text = itemToDescribe.Name;
		messageBoxDescription.text = itemToDescribe.Description;
		messageBoxDescription.GetComponent<StringFormatter>().FormatText();
		messageBoxDivider.enabled = true;

		// The back label is dimmed while the box is open and set back to blue by HideMessageBox.
		backLabel.color = new Color(0.05f, 0.05f, 0.05f);
		equipLabel.text = "EQUIP";
		GUIText inventoryEmptyLabel = GameObject.Find("InventoryEmptyLabel").GetComponent<GUIText>();
		inventoryEmptyLabel.text = string.Empty;

		if (itemToDescribe.Subcategory.Id == (int)ItemCategory.Weapons) {
			icon1.enabled = true;
			icon2.enabled = true;
			icon3.enabled = false;
			icon6.enabled = false;
			txt1.text = calculateDamageDelta(itemToDescribe);
			txt1.GetComponent<StringFormatter>().FormatText(true);
			txt2.text = calculateAccuracyDelta(itemToDescribe);
			txt2.GetComponent<StringFormatter>().FormatText(true);
			txt3.text = string.Empty;
			txt6.text = string.Empty;
		} else {
			icon1.enabled = false;
			icon2.enabled = false;
			icon3.enabled = true;
			icon6.enabled = true;
			txt1.text = string.Empty;
			txt2.text = string.Empty;
			txt3.text = calculateDrDelta(itemToDescribe);
			txt3.GetComponent<StringFormatter>().FormatText(true);
			txt6.text = calculateEvadeDelta(itemToDescribe);
			txt6.GetComponent<StringFormatter>().FormatText(true);
		}
        
		messageBoxIcon.sprite = itemToDescribe.ItemSprite;
		messageBoxIcon.enabled = true;
		btnCloseMessageBoxRenderer.enabled = true;
		btnCloseMessageBoxCollider.enabled = true;
		btnEquipRenderer.enabled = true;
		btnEquipCollider.enabled = true;
		btnRemoveRenderer.enabled = false;
		btnRemoveCollider.enabled = false;
		// Page, exit and all slot colliders are disabled so that only Close and Equip respond
		// while the box is open; HideMessageBox turns them back on.
		btnExitCollider.enabled = false;
		btnPrevCollider.enabled = false;
		btnNextCollider.enabled = false;
		for (int idx = 0; idx < ItemsPerPage; idx++) {
			// GetComponent can return null if a slot object lacks a BoxCollider2D, hence the
			// check.
			if (InventorySlotColliders[idx] != null)
			{
				InventorySlotColliders[idx].enabled = false;
			}
		}
		messageBoxFrame.enabled = true;
	}

	/// <summary>
	/// Subtracts the defence equipped in the same category from the candidate's defence, or uses
	/// the raw value if that slot is empty; 5 against an equipped 3 gives +2, 3 against 5 gives -2,
	/// and equal values give a single dash.
	/// </summary>
	private string calculateDrDelta(Item itemToDescribe) {
		int base_dif = ((Armor) itemToDescribe).Defense;
		if (HomeEquip_setup.EquipmentCategoryForEquipmentScreen == ItemCategory.Helmets &&
		    GameData.EquippedHelmet != null) {
			base_dif -= GameData.EquippedHelmet.Defense;
		}
		else if (HomeEquip_setup.EquipmentCategoryForEquipmentScreen == ItemCategory.BodyArmor &&
		         GameData.EquippedBodyArmor != null) {
			base_dif -= GameData.EquippedBodyArmor.Defense;
		}
		else if (HomeEquip_setup.EquipmentCategoryForEquipmentScreen == ItemCategory.Footwear &&
		         GameData.EquippedFootwear != null) {
			base_dif -= GameData.EquippedFootwear.Defense;
		}
		else if (HomeEquip_setup.EquipmentCategoryForEquipmentScreen == ItemCategory.Shields &&
		         GameData.EquippedShield != null) {
			base_dif -= GameData.EquippedShield.Defense;
		}

		if (base_dif < 0) {
			return base_dif.ToString();
		}

		if (base_dif > 0) {
			return "+" + base_dif.ToString();
		}

		return "-";
	}
	
	/// <summary>
	/// Same scheme as calculateDrDelta applied to Evade; for example 2 against an equipped 4 yields
	/// -2.
	/// </summary>
	private string calculateEvadeDelta(Item itemToDescribe) {
		int base_dif = ((Armor) itemToDescribe).Evade;
		if (HomeEquip_setup.EquipmentCategoryForEquipmentScreen == ItemCategory.Helmets &&
		    GameData.EquippedHelmet != null) {
			base_dif -= GameData.EquippedHelmet.Evade;
		}
		else if (HomeEquip_setup.EquipmentCategoryForEquipmentScreen == ItemCategory.BodyArmor &&
		         GameData.EquippedBodyArmor != null) {
			base_dif -= GameData.EquippedBodyArmor.Evade;
		}
		else if (HomeEquip_setup.EquipmentCategoryForEquipmentScreen == ItemCategory.Footwear &&
		         GameData.EquippedFootwear != null) {
			base_dif -= GameData.EquippedFootwear.Evade;
		}
		else if (HomeEquip_setup.EquipmentCategoryForEquipmentScreen == ItemCategory.Shields &&
		         GameData.EquippedShield != null) {
			base_dif -= GameData.EquippedShield.Evade;
		}

		if (base_dif < 0) {
			return base_dif.ToString();
		}

		if (base_dif > 0) {
			return "+" + base_dif.ToString();
		}

		return "-";
	}

	/// <summary>
	/// Compares the candidate's attack with the equipped weapon's attack, or with
	/// GameData.UnarmedAttack when no weapon is held; 7 against an unarmed 2 yields +5.
	/// </summary>
	private string calculateDamageDelta(Item itemToDescribe) {
		int base_dif = ((Weapon) itemToDescribe).Attack;
		if (HomeEquip_setup.EquipmentCategoryForEquipmentScreen == ItemCategory.Weapons &&
		    GameData.EquippedWeapon != null) {
			base_dif -= GameData.EquippedWeapon.Attack;
		}
		else if (HomeEquip_setup.EquipmentCategoryForEquipmentScreen == ItemCategory.Weapons &&
		         GameData.EquippedWeapon == null) {
			base_dif -= GameData.UnarmedAttack;
		}
		
		if (base_dif < 0) {
			return base_dif.ToString();
		} if (base_dif > 0) {
			return "+" + base_dif.ToString();
		}

		return "-";
	}

	/// <summary>
	/// Compares the weapon's Dexterity with the character's GameData.Dexterity rather than with an
	/// equipped weapon; 4 against 6 yields -2.
	/// </summary>
	private string calculateAccuracyDelta(Item itemToDescribe) {
		int base_dif = ((Weapon) itemToDescribe).Dexterity - GameData.Dexterity;

		if (base_dif < 0) {
			return base_dif.ToString();
		}

		if (base_dif > 0) {
			return "+" + base_dif.ToString();
		}

		return "-";
	}

	/// <summary>
	/// Resets every message box element and restores the page controls; the prev and next colliders
	/// enabled here are then corrected by PopulateSubPageAndSelectionInformation, which shows them
	/// only where a page exists.
	/// </summary>
	public void HideMessageBox() {
		messageBoxTitle.text = string.Empty;
		messageBoxDescription.text = string.Empty;
		equipLabel.text = string.Empty;
		backLabel.color = Color.blue;
		messageBoxIcon.enabled = false;
		icon1.enabled = false;
		icon2.enabled = false;
		icon3.enabled = false;
		icon6.enabled = false;
		txt1.text = string.Empty;
		txt2.text = string.Empty;
		txt3.text = string.Empty;
		txt6.text = string.Empty;
		messageBoxFrame.enabled = false;
		btnCloseMessageBoxRenderer.enabled = false;
		btnCloseMessageBoxCollider.enabled = false;
		btnEquipRenderer.enabled = false;
		btnEquipCollider.enabled = false;
		btnExitCollider.enabled = true;
		btnRemoveRenderer.enabled = ShouldDisplayRemoveButton();
		btnRemoveCollider.enabled = ShouldDisplayRemoveButton();
		btnPrevCollider.enabled = true;
		btnNextCollider.enabled = true;
		greyOverlay.enabled = false;
		messageBoxDivider.enabled = false;

		PopulateSubPageAndSelectionInformation();
	}

	/// <summary>
	/// Returns null for a slot without an item on the current page; an index outside 0 to 15 is not
	/// a key and throws KeyNotFoundException.
	/// </summary>
	public Item GetItemInInventorySlot(int index)
	{
		return SlotToItemMap[index];
	}
}
