/*
 * Plays whole games through the Game helper's touch, wait and press commands and checks the scene
 * loads, GameController state and saved data they lead to. The tests cover the first-game
 * tutorial, hole-to-hole play, the last hole's rate-me panel, own courses, the potato bonus hole,
 * the in-game menu and the ads every fourth hole.
 */
using System.Linq;
using Soomla.Store;
using Soomla.Store.Example;
using UnityEngine;
using Xunit;

// The tutorial, progression, the bonus hole, the in-game menu and the ads.
public class GameFlowTests : Game
{
    /// <summary>Holes the current hole in one and waits for the scorecard.</summary>
    string HoleInOne() => Swing() + Run("wait 6");

    [Fact]
    public void TheFirstGameTeachesThenAsksPracticeOrPlay()
    {
        string tutorial = StartGame() + Screen();
        Assert.Contains("GameHud/WinText: Quick tutorial", tutorial);
        // Each round waits out a tutorial step and taps to move on; after five rounds the choice
        // buttons show and actionPhase is -2.
        for (int i = 0; i < 5; i++) Run("wait 5", "touch 100 400", "release");
        Run("wait 3");
        Assert.True(GC.TutorialChoiceButtonPlay.activeSelf && GC.TutorialChoiceButtonPractice.activeSelf);
        Assert.Equal(-2, GC.actionPhase);

        // Choice 2 starts play (actionPhase 1), and the tutorial flag is saved off, as a reload
        // from disk shows.
        Run("press GameController.ChoosePracticeOrPlay 2", "wait 0.1");
        Assert.Equal(1, GC.actionPhase);
        Assert.False(GC.TutorialChoiceButtonPlay.activeSelf);
        GameData.savedData.Load();
        Assert.False(GameData.savedData.tutorial);
    }

    [Fact]
    public void ATapAfterTheScorecardPlaysTheNextHole()
    {
        NoTutorial();
        StartGame();
        HoleInOne();
        // A tap after the scorecard loads the next hole; AllScore then holds two entries and the
        // ball is back at (0, 0.2, 0).
        Assert.Contains("[scene] 2", Run("touch 100 400", "release"));
        Assert.Equal(2, GC.AllScore.Count);
        Assert.True(Ball.activeSelf && Ball.transform.position == new Vector3(0, 0.2f, 0));
    }

    [Fact] // The holing stroke's 60 s shot timer does not run on into the next hole
    public void EachHoleStartsWithTheShotTimerOff()
    {
        NoTutorial();
        StartGame(players: 2);
        HoleInOne();
        Run("touch 100 400", "release", "wait 3");
        HoleInOne();
        Assert.Contains("[scene] 2", Run("touch 100 400", "release"));
        Assert.False(GC.shootTimeLimitTimerIsOn);
        Assert.Equal(0f, GC.shootTimeLimitTimer);
        // Waiting past 60 s still leaves player 0 on turn, so no shot timer carried over into hole
        // 2.
        Run("wait 61");
        Assert.Equal(0, GC.playerNumber);
    }

    void PlayLastHole()
    {
        NoTutorial();
        StartGame();
        Application.LoadLevel(18);
        Run("wait 0.1");
        HoleInOne();
    }

    [Fact]
    public void TheLastHoleEndsWithFireworksAndTheRateMePanel()
    {
        PlayLastHole();
        // The last hole turns on fireworks and the camera's end-of-set state; the tap after the
        // scorecard shows the rate-me panel, and rating now opens the store page, returns to the
        // menu and saves ratedMe.
        Assert.True(GC.fireWorksOn && CameraController.control.EndOfSet);
        Assert.Contains(Engine.Find<FireworksScript>(), f => f.gameObject.activeInHierarchy);
        Run("touch 100 400", "release");
        Assert.True(GC.rateMePanel.activeSelf);
        string now = Run("press GameController.RateMeNow");
        Assert.Contains("[url] market://details?id=", now);
        Assert.Contains("[scene] 0", now);
        GameData.savedData.Load();
        Assert.True(GameData.savedData.ratedMe);
    }

    [Fact]
    public void RateMeLaterAsksAgainAndNeverDoesNot()
    {
        PlayLastHole();
        // Later goes to the menu without setting ratedMe, so the next finish asks again; Never
        // saves ratedMe, and from then on the tap goes straight to scene 0.
        Assert.Contains("[scene] 0", Run("touch 100 400", "release", "press GameController.RateMeLater"));
        Assert.False(GameData.savedData.ratedMe);

        PlayLastHole();
        Run("touch 100 400", "release");
        Assert.True(GC.rateMePanel.activeSelf);
        Assert.Contains("[scene] 0", Run("press GameController.RateMeNever"));
        GameData.savedData.Load();
        Assert.True(GameData.savedData.ratedMe);

        PlayLastHole();
        Assert.Contains("[scene] 0", Run("touch 100 400", "release"));
    }

