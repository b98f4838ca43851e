// Buying, selling, combining and healing at the temple, and the keepers' dialogs, played through
// the player: from the skipped-intro save (0 gold, one Health Potion, the club on; the device walked 3000 steps
// today) or, for the combine, from a new game's tutorial. Then the rules they rest on.
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class ShopTests
{
    static readonly string[] ToMap = { "button SceneLoad Go", "wait 3" };

    static Play Saved(System.Action<SaveData> edit = null)
    {
        Play play = new Play { FitSteps = "3000" };
        SavedGames.SkippedIntro(play, edit);
        return play;
    }

    /// <summary>The screens of the run, the message box's wrapped lines joined again.</summary>
    static string[] Screens(Play play, params string[][] commands)
    {
        return Play.Shows(play.Run(SavedGames.Concat(commands))).Select(s => Regex.Replace(s, " +/ +| {2,}", " ")).ToArray();
    }

    [Fact]
    public void SellingThePotionPaysAndThenTheInventoryIsEmpty()
    {
        using (Play play = Saved())
        {
            string[] s = Screens(play, ToMap, new[] { "tap Store", "tap Sell", "show", "tap btnSell", "show", "tap btnYes", "show",
                "wait 1", "show", "tap btnBack", "tap Sell", "wait 2", "show" });
            Assert.StartsWith("Shop_Browse", s[0]);
            Assert.Contains("ItemText: Health Potion", s[0]);
            Assert.Contains("CostLabel: 1 $", s[0]);
            Assert.Contains("MessageBoxLabel: Sell your Health Potion for 1$ ?", s[1]);
            Assert.Contains("MessageBoxLabel: Let me know if you need anything else", s[2]);
            Assert.Contains("txtMoney: 1\n", s[2]);
            Assert.Contains("MessageBoxLabel: Your inventory is empty and have nothing to sell...", s[3]);
            // Shop_Main: the keeper answers instead of opening the list.
            Assert.StartsWith("Shop_Main", s[4]);
            Assert.Contains("TextArea: Oh... your inventory is empty!", s[4]);
        }
    }

    [Fact]
    public void BuyingAsksTakesTheGoldAndEquipsWhenTheGoldIsThere()
    {
        using (Play play = Saved())
        {
            string[] s = Screens(play, ToMap, new[] { "tap Store", "tap Buy", "show", "tap btnBuy", "show", "wait 1", "show", "tap btnBack" },
                new[] { "tap Sell", "tap btnSell", "tap btnYes", "wait 1", "tap btnBack" },
                new[] { "tap Buy", "tap btnBuy", "show", "tap btnYes", "show", "tap btnYes", "show", "wait 1" },
                Play.Repeat(3, "swipe ScrollArea1 100 0"), new[] { "show", "tap btnBuy", "tap btnYes", "tap btnYes", "wait 1", "tap btnBack", "tap Back" });
            Assert.Contains("ItemText: Rough Cap", s[0]);
            Assert.Contains("CostLabel: 1 $", s[0]);
            Assert.Contains("text3: 7 (+7)", s[0]);
            // 0 gold: refused, and the box closes by itself.
            Assert.Contains("MessageBoxLabel: You do not have enough funds...", s[1]);
            Assert.DoesNotContain("MessageBoxLabel", s[2]);
            Assert.Contains("ItemText: Rough Cap", s[2]);
            // With the potion's 1$: asked, paid, equipped.
            Assert.Contains("MessageBoxLabel: Purchase Rough Cap for 1$ ?", s[3]);
            Assert.Contains("txtMoney: 1\n", s[3]);
            Assert.Contains("MessageBoxLabel: Thank you! Equip your purchase now?", s[4]);
            Assert.Contains("txtMoney: 0\n", s[4]);
            Assert.Contains("MessageBoxLabel: Let me know if you need anything else", s[5]);
            // The sold potion, bought back for 0$: equipping it now keeps it, as it has no slot.
            Assert.Contains("ItemText: Health Potion", s[6]);
            SaveData save = play.Saved();
            Assert.Equal((8001, 0), (save.EquippedHelmetId, save.CurrentGold));
            Assert.Equal(new[] { (4001, 1) }, save.InventoryEntries.Select(e => (e.ItemId, e.Quantity)));
        }
    }

    [Fact]
    public void TheShopIsSoldOutOnceItsWholeStockIsBought()
    {
        using (Play play = Saved(save => save.CurrentGold = 8))
        {
            // 8 gold, for the level-1 stock (cap 1, tunic 3, buckler 2, sandals 1). Nothing is sold, as what is sold
            // joins the stock. Each piece is bought and kept.
            string[] buy = { "tap btnBuy", "tap btnYes", "tap btnNo", "wait 1" };
            string[] s = Screens(play, ToMap, new[] { "tap Store", "tap Buy" }, Play.Repeat(4, buy), new[] { "show", "tap btnBack", "tap Back" });
            Assert.Contains("MessageBoxLabel: The shop is sold out of everything...", s[0]);
            Assert.Contains("txtMoney: 1\n", s[0]);
            Assert.Contains("SubcategoryText: Empty", s[0]);
            Assert.Equal(new[] { 4001, 8001, 9001, 10001, 11001 }, play.Saved().InventoryEntries.Select(e => e.ItemId).OrderBy(i => i));
        }
    }

    [Fact]
    public void TheTempleHealsForGoldAndForStepsButNotAtFullHealth()
    {
        using (Play play = new Play())  // no steps walked today, so the saved HP stays
        {
            SavedGames.SkippedIntro(play, save => { save.CurrentHP = 600; save.CurrentGold = 1; save.CurrentSteps = 3000; });
            string[] s = Screens(play, ToMap, new[] { "tap Temple", "wait 3", "show", "tap ButtonHeal", "show", "tap btnYes", "wait 1", "show",
                "tap ButtonHeal", "wait 2", "show" });
            Assert.StartsWith("Temple_Main", s[0]);
            Assert.Contains("TextArea: Here you can rest and heal all your HP for 1 gold or 150 steps", s[0]);
            Assert.Contains("MessageBoxLabel: Heal 400 HP for 1 gold?", s[1]);
            Assert.Contains("TextArea: Thank you!", s[2]);
            Assert.Contains("txtHP: 1000/1000", s[2]);
            Assert.Contains("txtMoney: 0\n", s[2]);
            Assert.Contains("TextArea: It looks like you are already at full health.", s[3]);

            // Steps: 3000 - 150.
            SavedGames.SkippedIntro(play, save => { save.CurrentHP = 600; save.CurrentSteps = 3000; });
            s = Screens(play, ToMap, new[] { "tap Temple", "tap ButtonSave", "show", "tap btnYes", "wait 1", "show" });
            Assert.Contains("MessageBoxLabel: Heal 400 HP for 150 steps?", s[0]);
            Assert.Contains("txtHP: 1000/1000", s[1]);
            Assert.Contains("txtSteps: 2850/8000", s[1]);
        }
    }

    [Fact]
    public void TheTutorialCombinesTheKeepersShellsIntoAPotion()
    {
        using (Play play = new Play())
        {
            // The intro's walks and dialogs on the map up to the shop (phase 2), then the keeper's four lines.
            string[] s = Screens(play, SavedGames.NewGame(), new[] { "wait 3" }, Play.Repeat(30, "tap map_part1", "wait 2"),
                new[] { "tap Store", "wait 3", "show" }, Play.Repeat(4, "tap Transmute", "wait 3", "show"),
                new[] { "tap Transmute", "show", "tap btnBuy", "show", "tap btnYes", "show", "tap btnYes", "show", "tap btnBack", "wait 2", "show" });
            Assert.StartsWith("Shop_Main", s[0]);
            Assert.Contains("TextArea: Welcome to my shop! How can I help you?", s[0]);
            Assert.Contains("TextArea: Hi, Jazak and I found an injured animal in the field", s[1]);
            Assert.Contains("TextArea: I don't have any healing items for sale in my shop, but try crafting a potion out of these shells", s[2]);
            Assert.Contains("TextArea: (Tap on \"Combine\" to craft various useful battle items)", s[3]);
            // The last line's tap ends the dialog without leaving; the next opens the combine screen.
            Assert.StartsWith("Shop_Main", s[4]);
            Assert.StartsWith("Shop_Transmute", s[5]);
            Assert.Contains("SubcategoryText: Spiral Shell x 2", s[5]);
            Assert.Contains("res3txt: Health Potion", s[5]);
            Assert.Contains("MessageBoxLabel: Combine a Spiral Shell and a Spiral Shell?", s[6]);
            Assert.Contains("MessageBoxLabel: A Spiral Shell and a Spiral Shell were combined to create the Health Potion", s[7]);
            // Both shells gone; leaving with the potion moves the tutorial on (phase 3).
            Assert.Contains("MessageBoxLabel: You do not have enough reagents to perform a combination...", s[8]);
            Assert.StartsWith("Shop_Main", s[9]);
            Assert.Contains("TextArea: It worked!", s[9]);
        }
    }

    [Fact]
    public void TwinMossDoublesTheOtherReagentAndTwoOfItMakeFourOfAnything()
    {
        // Reagents a fight can drop (Dire Slime: Twin Moss; Wild Slime: Spiral Shell), put in the save.
        using (Play play = Saved(save =>
        {
            save.InventoryEntries.Add(new InventorySaveData { CategoryId = 5, ItemId = 5017, Quantity = 3 });
            save.InventoryEntries.Add(new InventorySaveData { CategoryId = 5, ItemId = 5016, Quantity = 1 });
        }))
        {
            string[] s = Screens(play, ToMap, new[] { "tap Store", "tap Transmute", "show", "swipe ScrollArea2 100 0", "show",
                "tap btnBuy", "tap btnYes", "show", "tap btnYes", "show", "tap btnBuy", "tap btnYes", "show", "tap btnYes", "show",
                "tap btnBack", "tap Back" });
            // Moss with moss (three held): a random item, four of it.
            Assert.Contains("SubcategoryText: Twin Moss x 3", s[0]);
            Assert.Contains("ItemText: Twin Moss x 3", s[0]);
            Assert.Contains("res1txt: Random", s[0]);
            Assert.Contains("res2txt: x4", s[0]);
            // Moss with the shell: the shell's potion, twice.
            Assert.Contains("ItemText: Spiral Shell x 1", s[1]);
            Assert.Contains("res1txt: Health Potion", s[1]);
            Assert.Contains("res2txt: x2", s[1]);
            Assert.Contains("MessageBoxLabel: A Twin Moss and a Spiral Shell were combined to create the Health Potion x 2", s[2]);
            // The shell is gone: moss with moss (two left) is what remains.
            Assert.Contains("SubcategoryText: Twin Moss x 2", s[3]);
            Assert.Contains("res2txt: x4", s[3]);
            Assert.Matches("MessageBoxLabel: A Twin Moss and a Twin Moss were combined to create the [A-Za-z ]+ x 4", s[4]);
            // No moss left to pair.
            Assert.Contains("MessageBoxLabel: You do not have enough reagents to perform a combination...", s[5]);
            var held = play.Saved().InventoryEntries.Select(e => (e.ItemId, e.Quantity)).ToList();
            Assert.DoesNotContain(held, e => e.ItemId / 1000 == 5);
            Assert.Equal(1 + 2 + 4, held.Where(e => e.ItemId / 1000 == 4).Sum(e => e.Quantity));
            Assert.Contains(held, e => e.ItemId == 4001 && e.Quantity >= 3);
        }
    }
}
