/*
 * Exercises the main menu in scene 0: start-up with and without saved files, the option and
 * graphics panels, the two settings files and the move into a hole. Tests press menu actions
 * through Run and read the listed panels from its text, or call MainMenuControl methods on Menu
 * directly. SaveAndRestart writes both files and reruns start-up, so the following asserts show
 * what start-up took from disk. A physics step out of range, or a file cut short, makes start-up
 * reset the options to their defaults.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The menu in scene 0.
public class MenuTests : Game
{
    [Fact]
    public void StartUpWithoutDataResetsEveryOptionAndSavesIt()
    {
        // With no saved data at start, both files exist afterwards with the defaults: 10 allowed
        // strokes, tutorial and light on, and a physics step of 0.01 s.
        Assert.True(System.IO.File.Exists(File("playerInfo.dat")) && System.IO.File.Exists(File("Performance.dat")));
        Assert.Equal(10, GameData.savedData.NumberOfTurnsAllowedAbovePar);
        Assert.True(GameData.savedData.tutorial && GameData.savedData.lightOnOff);
        Assert.Equal(0.01f, Time.fixedDeltaTime);
        // Carriage returns are stripped, so the newline right after MainMenuPanel shows it is the
        // only panel listed whatever the line endings.
        Assert.Contains("panels: MainMenuPanel\n", Screen().Replace("\r", ""));
    }

    /// <summary>
    /// Writes the strokes to playerInfo.dat and the step to Performance.dat, then reruns start-up,
    /// which loads both.
    /// </summary>
    static void SaveAndRestart(int allowedStrokes, float physicsStep)
    {
        GameData.savedData.NumberOfTurnsAllowedAbovePar = allowedStrokes;
        GameData.savedData.Save();
        GameData.savedData.PhysicsRefreshRate = physicsStep;
        GameData.savedData.SavePerformanceSettings();
        Scenes.Start();
    }

    [Fact] // The fastest and the slowest step the buttons reach are both kept
    public void SavedSettingsAreKeptAndTheSavedPhysicsStepIsInForce()
    {
        // The first press takes 0.01 to 0.005, and five presses end at the 0.0025 bound. The
        // restart must keep that step and put it in force as fixedDeltaTime.
        for (int i = 0; i < 5; i++) Menu.AddPhysicsRefresRate();
        SaveAndRestart(7, GameData.savedData.PhysicsRefreshRate);
        Assert.Equal(7, GameData.savedData.NumberOfTurnsAllowedAbovePar);
        Assert.Equal(0.0025f, Time.fixedDeltaTime);

        // Thirty presses down reach the slowest step, near 0.075, which also survives a restart.
        for (int i = 0; i < 30; i++) Menu.DecreasePhysicsRefresRate();
        float slowest = GameData.savedData.PhysicsRefreshRate;
        SaveAndRestart(7, slowest);
        Assert.Equal(7, GameData.savedData.NumberOfTurnsAllowedAbovePar);
        Assert.Equal(slowest, Time.fixedDeltaTime);
    }

    [Fact] // A step outside 0.0025..0.075 s counts as corrupt data
    public void AStepOutOfRangeResetsEveryOption()
    {
        // 0.1 is above 0.075, so the options fall back to 10 strokes and a 0.01 step.
        SaveAndRestart(7, 0.1f);
        Assert.Equal(10, GameData.savedData.NumberOfTurnsAllowedAbovePar);
        Assert.Equal(0.01f, GameData.savedData.PhysicsRefreshRate);

        // 0.002 is below 0.0025 and resets the options the same way.
        SaveAndRestart(7, 0.002f);
        Assert.Equal(10, GameData.savedData.NumberOfTurnsAllowedAbovePar);

        // A file cut short cannot be read: it counts as corrupt too, and is written anew.
        GameData.savedData.NumberOfTurnsAllowedAbovePar = 7;
        GameData.savedData.Save();
        // Only the first 100 bytes of the saved file are kept.
        System.IO.File.WriteAllBytes(File("playerInfo.dat"), System.IO.File.ReadAllBytes(File("playerInfo.dat")).Take(100).ToArray());
        Scenes.Start();
        Assert.Equal(10, GameData.savedData.NumberOfTurnsAllowedAbovePar);
        Assert.Contains("panels: MainMenuPanel\n", Screen().Replace("\r", ""));
        // Reloading after start-up still gives 10, so start-up wrote the defaults back to the
        // file.
        GameData.savedData.Load();
        Assert.Equal(10, GameData.savedData.NumberOfTurnsAllowedAbovePar);
    }

    [Fact]
    public void MenuNavigation()
    {
        Assert.Contains("panels: PlayerSetupPanel", Run("press MainMenuControl.PlayerSetupSelect", "screen"));
        Assert.Contains("panels: LevelSetPanel", Run("press MainMenuControl.LevelSetSelect 3", "screen"));
        // LevelSetSelect's argument is stored as the number of players.
        Assert.Equal(3, GC.numberOfPlayers);
        Assert.Contains("panels: PlayerSetupPanel", Run("press MainMenuControl.BackFromLevelSet", "screen"));
        Assert.Contains("panels: MainMenuPanel", Run("press MainMenuControl.BackFromPlayerSetup", "screen"));
        Assert.Contains("panels: CreditsPanel", Run("press MainMenuControl.OpenCreditsPanel", "screen"));
        Assert.Contains("panels: MainMenuPanel", Run("press MainMenuControl.ReturnFromCredits", "screen"));
        Assert.Contains("[url] http://example.org", Run("press MainMenuControl.OpenURL http://example.org"));
        Assert.Contains("[quit]", Run("press MainMenuControl.ExitGame"));
    }

    [Fact]
    public void PaidCoursesOpenTheShopWhileUnpaid()
    {
        Run("press MainMenuControl.PlayerSetupSelect", "press MainMenuControl.LevelSetSelect 1");
        // Course options 1 and 2 open the shop panel over the level set, while option 0, used by
        // the other tests, does not.
        Assert.Contains("panels: LevelSetPanel, shopPanel", Run("press MainMenuControl.LevelOptionsSelect 1", "screen"));
        Assert.Contains("panels: LevelSetPanel, shopPanel", Run("press MainMenuControl.LevelOptionsSelect 2", "screen"));
    }

    [Fact]
    public void TheFreeCourseShowsItsPreviewAndTheOptionsForSeveralPlayers()
    {
        string screen = Run("press MainMenuControl.PlayerSetupSelect", "press MainMenuControl.LevelSetSelect 2", "press MainMenuControl.LevelOptionsSelect 0", "screen");
        // With two players the interaction and colour options appear, with interaction on (v) and
        // colour choice off (x).
        Assert.Contains("PlayersInteractionsOption/PlayerInteractionButton: v", screen);
        Assert.Contains("PlayersInteractionsOption/ChooseBallsColorButton: x", screen);
        Assert.Equal("Level1Show(Clone)", Menu.ActualBackground.name);
        Assert.False(GC.isUserSet);

        // With one player the interaction block is absent.
        screen = Run("press MainMenuControl.BackFromGameSettings", "press MainMenuControl.BackFromLevelSet", "press MainMenuControl.LevelSetSelect 1", "press MainMenuControl.LevelOptionsSelect 0", "screen");
        Assert.DoesNotContain("PlayersInteractionsOption", screen);
    }

    [Fact]
    public void GameOptionsAreSaved()
    {
        Run("press MainMenuControl.PlayerSetupSelect", "press MainMenuControl.LevelSetSelect 2", "press MainMenuControl.LevelOptionsSelect 0");
        // Each option is toggled once: strokes from 10 to 11, interaction off, colour choice on,
        // tutorial for all on.
        string screen = Run("press MainMenuControl.AddNumberOfAllowedTurns", "press MainMenuControl.PlayersInteractionOnOff",
            "press MainMenuControl.ChooseBallsColorOnOff", "press MainMenuControl.TutorialForEveryoneOnOff", "screen");
        Assert.Contains("GameOptionsPanel/NumberOfAllowedAbovePar: 11", screen);
        Assert.Contains("PlayerInteractionButton: x", screen);
        Assert.Contains("ChooseBallsColorButton: v", screen);
        Assert.Contains("GameOptionsPanel/TutorialForAll: v", screen);
        Assert.True(GC.TutorialForEveryone);

        // Load rereads the file, so these values show the options were saved when pressed.
        GameData.savedData.Load();
        Assert.Equal(11, GameData.savedData.NumberOfTurnsAllowedAbovePar);
        Assert.False(GameData.savedData.interactivePlayers);
        Assert.True(GameData.savedData.chooseBallsColor);
    }

    [Fact] // The allowed strokes stay within 3..15
    public void AllowedStrokesStayWithinTheirBounds()
    {
        // Eight presses up from 10 stop at 15; fifteen presses down stop at 3.
        for (int i = 0; i < 8; i++) Menu.AddNumberOfAllowedTurns();
        Assert.Equal(15, GameData.savedData.NumberOfTurnsAllowedAbovePar);
        for (int i = 0; i < 15; i++) Menu.DecreaseNumberOfAllowedTurns();
        Assert.Equal(3, GameData.savedData.NumberOfTurnsAllowedAbovePar);
    }

    /// <summary>
    /// Returns every object with the given name, which is how preview clones are counted.
    /// </summary>
    static GameObject[] Clones(string name) => Engine.Find<Transform>().Where(t => t.name == name).Select(t => t.gameObject).ToArray();

    [Fact]
    public void GraphicSettingsPreviewAndSave()
    {
        string screen = Run("press MainMenuControl.AjustGraphicSettings", "screen");
        Assert.Contains("AdjustPefrormancePanel/PhysicsRefreshNumber: 100 Hz", screen);
        // Opening the graphics panel shows six preview balls, and 100 Hz for the default 0.01 s
        // step (1 / 0.01).
        Assert.Equal(6, Clones("TheBall(Clone)").Length);

        // ChangePerformanceMap swaps the preview map, and the light toggle acts on the live
        // preview.
        Run("press MainMenuControl.ChangePerformanceMap", "wait 1");
        Light light = Clones("Easy8Show(Clone)")[0].GetComponentInChildren<Light>();
        Assert.True(light.enabled);
        Run("press MainMenuControl.TurnOnOffLight", "wait 0.1");
        Assert.False(Clones("Easy8Show(Clone)")[0].GetComponentInChildren<Light>().enabled);
        // After a second map change, turning the animated flag and complex balls off switches the
        // preview to the simple flag and the simple ball mesh.
        Run("press MainMenuControl.ChangePerformanceMap", "press MainMenuControl.AnimatedFlagOnOff", "press MainMenuControl.ComplexBallMeshesOnOff");
        Assert.False(Clones("SecLevel17Show(Clone)")[0].GetComponentInChildren<FlagChangeComplexity>().complexFlag.activeSelf);
        Assert.Equal(GC.simpleBall, Clones("TheBall(Clone)")[0].GetComponent<MeshFilter>().mesh);

        // One press halves the step to 0.005 s, shown as 200 Hz and put in force at once.
        screen = Run("press MainMenuControl.AddPhysicsRefresRate", "wait 1.1", "screen");
        Assert.Contains("PhysicsRefreshNumber: 200 Hz", screen);
        Assert.Contains("AdjustPefrormancePanel/FPS: FPS: ", screen);
        Assert.Equal(0.005f, Time.fixedDeltaTime);

        // Saving removes the preview balls and writes light, cloth and complex mesh off, along
        // with the 0.005 s step.
        Run("press MainMenuControl.AdjustGraphicsSave");
        Assert.Empty(Clones("TheBall(Clone)"));
        GameData.savedData.LoadPerformanceSettings();
        Assert.False(GameData.savedData.lightOnOff || GameData.savedData.animatedCloth || GameData.savedData.complexBallMesh);
        Assert.Equal(0.005f, GameData.savedData.PhysicsRefreshRate);
    }

    [Fact]
    public void CancelUndoesTheGraphicSettings()
    {
        // Cancel brings back the step and the light from before the panel opened, though both
        // changed while it was open.
        Run("press MainMenuControl.AjustGraphicSettings", "press MainMenuControl.DecreasePhysicsRefresRate", "press MainMenuControl.TurnOnOffLight", "press MainMenuControl.AdjustGraphicsCancel");
        Assert.Equal(0.01f, Time.fixedDeltaTime);
        Assert.True(GameData.savedData.lightOnOff);
    }

    [Fact] // The physics step stays within 0.0025..0.075 s
    public void PhysicsStepStaysWithinItsBounds()
    {
        Run("press MainMenuControl.AjustGraphicSettings");
        for (int i = 0; i < 5; i++) Menu.AddPhysicsRefresRate();
        // 1 / 0.0025 = 400 Hz.
        Assert.Equal(0.0025f, GameData.savedData.PhysicsRefreshRate);
        Assert.Contains("PhysicsRefreshNumber: 400 Hz", Screen());
        for (int i = 0; i < 30; i++) Menu.DecreasePhysicsRefresRate();
        // The slowest step is compared within 0.0001 of 0.075, and the step in force must match
        // the saved one.
        Assert.InRange(GameData.savedData.PhysicsRefreshRate, 0.0749f, 0.0751f);
        Assert.Equal(GameData.savedData.PhysicsRefreshRate, Time.fixedDeltaTime);
    }

    [Fact]
    public void StartGameLoadsTheCoursesFirstHole()
    {
        Run("press MainMenuControl.PlayerSetupSelect", "press MainMenuControl.LevelSetSelect 1", "press MainMenuControl.LevelOptionsSelect 0");
        // The scene loads after a delay: nothing by 0.4 s, scene 1 by 0.6 s, with the controller
        // enabled and the menu hidden.
        Assert.DoesNotContain("[scene]", Run("press MainMenuControl.StartCoroutineStartGameDelay", "wait 0.4"));
        Assert.Contains("[scene] 1", Run("wait 0.2"));
        Assert.Equal(1, Application.loadedLevel);
        Assert.True(GC.enabled);
        Assert.False(Menu.gameObject.activeSelf);
    }

    [Fact]
    public void AutostartPlaysTheChosenHole()
    {
        Menu.autostart = true;
        Menu.graczy = 2;
        Menu.wybranyPoziom = 3;
        // Start is private, so reflection calls it again after the autostart fields are set; it
        // then loads hole wybranyPoziom with graczy balls.
        typeof(MainMenuControl).GetMethod("Start", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Menu, null);
        Assert.Contains("[scene] 3", Run("wait 0.1"));
        Assert.Equal(2, GC.allBalls.Length);
    }
}
