/*
 * Pins the rules of play by setting controller state directly and ending turns with EndTurn, which
 * forces the 60 s shot limit and steps one frame. It covers player rotation, the stroke limit, aim
 * selection, hole-in names, scorecard totals, the ball's stop tolerance and how own-course codes
 * pick the next level. Results are read from controller fields, the HUD text, Output and
 * Engine.pendingLevel.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The rules the game rests on.
public class RulesTests : Game
{
    public RulesTests() => NoTutorial();

    /// <summary>The 60 s shot limit ends the turn in the next frame.</summary>
    static void EndTurn()
    {
        // A timer of 61 is past the 60 s limit, so the next frame ends the turn whatever the ball
        // is doing.
        GC.shootTimeLimitTimerIsOn = true;
        GC.shootTimeLimitTimer = 61;
        Engine.Frame();
    }

    [Fact]
    public void IntParseFastReadsDigits()
    {
        Assert.Equal(6, GameController.IntParseFast("6"));
        Assert.Equal(12, GameController.IntParseFast("12"));
        Assert.Equal(0, GameController.IntParseFast("0"));
        Assert.Equal(305, GameController.IntParseFast("305"));
    }

    [Fact]
    public void TheNextPlayerIsTheNextOneStillOut()
    {
        StartGame(players: 3);
        // Players 0, 1 and 2, with 1 already out. From player 2 the turn wraps to 0, then skips 1
        // back to 2, and the current ball follows the player.
        GC.playersLeft.Remove(1);
        GC.playerNumber = 2;
        GC.currentBall = GC.allBalls[2];
        EndTurn();
        Assert.Equal(0, GC.playerNumber);
        EndTurn();
        Assert.Equal(2, GC.playerNumber);
        Assert.Same(GC.allBalls[2], Ball);
    }

    [Fact]
    public void TheStrokeLimitRetiresAPlayer()
    {
        // With 3 allowed above par on the par 3 hole, 5 strokes keep the player in; 6 = 3 + 3
        // retires them without holing.
        GameData.savedData.NumberOfTurnsAllowedAbovePar = 3;
        GameData.savedData.Save();
        StartGame(players: 2);
        GC.Score[0] = 5;
        EndTurn();
        Assert.False(GC.playersScore[0].isInHole);
        // The first EndTurn passed play to player 1, so player 0 is set back before the second
        // one.
        GC.playerNumber = 0;
        GC.currentBall = GC.allBalls[0];
        GC.Score[0] = 6;
        EndTurn();
        Assert.True(GC.playersScore[0].isInHole && GC.FinWithoutHoleIn);
        Assert.Equal(new[] { 1 }, GC.playersLeft);
        Assert.Equal(6, GC.AllScore.Last().score[0]);
        Assert.Equal(1, GC.playerNumber);

        // When the last player also reaches 6, the hole ends on the scorecard at phase 5.
        GC.Score[1] = 6;
        EndTurn();
        Assert.Equal(5, GC.actionPhase);
        Assert.True(Hud.EndLevelPanel.activeSelf);
    }

    [Fact]
    public void TheAimComesFromTheLookAtPointWhoseBoxHoldsTheBall()
    {
        StartGame();
        // Moving look-at point 0 east makes the tee aim face 90 degrees. A ball at z 10 lies in
        // another point's box and faces +z again.
        GC.LookAtPoints[0].position = new Vector3(10, 0, 0);
        EndTurn();
        Assert.InRange(GC.ballCameraPositioner.transform.rotation.eulerAngles.y, 89.9f, 90.1f);
        Put(new Vector3(0, 0.2f, 10));
        EndTurn();
        Assert.True(GC.ballCameraPositioner.transform.forward.z > 0.999f);
    }

    [Fact]
    public void HoleInNamesTheStrokesAgainstPar()
    {
        StartGame();
        var cases = new[] { (1, 6, "Triple Eagle!!!"), (2, 5, "Double Eagle!!"), (1, 3, "Eagle!"), (2, 3, "Birdie!"), (3, 3, "Par"),
                            (4, 3, "Bogey"), (5, 3, "Double bogey"), (6, 3, "Triple bogey"), (9, 3, "Hole in") };
        // Each case sets strokes and par, then moves the ball from z 10 to z 20 over two frames.
        // Strokes minus par runs from -5 to +6; 9 on par 3 is past every named result and shows
        // plain Hole in.
        foreach (var (strokes, par, text) in cases)
        {
            GC.Score[0] = strokes;
            GC.AllScore.Last().holePar = par;
            Put(new Vector3(0, 0.2f, 10));
            Engine.Frame();
            Put(new Vector3(0, 0.2f, 20));
            Engine.Frame();
            Assert.Equal(text, Hud.WinText.text);
            Assert.Equal(strokes, GC.AllScore.Last().score[0]);
        }
        // Output gathers the sounds of all nine cases.
        Assert.Equal(3, Output.Split('\n').Count(l => l.StartsWith("[sound] clap2")));
        Assert.Equal(1, Output.Split('\n').Count(l => l.StartsWith("[sound] clap1")));
    }

    static string Cell(GameObject panel, int index) => panel.transform.GetChild(index).GetComponent<Text>().text;

    [Fact]
    public void TheScorecardShowsStrokesAgainstParAndTotals()
    {
        GC.numberOfPlayers = 2;
        Hud.sumScore = new int[2];
        Hud.SetEndScore();
        // With no holes played, the total cell at index 19 stays empty.
        Assert.Equal("", Cell(Hud.player1panel, 19));

        // Player 1 plays 4 on par 3 and 2 on par 4: 1, -2, total -1. Player 2 plays 2 and 6: -1,
        // 2, total 1.
        GC.AllScore.Add(new HoleScore { score = new[] { 4, 2 }, holePar = 3 });
        GC.AllScore.Add(new HoleScore { score = new[] { 2, 6 }, holePar = 4 });
        // Called twice to show a repeat call does not add the totals again.
        Hud.SetEndScore();
        Hud.SetEndScore();
        Assert.Equal(new[] { "1", "-2", "-1" }, new[] { Cell(Hud.player1panel, 1), Cell(Hud.player1panel, 2), Cell(Hud.player1panel, 19) });
        Assert.Equal(new[] { "-1", "2", "1" }, new[] { Cell(Hud.player2panel, 1), Cell(Hud.player2panel, 2), Cell(Hud.player2panel, 19) });
        Assert.Equal(new[] { "3", "4" }, new[] { Cell(Hud.ParPanel, 1), Cell(Hud.ParPanel, 2) });
        Assert.True(Hud.player2panel.activeSelf);
        Assert.False(Hud.player3panel.activeSelf);
    }

    [Fact]
    public void TheStopToleranceShrinksAwayFromPar()
    {
        StartGame();
        Swing(145);
        Put(new Vector3(0, 0.2f, 5));
        // A ball creeping 0.12 a second: more than 0.2 / 3 at one stroke on par 3, less than 0.2 at par.
        void Creep()
        {
            // At most 240 steps of 0.002, so at most 0.48 of travel; the loop stops as soon as the
            // turn ends.
            for (int i = 0; i < 240 && GC.actionPhase == 0; i++)
            {
                Put(Ball.transform.position + new Vector3(0, 0, 0.002f));
                Engine.Frame();
            }
        }
        Creep();
        Assert.Equal(0, GC.actionPhase);
        // At three strokes, on par, the tolerance grows to 0.2, and the same creep counts as
        // stopped.
        GC.Score[0] = 3;
        Creep();
        Assert.Equal(1, GC.actionPhase);
    }

    [Fact]
    public void EachOwnCourseCodeDrawsFromItsRange()
    {
        GC.isUserSet = true;
        GC.choosenUserSet = 1;
        // A code above 0 always gives that level, 0 draws from 1..55, and -1, -2 and -3 draw from
        // 1..18, 19..36 and 37..54.
        var ranges = new Dictionary<int, (int, int)> { [5] = (5, 5), [0] = (1, 55), [-1] = (1, 18), [-2] = (19, 36), [-3] = (37, 54) };
        foreach (var range in ranges)
        {
            GameData.savedData.customLevelList = new List<CustomLevel> { new CustomLevel { customLevelList = { range.Key } } };
            var drawn = new HashSet<int>();
            // 600 draws make it near certain that both ends of a range appear, so the minimum and
            // maximum match its bounds.
            for (int i = 0; i < 600; i++)
            {
                GC.LoadNextLevel();
                drawn.Add(Engine.pendingLevel);
            }
            Assert.Equal(range.Value, (drawn.Min(), drawn.Max()));
        }
    }
}