    [Fact] // An own course plays its holes in order, then ends
    public void AnOwnCoursePicksItsNextHole()
    {
        NoTutorial();
        // ratedMe is set so that the tap after the last hole goes to the menu rather than to the
        // rate-me panel.
        GameData.savedData.ratedMe = true;
        GameData.savedData.Save();
        GameData.savedData.customLevelList.Add(new CustomLevel { customLevelList = { 7, 2 } });
        GameData.savedData.SaveCustomLevels();
        // Course option 4 plays the saved own course [7, 2]: scene 7, then 2, then back to 0.
        Assert.Contains("[scene] 7", StartGame(course: 4));
        HoleInOne();
        Assert.Contains("[scene] 2", Run("touch 100 400", "release"));
        HoleInOne();
        Assert.Contains("[scene] 0", Run("touch 100 400", "release", "wait 0.1"));
    }

    [Fact]
    public void TheBonusHoleAsksForPotatoes()
    {
        NoTutorial();
        // Course option 3 opens the bonus hole, scene 55, which first asks about potatoes with the
        // game and camera scripts disabled.
        Assert.Contains("[scene] 55", StartGame(course: 3));
        Assert.True(GC.PotatoFightButtonYes.activeSelf && GC.PotatoFightButtonNo.activeSelf);
        Assert.False(GC.enabled || CameraController.control.enabled);

        Run("press GameController.SetPotatoState 2", "wait 0.1");
        Assert.True(GC.enabled && CameraController.control.enabled && GC.potatoFight);
        Assert.False(GC.PotatoFightButtonYes.activeSelf);
        Assert.Equal("Potato(Clone)", Ball.name);
        Assert.True(Ball.GetComponent<BallData>().amIaPotato);
        Assert.Contains("[scene] 0", Run("press HudManagment.EndGame"));

        StartGame(course: 3);
        Run("press GameController.SetPotatoState 1", "wait 0.1");
        Assert.Equal("TheBall(Clone)", Ball.name);
        HoleInOne();
        // Holing the bonus hole ends the set, so the tap shows the rate-me panel.
        Run("touch 100 400", "release");
        Assert.True(GC.rateMePanel.activeSelf);
    }

    [Fact]
    public void TheInGameMenu()
    {
        NoTutorial();
        StartGame();
        // With the menu open, one press of ZmianaTrybu reads Nic and two more read Jeden ruch; the
        // open menu hides the game HUD.
        string screen = Run("press HudManagment.OpenGoToMMPanel", "press GameController.ZmianaTrybu", "screen");
        Assert.Contains("panels: GoToMainMenuPanel", screen);
        Assert.Contains("GoToMainMenuPanel/Tryb: Nic", screen);
        Assert.False(Hud.GameHud.activeSelf);
        Run("press GameController.ZmianaTrybu", "press GameController.ZmianaTrybu");
        Assert.Contains("GoToMainMenuPanel/Tryb: Jeden ruch", Screen());
        Run("press HudManagment.CloseGoToMMPanel");
        Assert.True(Hud.GameHud.activeSelf && !Hud.GoToMainMenuPanel.activeSelf);

        // EndLevel does nothing before a shot; after a shorter swing it moves to hole 2.
        Assert.DoesNotContain("[scene]", Run("press GameController.EndLevel"));
        Swing(145);
        Assert.Contains("[scene] 2", Run("press GameController.EndLevel"));

        GameController old = GC;
        Assert.Contains("[scene] 0", Run("press Restart.DoRestart"));
        Assert.NotSame(old, GC);
        Assert.True(Menu.MainMenuPanel.activeInHierarchy);
        Assert.False(Hud.gameObject.activeSelf);
    }

    void PlayHole4()
    {
        NoTutorial();
        StartGame();
        GC.levelPlayed = 3;
        Application.LoadLevel(4);
        Run("wait 0.1");
    }

    [Fact]
    public void EveryFourthHoleShowsAnAd()
    {
        PlayHole4();
        Assert.Contains("[ad] loaded", Output);
        Assert.True(GC.AdMobReady);
        HoleInOne();
        // The tap after hole 4's scorecard shows and closes the ad before scene 5 loads.
        string next = Run("touch 100 400", "release", "wait 0.1");
        Assert.Contains("[ad] shown", next);
        Assert.Contains("[ad] closed", next);
        Assert.Contains("[scene] 5", next);
    }

    [Fact] // With no ad ready a countdown waits 3 s, then the game goes on
    public void AMissingAdTimesOutAfterThreeSeconds()
    {
        PlayHole4();
        GC.AdMobReady = false;
        HoleInOne();
        // With no ad ready, 1.2 s after the tap the game is in actionPhase 7 with the countdown at
        // 2; about 3.2 s in, scene 5 loads and no ad is shown.
        Run("touch 100 400", "release", "wait 1.2");
        Assert.Equal(7, GC.actionPhase);
        Assert.Contains("GameHud/WinText: Waiting for ad (2)", Screen());
        string next = Run("wait 2");
        Assert.Contains("[scene] 5", next);
        Assert.DoesNotContain("[ad] shown", next);
    }

    [Fact]
    public void NoAdsWhenNoAdsIsOwned()
    {
        StoreInventory.GiveItem(MinigolfPaidAssets.NO_ADS_LIFETIME_PRODUCT_ID, 1);
        SoomlaShop.instance.SetPurchasedValues();
        PlayHole4();
        HoleInOne();
        string next = Run("touch 100 400", "release", "wait 0.1");
        Assert.Contains("[scene] 5", next);
        // Owning no-ads keeps every ad line, the load included, out of the whole output.
        Assert.DoesNotContain("[ad]", Output);
    }
}
