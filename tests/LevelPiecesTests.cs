/*
 * Checks the hole-1 level pieces one by one. Each test starts a one-player game without tutorial
 * and usually strokes once. It then moves the ball with Put, often setting its velocity, so that
 * it meets a piece. Sounds are read from the text Run returns, and state from the ball, its
 * BallData and the piece. Named looks pieces up by object name and takes the first match. The last
 * test calls the power-bar drawing and clearing actions by name and checks the line points they
 * produce.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The level pieces and the power bars, on hole 1.
public class LevelPiecesTests : Game
{
    /// <summary>
    /// Runs before each test, so every test begins on a fresh hole 1.
    /// </summary>
    public LevelPiecesTests()
    {
        NoTutorial();
        StartGame();
    }

    static GameObject Named(string name) => Engine.Find<Transform>().First(t => t.name == name).gameObject;

    [Fact]
    public void WaterSlowsTheBallAndSplashes()
    {
        Swing(145);
        Put(new Vector3(3, 0.2f, 9));
        // Velocity is set after Put so the ball enters the water at 10 along z. The splash sound,
        // a drag of 4 and both inEnviroment flags follow.
        Ball.rigidbody.velocity = new Vector3(0, 0, 10);
        string splash = Run("wait 0.1");
        Assert.Contains("[sound] waterSplash 1", splash);
        Assert.Equal(4, Ball.rigidbody.drag);
        Assert.True(GC.inEnviroment && Ball.GetComponent<BallData>().inEnviroment);
        Assert.Contains(Engine.Find<Transform>(), t => t.name == "WaterSplash(Clone)");
        WaterSurfaceSplashScript surface = Engine.Find<WaterSurfaceSplashScript>().First();
        // The spawned splash surface uses its emitter's maxEnergy as its emission time.
        Assert.Equal(surface.GetComponent<ParticleEmitter>().maxEnergy, surface.emmisionTime);

        // Back on dry ground, drag returns to 0.5 and the flag clears.
        Put(new Vector3(0, 0.2f, 10));
        Run("wait 0.1");
        Assert.Equal(0.5f, Ball.rigidbody.drag);
        Assert.False(GC.inEnviroment);
    }

    [Fact]
    public void SlopeMarksTheBall()
    {
        Swing(145);
        // x -3, z 10 is on the slope; moving to x 0 afterwards marks the ball as leaving it.
        Put(new Vector3(-3, 0.2f, 10));
        Run("wait 0.1");
        Assert.True(Ball.GetComponent<BallData>().onSlope);
        Put(new Vector3(0, 0.2f, 10));
        Run("wait 0.1");
        Assert.True(Ball.GetComponent<BallData>().toEndSlope);
    }

    [Fact]
    public void TheCatapultThrowsTheBallAndReturns()
    {
        Swing(145);
        // Next to the catapult at z 23, the ball is thrown above y 0.5 within 0.3 s; a second
        // later the arm is back near 270 degrees about x.
        Put(new Vector3(2.5f, 0.2f, 23));
        Run("wait 0.3");
        Assert.True(Ball.transform.position.y > 0.5f);
        Run("wait 1");
        Assert.InRange(Named("Catapult").transform.rotation.eulerAngles.x, 268f, 272f);
    }

    [Fact]
    public void MovingPiecesMove()
    {
        float x = Named("Obstacle").transform.position.x;
        Run("wait 0.5");
        Assert.NotEqual(x, Named("Obstacle").transform.position.x);
        Assert.True(Named("MovingPlane").transform.position.y < 1);

        // Enabled again, the obstacle runs one chain of legs, not two: 2 s to the waypoint, 1 s back.
        MoveThings mover = Named("Obstacle").GetComponent<MoveThings>();
        // Disabling and re-enabling in the same frame restarts the mover. After 3 s, that is 2 s
        // out plus 1 s back, it must sit within 0.05 of x -2.5.
        mover.enabled = false;
        mover.enabled = true;
        Run("wait 3");
        Assert.InRange(mover.transform.position.x, -2.55f, -2.45f);
    }

    [Fact]
    public void FlagGustsOnItsFirstFrameAndTurnsSimpleWithoutAnimatedCloth()
    {
        Swing(145);
        Run("press GameController.EndLevel");
        // The first frame after the level ends applies a gust of 100 along z to the cloth; the
        // next frame replaces it with the steady (6.31, 0, 0).
        Engine.Frame();
        InteractiveCloth cloth = GameObject.FindGameObjectWithTag("Flaga").GetComponent<FlagChangeComplexity>().complexFlag.GetComponent<InteractiveCloth>();
        Assert.Equal(100, cloth.externalAcceleration.z);
        Engine.Frame();
        Assert.True(cloth.externalAcceleration == new Vector3(6.31f, 0, 0));

        // With animatedCloth off, the next hole shows the simple flag instead of the cloth and
        // keeps the level light on.
        GameData.savedData.animatedCloth = false;
        Swing(145);
        Run("press GameController.EndLevel");
        FlagChangeComplexity complexity = GameObject.FindGameObjectWithTag("Flaga").GetComponent<FlagChangeComplexity>();
        Assert.False(complexity.complexFlag.activeSelf);
        Assert.True(complexity.simpleFlag.activeSelf);
        Assert.True(Named("Light").GetComponent<Light>().enabled);
    }

    [Fact]
    public void FireworksFadeAndGo()
    {
        var fireworks = (GameObject)Object.Instantiate(GC.FireworksBlue, Vector3.zero, Quaternion.identity);
        Run("wait 1.5");
        // After 1.5 s the second particle system has shrunk into 0.2..0.4. By 4.5 s the object is
        // destroyed, which Unity's == null reports for destroyed objects.
        Assert.InRange(fireworks.GetComponentsInChildren<ParticleSystem>()[1].startSize, 0.2f, 0.4f);
        Run("wait 3");
        Assert.True(fireworks == null);
    }

    [Fact] // Every hit at speed sounds, whichever step it lands on, with the volume from the speed
    public void CollisionsSound()
    {
        Swing(145);
        // Ten start points 0.01 apart put the impact at different moments within a physics step;
        // each must still make a sound.
        var from = Enumerable.Range(0, 10).Select(i => new Vector3(0, 0.2f, 26 + i * 0.01f)).ToList(); // the far wall
        from.Add(new Vector3(-2.5f, 0.2f, 4)); // the obstacle
        from.Add(new Vector3(3, 1, 24)); // the moving plane
        foreach (Vector3 p in from)
        {
            Put(p);
            Ball.rigidbody.velocity = new Vector3(0, 0, 10);
            // A speed of 10 against concrete gives volume 0.3.
            Assert.Contains("[sound] concreteHit 0.3", Run("wait 0.3"));
        }
        // Dropped from y 2 onto the plastic piece, the ball sounds at full volume.
        Put(new Vector3(0, 2, 5));
        Assert.Contains("[sound] plasticHit 1", Run("wait 1"));
    }

    [Fact]
    public void PowerBarsAreDrawnAndCleared()
    {
        // The back bar has 16 points on a circle of radius 1.25 centred at (0, -2.98, 9), starting
        // at the top. The last point of the mirrored bar lies at 1.5 rad on negative x. The power
        // bar has 31 points and starts at the bottom of the same circle.
        Run("press GameController.CreateBackPowerBar shootLineRedPF 0.5 1", "press GameController.CreatePowerBar shootLineWhitePF 1 -1");
        Assert.Equal(16, GC.LineBackSwing.positions.Length);
        Assert.True(GC.LineBackSwing.positions[0] == new Vector3(0, 1.25f - 2.98f, 9));
        Assert.True(GC.LineBackSwingOpposite.positions[15] == new Vector3(-1.25f * Mathf.Sin(1.5f), 1.25f * Mathf.Cos(1.5f) - 2.98f, 9));
        Assert.Equal(31, GC.LinePowerSwing.positions.Length);
        Assert.True(GC.LinePowerSwing.positions[0] == new Vector3(0, -1.25f - 2.98f, 9));
        // Clearing in 1 s destroys the bars, so the fields are null after 1.1 s.
        Run("press GameController.ClearPowerBarsInSec 1", "wait 1.1");
        Assert.True(GC.LineBackSwing == null && GC.LinePowerSwingOpposite == null);

        // ClearInSec leaves two lines tagged ShowShootLine at x 7.2, z 11 within 0.5 s; the first
        // runs from y -0.4 down to -1.4.
        Run("press GameController.ClearInSec 0.1 1 20", "wait 0.5");
        GameObject[] lines = GameObject.FindGameObjectsWithTag("ShowShootLine");
        Assert.Equal(2, lines.Length);
        LineRenderer red = lines[0].GetComponent<LineRenderer>();
        Assert.True(red.positions[0] == new Vector3(7.2f, -0.4f, 11) && red.positions[1] == new Vector3(7.2f, -1.4f, 11));
        Assert.True(lines[1].GetComponent<LineRenderer>().positions[1] == new Vector3(7.2f, 1.6f, 11));
    }
}
