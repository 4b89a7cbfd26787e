/*
 * Drives the main menu through the Game helper's command strings and checks the printed screen,
 * the saved GameData and which panels are active. The editor tests build, reorder, save, reload,
 * cancel and delete own courses, and check the shop gate and the 18-hole limit. The shop tests
 * check prices, unpaid purchases, and the parts that items given with StoreInventory.GiveItem
 * unlock.
 */
using System.Linq;
using Soomla.Store;
using Soomla.Store.Example;
using UnityEngine;
using Xunit;

// The own-course editor and the shop.
public class EditorAndShopTests : Game
{
    /// <summary>
    /// Opens the own-course editor with one player chosen, then runs the given commands; the
    /// returned text covers all of them.
    /// </summary>
    string Edit(params string[] commands) => Run(new[] { "press MainMenuControl.PlayerSetupSelect", "press MainMenuControl.LevelSetSelect 1", "press MainMenuControl.ButtonAddCustomSet" }.Concat(commands).ToArray());

    [Fact]
    public void AnOwnCourseIsMadeEditedAndKeptAcrossStarts()
    {
        // Trace: adding 5, -1 and 7 gives [5, -1, 7]; removing entry 3 leaves [5, -1]; moving
        // entry 1 down gives [-1, 5]; showing entry 2 puts up hole 5's background.
        string screen = Edit("press MainMenuControl.AddLevelToCustomSet 5", "press MainMenuControl.AddLevelToCustomSet -1", "press MainMenuControl.AddLevelToCustomSet 7",
            "press MainMenuControl.RemoveLevelFromCustomSet 3", "press MainMenuControl.MoveDownCustomLevel 1", "press MainMenuControl.ShowCustomLevel 2", "screen");
        Assert.Contains("TextCustomLevel1: 1. Rand 1-18", screen);
        Assert.Contains("TextCustomLevel2: 2. Level 5", screen);
        Assert.Equal("Level5Show(Clone)", Menu.ActualBackground.name);

        // Keeping the set returns to the set list, where the new set's button reads 4.
        screen = Run("press MainMenuControl.AddCustomLevel", "screen");
        Assert.Contains("panels: LevelSetPanel", screen);
        Assert.Contains("CustomSetButton(Clone)/NumberText: 4", screen);

        // The restart keeps the data folder, so the set must come back from disk; moving entry 2
        // up turns [-1, 5] into [5, -1].
        Scenes.Start();
        screen = Run("press MainMenuControl.PlayerSetupSelect", "press MainMenuControl.LevelSetSelect 1", "edit 1", "press MainMenuControl.MoveUpCustomLevel 2", "screen");
        Assert.Contains("[sound] playMenuButton", screen);
        Assert.Contains("TextCustomLevel1: 1. Level 5", screen);
        // Saving and picking set 1 makes it the user's set, and starting plays its first hole,
        // scene 5.
        Run("press MainMenuControl.SaveCustomSet", "click 1");
        Assert.True(GC.isUserSet);
        Assert.Equal("Level5Show(Clone)", Menu.ActualBackground.name);
        Assert.Contains("[scene] 5", Run("press MainMenuControl.StartGame"));

        // A set file cut short cannot be read, and the courses can still be chosen.
        System.IO.File.WriteAllBytes(File("CustomLevels.dat"), System.IO.File.ReadAllBytes(File("CustomLevels.dat")).Take(60).ToArray());
        Scenes.Start();
        Assert.Contains("panels: LevelSetPanel", Run("press MainMenuControl.PlayerSetupSelect", "press MainMenuControl.LevelSetSelect 1", "screen"));
    }

    [Fact]
    public void DeleteCancelAndViewLevel()
    {
        Edit("press MainMenuControl.AddLevelToCustomSet 2", "press MainMenuControl.AddCustomLevel");
        // A set without holes is neither saved new nor over a kept one.
        string empty = Run("edit 1", "press MainMenuControl.RemoveLevelFromCustomSet 1", "press MainMenuControl.SaveCustomSet", "press MainMenuControl.AddCustomLevel",
            "press MainMenuControl.CancelAddingCustomLevel", "click 1");
        Assert.DoesNotContain("[exception]", empty);
        Assert.Equal(new[] { 2 }, GameData.savedData.customLevelList.Single().customLevelList);
        Assert.Equal("Level2Show(Clone)", Menu.ActualBackground.name);
        // Deleting the only set empties the saved list and removes every set button from the
        // screen.
        Run("press MainMenuControl.BackFromGameSettings", "edit 1", "press MainMenuControl.DeleteCustomSet");
        Assert.Empty(GameData.savedData.customLevelList);
        Assert.DoesNotContain("NumberText", Screen());

        // A new set with a hole in it is dropped on cancel, not saved.
        Run("press MainMenuControl.ButtonAddCustomSet", "press MainMenuControl.AddLevelToCustomSet 3", "press MainMenuControl.CancelAddingCustomLevel");
        Assert.Empty(GameData.savedData.customLevelList);

        // ViewLevel hides the editing panel; a touch at (10, 10) brings it back with a click
        // sound.
        Run("press MainMenuControl.ButtonAddCustomSet", "press MainMenuControl.ViewLevel", "wait 1");
        Assert.DoesNotContain("PanelForCustomLevel", Screen());
        Assert.Contains("[sound] menuClick", Run("touch 10 10", "release"));
        Assert.Contains("PanelForCustomLevel", Screen());
    }

