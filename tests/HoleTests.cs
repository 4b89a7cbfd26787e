/*
 * Drives whole holes through scripted input. Each test starts a game, feeds touches, presses and
 * waits through Run, Swing and Put, then checks two things: the returned text (lines such as
 * "[sound] name volume", "[scene] n" and "Panel/Item: text") and the live ball, camera and turn
 * state. Screen() adds the current HUD as text, so asserts on it see the state after the commands.
 * The constructor turns the tutorial off before each test. A started hole therefore begins in
 * normal play unless a test opts into practice rounds through the menu.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Playing a hole.
public class HoleTests : Game
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this runs before every test in the class.
    /// </summary>
    public HoleTests() => NoTutorial();

    [Fact]
    public void AHoleSetsUpABallForEachPlayerAtTheTee()
    {
        // The yaw is set to 90 before the game starts, so the forward check at the end proves that
        // starting a hole re-aims the camera instead of keeping an old rotation.
        GC.ballCameraPositioner.transform.rotation = Quaternion.Euler(0, 90, 0); // turned away from the flag
        string screen = StartGame(players: 2) + Screen();
        Assert.Contains("[scene] 1", screen);
        Assert.Contains("GameHud/Par: Par - 3", screen);
        Assert.Contains("GameHud/Score: Score - 0", screen);
        Assert.Contains("GameHud/WinText: Player 1", screen);
        Assert.DoesNotContain("ChooseColorText", screen);
        // One ball per player exists from the start, but only the first player's ball is active;
        // the second stays inactive until its turn.
        Assert.Equal(2, GC.allBalls.Length);
        Assert.True(GC.allBalls[0].activeSelf && !GC.allBalls[1].activeSelf);
        Assert.True(Ball.transform.position == new Vector3(0, 0.2f, 0));
        Assert.Equal(GC.white, GC.allBalls[0].GetComponent<MeshRenderer>().material);
        Assert.Equal(GC.yellow, GC.allBalls[1].GetComponent<MeshRenderer>().material);
        Assert.Equal(-10, GC.outOfBoundsBottom);
        Assert.Equal(3, GC.AllScore.Last().holePar);
        Assert.True(GC.ballCameraPositioner.transform.forward.z > 0.999f, "aims at the flag");
    }

    [Fact]
    public void DraggingOffTheCircleTurnsTheAimAndTheCamera()
    {
        StartGame();
        Assert.InRange(CameraController.control.wartoscZ, -6.8f, -1f); // pulled in from the back wall
        Vector3 camera = Camera.main.transform.position;
        // A leftward drag that starts off the aiming circle turns the aim. The 5..355 window on
        // the yaw rules out an unchanged aim of 0 from either side, and the camera must move more
        // than 0.5 by the end of the one-second wait.
        Run("touch 600 300", "move 560 320", "move 520 330", "release", "wait 1");
        Assert.InRange(GC.ballCameraPositioner.transform.rotation.eulerAngles.y, 5f, 355f);
        Assert.True(Vector3.Distance(camera, Camera.main.transform.position) > 0.5f);
    }

    [Fact]
    public void TheSwingLaunchesTheBallAndCountsTheStroke()
    {
        StartGame();
        // The fixed HUD strings pin the power readout for this exact gesture, so changing the
        // swing gesture or the power formula changes all three.
        string swing = Swing() + Screen();
        Assert.Contains("[sound] golfHit3 1", swing);
        Assert.Contains("GameHud/Score: Score - 1", swing);
        Assert.Contains("GameHud/Power: 16.44", swing);
        Assert.Contains("GameHud/Percent: 0.98", swing);
        Assert.Contains("GameHud/AP: 0.79%", swing);
        Assert.InRange(Ball.rigidbody.velocity.z, 12f, 14f);
        // actionPhase 0 follows a launched shot. Other tests show 1 for a ball ready to aim, 4
        // during the downswing and 5 on the scorecard.
        Assert.Equal(0, GC.actionPhase);
    }

    [Fact] // The launch speed is capped at 50; the hit sound keeps the uncapped power
    public void AFastSwingIsCappedAt50()
    {
        StartGame();
        // The touch moves up from y 116 to 88, back to 98, then far down to 479. The long last
        // move pushes the speed past the cap, and precision 3 compares the magnitude with 50 to
        // three decimals.
        string swing = Run("touch 400 116", "move 400 88", "move 400 98", "move 400 479", "release");
        Assert.Equal(50f, Ball.rigidbody.velocity.magnitude, 3);
        Assert.Contains("[sound] golfHit4 0.6", swing);
    }

    [Fact] // A lift before the upswing, or an upswing slower than 1.2 s, cancels
    public void SwingsAreCancelled()
    {
        StartGame();
        // Touch and a short move up, then release before any move down: the swing is dropped and
        // the turn goes back to aiming.
        string lifted = Run("touch 400 116", "move 400 88", "release");
        Assert.Equal(1, GC.actionPhase);
        Assert.True(GC.circle.activeSelf);

        // This time the downswing has begun, which puts actionPhase at 4; the touch is then held
        // without release.
        Run("touch 400 116", "move 400 88", "move 400 98", "move 400 155");
        Assert.Equal(4, GC.actionPhase);
        // The 75 holds must add up to more than 1.2 s for the release to cancel. Cutting the count
        // so the hold stays under 1.2 s would let the release launch the ball.
        for (int i = 0; i < 75; i++) Run("hold");
        string slow = Run("release");
        Assert.Equal(1, GC.actionPhase);
        Assert.True(GC.circle.activeSelf);
        // Neither attempt may play a hit sound or count a stroke.
        Assert.DoesNotContain("golfHit", lifted + slow);
        Assert.Equal(0, GC.Score[0]);
    }

    [Fact]
    public void ATapSpeedsTimeUpAndTheTurnEndsWhenTheBallStops()
    {
        StartGame();
        Vector3 camera = Camera.main.transform.position;
        // With Swing(145) the ball stops between z 3 and 15 instead of holing, so the turn ends by
        // the ball stopping.
        Swing(145);
        Run("wait 0.5");
        Assert.True(Camera.main.transform.position.z > camera.z + 0.5f, "the camera follows the ball");
        // A tap anywhere while the ball rolls sets timeScale to 10.
        Run("touch 100 400", "release");
        Assert.Equal(10, Time.timeScale);
        // Once the ball stops, the turn returns to aiming and timeScale drops back to 1, so later
        // input runs at normal speed.
        Run("wait 3");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, GC.actionPhase);
        Assert.True(GC.isShootable && GC.circle.activeSelf);
        Assert.True(Ball.rigidbody.velocity == Vector3.zero);
        Assert.InRange(Ball.transform.position.z, 3f, 15f);
        Assert.Equal(1, GC.Score[0]);
    }

    [Fact]
    public void TheNoStopZoneHoldsTheTurnUntilThe60SecondLimit()
    {
        StartGame();
        Swing(145);
        // x 3, z 16 lies in the no-stop zone: after a second noStop is set and the shot is still
        // in flight at phase 0.
        Put(new Vector3(3, 0.2f, 16));
        Run("wait 1");
        Assert.True(GC.noStop);
        Assert.Equal(0, GC.actionPhase);
        // The tap first turns on fast time, as in the test above; the 6.5 s wait relies on it to
        // reach the 60 s shot limit, which ends the turn and puts timeScale back to 1.
        Run("touch 100 400", "release", "wait 6.5");
        Assert.Equal(1, GC.actionPhase);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TheSpeedStopZoneRestoresNormalTime()
    {
        StartGame();
        Swing(145);
        // Fast time is switched on before the ball enters the zone at x -3. The first assert
        // therefore shows the zone turning it off, not that it was never on.
        Run("touch 100 400", "release");
        Put(new Vector3(-3, 0.2f, 16));
        Run("wait 0.05");
        Assert.Equal(1, Time.timeScale);
        Assert.False(GC.timeCompressionAllowed);
        // Inside the zone a tap no longer speeds time up.
        Run("touch 100 400", "release");
        Assert.Equal(1, Time.timeScale);
        // Moving the ball out of the zone, to x 0, allows time compression again.
        Put(new Vector3(0, 0.2f, 16));
        Run("wait 0.05");
        Assert.True(GC.timeCompressionAllowed);
    }

    [Fact]
    public void AFallBelowTheFloorCostsAStrokeAndPutsTheBallBack()
    {
        StartGame();
        Swing(145);
        // y -9.5 is just above the outOfBoundsBottom of -10 checked in the first test, so the ball
        // crosses it within the wait.
        Put(new Vector3(-5, -9.5f, 4));
        string fall = Run("wait 2") + Screen();
        // The score of 2 is the swing plus one penalty stroke; the ball is back on the tee and the
        // turn is at the aiming phase.
        Assert.Equal(2, GC.Score[0]);
        Assert.Contains("[sound] waterSplash", fall);
        Assert.Contains("GameHud/Score: Score - 2", fall);
        Assert.True(Ball.activeSelf && Ball.transform.position == new Vector3(0, 0.2f, 0));
        Assert.Equal(1, GC.actionPhase);
    }

    [Fact]
    public void HoleInShowsTheResultThenTheScorecard()
    {
        StartGame();
        // The default Swing() sinks the ball in one stroke on the par 3 hole: 1 - 3 = -2, named
        // Eagle and shown as -2 on the scorecard.
        Swing();
        string holeIn = Run("wait 2.5") + Screen();
        Assert.Contains("[sound] holeIn 1", holeIn);
        Assert.Contains("[sound] clap2 1", holeIn);
        Assert.Contains("GameHud/WinText: Eagle!", holeIn);
        Assert.True(CameraController.control.holeIn);
        // Saved so the next wait can show the camera moving away after the hole.
        Vector3 camera = Camera.main.transform.position;

        // Three seconds later the ball is hidden, the camera has moved and the end panels list
        // this hole's result and its par.
        string card = Run("wait 3") + Screen();
        Assert.False(Ball.activeSelf);
        Assert.NotEqual(camera, Camera.main.transform.position);
        Assert.Contains("panels: EndLevelPanel, player1panel, ParPanel", card);
        Assert.Contains("player1panel/1: -2", card);
        Assert.Contains("player1panel/Total: -2", card);
        Assert.Contains("ParPanel/1: 3", card);
        Assert.Equal(5, GC.actionPhase);
    }

    [Fact]
    public void TheTurnPassesAndTheFinishedBallBecomesAGhost()
    {
        StartGame(players: 2);
        Swing(145);
        // The first player's ball stops under fast time, then play passes to player index 1 and
        // the HUD shows that player's score of 0.
        string next = Run("touch 100 400", "release", "wait 3") + Screen();
        Assert.Equal(1, GC.playerNumber);
        Assert.Same(GC.allBalls[1], Ball);
        Assert.Contains("GameHud/Score: Score - 0", next);
        // The finished first ball stays in the scene as a ghost: material white1, no gravity and a
        // disabled collider, so the next ball passes through it.
        GameObject ghost = GC.allBalls[0];
        Assert.Equal(GC.white1, ghost.GetComponent<MeshRenderer>().material);
        Assert.False(ghost.rigidbody.useGravity || ghost.collider.enabled);
        Assert.Equal(GC.yellow, Ball.GetComponent<MeshRenderer>().material);
    }

    [Fact]
    public void APlayerChoosesAColourByTappingAMarker()
    {
        // LevelSetSelect's argument is the number of players (MenuTests shows 3 gives three
        // players); ChooseBallsColorOnOff switches colour choice on before the start.
        Run("press MainMenuControl.PlayerSetupSelect", "press MainMenuControl.LevelSetSelect 2", "press MainMenuControl.LevelOptionsSelect 0",
            "press MainMenuControl.ChooseBallsColorOnOff", "press MainMenuControl.StartGame", "wait 1");
        Assert.Contains("GameHud/ChooseColorText: Choose color:", Screen());
        // Six markers are shown, each named by a number; the one named "3" gives red.
        Assert.Equal(6, GC.coloredBallsLeft.Count(m => m.activeInHierarchy));
        GameObject red = GC.coloredBallsLeft.First(m => m.name == "3");
        // The marker's world position is turned into screen coordinates so the tap lands on it.
        Vector3 at = GC.camera.WorldToScreenPoint(red.transform.position);
        Run("touch " + at.x + " " + at.y, "release");
        Assert.Equal(GC.red, Ball.GetComponent<MeshRenderer>().material);
        Swing(145);
        // The chosen marker leaves coloredBallsLeft only once the stroke is played, dropping the
        // count from six to five.
        Assert.Equal(5, GC.coloredBallsLeft.Count);
        Assert.DoesNotContain(GC.coloredBallsLeft, m => m.name == "3");

        // Hole 2 is set up before player 2 has chosen: he keeps the colour of his number.
        string next = Run("press GameController.EndLevel", "wait 0.1");
        // Player 2 never chose, so setting up hole 2 must not throw; player 2 keeps the default
        // yellow and player 1 keeps red.
        Assert.DoesNotContain("[exception]", next);
        Assert.True(Ball == GC.allBalls[0] && Ball.transform.position == new Vector3(0, 0.2f, 0));
        Assert.False(GC.allBalls[1].activeSelf);
        Assert.Equal(GC.red, GC.allBalls[0].GetComponent<MeshRenderer>().material);
        Assert.Equal(GC.yellow, GC.allBalls[1].GetComponent<MeshRenderer>().material);
    }

    [Fact]
    public void PracticeRoundsPutTheBallBackAndCountNoStroke()
    {
        // One player, course 0, with TutorialForEveryoneOnOff: the first player starts in a
        // practice round with the move button shown.
        Run("press MainMenuControl.PlayerSetupSelect", "press MainMenuControl.LevelSetSelect 1", "press MainMenuControl.LevelOptionsSelect 0",
            "press MainMenuControl.TutorialForEveryoneOnOff", "press MainMenuControl.StartGame", "wait 3");
        Assert.True(GC.TutorialRoundForThisPlayer && Hud.ShowMoveButton.gameObject.activeSelf);
        Swing(145);
        // Tapping after the practice shot hurries its end; the ball goes back to the tee and no
        // stroke is counted.
        Run("wait 0.5", "touch 100 400", "release");
        Assert.True(Ball.transform.position == new Vector3(0, 0.2f, 0));
        Assert.Equal(1, GC.actionPhase);
        Assert.Equal(0, GC.Score[0]);
        for (int fall = 0; fall < 2; fall++) // each fall in practice puts the ball back and costs no stroke
        {
            Swing(145);
            Put(new Vector3(-5, -9.5f, 4));
            Run("wait 2");
            Assert.True(Ball.transform.position == new Vector3(0, 0.2f, 0));
            Assert.Equal(0, GC.Score[0]);
        }

        // The move button locks itself on press and unlocks again within 2.5 s.
        Run("press GameController.ShowMoveForButton");
        Assert.False(Hud.ShowMoveButton.interactable);
        Run("wait 2.5");
        Assert.True(Hud.ShowMoveButton.interactable);

        // Ending the practice round clears both tutorial flags and hides the end button, so the
        // next swing counts as stroke 1.
        Run("press GameController.EndTryRoundForPlayer");
        Assert.False(GC.TutorialRoundForThisPlayer || GC.TutorialForEveryone || Hud.EndTryRunButton.gameObject.activeSelf);
        Swing(145);
        Assert.Equal(1, GC.Score[0]);
    }

    [Fact]
    public void TheWorldButtonOrbitsTheLevelUntilATap()
    {
        StartGame();
        // While the world view runs, the aiming circle and the world button are hidden.
        Run("press CameraController.ChangeShowWorldState", "wait 2");
        Assert.False(GC.circle.activeSelf || Hud.WorldButton.activeSelf);
        for (int i = 0; i < 4; i++) // a quarter turn each time, with the ball on screen
        {
            Vector3 camera = Camera.main.transform.position;
            // Every 9 s the camera must have moved more than 1, and the ball must still project
            // inside 0..800 by 0..480 screen pixels.
            Run("wait 9");
            Vector3 ball = Camera.main.WorldToScreenPoint(Ball.transform.position);
            Assert.True(ball.x > 0 && ball.x < 800 && ball.y > 0 && ball.y < 480, "ball at " + ball);
            Assert.True(Vector3.Distance(camera, Camera.main.transform.position) > 1f);
        }
        // Any tap ends the orbit with a menu click and brings the circle and the button back.
        Assert.Contains("[sound] menuClick", Run("touch 10 10", "release"));
        Assert.False(CameraController.control.showWorld);
        Assert.True(GC.circle.activeSelf && Hud.WorldButton.activeSelf);
    }
}