    [Fact] // Paid ranges and the random codes that reach them open the shop
    public void PaidHolesOpenTheShopWhileUnpaid()
    {
        Edit();
        // The shop is closed after each code, so each check starts from a hidden panel.
        foreach (int hole in new[] { 19, 36, 37, 54, -2, -3, 0 })
        {
            Menu.AddLevelToCustomSet(hole);
            Assert.True(Menu.shopPanel.activeSelf, "hole " + hole);
            Menu.CloseShopWindow();
        }
        Menu.AddLevelToCustomSet(18);
        Menu.AddLevelToCustomSet(55);
        Assert.False(Menu.shopPanel.activeSelf);
    }

    [Fact] // At most 18 holes; the first cannot move up nor the last down
    public void TheEditorKeepsItsBounds()
    {
        Edit();
        for (int i = 1; i <= 18; i++) Menu.AddLevelToCustomSet(i);
        Menu.AddLevelToCustomSet(5); // a free 19th hole
        // Moving entry 1 up and entry 18 down change nothing, and the saved list is still 1 to 18,
        // so the 19th hole was refused.
        Run("press MainMenuControl.MoveUpCustomLevel 1", "press MainMenuControl.MoveDownCustomLevel 18", "press MainMenuControl.AddCustomLevel");
        Assert.Equal(Enumerable.Range(1, 18), GameData.savedData.customLevelList[0].customLevelList);
    }

    [Fact]
    public void ShopShowsPricesAndPurchasesStayUnpaid()
    {
        string screen = Run("press MainMenuControl.OpenShopWindow", "screen");
        Assert.Contains("GetFullGamePanel/FullGamePrice: $2.80", screen);
        Assert.Contains("GetSecondSetPanel/SecondSetPrice: $0.99", screen);
        // Buying prints "not paid" for the full game and no-ads, sets no purchase flag, and leaves
        // both set locks and the shop button showing.
        string bought = Run("press SoomlaShop.BuyFullGame", "press SoomlaShop.BuySecondCourse", "press SoomlaShop.BuyThirdCourse", "press SoomlaShop.BuyNoAds");
        Assert.Contains("[store] fullgame not paid", bought);
        Assert.Contains("[store] noadvertisment not paid", bought);
        Assert.False(GameData.savedData.fullGamePurchased || GameData.savedData.setOnePurchased || GameData.savedData.noAdvertisePurchased);
        Assert.True(Menu.BuySetOneButtonLock.activeSelf && Menu.BuySetTwoButtonLock.activeSelf);
        Assert.True(Menu.shopEnterButton.activeSelf);
    }

    [Fact] // Owned items unlock, and coming back to the menu re-applies them
    public void OwnedItemsUnlockAndTheShopButtonHides()
    {
        // The full game item, given before the game, sets all three purchase flags by the time the
        // game ends at scene 0; the short wait lets the menu re-apply them.
        StoreInventory.GiveItem(MinigolfPaidAssets.FULL_GAME_ID, 1);
        NoTutorial();
        StartGame();
        Assert.Contains("[scene] 0", Run("press HudManagment.EndGame"));
        Assert.True(GameData.savedData.setOnePurchased && GameData.savedData.setTwoPurchased && GameData.savedData.noAdvertisePurchased);
        Run("wait 0.1");
        Assert.False(Menu.shopEnterButton.activeSelf);
        Assert.False(Menu.BuySetOneButtonLock.activeSelf || Menu.BuySetTwoButtonLock.activeSelf);
        Assert.True(Menu.ThankYouPanel.activeSelf);
        Assert.Contains("[scene] 19", Run("press MainMenuControl.PlayerSetupSelect", "press MainMenuControl.LevelSetSelect 1", "press MainMenuControl.LevelOptionsSelect 1", "press MainMenuControl.StartGame"));
    }

    [Fact] // Each item unlocks its own part
    public void EachOwnedItemUnlocksItsOwnPart()
    {
        // SECONDSET_ID alone sets setOnePurchased and lifts BuySetOneButtonLock, leaving the other
        // lock, the other flags and the thank-you panel as they were.
        StoreInventory.GiveItem(MinigolfPaidAssets.SECONDSET_ID, 1);
        SoomlaShop.instance.SetPurchasedValues();
        Assert.True(GameData.savedData.setOnePurchased);
        Assert.False(GameData.savedData.setTwoPurchased || GameData.savedData.noAdvertisePurchased);
        Assert.False(Menu.BuySetOneButtonLock.activeSelf);
        Assert.True(Menu.BuySetTwoButtonLock.activeSelf);
        Assert.False(Menu.GetSecondSetPanel.activeSelf);
        Assert.False(Menu.ThankYouPanel.activeSelf);

        // With THIRDSET_ID and the no-ads item also owned, the thank-you panel shows, though the
        // full game item was never given.
        StoreInventory.GiveItem(MinigolfPaidAssets.THIRDSET_ID, 1);
        StoreInventory.GiveItem(MinigolfPaidAssets.NO_ADS_LIFETIME_PRODUCT_ID, 1);
        SoomlaShop.instance.SetPurchasedValues();
        Assert.True(GameData.savedData.setTwoPurchased && GameData.savedData.noAdvertisePurchased);
        Assert.False(Menu.BuySetTwoButtonLock.activeSelf);
        Assert.True(Menu.ThankYouPanel.activeSelf);
    }
}
