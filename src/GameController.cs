/*
 * Runs a touch-driven mini golf round as one persistent object: it builds the balls and course
 * data when a scene loads, turns swipes into a ball launch, watches the rolling ball until it
 * stops or falls out, passes the turn, and then moves on to the next scene, an ad wait, a rating
 * prompt or back to scene 0. Update is a state machine on actionPhase. Phases 1 to 4 record screen
 * points in startPosition, downPosition and lastFramePosition, phase 4 launches currentBall along
 * ballCameraPositioner's forward axis, and phase 0 calls endTurn or TutorialRehit once the ball
 * settles. OnLoadLevelOperations has to run before play, because it fills allBalls, playersLeft,
 * AllScore and LookAtPoints and re-enables the component that Awake disabled. Colour choice,
 * practice rounds and potato mode all switch materials, physics and flags on the same ball objects
 * that endTurn later reads.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml.Serialization;
using UnityEngine.UI;


/// <summary>
/// Other scripts reach this instance through control. Its fields hold per-run state that survives
/// scene loads, because Awake keeps the object with DontDestroyOnLoad.
/// </summary>
public class GameController : MonoBehaviour
{
  public static GameController control;

  /// <summary>
  /// Colour markers still on offer while players pick ball colours. Each is named "1" to "6", one
  /// more than the colour index in choosenColor (0 white, 1 yellow, 2 red, 3 pink, 4 darkBlue, 5
  /// orange). A marker is destroyed and removed from the list when a shot is taken with its colour.
  /// </summary>
  public List<GameObject> coloredBallsLeft = new List<GameObject>();
  /// <summary>
  /// Colour index of each shot taken during colour choice, in shot order. endTurn and
  /// OnLoadLevelOperations read it by player number, so entry k is player k's colour as long as
  /// players shoot 0, 1, 2… in the first rotation.
  /// </summary>
  List<int> choosenColors = new List<int>();
  /// <summary>
  /// Awake fills this with an empty GameObject, which has no rigidbody, so the rigidbody checks in
  /// Update stay false until OnLoadLevelOperations assigns allBalls[0].
  /// </summary>
  public GameObject currentBall;
  /// <summary>
  /// One ball per player, indexed by player number and rebuilt for each hole. OnLoadLevelOperations
  /// leaves only ball 0 active, and endTurn activates the ball of whoever plays next.
  /// </summary>
  public GameObject[] allBalls;
  /// <summary>
  /// Its forward axis is the launch direction. MoveCamera spins its rigidbody around y, phase 4
  /// adds the swipe angle to it, and endTurn, TutorialRehit and OnLoadLevelOperations move it onto
  /// the ball and aim it.
  /// </summary>
  public GameObject ballCameraPositioner;
  /// <summary>
  /// Target the player touches to start a swing. Update keeps it over the ball's on-screen position
  /// every frame, and phases 1, 3 and 4 hide or show it.
  /// </summary>
  public GameObject circle;
  public GameObject theBallPF;
  public GameObject thePotatoPF;
  public GameObject flaga;
  public GameObject chooseColorPF;
  /// <summary>
  /// Instantiated at the tee by OnLoadLevelOperations on every hole.
  /// </summary>
  public GameObject PhantomBall;
  /// <summary>
  /// When true, endTurn deactivates the ball whose turn just ended before it switches to the next
  /// player.
  /// </summary>
  public bool AroundPhantomBall = false;


  /// <summary>
  /// The fireworks block at the end of Update picks one of these eight prefabs at random.
  /// </summary>
  public  GameObject FireworksWhiteRed;
  public  GameObject FireworksWhite;
  public  GameObject FireworksBlue;
  public  GameObject FireworksYellow;
  public  GameObject FireworksGreen;
  public  GameObject FireworksWhiteBlue;
  public  GameObject FireworksGreenBlue;
  public  GameObject FireworksYellowRed;
  public  GameObject WaterSplash;
  public  GameObject WaterSurfaceSplash;


  /// <summary>
  /// Update branches on this value: 0 ball in motion, 1 waiting for a touch, 2 camera drag, 3
  /// downswing and turnaround tracking, 4 upswing until release, 5 hole over and waiting for a tap,
  /// 7 waiting for an ad, 8 after the ad, 9 rating prompt. A value with no branch below, such as -2
  /// while StartTutorial runs, leaves only the always-run part at the top of Update and the
  /// fireworks active.
  /// </summary>
  public int actionPhase = 1;
  /// <summary>
  /// Faza -2 -> start tutoriala
  /// Faza 0 -> turlanie sie pilki - nie dziala nic na ekranie
  /// Faza 1 -> czeka na ruch gracza
  /// Faza 2 -> przesuwanie kamery
  /// Faza 3 -> machniecie w dol
  /// Faza 4 -> machniecie w gore
  /// Faza 5 -> koniec gry - poczekaj na dotkniecie
  /// Faza 6 -> czeka na ruch gracza w special swing mode
  /// </summary>


  public bool fireWorksOn = false;
  /// <summary>
  /// Seconds since the last firework. Start sets it to 4, which is above the largest first RandTime
  /// of 2.4, so the first firework fires on the first frame after fireWorksOn is set.
  /// </summary>
  float timeSinceFirework;
  float RandTime;
  /// <summary>
  /// Cleared at launch and set again by endTurn, TutorialRehit and OnLoadLevelOperations. Phases 1,
  /// 2 and 4 ignore gestures while it is false, and phase 3 ignores finger movement.
  /// </summary>
  public bool isShootable = true;
  /// <summary>
  /// Gates EarlyTurnChange. A touch during the roll only speeds up time while this is true.
  /// </summary>
  public bool timeCompressionAllowed = true;

  /// <summary>
  /// Solid ball materials. The first six match colour indices 0 to 5. green and lightBlue are used
  /// only as the default colours of players 6 and 7 in OnLoadLevelOperations.
  /// </summary>
  public Material white;
  public Material yellow;
  public Material darkBlue;
  public Material red;
  public Material pink;
  public Material orange;
  public Material green;
  public Material lightBlue;
  /// <summary>
  /// Alternate versions of the first six colours. endTurn and the practice-round code give them to
  /// balls whose gravity and collider they switch off.
  /// </summary>
  public Material white1;
  public Material yellow1;
  public Material darkBlue1;
  public Material red1;
  public Material pink1;
  public Material orange1;
  /// <summary>
  /// Colour index (0 to 5) for the ball about to be shot. A tap on a marker sets it, and endTurn
  /// and OnLoadLevelOperations preselect the first marker left.
  /// </summary>
  int choosenColor;
  GameObject ColorsParent;
  /// <summary>
  /// One HoleScore per loaded hole, appended by OnLoadLevelOperations. The last entry is the
  /// current hole and supplies the par for the stroke limit and the stop tolerance.
  /// </summary>
  public List<HoleScore> AllScore = new List<HoleScore>();
  /// <summary>
  /// Player numbers still playing this hole. endTurn removes a player who reaches the stroke limit
  /// and only passes the turn to numbers still listed.
  /// </summary>
  public List<int> playersLeft = new List<int>();

  /// <summary>
  /// Sign applied to x in ClearInSec, so -1 mirrors those lines to the left side. Awake sets it to
  /// 1.
  /// </summary>
  public int leftHanded = -1;

  bool allPlayersDone = true;
  /// <summary>
  /// Counts real shots over the whole run, and only Start zeroes it. Colour choice ends when it
  /// reaches numberOfPlayers, and EndTryRoundForPlayer compares it with numberOfPlayers − 1.
  /// </summary>
  int currentTurn;
  /// <summary>
  /// Orientation the colour markers are laid out for. Update compares it with Screen.orientation so
  /// that it re-lays the markers only when the orientation flips.
  /// </summary>
  bool isScreenOrientationPortrait;
  

  /// <summary>
  /// Tee position of the hole, taken from the menu or set to (0, 0.2, 0). DelayedOutOfBounds
  /// compares the rounded reset point against it.
  /// </summary>
  public Vector3 StartPosition;
  /// <summary>
  /// Ball position when the last shot was taken. Out-of-bounds resets and practice re-hits put the
  /// ball back here.
  /// </summary>
  Vector3 ballLastPosition;
  /// <summary>
  /// Ball position in the previous frame while the ball rolls on a slope, used to tell downhill
  /// from uphill.
  /// </summary>
  Vector3 ballLastFramePosition;
  
  /// <summary>
  /// startPosition is where the gesture began, and during a camera drag it is the previous pointer
  /// point. downPosition is the turnaround point at the bottom of the downswing.
  /// </summary>
  Vector2 startPosition;
  Vector2 downPosition;
  /// <summary>
  /// The pointer point from the previous frame, used to tell whether the gesture moves towards or
  /// away from startPosition.
  /// </summary>
  Vector2 lastFramePosition;
  /// <summary>
  /// Set on every level load. While it is true, a shot taken from above outOfBoundsBottom stores
  /// the ball's position for later resets.
  /// </summary>
  public bool lastBallPositionSaveable;

  /// <summary>
  /// False during the downswing, and true once the pointer starts moving back towards the start
  /// point.
  /// </summary>
  bool goingUp = false;

  /// <summary>
  /// Arc pairs drawn by CreateBackPowerBar and CreatePowerBar. Each pair is two mirrored halves,
  /// and the old pair is destroyed before a new one is made.
  /// </summary>
  public LineRenderer LineBackSwing = new LineRenderer();
  public LineRenderer LinePowerSwing = new LineRenderer();
  public LineRenderer LineBackSwingOpposite = new LineRenderer();
  public LineRenderer LinePowerSwingOpposite = new LineRenderer();
  
  /// <summary>
  /// AdMobReady lets phase 7 show an ad, and AdMobFinished lets phase 8 continue.
  /// </summary>
  public bool AdMobReady = false;
  public bool AdMobFinished = false;
  /// <summary>
  /// Time at which the ad wait began, used for the 3 s timeout in phase 7.
  /// </summary>
  public float TimeMob;

  /// <summary>
  /// Sizes allBalls and each hole's HoleScore.score, and sets how many numbers go into playersLeft.
  /// </summary>
  public int numberOfPlayers;
  public int playerNumber;
  /// <summary>
  /// Height below which a rolling ball counts as out. It comes from the level data, or is -3 when
  /// there is none.
  /// </summary>
  public float outOfBoundsBottom;
  /// <summary>
  /// Second speed ceiling at launch. Awake sets 71, above the launch cap of 50.
  /// </summary>
  public float maxBallSpeed;
  /// <summary>
  /// Strokes on this hole by player number. OnLoadLevelOperations zeroes it, and it rises by one on
  /// every non-practice shot and every non-practice fall out of bounds.
  /// </summary>
  public int[] Score;
  /// <summary>
  /// isInHole marks a finished player. endTurn hides the balls of finished players and ends the
  /// hole when every entry is marked.
  /// </summary>
  public PlayerScore[] playersScore;
  public int playerLeftNumber;

  /// <summary>
  /// Aim targets built from tagged scene objects. Each has a box given by greaterThan and
  /// smallerThan, and the first box whose checks the ball passes decides where a new turn faces.
  /// </summary>
  public LookAtPoint[] LookAtPoints;

  /// <summary>
  /// Keeps the first instance across scene loads and destroys any later copy. It leaves the
  /// component disabled, so Update does nothing until OnLoadLevelOperations enables it.
  /// </summary>
  void Awake()
  {
    timeCompressionAllowed = true;

    if (control == null)
    {
      DontDestroyOnLoad(gameObject);

      control = this;
    }
    else if (control != this)
    {
      Destroy(gameObject);
    }
    currentBall = new GameObject();
    maxBallSpeed = 71f;
    ballLastFramePosition = Vector3.zero;
    fireWorksOn = false;
    this.enabled = false;
    leftHanded = 1;
  }




  /// <summary>
  /// Sets tryb to 1 and then calls ZmianaTrybu, which steps it to 2. Play therefore starts in tryb
  /// 2, where a touch on the circle leads to phase 3.
  /// </summary>
  void Start()
  {
    tryb = 1;
    ZmianaTrybu();
    showWorldCoordinates = Vector3.zero;
    currentTurn = 0;
    timeSinceFirework = 4.0F;
    // Random.Range with ints excludes 25, so the first firework delay is 0.5 to 2.4 s.
    RandTime = UnityEngine.Random.Range(5, 25) / 10f;
    coroutineOutOfBoundsStarted = false;
    potatoFight = false;
    later = false;
  }




  /// <summary>
  /// Time when the ball was first seen nearly still, or 0 while no stillness check is running.
  /// </summary>
  float timeStopGuard;
  /// <summary>
  /// Launch time. The stop checks in phase 0 only run more than 0.2 s after it.
  /// </summary>
  float timeShootableSafeguard;
  /// <summary>
  /// Ball position when the stillness check started. The turn ends only if the ball is still close
  /// to it once stopGuard is set.
  /// </summary>
  Vector3 distanceGuardVec3;
  /// <summary>
  /// Set once the ball has stayed slow for more than 1 s since timeStopGuard.
  /// </summary>
  bool stopGuard = false;
  /// <summary>
  /// While true, phase 0 skips the drag changes for flat and sloped ground, and a ball under 0.16
  /// goes straight to the stillness check.
  /// </summary>
  public bool inEnviroment = false;
  /// <summary>
  /// While true, Update zeroes timeStopGuard each frame. The stillness check then restarts every
  /// frame and cannot set stopGuard.
  /// </summary>
  public bool noStop = false;
  /// <summary>
  /// Blocks EarlyTurnChange while true. endTurn and every level load clear it.
  /// </summary>
  public bool holeIn = false;
  /// <summary>
  /// Scaled seconds since the shot. At 60 the turn is forced to end, or in practice the shot is
  /// re-hit.
  /// </summary>
  public float shootTimeLimitTimer = 0;
  public bool shootTimeLimitTimerIsOn = false;

  public Vector3 showWorldCoordinates = new Vector3();
  public float showWorldRange;
  public float showWorldSpeed ;
  public float showWorldHeight;

  /// <summary>
  /// Prefabs for the red and white shot lines spawned by ClearInSec and NaciagniecieKija.
  /// </summary>
  public LineRenderer shootLineRedPF;
  public LineRenderer shootLineWhitePF;
  /// <summary>
  /// TutorialViewFinger and TutorialShootFinger are the pointers animated by the tutorial and demo
  /// coroutines.
  /// </summary>
  public GameObject TutorialViewFinger;
  public GameObject TutorialShootFinger;
  public GameObject TutorialViewMouse;
  public GameObject TutorialShootMouse;

  /// <summary>The first touch, or the mouse where there is no touch.</summary>
  static Vector2 PointerPosition()
  {
    return Input.touchCount > 0 ? Input.GetTouch(0).position : (Vector2)Input.mousePosition;
  }

  /// <summary>
  /// Each frame after the component is enabled, this handles colour-marker picking and layout,
  /// circle tracking and the 60 s shot limit in every phase. It then runs the branch for the
  /// current actionPhase, and finally the fireworks.
  /// </summary>
  void Update()
  {
    // Colour picking works in any phase. A tap on a layer 8 collider tagged ChooseColor within 50
    // units recolours the current ball and sets choosenColor from the marker's name. For example,
    // marker "3" gives red and index 2.
    if (GameData.savedData.chooseBallsColor)
    {
      if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began
          || Input.GetMouseButtonDown(0))
      {
        Ray colorRay = camera.ScreenPointToRay(PointerPosition());
        RaycastHit colorHit;
        // 1 << 8 is a bitmask that keeps only layer 8. Phase 1 uses the same mask to hit-test the
        // circle.
        LayerMask colorMask = 1 << 8;

        if (Physics.Raycast(colorRay, out colorHit, 50, colorMask) && colorHit.collider.gameObject.tag == "ChooseColor")
        {
          string colorName = colorHit.collider.gameObject.name;
          if (colorName == "1")
          {
            currentBall.GetComponent<MeshRenderer>().material = white;
            choosenColor = 0;
          }
          else if (colorName == "2")
          {
            currentBall.GetComponent<MeshRenderer>().material = yellow;
            choosenColor = 1;
          }
          else if (colorName == "3")
          {
            currentBall.GetComponent<MeshRenderer>().material = red;
            choosenColor = 2;
          }
          else if (colorName == "4")
          {
            currentBall.GetComponent<MeshRenderer>().material = pink;
            choosenColor = 3;
          }
          else if (colorName == "5")
          {
            currentBall.GetComponent<MeshRenderer>().material = darkBlue;
            choosenColor = 4;
          }
          else if (colorName == "6")
          {
            currentBall.GetComponent<MeshRenderer>().material = orange;
            choosenColor = 5;
          }
        }
      }

      // The markers are re-laid only on an orientation change. Entering portrait moves them into
      // two columns at x offsets 6 and 6.5 from the middle of the left screen edge, and halves
      // their size. Leaving portrait moves them to offsets -3.83 and -2.33 and doubles their size,
      // so the two scale steps cancel out.
      if (Screen.orientation.ToString() == "Portrait" || Screen.orientation.ToString() == "PortraitUpsideDown")
      {
        if (!isScreenOrientationPortrait)
        {
          foreach (GameObject ColoredBall in coloredBallsLeft)
          {
            Vector3 middleLeft = camera.ScreenToWorldPoint(new Vector2(0, Screen.height / 2));
            float offsetX = 0;
            float offsetY = 0;
            bool knownBall = true;
            if (ColoredBall.name == "1")
            {
              offsetX = 6f;
              offsetY = 1.5f;
            }
            else if (ColoredBall.name == "2")
            {
              offsetX = 6.5f;
              offsetY = 1.5f;
            }
            else if (ColoredBall.name == "3")
            {
              offsetX = 6f;
              offsetY = 1f;
            }
            else if (ColoredBall.name == "4")
            {
              offsetX = 6.5f;
              offsetY = 1f;
            }
            else if (ColoredBall.name == "5")
            {
              offsetX = 6f;
              offsetY = 0.5f;
            }
            else if (ColoredBall.name == "6")
            {
              offsetX = 6.5f;
              offsetY = 0.5f;
            }
            else
            {
              knownBall = false;
            }

            if (knownBall)
            {
              ColoredBall.transform.position = new Vector3(middleLeft.x + offsetX, middleLeft.y + offsetY, 10);
              ColoredBall.transform.localScale /= 2;
            }
          }
          isScreenOrientationPortrait = true;
        }
      }
      else if (isScreenOrientationPortrait)
      {
        foreach (GameObject ColoredBall in coloredBallsLeft)
        {
          Vector3 middleLeft = camera.ScreenToWorldPoint(new Vector2(0, Screen.height / 2));
          float offsetX = 0;
          float offsetY = 0;
          bool knownBall = true;
          if (ColoredBall.name == "1")
          {
            offsetX = -3.83f;
            offsetY = 1.5f;
          }
          else if (ColoredBall.name == "2")
          {
            offsetX = -2.33f;
            offsetY = 1.5f;
          }
          else if (ColoredBall.name == "3")
          {
            offsetX = -3.83f;
            offsetY = 0.5f;
          }
          else if (ColoredBall.name == "4")
          {
            offsetX = -2.33f;
            offsetY = 0.5f;
          }
          else if (ColoredBall.name == "5")
          {
            offsetX = -3.83f;
            offsetY = -0.5f;
          }
          else if (ColoredBall.name == "6")
          {
            offsetX = -2.33f;
            offsetY = -0.5f;
          }
          else
          {
            knownBall = false;
          }

          if (knownBall)
          {
            ColoredBall.transform.position = new Vector3(middleLeft.x + offsetX, middleLeft.y + offsetY, 10);
            ColoredBall.transform.localScale *= 2;
          }
        }
        isScreenOrientationPortrait = false;
      }
    }

    // Places the circle where the ball appears on the main camera, converting through screen space
    // into this object's camera.
    if (currentBall.rigidbody && Camera.main && camera && actionPhase != -69)
    {
      circle.transform.position = camera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(currentBall.transform.position));
    }

    if (noStop)
    {
      timeStopGuard = 0;
    }

    // The limit counts scaled time. After a touch sets time scale 10, it therefore runs out after
    // about 6 real seconds.
    if (shootTimeLimitTimerIsOn)
    {
      shootTimeLimitTimer += Time.deltaTime;

      if (shootTimeLimitTimer > 60)
      {
        if (!TutorialRoundForThisPlayer)
        {
          endTurn();
        }
        else
        {
          TutorialRehit();
        }
      }
    }


    // Phase 0: the ball is moving. A touch either resets a practice shot or speeds up time. The
    // chain below sets drag by speed and slope, and a two-step stillness check ends the turn.
    if (actionPhase == 0 && currentBall.rigidbody)
    {
      // In a practice round, any touch during the roll puts the ball back at once for another try.
      if (TutorialRoundForThisPlayer)
      {
        if (Input.touchCount == 1 || Input.GetMouseButton(0) || Input.GetMouseButton(1))
        {
          TutorialRehit();
          return;
        }
      }

      // A touch while the ball rolls sets time scale 10 through EarlyTurnChange, unless the ball
      // is already in the hole.
      if (Input.touchCount == 1 || Input.GetMouseButton(0) || Input.GetMouseButton(1))
      {
        if (!holeIn && timeCompressionAllowed)
        {
          EarlyTurnChange();
        }
      }

      BallData bd = currentBall.GetComponent<BallData>();

      // Falling below outOfBoundsBottom adds one penalty stroke, except in practice. The flag stops
      // the stroke and the coroutine from repeating every frame during the 1.4 s delay. endTurn
      // clears the flag.
      if (currentBall.transform.position.y < outOfBoundsBottom && !coroutineOutOfBoundsStarted)
      {
        if (!TutorialRoundForThisPlayer)
        {
          Score[playerNumber]++;
        }
        #region kiss and run
        coroutineOutOfBoundsStarted = true;
        StartCoroutine(DelayedOutOfBounds(1.4f));
        #endregion
      }
      // A slow ball on flat ground gets angular drag 3 so its rolling dies down. This branch does
      // not reset a stop timer that is already running.
      if (currentBall.rigidbody.velocity.magnitude < 2 && currentBall.rigidbody.velocity.magnitude >= 0.1f && !inEnviroment && !bd.onSlope)
      {
        currentBall.rigidbody.angularDrag = 3;
      }
      else if ((currentBall.rigidbody.velocity.magnitude >= 0.1f && !inEnviroment && bd.onSlope))
      {
        if (ballLastFramePosition.y > currentBall.transform.position.y)
        {
          currentBall.rigidbody.drag = 0F;
          currentBall.rigidbody.angularDrag = 0.2f;
        }
        else
        {
          currentBall.rigidbody.drag = 0.4F;
          currentBall.rigidbody.angularDrag = 3F;
        }
        ballLastFramePosition = currentBall.transform.position;
        timeStopGuard = 0;

      }
      else if (currentBall.rigidbody.velocity.magnitude >= 1 && !inEnviroment && !bd.onSlope)
      {
        currentBall.rigidbody.drag = 0.4F;
        currentBall.rigidbody.angularDrag = 3F;

        timeStopGuard = 0;
      }
      else if (currentBall.rigidbody.velocity.magnitude < 0.1f && Time.time - timeShootableSafeguard > 0.2f && stopGuard)
      {
        if (Vector3.Distance(distanceGuardVec3, currentBall.transform.position) < 0.2f / (Math.Abs(Score[playerNumber] - AllScore[AllScore.Count - 1].holePar) + 1))
        {
        if (!TutorialRoundForThisPlayer)
        {
          endTurn();
        }
        else
        {
          TutorialRehit();
        }
        }
        else
        {
          timeStopGuard = 0;
          stopGuard = false;
        }

      }
      else if (currentBall.rigidbody.velocity.magnitude < 0.16f && Time.time - timeShootableSafeguard > 0.2f)
      {
        if (timeStopGuard == 0)
        {
          distanceGuardVec3 = currentBall.transform.position;
          timeStopGuard = Time.time;
        }
        else
        {
          if (Time.time - timeStopGuard > 1)
          {
            stopGuard = true;
          }

        }
      }
    }
    else if (actionPhase == 1)
    {
      // Phase 1: a new touch, left click or right click starts a gesture. A layer 8 hit on the
      // object named Circle starts a swing. A touch or left click elsewhere starts a camera drag
      // unless the world view is showing, and a right click always starts one.
      if (Input.touchCount == 1
                && Input.GetTouch(0).phase == TouchPhase.Began
                || Input.GetMouseButtonDown(0)
                || Input.GetMouseButtonDown(1))
      {

        if (isShootable)
        {
          if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
          {
            Ray ray = camera.ScreenPointToRay(PointerPosition());
            RaycastHit hit;
            Vector2 punkt2d = PointerPosition();
            LayerMask mask = 1 << 8;



            if (Physics.Raycast(ray, out hit, 50, mask))
            {
              if (hit.collider.gameObject.name == "Circle")
              {
                startPosition = punkt2d;
                lastFramePosition = punkt2d;
                circle.SetActive(false);
                goingUp = false;

                // tryb picks the swing phase: 2 goes to phase 3 and 1 goes to phase 6. With tryb 0
                // the touch hides the circle and leaves the phase at 1.
                if (tryb == 2)
                {
                  actionPhase = 3;
                }
                else if (tryb == 1)
                {
                  actionPhase = 6;

                }
              }
            }
            else
            {
              if (!CameraController.control.showWorld)
              {
                startPosition = punkt2d;
                actionPhase = 2;
              }
            }
          }
          else if (Input.GetMouseButtonDown(1))
          {
            startPosition = Input.mousePosition;
            actionPhase = 2;
          }
        }

      }


    }
    else if (actionPhase == 2)
    {
      // Phase 2: camera drag. Movement turns the view through MoveCamera, a still pointer stops
      // the rig's spin and re-syncs the camera, and release returns to phase 1. For the mouse,
      // "moved" means the pointer differs from startPosition, which MoveCamera updates on every
      // call.
      if ((Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Moved
            || Input.GetMouseButton(1)
            || Input.GetMouseButton(0)) && startPosition != new Vector2(Input.mousePosition.x, Input.mousePosition.y) && isShootable)
      {
        Vector2 point2d = PointerPosition();
        MoveCamera(point2d);
      }
      else if ((Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Stationary
          || startPosition == new Vector2(Input.mousePosition.x, Input.mousePosition.y))
          && !Input.GetMouseButtonUp(1) && !Input.GetMouseButtonUp(0) && isShootable)
      {
        Vector2 point2d = PointerPosition();

        // Zeroing the angular velocity stops the spin that MoveCamera gave the rig's rigidbody, so
        // holding the pointer still halts the view.
        ballCameraPositioner.transform.rigidbody.angularVelocity = Vector3.zero;
        CameraController.control.AdjustYZ();
        CameraController.control.InstantCameraRotation();
        startPosition = point2d;
      }
      else if (Input.touchCount == 1
                && Input.GetTouch(0).phase == TouchPhase.Ended
                || Input.GetMouseButtonUp(1)
                || Input.GetMouseButtonUp(0))
      {
        if (isShootable)
        {
          actionPhase = 1;
        }
      }


    }
    else if (actionPhase == 3)
    {
      // Phase 3 reads touches only. It finds the turnaround of the downswing and starts the clock
      // there. Example: a touch starts at y 300 and moves down to 250 (distance 50), then up to
      // 260 (distance 40 < 50). downPosition becomes the 250 point and goingUp is set. Once the
      // finger passes 300 and the distance grows again, phase 4 begins.
      Vector2 point2d = PointerPosition();

      if (Input.touchCount == 1
          && Input.GetTouch(0).phase == TouchPhase.Moved && isShootable)
      {
        if (Vector2.Distance(startPosition, point2d)
            < Vector2.Distance(startPosition, lastFramePosition) && !goingUp)
        {
          downPosition = lastFramePosition;
          lastFramePosition = point2d;
          goingUp = true;
          // shootTimeLimit bounds phase 4 to 1.2 s, and time is where the speed measurement at
          // release starts.
          shootTimeLimit = Time.time;
          time = Time.time;
        }
        else if (goingUp)
        {
          if (Vector2.Distance(startPosition, point2d)
                          > Vector2.Distance(startPosition, lastFramePosition))
          {
            lastFramePosition = point2d;
            // While the saved tutorial flag is set, the swing never reaches phase 4.
            if (!GameData.savedData.tutorial)
            {
              actionPhase = 4;
            }
          }
          else
          {
            lastFramePosition = point2d;
          }
        }
        else
        {
          lastFramePosition = point2d;
        }


      }
      // Lifting the finger before the upswing passes the start point cancels the swing and clears
      // its display.
      if (Input.touchCount == 1
          && Input.GetTouch(0).phase == TouchPhase.Ended)
      {
        circle.SetActive(true);
        actionPhase = 1;
        ClearLinesNow();
        HudManagment.control.SetAllPowerTextOff();
      }

    }
    else if (actionPhase == 4)
    {

      // Phase 4: a release within 1.2 s of the turnaround launches the ball. After that the swing
      // is cancelled the same way as in phase 3.
      if (Time.time - shootTimeLimit > 1.2f)
      {
        circle.SetActive(true);
        actionPhase = 1;
        ClearLinesNow();
        HudManagment.control.SetAllPowerTextOff();
      }

      // The current touch point is also the release point used for the launch below.
      Vector2 punkt2d = Input.GetTouch(0).position;
      if (Input.touchCount == 1
          && Input.GetTouch(0).phase == TouchPhase.Moved && isShootable)
      {

        lastFramePosition = punkt2d;

      }
      if (Input.touchCount == 1
              && Input.GetTouch(0).phase == TouchPhase.Ended
              || Input.GetMouseButtonUp(0))
      {
        if (isShootable)
        {
          // Every level load sets levelLock. Clearing it on the first shot is what lets EndLevel,
          // LoadNextLevel and phases 5 and 8 load another scene.
          levelLock = false;

          BallData ballData = currentBall.GetComponent<BallData>();
          // The reset point is updated only from a shot taken above the out-of-bounds line while
          // saving is allowed.
          if (currentBall.transform.position.y > outOfBoundsBottom && lastBallPositionSaveable)
          {
            ballLastPosition = currentBall.transform.position;
            ballData.ballLastPosition = currentBall.transform.position;
          }

          isShootable = false;
          timeShootableSafeguard = Time.time;

          // A temporary object at (down.x, 0, down.y) that looks at (release.x, 0, release.y)
          // turns the on-screen swipe direction into a yaw. A straight upward swipe gives 0°, and
          // a swipe up and to the right at 45° gives 45°. Rotate adds that yaw to the rig before
          // its forward axis is used as the launch direction.
          GameObject pozycjonerObrotuKamery = new GameObject();
          pozycjonerObrotuKamery.transform.position = new Vector3(downPosition.x, 0, downPosition.y);
          pozycjonerObrotuKamery.transform.LookAt(new Vector3(punkt2d.x, 0, punkt2d.y));
          ballCameraPositioner.transform.Rotate(pozycjonerObrotuKamery.transform.rotation.eulerAngles);

          // Speed term: screen pixels from the turnaround to the release, per second since the
          // turnaround, divided by 250. Length term: world distance from the gesture start to the
          // release, divided by 6, plus 0.6. Example: 500 px in 0.2 s gives 10, a 3-unit stroke
          // gives 1.1, and their product is 11.
          float predkosc = Vector2.Distance(downPosition, punkt2d) / (Time.time - time) / 250;
          float predkoscScal = (Vector3.Distance(camera.ScreenToWorldPoint(startPosition), camera.ScreenToWorldPoint(punkt2d)) / 6) + 0.6f;
          HudManagment.control.SetPowerAndPercent(Math.Round(predkosc, 2).ToString(), Math.Round(predkoscScal, 2).ToString());

          float predkoscKosc = predkosc * predkoscScal;

          // The downswing length, capped at 1.2 world units, scales the power by distance / 2 +
          // 0.5, which ranges from 0.5 to 1.1. In the example, a 0.6-unit downswing gives 0.8 and
          // a power of 8.8, which plays golfHit2.
          float distance = Vector2.Distance(camera.ScreenToWorldPoint(startPosition), camera.ScreenToWorldPoint(downPosition));
          if (distance > 1.2f)
          {
            distance = 1.2f;
          }
          predkoscKosc = predkoscKosc * (distance / 2 + 0.5f);

          // The hit sound below reads the uncapped predkoscKosc, so a power above 50 still plays
          // golfHit4.
          float predkoscKoscFinal = predkoscKosc;
          if (predkoscKoscFinal > 50)
          {
            predkoscKoscFinal = 50;
          }

          
          HudManagment.control.SetAPText(Math.Round((distance / 2 + 0.5f), 2).ToString());

          // The launch uses the capped copy; the maxBallSpeed clamp that follows stays as a second
          // ceiling.
          currentBall.rigidbody.velocity = ballCameraPositioner.transform.forward.normalized * predkoscKoscFinal;


          if (currentBall.rigidbody.velocity.magnitude > maxBallSpeed)
          {
            currentBall.rigidbody.velocity *= (maxBallSpeed / currentBall.rigidbody.velocity.magnitude);
          }

          // Spin comes from the launch velocity as (vz, vy, −vx) × 4. A ball launched at (0, 0, 5)
          // gets spin (20, 0, 0), about +x, so it starts out rolling forward.
          currentBall.rigidbody.angularVelocity = new Vector3(currentBall.rigidbody.velocity.z,
                                                              currentBall.rigidbody.velocity.y,
                                                              -currentBall.rigidbody.velocity.x) * 4;

          if (predkoscKosc < 5)
          {
            AudioSource.PlayClipAtPoint(AudioManagment.control.golfHit1, camera.transform.position, 0.8f);
          }
          else if (predkoscKosc < 10)
          {
            AudioSource.PlayClipAtPoint(AudioManagment.control.golfHit2, camera.transform.position, 0.8f);
          }
          else if (predkoscKosc < 20)
          {
            AudioSource.PlayClipAtPoint(AudioManagment.control.golfHit3, camera.transform.position, 1f);
          }
          else
          {
            AudioSource.PlayClipAtPoint(AudioManagment.control.golfHit4, camera.transform.position, 0.6f);
          }

          // Practice shots are not counted. In a practice round the shot only hides the practice
          // buttons and the colour markers.
          if (!TutorialRoundForThisPlayer)
          {
            Score[playerNumber]++;
            currentTurn++;
          }
          else
          {
            HudManagment.control.ShowMoveButton.gameObject.SetActive(false);
            HudManagment.control.EndTryRunButton.gameObject.SetActive(false);
            HudManagment.control.ChooseColorText.text = string.Empty;
            foreach (GameObject ColoredBall in coloredBallsLeft)
            {
              ColoredBall.SetActive(false);

            }
          }
          HudManagment.control.SetScore(Score[playerNumber]);
          // Starts the 60 s limit for this shot.
          shootTimeLimitTimerIsOn = true;
          Destroy(pozycjonerObrotuKamery);

          HudManagment.control.WinText.text = string.Empty;
          HudManagment.control.HideWorldButton();

          if (numberOfPlayers > 1 && !TutorialRoundForThisPlayer)
          {
            nextPlayerClicked = false;
          }

          // During colour choice, the chosen marker's index goes into choosenColors, the marker is
          // destroyed, the other markers are hidden and the ball stores its colour. Once
          // currentTurn reaches numberOfPlayers, every player has picked and the saved setting is
          // switched off.
          if (GameData.savedData.chooseBallsColor && !TutorialRoundForThisPlayer)
          {
            HudManagment.control.ChooseColorText.text = string.Empty;
            foreach (GameObject ColoredBall in coloredBallsLeft)
            {

              if (ColoredBall.name == (choosenColor + 1).ToString())
              {
                choosenColors.Add(choosenColor);
                // Removing from the list inside the foreach is followed at once by break, so the
                // enumeration does not continue over the changed list.
                coloredBallsLeft.Remove(ColoredBall);
                Destroy(ColoredBall);
                break;
              }
            }
            foreach (GameObject ColoredBall in coloredBallsLeft)
            {
              ColoredBall.SetActive(false);
            }

            BallData currentBallData = currentBall.GetComponent<BallData>();
            currentBallData.ColorNumber = choosenColor;

            if (currentTurn == numberOfPlayers)
            {
              GameData.savedData.chooseBallsColor = false;
            }
          }
          else if (!TutorialRoundForThisPlayer)
          {
            BallData currentBallData = currentBall.GetComponent<BallData>();
            currentBallData.ColorNumber = playerNumber;
          }

          // The ball is now in flight, and phase 0 watches it from the next frame.
          actionPhase = 0;
        }
      }


    }
    else if (actionPhase == 5)
    {
      // Phase 5: the hole is over. The power display is cleared every frame until a tap closes the
      // end panel and decides what comes next.
      ClearLinesNow();
      HudManagment.control.SetAllPowerTextOff();
      HudManagment.control.WinText.text = string.Empty;
      if (Input.touchCount == 1
              && Input.GetTouch(0).phase == TouchPhase.Began
              || Input.GetMouseButtonDown(0))
      {
        HudManagment.control.endPanelOff(); 



        if (!isUserSet)
        {
          // In the standard sequence, every scene index that is a multiple of 18, and the bonus
          // hole 55, ends the run. The rating prompt appears first if it has not been answered yet.
          if (Application.loadedLevel % 18 == 0 || Application.loadedLevel == 55)
          {
            if (!GameData.savedData.ratedMe)
            {
              rateMePanel.SetActive(true);
              actionPhase = 9;
            }
            else
            {
              EndGame();
            }
            return;
          }

        }
        else
        {
          // A custom set ends when the number of levels played reaches the length of the chosen
          // set's list.
          if (GameData.savedData.customLevelList[choosenUserSet - 1].customLevelList.Count == levelPlayed)
          {
            if (!GameData.savedData.ratedMe)
            {
              rateMePanel.SetActive(true);
              actionPhase = 9;
            }
            else
            {
              EndGame();
            }
            return;
          }
        }
        // Standard sequence: after every fourth scene index (4, 8, 12…) an ad wait follows, and
        // any other scene loads the next index straight away. Finishing scene 7 loads 8, and
        // finishing 8 goes to phase 7. The ad clock starts only when ads have not been removed.
        if (!isUserSet)
        {
          if (Application.loadedLevel % 4 == 0)
          {
            actionPhase = 7;
            if (!GameData.savedData.noAdvertisePurchased)
            {
              TimeMob = Time.time;
            }
          }
          else
          {
            actionPhase = 1;
            if (!levelLock)
            {
              Application.LoadLevel(Application.loadedLevel + 1);
            }
          }
        }
        else
        {
          // Custom sets use the count of levels played, not the scene index, for the ad rhythm.
          if (levelPlayed % 4 == 0)
          {
            actionPhase = 7;
            if (!GameData.savedData.noAdvertisePurchased)
            {
              TimeMob = Time.time;
            }
          }
          else if (GameData.savedData.customLevelList[choosenUserSet - 1].customLevelList.Count == levelPlayed)
          {
            actionPhase = 7;
            if (!GameData.savedData.noAdvertisePurchased)
            {
              TimeMob = Time.time;
            }
          }
          else
          {
            actionPhase = 1;
            LoadNextLevel();
          }
        }
      }
    }
    else if (actionPhase == 7)
    {
      // Phase 7: wait up to 3 s for an ad to be ready. With noAdvertisePurchased set, it goes
      // straight to phase 8. If no ad is ready in time, AdMobFinished is set so that phase 8
      // carries on as if one had been shown.
      if (GameData.savedData.noAdvertisePurchased)
      {
        actionPhase = 8;
      }
      else
      {
        if (AdMobReady)
        {
          AdMobController.control.ShowAd();
          actionPhase = 8;
        }
        else if (Time.time - TimeMob > 3)
        {
          AdMobFinished = true;
          actionPhase = 8;
        }
        else
        {
          
          // Countdown text: with TimeMob 10.0 and Time.time 11.2, it shows "Waiting for ad (2)",
          // rounding 1.8.
          HudManagment.control.WinText.text = "Waiting for ad (" + Math.Abs(Math.Round((TimeMob + 3 - Time.time))) + ")";
        }

      }
    }
    else if (actionPhase == 8)
    {
      // Phase 8: once the ad is done, or ads are off, both flags are reset for the next wait. In
      // the standard sequence a scene index that is a multiple of 18 ends the game. A custom set
      // ends after its last entry. Otherwise the next level loads.
      if (AdMobFinished || GameData.savedData.noAdvertisePurchased)
      {
        AdMobFinished = false;
        AdMobReady = false;
        actionPhase = 1;

        if (!isUserSet)
        {

          if (Application.loadedLevel % 18 == 0)
          {
            EndGame();
            return;
          }
          else if (!levelLock)
          {
            Application.LoadLevel(Application.loadedLevel + 1);
          }
        }
        else
        {
          if (GameData.savedData.customLevelList[choosenUserSet - 1].customLevelList.Count != levelPlayed)
          {
            LoadNextLevel();
            actionPhase = 1;
          }
          else
          {
            EndGame();
            return;
          }
        }
      }
    }
    else if (actionPhase == 9)
    {
      // Phase 9: the rating prompt is showing. The run ends once later is set or the saved rated
      // flag turns on.
      if (later)
      {
        EndGame();
      }
      else if (GameData.savedData.ratedMe)
      {
        EndGame();
      }
    }

    // Fireworks: when the time since the last one passes RandTime, one of eight prefabs is spawned
    // at a random point. The next delay is drawn from 0.5 to 1.9 s, because Random.Range with ints
    // excludes the upper bound.
    if (fireWorksOn)
    {
      if (timeSinceFirework > RandTime)
      {
        float xFW = 0;
        float yFW = 0;
        float zFW = 0;
        // Level set 0 uses x −90 to 29, y 0 to 49 and z −10 to 69. Set 1 uses x −50 to 49, y 10 to
        // 34 and z 15 to 84. Any other set leaves the point at the origin.
        if (MainMenuControl.control.levelSetSelected == 0)
        {
          xFW = -90 + UnityEngine.Random.Range(0, 120);
          yFW = 0 + UnityEngine.Random.Range(0, 50);
          zFW = -10 + UnityEngine.Random.Range(0, 80);
        }
        else if (MainMenuControl.control.levelSetSelected == 1)
        {
          xFW = -50 + UnityEngine.Random.Range(0, 100);
          yFW = 10 + UnityEngine.Random.Range(0, 25);
          zFW = 15 + UnityEngine.Random.Range(0, 70);
        }

        // Range(1, 9) returns 1 to 8, so exactly one branch below matches.
        int typ = UnityEngine.Random.Range(1, 9);



        if (typ == 1)
        {
          Instantiate(control.FireworksWhiteRed,
          new Vector3(xFW, yFW, zFW), Quaternion.identity);
        }
        else if (typ == 2)
        {
          Instantiate(control.FireworksBlue,
          new Vector3(xFW, yFW, zFW), Quaternion.identity);
        }
        else if (typ == 3)
        {
          Instantiate(control.FireworksWhite,
          new Vector3(xFW, yFW, zFW), Quaternion.identity);
        }
        else if (typ == 4)
        {
          Instantiate(control.FireworksYellow,
          new Vector3(xFW, yFW, zFW), Quaternion.identity);
        }
        else if (typ == 5)
        {
          Instantiate(control.FireworksYellowRed,
          new Vector3(xFW, yFW, zFW), Quaternion.identity);
        }
        else if (typ == 6)
        {
          Instantiate(control.FireworksGreen,
          new Vector3(xFW, yFW, zFW), Quaternion.identity);
        }
        else if (typ == 7)
        {
          Instantiate(control.FireworksGreenBlue,
          new Vector3(xFW, yFW, zFW), Quaternion.identity);
        }
        else if (typ == 8)
        {
          Instantiate(control.FireworksWhiteBlue,
          new Vector3(xFW, yFW, zFW), Quaternion.identity);
        }
        RandTime = UnityEngine.Random.Range(5, 20) / 10f;
        timeSinceFirework = 0;
      }
      timeSinceFirework += Time.deltaTime;
    }
  }
  /// <summary>
  /// True while the current player is in a practice round. Shots are not scored, a stopped or lost
  /// ball goes back through TutorialRehit, and the turn does not pass.
  /// </summary>
  public bool TutorialRoundForThisPlayer = false;
  /// <summary>
  /// Ends the current player's stroke. It restores time, settles the old ball and retires the
  /// player if they reached the stroke limit. It then picks the next player still in playersLeft
  /// and readies that ball and the camera. Finally it starts phase 1 for them, or phase 5 once
  /// everyone is done.
  /// </summary>
  void endTurn()
  {
    Time.timeScale = 1;
    holeIn = false;
    
    coroutineOutOfBoundsStarted = false;

    // A ball that is still below the line is put back at (0, 0.2, 0).
    if (currentBall.transform.position.y < outOfBoundsBottom)
    {
      currentBall.transform.position = new Vector3(0, 0.2F, 0);
    }
    // A normal ball is stopped and its rotation reset. A potato keeps its rotation and is lifted
    // by 0.1.
    if (!potatoFight)
    {
      currentBall.transform.rigidbody.angularVelocity = Vector3.zero;
      currentBall.transform.rotation = Quaternion.identity;
      currentBall.rigidbody.velocity = Vector3.zero;
    }
    else
    {
      currentBall.rigidbody.angularVelocity = Vector3.zero;
      currentBall.rigidbody.velocity = Vector3.zero;
      currentBall.transform.position = new Vector3(currentBall.transform.position.x, currentBall.transform.position.y + 0.1F, currentBall.transform.position.z);
    }

    // Stroke limit: with par 3 and 3 turns allowed above par, the sixth stroke retires the player.
    // It also records the score for this hole and sets FinWithoutHoleIn, so the end panel opens
    // when the hole ends.
    if (AllScore[AllScore.Count - 1].holePar + GameData.savedData.NumberOfTurnsAllowedAbovePar <= Score[playerNumber])
    {
      playersScore[playerNumber].isInHole = true;
      playersLeft.Remove(playerNumber);
      AllScore[AllScore.Count - 1].score[playerNumber] = Score[playerNumber];
      FinWithoutHoleIn = true;
    }
    // With interactive players, the ball that just played gets its colour's alternate material, no
    // gravity and no collider. Since its velocity was zeroed, it stays in place without colliding
    // with other balls. The material follows the picked colour if there is one, otherwise the
    // player number.
    if (GameData.savedData.interactivePlayers && !potatoFight)
    {
      if (choosenColors.Count > playerNumber)
      {
        if (choosenColors[playerNumber] == 0)
        {
          currentBall.GetComponent<MeshRenderer>().material = white1;
          currentBall.rigidbody.useGravity = false;
          currentBall.collider.enabled = false;
        }
        else if (choosenColors[playerNumber] == 1)
        {
          currentBall.GetComponent<MeshRenderer>().material = yellow1;
          currentBall.rigidbody.useGravity = false;
          currentBall.collider.enabled = false;
        }
        else if (choosenColors[playerNumber] == 2)
        {
          currentBall.GetComponent<MeshRenderer>().material = red1;
          currentBall.rigidbody.useGravity = false;
          currentBall.collider.enabled = false;
        }
        else if (choosenColors[playerNumber] == 3)
        {
          currentBall.GetComponent<MeshRenderer>().material = pink1;
          currentBall.rigidbody.useGravity = false;
          currentBall.collider.enabled = false;
        }
        else if (choosenColors[playerNumber] == 4)
        {
          currentBall.GetComponent<MeshRenderer>().material = darkBlue1;
          currentBall.rigidbody.useGravity = false;
          currentBall.collider.enabled = false;
        }
        else if (choosenColors[playerNumber] == 5)
        {
          currentBall.GetComponent<MeshRenderer>().material = orange1;
          currentBall.rigidbody.useGravity = false;
          currentBall.collider.enabled = false;
        }
      }
      else
      {
        if (playerNumber == 0)
        {
          currentBall.GetComponent<MeshRenderer>().material = white1;
          currentBall.rigidbody.useGravity = false;
          currentBall.collider.enabled = false;
        }
        if (playerNumber == 1)
        {
          currentBall.GetComponent<MeshRenderer>().material = yellow1;
          currentBall.rigidbody.useGravity = false;
          currentBall.collider.enabled = false;
        }
        else if (playerNumber == 2)
        {
          currentBall.GetComponent<MeshRenderer>().material = red1;
          currentBall.rigidbody.useGravity = false;
          currentBall.collider.enabled = false;
        }
        else if (playerNumber == 3)
        {
          currentBall.GetComponent<MeshRenderer>().material = pink1;
          currentBall.rigidbody.useGravity = false;
          currentBall.collider.enabled = false;
        }
        else if (playerNumber == 4)
        {
          currentBall.GetComponent<MeshRenderer>().material = darkBlue1;
          currentBall.rigidbody.useGravity = false;
          currentBall.collider.enabled = false;
        }
        else if (playerNumber == 5)
        {
          currentBall.GetComponent<MeshRenderer>().material = orange1;
          currentBall.rigidbody.useGravity = false;
          currentBall.collider.enabled = false;
        }
      }
    }
    if (AroundPhantomBall)
    {
      currentBall.SetActive(false);
    }
    shootTimeLimitTimerIsOn = false;
    shootTimeLimitTimer = 0;


    // Next player: count up from the current number, skip numbers not in playersLeft, and wrap to
    // 0 past the last player. With 3 players and playersLeft {0, 2}, starting from 2 it tries 3,
    // wraps to 0 and stops there. Starting from 0 it skips 1 and stops at 2. If playersLeft is
    // empty, the number stays the same.
    if (playersLeft.Count > 0)
    {
      playerNumber++;
      bool searching = true;
      while (searching)
      {
        if (playersLeft.IndexOf(playerNumber) == -1 && playerNumber >= numberOfPlayers - 1)
        {
          playerNumber = 0;
        }
        else if (playersLeft.IndexOf(playerNumber) == -1)
        {
          playerNumber++;
        }
        else
        {
          searching = false;
          break;
        }
      }
    }
    HudManagment.control.SetScore(Score[playerNumber]);
    // The new ball may be inactive, because OnLoadLevelOperations hides every ball but ball 0 and
    // out-of-bounds handling can hide one.
    currentBall = allBalls[playerNumber];
    currentBall.SetActive(true);
    BallData ballData = currentBall.GetComponent<BallData>();
    ballData.startRoundTime = Time.time;



    #region nowy system pilek
    // The new current ball gets its solid material, gravity and collider back. A picked colour is
    // used only after colour choice has finished; until then the player number decides.
    if (GameData.savedData.interactivePlayers && !potatoFight)
    {
      if (choosenColors.Count > playerNumber && !GameData.savedData.chooseBallsColor)
      {
        if (choosenColors[playerNumber] == 0)
        {
          currentBall.GetComponent<MeshRenderer>().material = white;
          currentBall.rigidbody.useGravity = true;
          currentBall.collider.enabled = true;
        }
        else if (choosenColors[playerNumber] == 1)
        {
          currentBall.GetComponent<MeshRenderer>().material = yellow;
          currentBall.rigidbody.useGravity = true;
          currentBall.collider.enabled = true;
        }
        else if (choosenColors[playerNumber] == 2)
        {
          currentBall.GetComponent<MeshRenderer>().material = red;
          currentBall.rigidbody.useGravity = true;
          currentBall.collider.enabled = true;
        }
        else if (choosenColors[playerNumber] == 3)
        {
          currentBall.GetComponent<MeshRenderer>().material = pink;
          currentBall.rigidbody.useGravity = true;
          currentBall.collider.enabled = true;
        }
        else if (choosenColors[playerNumber] == 4)
        {
          currentBall.GetComponent<MeshRenderer>().material = darkBlue;
          currentBall.rigidbody.useGravity = true;
          currentBall.collider.enabled = true;
        }
        else if (choosenColors[playerNumber] == 5)
        {
          currentBall.GetComponent<MeshRenderer>().material = orange;
          currentBall.rigidbody.useGravity = true;
          currentBall.collider.enabled = true;
        }
      }
      else
      {
        if (playerNumber == 0)
        {
          currentBall.GetComponent<MeshRenderer>().material = white;
          currentBall.rigidbody.useGravity = true;
          currentBall.collider.enabled = true;
        }
        if (playerNumber == 1)
        {
          currentBall.GetComponent<MeshRenderer>().material = yellow;
          currentBall.rigidbody.useGravity = true;
          currentBall.collider.enabled = true;
        }
        else if (playerNumber == 2)
        {
          currentBall.GetComponent<MeshRenderer>().material = red;
          currentBall.rigidbody.useGravity = true;
          currentBall.collider.enabled = true;
        }
        else if (playerNumber == 3)
        {
          currentBall.GetComponent<MeshRenderer>().material = pink;
          currentBall.rigidbody.useGravity = true;
          currentBall.collider.enabled = true;
        }
        else if (playerNumber == 4)
        {
          currentBall.GetComponent<MeshRenderer>().material = darkBlue;
          currentBall.rigidbody.useGravity = true;
          currentBall.collider.enabled = true;
        }
        else if (playerNumber == 5)
        {
          currentBall.GetComponent<MeshRenderer>().material = orange;
          currentBall.rigidbody.useGravity = true;
          currentBall.collider.enabled = true;
        }
      }
    }
    #endregion

    // Aim at the first LookAtPoint whose box holds the ball, or at the flag if there is none. Only
    // yaw and roll are kept, so the rig does not pitch.
    ballCameraPositioner.transform.position = currentBall.transform.position;
    bool posFound = false;
    foreach (LookAtPoint LoadedLookAtPoint in LookAtPoints)
    {
      if (currentBall.transform.IsBiggerThan(LoadedLookAtPoint.greaterThan)
          && currentBall.transform.IsSmallerThan(LoadedLookAtPoint.smallerThan))
      {
        ballCameraPositioner.transform.LookAt(LoadedLookAtPoint.position);
        ballCameraPositioner.transform.rotation = Quaternion.Euler(new Vector3(0, ballCameraPositioner.transform.rotation.eulerAngles.y, ballCameraPositioner.transform.rotation.eulerAngles.z));
        posFound = true;
        break;
      }
    }
    if (!posFound)
    {
      ballCameraPositioner.transform.LookAt(flaga.transform.position);
      ballCameraPositioner.transform.rotation = Quaternion.Euler(new Vector3(0, ballCameraPositioner.transform.rotation.eulerAngles.y, ballCameraPositioner.transform.rotation.eulerAngles.z));
    }
    isShootable = true;
    allPlayersDone = true;
    // The hole ends when every player is marked as in the hole. The balls of finished players are
    // hidden.
    foreach (PlayerScore PlayerScore in playersScore)
    {
      if (!PlayerScore.isInHole)
      {
        allPlayersDone = false;
      }
      else
      {
        PlayerScore.ball.SetActive(false);
      }
    }
    timeStopGuard = 0;
    stopGuard = false;
    if (allPlayersDone)
    {
      // endTurn opens the end panel itself only when someone reached the stroke limit.
      if (FinWithoutHoleIn)
      {
        HudManagment.control.endPanelOn();
        HudManagment.control.SetEndScore();
      }
      actionPhase = 5;
    }
    else
    {
      CameraController.control.holeIn = false;
      HudManagment.control.WinText.text = "Player " + (playerNumber + 1);
      StartCoroutine(HideText());
      circle.SetActive(true);

      actionPhase = 1;


    }

    ClearLinesNow();
    HudManagment.control.SetAllPowerTextOff();
    HudManagment.control.ShowWorldButton();


    // While colours are still being picked, the markers come back and the first one left is
    // preselected. Marker "4" gives IntParseFast 4 − 1 = index 3, pink.
    if (GameData.savedData.chooseBallsColor)
    {
      foreach (GameObject ColoredBall in coloredBallsLeft)
      {
        ColoredBall.SetActive(true);
      }
      choosenColor = IntParseFast(coloredBallsLeft[0].name) - 1;
      HudManagment.control.ChooseColorText.text = "Choose color:";
      if (choosenColor == 0)
      {
        currentBall.GetComponent<MeshRenderer>().material = white;
      }
      else if (choosenColor == 1)
      {
        currentBall.GetComponent<MeshRenderer>().material = yellow;
      }
      else if (choosenColor == 2)
      {
        currentBall.GetComponent<MeshRenderer>().material = red;
      }
      else if (choosenColor == 3)
      {
        currentBall.GetComponent<MeshRenderer>().material = pink;
      }
      else if (choosenColor == 4)
      {
        currentBall.GetComponent<MeshRenderer>().material = darkBlue;
      }
      else if (choosenColor == 5)
      {
        currentBall.GetComponent<MeshRenderer>().material = orange;
      }
    }

    // In practice mode, every ball that already has a colour number gets its alternate material
    // with gravity and collider off for the new player's practice round.
    if (TutorialForEveryone)
    {
      HudManagment.control.ShowMoveButton.gameObject.SetActive(true);
      HudManagment.control.EndTryRunButton.gameObject.SetActive(true);
      TutorialRoundForThisPlayer = true;
      foreach(GameObject ball in allBalls)
      {
        BallData bd = ball.GetComponent<BallData>();

        if (bd.ColorNumber >= 0)
        {
          if (bd.ColorNumber == 0)
          {
            ball.GetComponent<MeshRenderer>().material = white1;
            ball.rigidbody.useGravity = false;
            ball.collider.enabled = false;
          }
          else if (bd.ColorNumber == 1)
          {
            ball.GetComponent<MeshRenderer>().material = yellow1;
            ball.rigidbody.useGravity = false;
            ball.collider.enabled = false;
          }
          else if (bd.ColorNumber == 2)
          {
            ball.GetComponent<MeshRenderer>().material = red1;
            ball.rigidbody.useGravity = false;
            ball.collider.enabled = false;
          }
          else if (bd.ColorNumber == 3)
          {
            ball.GetComponent<MeshRenderer>().material = pink1;
            ball.rigidbody.useGravity = false;
            ball.collider.enabled = false;
          }
          else if (bd.ColorNumber == 4)
          {
            ball.GetComponent<MeshRenderer>().material = darkBlue1;
            ball.rigidbody.useGravity = false;
            ball.collider.enabled = false;
          }
          else if (bd.ColorNumber == 5)
          {
            ball.GetComponent<MeshRenderer>().material = orange1;
            ball.rigidbody.useGravity = false;
            ball.collider.enabled = false;
          }
        }
      }
    }
  }

  /// <summary>
  /// Puts the ball back, stopped, where the last shot was taken. It resets the aim, timers and HUD
  /// so the same player can shoot again without a stroke being counted.
  /// </summary>
  void TutorialRehit()
  {
    currentBall.transform.position = ballLastPosition;
    currentBall.transform.rigidbody.angularVelocity = Vector3.zero;
    currentBall.transform.rotation = Quaternion.identity;
    currentBall.rigidbody.velocity = Vector3.zero;
    shootTimeLimitTimerIsOn = false;
    shootTimeLimitTimer = 0;

    ballCameraPositioner.transform.position = currentBall.transform.position;
    bool posFound = false;
    foreach (LookAtPoint LoadedLookAtPoint in LookAtPoints)
    {
      if (currentBall.transform.IsBiggerThan(LoadedLookAtPoint.greaterThan)
          && currentBall.transform.IsSmallerThan(LoadedLookAtPoint.smallerThan))
      {
        ballCameraPositioner.transform.LookAt(LoadedLookAtPoint.position);
        ballCameraPositioner.transform.rotation = Quaternion.Euler(new Vector3(0, ballCameraPositioner.transform.rotation.eulerAngles.y, ballCameraPositioner.transform.rotation.eulerAngles.z));
        posFound = true;
        break;
      }
    }
    if (!posFound)
    {
      ballCameraPositioner.transform.LookAt(flaga.transform.position);
      ballCameraPositioner.transform.rotation = Quaternion.Euler(new Vector3(0, ballCameraPositioner.transform.rotation.eulerAngles.y, ballCameraPositioner.transform.rotation.eulerAngles.z));
    }

    isShootable = true;
    timeStopGuard = 0;
    stopGuard = false;
    coroutineOutOfBoundsStarted = false;
    
    ClearLinesNow();
    HudManagment.control.SetAllPowerTextOff();
    circle.SetActive(true);
    HudManagment.control.ShowWorldButton();


    HudManagment.control.ShowMoveButton.gameObject.SetActive(true);
    HudManagment.control.EndTryRunButton.gameObject.SetActive(true);
    if (GameData.savedData.chooseBallsColor)
    {
      foreach (GameObject ColoredBall in coloredBallsLeft)
      {
        ColoredBall.SetActive(true);
      }
      HudManagment.control.ChooseColorText.text = "Choose color:";
    }
    actionPhase = 1;
  }

  /// <summary>
  /// Ends the current practice round. Without interactive players, every coloured ball becomes
  /// solid again. Practice rounds stop when currentTurn equals numberOfPlayers − 1. With 3 players,
  /// the first two practices end at 0 and 1 real shots, and the third player's practice ends at 2,
  /// which is the last.
  /// </summary>
  public void EndTryRoundForPlayer()
  {
    TutorialRoundForThisPlayer = false;
    HudManagment.control.ShowMoveButton.gameObject.SetActive(false);
    HudManagment.control.EndTryRunButton.gameObject.SetActive(false);
    if (!GameData.savedData.interactivePlayers)
    {
      foreach (GameObject ball in allBalls)
      {
        BallData bd = ball.GetComponent<BallData>();

        if (bd.ColorNumber >= 0)
        {
          if (bd.ColorNumber == 0)
          {
            ball.GetComponent<MeshRenderer>().material = white;
            ball.rigidbody.useGravity = true;
            ball.collider.enabled = true;
          }
          else if (bd.ColorNumber == 1)
          {
            ball.GetComponent<MeshRenderer>().material = yellow;
            ball.rigidbody.useGravity = true;
            ball.collider.enabled = true;
          }
          else if (bd.ColorNumber == 2)
          {
            ball.GetComponent<MeshRenderer>().material = red;
            ball.rigidbody.useGravity = true;
            ball.collider.enabled = true;
          }
          else if (bd.ColorNumber == 3)
          {
            ball.GetComponent<MeshRenderer>().material = pink;
            ball.rigidbody.useGravity = true;
            ball.collider.enabled = true;
          }
          else if (bd.ColorNumber == 4)
          {
            ball.GetComponent<MeshRenderer>().material = darkBlue;
            ball.rigidbody.useGravity = true;
            ball.collider.enabled = true;
          }
          else if (bd.ColorNumber == 5)
          {
            ball.GetComponent<MeshRenderer>().material = orange;
            ball.rigidbody.useGravity = true;
            ball.collider.enabled = true;
          }
        }
      }
    }
    if (currentTurn == numberOfPlayers - 1)
    {
      TutorialForEveryone = false;
    }
  }

  /// <summary>
  /// Set when a player is retired by the stroke limit. endTurn opens the end panel only while it is
  /// set.
  /// </summary>
  public bool FinWithoutHoleIn = false;

  /// <summary>
  /// Clears the turn banner after 1.5 s, unless dontHideMe was set in the meantime.
  /// </summary>
  IEnumerator HideText()
  {
    yield return new WaitForSeconds(1.5f);


    if (!dontHideMe)
    {
      HudManagment.control.WinText.text = string.Empty;
    }
    yield return null;
  }

  
  /// <summary>
  /// Keeps the banner up when set. Each level load clears it.
  /// </summary>
  public bool dontHideMe = false;
  /// <summary>
  /// Set by ChoosePracticeOrPlay with id 1. While it is set, each new turn starts as a practice
  /// round.
  /// </summary>
  public bool TutorialForEveryone = false;

  public Mesh complexBall;
  public Mesh simpleBall;

  public bool isUserSet;
  /// <summary>
  /// 1-based, since the code reads customLevelList[choosenUserSet − 1].
  /// </summary>
  public int choosenUserSet;
  /// <summary>
  /// Incremented on every scene load and compared with the chosen set's length to find the end of a
  /// custom set.
  /// </summary>
  public int levelPlayed ;

  /// <summary>
  /// Every scene load counts toward levelPlayed and clears the per-hole flags and the time scale.
  /// Scene 0 gets no setup. Scene 55 first disables this component and the camera controller and
  /// waits for the potato choice. Every other scene is set up at once.
  /// </summary>
  void OnLevelWasLoaded(int level)
  {
    levelPlayed++;
    lastBallPositionSaveable = true;
    dontHideMe = false;
    holeIn = false;
    potatoFight = false;
    Time.timeScale = 1;


    if (level != 0 && level != 55)
    {
      OnLoadLevelOperations();
    }
    else if(level == 55)
    {
      potatoFightInt = 0;
      this.enabled = false;
      CameraController.control.enabled = false;
      PotatoFightButtonYes.SetActive(true);
      PotatoFightButtonNo.SetActive(true);
      StartCoroutine(askForPotatoFight());
    }
  }

  /// <summary>
  /// Waits one frame at a time until SetPotatoState stores a nonzero choice, then sets the hole up
  /// and re-enables both components.
  /// </summary>
  IEnumerator askForPotatoFight()
  {

    while (potatoFightInt == 0)
    {
      yield return null;
    }

    OnLoadLevelOperations();

    this.enabled = true;
    CameraController.control.enabled = true;
    
    
  }

  /// <summary>
  /// Button handler: id 1 keeps normal balls, and any other id turns potato mode on. A nonzero id
  /// also releases askForPotatoFight, while id 0 leaves it waiting.
  /// </summary>
  public void SetPotatoState(int actionId)
  {
    potatoFightInt = actionId;
    if (actionId == 1)
    {
      potatoFight = false;
    }
    else
    {
      potatoFight = true;
    }
    PotatoFightButtonYes.SetActive(false);
    PotatoFightButtonNo.SetActive(false);
  }

  /// <summary>
  /// Destroys all balls and the kept manager objects, this one included, and then loads scene 0.
  /// </summary>
  public void EndGame()
  {
    foreach (GameObject ball in allBalls)
    {
      Destroy(ball);
    }
    Destroy(CameraController.control.gameObject);
    Destroy(GameController.control.gameObject);
    Destroy(MainMenuControl.control.gameObject);
    Destroy(HudManagment.control.gameObject);
    Destroy(AudioManagment.control.gameObject);
    Application.LoadLevel(0);
  }
  /// <summary>
  /// Loads the next scene index, but only after a shot has cleared levelLock.
  /// </summary>
  public void EndLevel()
  {
    actionPhase = 1;
    if (!levelLock)
    {
      Application.LoadLevel(Application.loadedLevel + 1);
    }
  }
  /// <summary>
  /// Stays 0 while askForPotatoFight waits for the choice.
  /// </summary>
  int potatoFightInt;
  public GameObject PotatoFightButtonYes;
  public GameObject PotatoFightButtonNo;
  public GameObject TutorialChoiceButtonPractice;
  public GameObject TutorialChoiceButtonPlay;

  public float shootTimeLimit;
  public float shootTimeLimitStandalone;
  /// <summary>
  /// 0 until ChoosePracticeOrPlay runs. StartTutorial waits on it.
  /// </summary>
  int practiceChoice;
  /// <summary>
  /// Swing mode cycled by ZmianaTrybu. Phase 1 reads it to pick the swing phase.
  /// </summary>
  int tryb;
  public bool potatoFight = false;

  public GameObject rateMePanel;

  public bool later;

  public bool coroutineOutOfBoundsStarted;


  /// <summary>
  /// True from each level load until the first shot. Every scene load in this class checks it.
  /// </summary>
  bool levelLock;
  public bool nextPlayerClicked;

  /// <summary>
  /// Cycles tryb 0 → 1 → 2 → 0 and shows the matching label on the HUD.
  /// </summary>
  public void ZmianaTrybu()
  {
    if (tryb == 2)
    {
      tryb = 0;
    }
    else
    {
      tryb ++;
    }

    if (tryb == 0)
    {
      HudManagment.control.ChangeTryb("Nic");
    }
    if (tryb == 1)
    {
      HudManagment.control.ChangeTryb("Dwa ruchy");
    }
    if(tryb == 2)
    {
      HudManagment.control.ChangeTryb("Jeden ruch");
    }
  }

  /// <summary>
  /// After sec seconds, replaces any shot lines with a red line and a white line that slide over
  /// about 0.2 s from (2.2, −2.4) to (7.2, −0.4), with x mirrored by leftHanded. The red line hangs
  /// goinBackPower below that point, and the white one rises power / 10 above it.
  /// </summary>
  public IEnumerator ClearInSec(float sec, float goinBackPower, float power)
  {
    yield return new WaitForSeconds(sec);
    ClearLinesNow();
    LineRenderer liniaRed = Instantiate(shootLineRedPF) as LineRenderer;
    LineRenderer liniaWhite = Instantiate(shootLineWhitePF) as LineRenderer;



    float timePast = 0;

    while (timePast <= 1.0f)
    {
      // Dividing by 0.2 makes timePast reach 1 after about 0.2 s. SmoothStep clamps, so the last
      // step, which goes past 1, lands on the end point.
      timePast += Time.deltaTime / 0.2f;

      liniaRed.SetPosition(0, new Vector3((Mathf.SmoothStep(2.2f, 7.2f, timePast) * leftHanded), Mathf.SmoothStep(-2.4f, -0.4f, timePast), 11));
      liniaRed.SetPosition(1, new Vector3((Mathf.SmoothStep(2.2f, 7.2f, timePast) * leftHanded), Mathf.SmoothStep(-2.4f, -0.4f, timePast) - goinBackPower, 11));

      liniaWhite.SetPosition(0, new Vector3((Mathf.SmoothStep(2.2f, 7.2f, timePast) * leftHanded), Mathf.SmoothStep(-2.4f, -0.4f, timePast), 11));
      liniaWhite.SetPosition(1, new Vector3((Mathf.SmoothStep(2.2f, 7.2f, timePast) * leftHanded), Mathf.SmoothStep(-2.4f, -0.4f, timePast) + power / 10, 11));

      yield return null;
    }

  }

  /// <summary>
  /// Removes every object with the ShowShootLine tag at once. The overload below does the same for
  /// any tag, and ClearLines does it after 1.5 s.
  /// </summary>
  void ClearLinesNow()
  {
    GameObject[] AllLineRenderer = GameObject.FindGameObjectsWithTag("ShowShootLine");
    foreach (GameObject LineRender in AllLineRenderer)
    {
      Destroy(LineRender);
    }
  }
  void ClearLinesNow(string tagName)
  {
    GameObject[] AllLineRenderer = GameObject.FindGameObjectsWithTag(tagName);
    foreach (GameObject LineRender in AllLineRenderer)
    {
      Destroy(LineRender);
    }
  }

  IEnumerator ClearLines()
  {
    yield return new WaitForSeconds(1.5f);
    GameObject[] AllLineRenderer = GameObject.FindGameObjectsWithTag("ShowShootLine");
    foreach (GameObject LineRender in AllLineRenderer)
    {
      Destroy(LineRender);
    }
    yield return null;
  }


  /// <summary>
  /// Walks a first-time player through aiming and swinging with text and animated pointers. It then
  /// waits for the practice-or-play choice, saves the tutorial flag as off and starts play.
  /// </summary>
  IEnumerator StartTutorial()
  {
    HudManagment.control.WinText.text = "Quick tutorial";
    yield return new WaitForSeconds(1.5f);
    HudManagment.control.WinText.text = string.Empty;
    HudManagment.control.TutorialText.text = "Touch the screen anywhere but the circle, then move your finger left or right to target or to change the cam view";
    yield return new WaitForSeconds(1.5f);
    HudManagment.control.TutorialSecondText.text = "Tap anywhere to continue";

    yield return null;
    // Each wait for a tap loops until any touch or mouse button is held, so a touch still held
    // from earlier also lets it pass.
    while (Input.touchCount == 0 && !Input.GetMouseButton(0) && !Input.GetMouseButton(1))
    {
      yield return null;
    }
    HudManagment.control.TutorialSecondText.text = string.Empty;
    HudManagment.control.TutorialText.text = string.Empty;

    GameObject viewFinger = Instantiate(TutorialViewFinger, new Vector3(3f, 0, 10f), Quaternion.identity) as GameObject;
    float t = 0;

    // The demo drives the real camera. startPosition is set to the finger's first screen point, so
    // MoveCamera measures the first step from there. The finger then sweeps x 3 → −3 → 3, taking 1
    // s for each leg.
    startPosition = camera.WorldToScreenPoint(viewFinger.transform.position);

    while (t <= 1.0f)
    {
      t += Time.deltaTime / 1f;
      viewFinger.transform.position = Vector3.Lerp(new Vector3(3f, 0, 10f), new Vector3(-3f, 0, 10f), Mathf.SmoothStep(0.0f, 1.0f, t));

      MoveCamera( camera.WorldToScreenPoint(viewFinger.transform.position));
      yield return null;
    }

    t = 0f;
    yield return null;
    while (t <= 1.0f)
    {
      t += Time.deltaTime / 1f;
      viewFinger.transform.position = Vector3.Lerp(new Vector3(-3f, 0, 10f), new Vector3(3f, 0, 10f), Mathf.SmoothStep(0.0f, 1.0f, t));

      MoveCamera(camera.WorldToScreenPoint(viewFinger.transform.position));
      yield return null;
    }


    HudManagment.control.TutorialSecondText.text = "Tap anywhere to continue";
    yield return null;

    while (Input.touchCount == 0 && !Input.GetMouseButton(0) && !Input.GetMouseButton(1))
    {
      yield return null;
    }
    HudManagment.control.TutorialSecondText.text = string.Empty;
    Destroy(viewFinger);
    yield return null;





    t = 0;
    #region strzal
    HudManagment.control.TutorialText.text = "To take a swing put your finger anywhere into the circle, swipe downward slightly and then upward with force to affect the power of the swing:";
    yield return new WaitForSeconds(1.5f);
    HudManagment.control.TutorialSecondText.text = "Tap anywhere to continue";
    yield return null;

    while (Input.touchCount == 0 && !Input.GetMouseButton(0) && !Input.GetMouseButton(1))
    {
      yield return null;
    }
    HudManagment.control.TutorialSecondText.text = string.Empty;
    HudManagment.control.TutorialText.text = string.Empty;
    // The shoot pointer shows the gesture: 1 unit down in 0.5 s, then up past the start to y 0 in
    // 0.5 s.
    GameObject shootFinger = Instantiate(TutorialShootFinger, new Vector3(0.12f, -3.15f, 10f), Quaternion.identity) as GameObject;

    while (t <= 1f)
    {
      t += Time.deltaTime / 0.5f;
      shootFinger.transform.position = Vector3.Lerp(new Vector3(0.12f, -3.15f, 10f), new Vector3(0.12f, -4.15f, 10f), Mathf.SmoothStep(0.0f, 1.0f, t));
      yield return null;
    }
    t = 0;
    while (t <= 1f)
    {
      t += Time.deltaTime / 0.5f;
      shootFinger.transform.position = Vector3.Lerp(new Vector3(0.12f, -4.15f, 10f), new Vector3(0.12f, 0f, 10f), Mathf.SmoothStep(0.0f, 1.0f, t));
      yield return null;
    }
    yield return new WaitForSeconds(1.5f);

    Destroy(shootFinger);

    HudManagment.control.TutorialText.text = "Swing force depends on the pace and your finger upward swipe length decreased by your finger downward swipe length.";
    yield return new WaitForSeconds(1.5f);
    HudManagment.control.TutorialSecondText.text = "Tap anywhere to continue";
    yield return null;
    while (Input.touchCount == 0 && !Input.GetMouseButton(0) && !Input.GetMouseButton(1))
    {
      yield return null;
    }
    HudManagment.control.TutorialSecondText.text = string.Empty;
    HudManagment.control.TutorialText.text = "Also the swipe direction matters. The ball will go the direction you swipe your finger.";

    yield return new WaitForSeconds(1.5f);
    HudManagment.control.TutorialSecondText.text = "Tap anywhere to continue";
    yield return null;

    while (Input.touchCount == 0 && !Input.GetMouseButton(0) && !Input.GetMouseButton(1))
    {
      yield return null;
    }
    HudManagment.control.TutorialSecondText.text = string.Empty;
    HudManagment.control.TutorialText.text = "Now try it yourself.\nGood luck and have fun!";
    yield return new WaitForSeconds(1.5f);

    TutorialChoiceButtonPlay.SetActive(true);
    TutorialChoiceButtonPractice.SetActive(true);
    yield return null;
    
    // ChoosePracticeOrPlay itself sets actionPhase to 1, so play can respond while the rest of
    // this coroutine runs.
    while (practiceChoice == 0)
    {
      yield return null;
    }

    HudManagment.control.TutorialText.text = string.Empty;
    HudManagment.control.TutorialSecondText.text = string.Empty;

    

    // With the saved flag off, OnLoadLevelOperations no longer starts the tutorial.
    GameData.savedData.tutorial = false;
    GameData.savedData.Save();

    #endregion
    #region Venerable ball color choosing description

    if (GameData.savedData.chooseBallsColor)
    {
      HudManagment.control.ChooseColorText.text = "Choose color:";
      foreach (GameObject ColoredBall in coloredBallsLeft)
      {
        ColoredBall.SetActive(true);
      }
    }
    if (TutorialForEveryone)
    {
      StartCoroutine(TryRoundForEveryone());
    }
    else
    {
      actionPhase = 1;
    }

    #endregion

  }

  /// <summary>
  /// Starts the current player's practice round and plays the swing demo once. The practice flag
  /// and buttons are set before the animation, so they apply while it plays.
  /// </summary>
  IEnumerator TryRoundForEveryone()
  {
    float t = 0;

    TutorialRoundForThisPlayer = true;
    HudManagment.control.ShowMoveButton.gameObject.SetActive(true);
    HudManagment.control.EndTryRunButton.gameObject.SetActive(true);
    HudManagment.control.TutorialText.text = "Try until you are satisfactioned with your shot.";
    GameObject shootFinger = Instantiate(TutorialShootFinger, new Vector3(0.12f, -3.15f, 10f), Quaternion.identity) as GameObject;

    while (t <= 1f)
    {
      t += Time.deltaTime / 0.5f;
      shootFinger.transform.position = Vector3.Lerp(new Vector3(0.12f, -3.15f, 10f), new Vector3(0.12f, -4.15f, 10f), Mathf.SmoothStep(0.0f, 1.0f, t));
      yield return null;
    }
    t = 0;
    while (t <= 1f)
    {
      t += Time.deltaTime / 0.5f;
      shootFinger.transform.position = Vector3.Lerp(new Vector3(0.12f, -4.15f, 10f), new Vector3(0.12f, 0f, 10f), Mathf.SmoothStep(0.0f, 1.0f, t));
      yield return null;
    }
    yield return new WaitForSeconds(1f);
    HudManagment.control.TutorialText.text = string.Empty;
    Destroy(shootFinger);
    if (GameData.savedData.chooseBallsColor)
    {
      foreach (GameObject ColoredBall in coloredBallsLeft)
      {
        ColoredBall.SetActive(true);
      }
      HudManagment.control.ChooseColorText.text = "Choose color:";
    }
  }

  /// <summary>
  /// Button handler for the end of the tutorial. Any nonzero id releases StartTutorial, and id 1
  /// also turns on practice rounds for every player.
  /// </summary>
  public void ChoosePracticeOrPlay(int Id)
  {
    practiceChoice = Id;
    if (Id == 1)
    {
      TutorialForEveryone = true;
    }
    actionPhase = 1;

    TutorialChoiceButtonPlay.SetActive(false);
    TutorialChoiceButtonPractice.SetActive(false);
  }

  /// <summary>
  /// Replays the swing demo. The button stays non-interactable until ShowMoveIE finishes the
  /// animation.
  /// </summary>
  public void ShowMoveForButton()
  {
    HudManagment.control.ShowMoveButton.interactable = false;
    StartCoroutine(ShowMoveIE());
  }

  IEnumerator ShowMoveIE()
  {
    float t = 0;


    GameObject shootFinger = Instantiate(TutorialShootFinger, new Vector3(0.12f, -3.15f, 10f), Quaternion.identity) as GameObject;

    while (t <= 1f)
    {
      t += Time.deltaTime / 0.5f;
      shootFinger.transform.position = Vector3.Lerp(new Vector3(0.12f, -3.15f, 10f), new Vector3(0.12f, -4.15f, 10f), Mathf.SmoothStep(0.0f, 1.0f, t));
      yield return null;
    }
    t = 0;
    while (t <= 1f)
    {
      t += Time.deltaTime / 0.5f;
      shootFinger.transform.position = Vector3.Lerp(new Vector3(0.12f, -4.15f, 10f), new Vector3(0.12f, 0f, 10f), Mathf.SmoothStep(0.0f, 1.0f, t));
      yield return null;
    }
    yield return new WaitForSeconds(1f);
    Destroy(shootFinger);

    HudManagment.control.ShowMoveButton.interactable = true;

    yield return null;
  }

  /// <summary>
  /// Turns the camera rig by the change in the pointer's angle around the ball on screen. Both
  /// angles use the direction from the pointer to the ball's screen point.
  /// </summary>
  void MoveCamera(Vector2 point2d)
  {
    Vector2 currentBallPos = Camera.main.WorldToScreenPoint(currentBall.transform.position);


    Vector2 dirCurrentBall = (currentBallPos - point2d).normalized;
    float currentBallAngle = Mathf.Atan2(dirCurrentBall.y, dirCurrentBall.x) * Mathf.Rad2Deg;

    Vector2 dirMousePos = (currentBallPos - startPosition).normalized;
    float lastFramePosAngle = Mathf.Atan2(dirMousePos.y, dirMousePos.x) * Mathf.Rad2Deg;


    // A change above 0.06° (0.02 × 3) is set as the rig's y angular velocity, so going from 30° to
    // 35° gives 5. Smaller changes are applied directly with Rotate. startPosition then becomes
    // the current point, so each call measures only the latest step.
    if (Mathf.Abs((currentBallAngle - lastFramePosAngle) / 3) > 0.02)
    {

      ballCameraPositioner.transform.rigidbody.angularVelocity = new Vector3(0, ((currentBallAngle - lastFramePosAngle) / 1), 0);
    }
    else
    {
      ballCameraPositioner.transform.Rotate(0, ((currentBallAngle - lastFramePosAngle) / 1), 0);
    }

    CameraController.control.AdjustYZ();
    CameraController.control.InstantCameraRotation();
    startPosition = point2d;
  }

  /// <summary>
  /// Draws one line segment from the previous pointer point to the current one: red at z 10 on the
  /// downswing and white at z 11 on the upswing, both offset by 7.3 in x and 1 in y. It runs the
  /// same turnaround tracking as phase 3, but without the timing.
  /// </summary>
  void NaciagniecieKija(Vector2 punkt2d)
  {
      LineRenderer linia2;
      float z;
      if (goingUp)
      {
        linia2 = Instantiate(shootLineWhitePF) as LineRenderer;
        z = 11;
      }
      else
      {
        linia2 = Instantiate(shootLineRedPF) as LineRenderer;
        z = 10;
      }



      linia2.SetPosition(0, new Vector3(camera.ScreenToWorldPoint(lastFramePosition).x + 7.3f,
                                        camera.ScreenToWorldPoint(lastFramePosition).y + 1,
                                        z));
      linia2.SetPosition(1, new Vector3(camera.ScreenToWorldPoint(punkt2d).x + 7.3f,
                                        camera.ScreenToWorldPoint(punkt2d).y + 1,
                                        z));
      if (Vector2.Distance(startPosition, punkt2d)
            < Vector2.Distance(startPosition, lastFramePosition) && !goingUp)
      {
        downPosition = lastFramePosition;
        lastFramePosition = punkt2d;
        goingUp = true;
      }
      else if (goingUp)
      {
        if (Vector2.Distance(startPosition, punkt2d)
                        > Vector2.Distance(startPosition, lastFramePosition))
        {
          lastFramePosition = punkt2d;
          if (!GameData.savedData.tutorial)
          {
            actionPhase = 4;
          }
        }
        else
        {
          lastFramePosition = punkt2d;
        }
      }
      else
      {
        lastFramePosition = punkt2d;
      }
  }

  /// <summary>
  /// Time of the downswing turnaround. Phase 4 divides the swipe length by the time elapsed since
  /// then.
  /// </summary>
  float time;
  /// <summary>
  /// Parses a string of ASCII digits with no sign, whitespace or overflow handling. Each character
  /// adds its offset from '0'. For example, "6" gives 6 and "12" gives 12.
  /// </summary>
  public static int IntParseFast(string value)
  {
    int result = 0;
    for (int i = 0; i < value.Length; i++)
    {
      char letter = value[i];
      result = 10 * result + (letter - '0');
    }
    return result;
  }

  /// <summary>
  /// Loads the next hole. In a custom set the scene comes from the set's entry, otherwise it is the
  /// next scene index. Nothing loads while levelLock is set.
  /// </summary>
  public void LoadNextLevel()
  {
    actionPhase = 1;
    if (isUserSet)
    {
      int next = 0;
      // Entry codes in a custom set: >0 is a scene index, 0 is any scene 1–55, −1 is 1–18, −2 is
      // 19–36, −3 is 37–54. Random.Range with ints excludes the upper bound. The entry read is the
      // one at index levelPlayed.
      if (GameData.savedData.customLevelList[choosenUserSet - 1].customLevelList[levelPlayed] > 0)
      {
        next = GameData.savedData.customLevelList[choosenUserSet - 1].customLevelList[levelPlayed];
      }
      else if (GameData.savedData.customLevelList[choosenUserSet - 1].customLevelList[levelPlayed] == 0)
      {
        next = UnityEngine.Random.Range(1, 56);
      }
      else if (GameData.savedData.customLevelList[choosenUserSet - 1].customLevelList[levelPlayed] == -1)
      {
        next = UnityEngine.Random.Range(1, 19);
      }
      else if (GameData.savedData.customLevelList[choosenUserSet - 1].customLevelList[levelPlayed] == -2)
      {
        next = UnityEngine.Random.Range(19, 37);
      }
      else if (GameData.savedData.customLevelList[choosenUserSet - 1].customLevelList[levelPlayed] == -3)
      {
        next = UnityEngine.Random.Range(37, 55);
      }
      // An entry below −3 matches no branch and leaves next at 0.
      if (!levelLock)
      {
        Application.LoadLevel(next);
      }
    }
    else
    {
      if (!levelLock)
      {
        Application.LoadLevel(Application.loadedLevel + 1);
      }
    }
  }

  /// <summary>
  /// After the delay, which runs in scaled time, puts the ball back at the last shot position and
  /// plays the splash, then ends the turn or, in practice, re-hits. If that position rounded to 0.1
  /// equals StartPosition, the ball is first hidden. A last position of (0.03, 0.21, −0.02) rounds
  /// to (0, 0.2, 0), the default tee.
  /// </summary>
  public IEnumerator DelayedOutOfBounds(float seconds)
  {
    yield return new WaitForSeconds(seconds);


    float ballLastPosXRounded = (float)Math.Round(ballLastPosition.x, 1);
    float ballLastPosYRounded = (float)Math.Round(ballLastPosition.y, 1);
    float ballLastPosZRounded = (float)Math.Round(ballLastPosition.z, 1);


    currentBall.transform.position = ballLastPosition;

    if (ballLastPosXRounded == StartPosition.x && ballLastPosYRounded == StartPosition.y && ballLastPosZRounded == StartPosition.z && !TutorialRoundForThisPlayer)
    {
      currentBall.SetActive(false);
    }

    AudioManagment.control.WaterSplash();

    if (!TutorialRoundForThisPlayer)
    {

      endTurn();
      yield return null;
    }
    else
    {
      TutorialRehit();
      yield return null;
    }
  }


  /// <summary>
  /// Runs the roll at ten times speed. Physics, WaitForSeconds and the shot timer all speed up.
  /// endTurn and each level load set the scale back to 1.
  /// </summary>
  public void EarlyTurnChange()
  {
    Time.timeScale = 10;
  }

  /// <summary>
  /// Replaces the back-swing pair with two mirrored arcs of radius 1.25 around (0, −2.98, 9), with
  /// one vertex every 0.1 rad. The count round(distance·π / 0.1) makes each half sweep about
  /// distance·π radians. Distance 0.5 gives 16 vertices and about 86°. Distance 1 gives 31
  /// vertices, and the halves nearly meet. direction 1 starts the arcs at the top and −1 at the
  /// bottom.
  /// </summary>
  public void CreateBackPowerBar(LineRenderer linePF, float distance, int direction)
  {
    Destroy(LineBackSwing);
    Destroy(LineBackSwingOpposite);


    LineBackSwing = Instantiate(linePF) as LineRenderer;
    LineBackSwingOpposite = Instantiate(linePF) as LineRenderer;

    float sWzx;
    float sWzy;

    float radius = 1.25f;
    float angle = 0.1f;
    int ilosc = Mathf.RoundToInt(distance * Mathf.PI / angle);

    LineBackSwing.SetWidth(0.03f, 0.03f);
    LineBackSwing.SetVertexCount(ilosc);

    LineBackSwingOpposite.SetWidth(0.03f, 0.03f);
    LineBackSwingOpposite.SetVertexCount(ilosc);

    float alpha = 0;
    for (int i = 0; i < ilosc; i++)
    {
      sWzx = radius * Mathf.Sin(alpha);
      sWzy = radius * Mathf.Cos(alpha) * direction;

      Vector3 TruePos = new Vector3(sWzx, sWzy - 2.98f, 9);
      Vector3 TruePosOpposite = new Vector3(-sWzx, sWzy - 2.98f, 9);

      LineBackSwing.SetPosition(i, TruePos);
      LineBackSwingOpposite.SetPosition(i, TruePosOpposite);



      alpha += angle;
    }
  }
  /// <summary>
  /// Builds the power pair the same way as CreateBackPowerBar.
  /// </summary>
  public void CreatePowerBar(LineRenderer linePF, float distance, int direction)
  {
    Destroy(LinePowerSwing);
    Destroy(LinePowerSwingOpposite);

    LinePowerSwing = Instantiate(linePF) as LineRenderer;
    LinePowerSwingOpposite = Instantiate(linePF) as LineRenderer;

    float sWzx;
    float sWzy;

    float radius = 1.25f;
    float angle = 0.1f;
    int ilosc = Mathf.RoundToInt(distance * Mathf.PI / angle);

    LinePowerSwing.SetWidth(0.03f, 0.03f);
    LinePowerSwing.SetVertexCount(ilosc);

    LinePowerSwingOpposite.SetWidth(0.03f, 0.03f);
    LinePowerSwingOpposite.SetVertexCount(ilosc);

    float alpha = 0;
    for (int i = 0; i < ilosc; i++)
    {
      sWzx = radius * Mathf.Sin(alpha);
      sWzy = radius * Mathf.Cos(alpha) * direction;

      Vector3 TruePos = new Vector3(sWzx, sWzy - 2.98f, 9);
      Vector3 TruePosOpposite = new Vector3(-sWzx, sWzy - 2.98f, 9);

      LinePowerSwing.SetPosition(i, TruePos);
      LinePowerSwingOpposite.SetPosition(i, TruePosOpposite);
      alpha += angle;
    }
  }

  /// <summary>
  /// Removes both arc pairs after sec seconds.
  /// </summary>
  public IEnumerator ClearPowerBarsInSec(float sec)
  {
    yield return new WaitForSeconds(sec);

    Destroy(LinePowerSwing);
    Destroy(LinePowerSwingOpposite);
    Destroy(LineBackSwing);
    Destroy(LineBackSwingOpposite);

    yield return null;
  }

  /// <summary>
  /// Sets up a freshly loaded hole: tee, balls, scores, flag, aim points, level data and camera,
  /// then the tutorial or turn banner, the ad request and the colour markers. It runs for every
  /// scene except 0, and for scene 55 only after the potato choice.
  /// </summary>
  public void OnLoadLevelOperations()
  {
    levelLock = true;

    if (MainMenuControl.control.innyPunktStartuPilki)
    {
      StartPosition = MainMenuControl.control.punktStartuPilki;
    }
    else
    {
      StartPosition = new Vector3(0, 0.2F, 0);
    }
    Instantiate(PhantomBall, StartPosition, Quaternion.identity);

    HudManagment.control.SetEndScore();
    CameraController.control.holeIn = false;
    shootTimeLimitTimerIsOn = false;
    shootTimeLimitTimer = 0;
    playersLeft.Clear();
    // A new HoleScore sized for the players becomes the last entry of AllScore, which the rest of
    // the class reads as the current hole.
    HoleScore score = new HoleScore();
    score.score = new int[numberOfPlayers];
    AllScore.Add(score);
    HudManagment.control.SetScore(0);
    allBalls = new GameObject[numberOfPlayers];
    // Each player gets a ball at the tee, is added to playersLeft and is linked from playersScore.
    // Only ball 0 stays active. Colours come from choosenColors where a player has picked,
    // otherwise from the player number, from 0 white up to 7 lightBlue.
    for (int i = 0; i < numberOfPlayers; i++)
    {
      // Potato balls are flagged through BallData and keep the prefab's look.
      if (potatoFight)
      {
        allBalls[i] = Instantiate(thePotatoPF, StartPosition, Quaternion.identity) as GameObject;
        BallData ballData = allBalls[i].GetComponent<BallData>();
        playersLeft.Add(i);
        playersScore[i].ball = allBalls[i];

        ballData.playerNumber = i;
        ballData.amIaPotato = true;

        if (i > 0)
        {
          allBalls[i].SetActive(false);
        }
      }
      else
      {
        allBalls[i] = Instantiate(theBallPF, StartPosition, Quaternion.identity) as GameObject;
        // Swaps in the simpler mesh when the saved complex-mesh option is off.
        if (!GameData.savedData.complexBallMesh)
        {
          allBalls[i].GetComponent<MeshFilter>().mesh = control.simpleBall;
        }
        BallData ballData = allBalls[i].GetComponent<BallData>();
        playersLeft.Add(i);
        playersScore[i].ball = allBalls[i];

        ballData.playerNumber = i;

        if (choosenColors.Count > i)
        {
          if (i > 0)
          {
            if (choosenColors[i] == 0)
            {
              allBalls[i].GetComponent<MeshRenderer>().material = white;
            }
            else if (choosenColors[i] == 1)
            {
              allBalls[i].GetComponent<MeshRenderer>().material = yellow;
            }
            else if (choosenColors[i] == 2)
            {
              allBalls[i].GetComponent<MeshRenderer>().material = red;
            }
            else if (choosenColors[i] == 3)
            {
              allBalls[i].GetComponent<MeshRenderer>().material = pink;
            }
            else if (choosenColors[i] == 4)
            {
              allBalls[i].GetComponent<MeshRenderer>().material = darkBlue;
            }
            else if (choosenColors[i] == 5)
            {
              allBalls[i].GetComponent<MeshRenderer>().material = orange;
            }
            allBalls[i].SetActive(false);
          }
          else
          {
            if (choosenColors[i] == 0)
            {
              allBalls[i].GetComponent<MeshRenderer>().material = white;
            }
            else if (choosenColors[i] == 1)
            {
              allBalls[i].GetComponent<MeshRenderer>().material = yellow;
            }
            else if (choosenColors[i] == 2)
            {
              allBalls[i].GetComponent<MeshRenderer>().material = red;
            }
            else if (choosenColors[i] == 3)
            {
              allBalls[i].GetComponent<MeshRenderer>().material = pink;
            }
            else if (choosenColors[i] == 4)
            {
              allBalls[i].GetComponent<MeshRenderer>().material = darkBlue;
            }
            else if (choosenColors[i] == 5)
            {
              allBalls[i].GetComponent<MeshRenderer>().material = orange;
            }
          }
        }
        else
        {
          if (i > 0)
          {
            if (i == 1)
            {
              allBalls[i].GetComponent<MeshRenderer>().material = yellow;
            }
            else if (i == 2)
            {
              allBalls[i].GetComponent<MeshRenderer>().material = red;
            }
            else if (i == 3)
            {
              allBalls[i].GetComponent<MeshRenderer>().material = pink;
            }
            else if (i == 4)
            {
              allBalls[i].GetComponent<MeshRenderer>().material = darkBlue;
            }
            else if (i == 5)
            {
              allBalls[i].GetComponent<MeshRenderer>().material = orange;
            }
            else if (i == 6)
            {
              allBalls[i].GetComponent<MeshRenderer>().material = green;
            }
            else if (i == 7)
            {
              allBalls[i].GetComponent<MeshRenderer>().material = lightBlue;
            }
            allBalls[i].SetActive(false);
          }
          else
          {
            allBalls[0].GetComponent<MeshRenderer>().material = white;
          }
        }
      }

      if (i == 0)
      {
        currentBall = allBalls[0];
      }

    }
    playerNumber = 0;
    foreach (PlayerScore ps in playersScore)
    {
      ps.isInHole = false;
    }
    // The flag is found by tag. When cloth animation is off, it is switched to its simple form if
    // it has a FlagChangeComplexity.
    flaga = GameObject.FindGameObjectWithTag("Flaga");
    if (!GameData.savedData.animatedCloth)
    {
      FlagChangeComplexity FCC = flaga.GetComponent<FlagChangeComplexity>();
      if (FCC)
      {
        FCC.SimpleFlag();
      }
    }
    ballCameraPositioner.transform.position = currentBall.transform.position;
    // Tagged aim markers become LookAtPoint data and are then destroyed. An unlimited side gets
    // ±9999, so that side of the box does not limit the check.
    GameObject[] points = GameObject.FindGameObjectsWithTag("LookAtPoint");
    LookAtPoints = new LookAtPoint[points.Length];

    for (int i = 0; i < LookAtPoints.Length; i++)
    {
      LookAtPointCoordinates lapc = points[i].GetComponent<LookAtPointCoordinates>();

      LookAtPoints[i] = new LookAtPoint();
      LookAtPoints[i].position = points[i].transform.position;
      if (lapc.unlimitedSmaller)
      {
        LookAtPoints[i].smallerThan = new Vector3(9999, 9999, 9999);
      }
      else
      {
        LookAtPoints[i].smallerThan = lapc.smallerThan;
      }
      if (lapc.unlimitedGreater)
      {
        LookAtPoints[i].greaterThan = new Vector3(-9999, -9999, -9999);
      }
      else
      {
        LookAtPoints[i].greaterThan = lapc.greaterThan;
      }
      Destroy(points[i]);
    }
    GameObject danePoziomu;
    // The assignment inside the condition both stores the found object and tests it. Without level
    // data, the hole uses a bottom of −3 and a par of 3.
    if (danePoziomu = GameObject.FindGameObjectWithTag("DanePoziomu"))
    {
      DanePoziomu DP = danePoziomu.GetComponent<DanePoziomu>();
      outOfBoundsBottom = DP.punktDolny;
      HudManagment.control.SetPar(DP.par);
      AllScore[AllScore.Count - 1].holePar = DP.par;
      showWorldCoordinates = danePoziomu.transform.position;
      showWorldRange = DP.ShowWorldRange;
      showWorldSpeed = DP.ShowWorldSpeed;
      showWorldHeight = DP.ShowWorldHeight;
    }
    else
    {
      outOfBoundsBottom = -3;
      AllScore[AllScore.Count - 1].holePar = 3;
    }

    bool posFound = false;
    foreach (LookAtPoint LoadedLookAtPoint in LookAtPoints)
    {
      if (currentBall.transform.IsBiggerThan(LoadedLookAtPoint.greaterThan)
          && currentBall.transform.IsSmallerThan(LoadedLookAtPoint.smallerThan))
      {
        ballCameraPositioner.transform.LookAt(LoadedLookAtPoint.position);
        ballCameraPositioner.transform.rotation = Quaternion.Euler(new Vector3(0, ballCameraPositioner.transform.rotation.eulerAngles.y, ballCameraPositioner.transform.rotation.eulerAngles.z));
        posFound = true;
        break;
      }
    }
    if (!posFound && flaga)
    {
      ballCameraPositioner.transform.LookAt(flaga.transform.position);
      ballCameraPositioner.transform.rotation = Quaternion.Euler(new Vector3(0, ballCameraPositioner.transform.rotation.eulerAngles.y, ballCameraPositioner.transform.rotation.eulerAngles.z));
    }

    CameraController.control.InstantCameraSet();
    circle.SetActive(true);
    CameraController.control.enabled = true;
    isShootable = true;
    this.enabled = true;
    HudManagment.control.gameObject.SetActive(true);
    // Clears every player's strokes for the new hole.
    for (int i = 0; i < Score.Length; i++)
    {
      Score[i] = 0;
    }
    // On a first run the tutorial runs in phase −2. In practice mode a practice round starts.
    // Otherwise the "Player 1" banner shows for 1.5 s.
    if (GameData.savedData.tutorial)
    {
      actionPhase = -2;
      StartCoroutine(StartTutorial());
    }
    else if (TutorialForEveryone)
    {
      StartCoroutine(TryRoundForEveryone());
    }
    else
    {
      HudManagment.control.WinText.text = "Player " + (playerNumber + 1);
      StartCoroutine(HideText());
    }

    // The ad is requested when levelPlayed is a multiple of 4, the same rhythm phase 5 uses for
    // custom sets.
    if (levelPlayed % 4 == 0 && !GameData.savedData.noAdvertisePurchased)
    {
      AdMobController.control.RequestAd();
    }
    // Builds the six colour markers from the middle of the left screen edge. In portrait they sit
    // at x offsets 0.5 and 1.0, in rows 0.5 apart, at scale 0.5. In landscape they sit at 1.33 and
    // 2.83, in rows 1 apart, at full scale. Their names "1" to "6" minus one give the colour
    // index.
    if (GameData.savedData.chooseBallsColor)
    {
      Vector3 pozWhiteSet;
      Vector3 pozYellowSet;
      Vector3 pozRedSet;
      Vector3 pozPinkSet;
      Vector3 pozDarkBlueSet;
      Vector3 pozOrangeSet;

      float markerScale;

      if (Screen.orientation.ToString() == "Portrait" || Screen.orientation.ToString() == "PortraitUpsideDown")
      {
        pozWhiteSet = new Vector3(camera.ScreenToWorldPoint(new Vector2(0, (Screen.height / 2))).x + 0.5f,
                                   camera.ScreenToWorldPoint(new Vector2(0, (Screen.height / 2))).y + 1.5f,
                                   10);
        isScreenOrientationPortrait = true;
        markerScale = 0.5f;
  }
      else
      {
        pozWhiteSet = new Vector3(camera.ScreenToWorldPoint(new Vector2(0, Screen.height / 2)).x + 1.33f,
                                  camera.ScreenToWorldPoint(new Vector2(0, Screen.height / 2)).y + 1.5f,
                                  10);
        isScreenOrientationPortrait = false;
        markerScale = 1f;
      }
      GameObject ColoredBall1 = Instantiate(chooseColorPF, pozWhiteSet, Quaternion.identity) as GameObject;
      coloredBallsLeft.Add(ColoredBall1);
      ColoredBall1.name = "1";
      if (Screen.orientation.ToString() == "Portrait" || Screen.orientation.ToString() == "PortraitUpsideDown")
      {
        pozYellowSet = new Vector3(camera.ScreenToWorldPoint(new Vector2(0, (Screen.height / 2))).x + 1.0f,
                                   camera.ScreenToWorldPoint(new Vector2(0, (Screen.height / 2))).y + 1.5f,
                                   10);
      }
      else
      {
        pozYellowSet = new Vector3(camera.ScreenToWorldPoint(new Vector2(0, Screen.height / 2)).x + 2.83f,
                                  camera.ScreenToWorldPoint(new Vector2(0, Screen.height / 2)).y + 1.5f,
                                  10);
      }
      GameObject ColoredBall2 = Instantiate(chooseColorPF, pozYellowSet, Quaternion.identity) as GameObject;
      coloredBallsLeft.Add(ColoredBall2);
      ColoredBall2.GetComponentInChildren<MeshRenderer>().material = yellow;
      ColoredBall2.name = "2";
      if (Screen.orientation.ToString() == "Portrait" || Screen.orientation.ToString() == "PortraitUpsideDown")
      {
        pozRedSet = new Vector3(camera.ScreenToWorldPoint(new Vector2(0, (Screen.height / 2))).x + 0.5f,
                                   camera.ScreenToWorldPoint(new Vector2(0, (Screen.height / 2))).y + 1,
                                   10);
      }
      else
      {
        pozRedSet = new Vector3(camera.ScreenToWorldPoint(new Vector2(0, Screen.height / 2)).x + 1.33f,
                                  camera.ScreenToWorldPoint(new Vector2(0, Screen.height / 2)).y + 0.5f,
                                  10);
      }
      GameObject ColoredBall3 = Instantiate(chooseColorPF, pozRedSet, Quaternion.identity) as GameObject;
      coloredBallsLeft.Add(ColoredBall3);
      ColoredBall3.GetComponentInChildren<MeshRenderer>().material = red;
      ColoredBall3.name = "3";
      if (Screen.orientation.ToString() == "Portrait" || Screen.orientation.ToString() == "PortraitUpsideDown")
      {
        pozPinkSet = new Vector3(camera.ScreenToWorldPoint(new Vector2(0, (Screen.height / 2))).x + 1f,
                                  camera.ScreenToWorldPoint(new Vector2(0, (Screen.height / 2))).y + 1,
                                  10);
      }
      else
      {
        pozPinkSet = new Vector3(camera.ScreenToWorldPoint(new Vector2(0, Screen.height / 2)).x + 2.83f,
                                  camera.ScreenToWorldPoint(new Vector2(0, Screen.height / 2)).y + 0.5f,
                                  10);
      }
      GameObject ColoredBall4 = Instantiate(chooseColorPF, pozPinkSet, Quaternion.identity) as GameObject;
      coloredBallsLeft.Add(ColoredBall4);
      ColoredBall4.GetComponentInChildren<MeshRenderer>().material = pink;
      ColoredBall4.name = "4";
      if (Screen.orientation.ToString() == "Portrait" || Screen.orientation.ToString() == "PortraitUpsideDown")
      {
        pozDarkBlueSet = new Vector3(camera.ScreenToWorldPoint(new Vector2(0, (Screen.height / 2))).x + 0.5f,
                                   camera.ScreenToWorldPoint(new Vector2(0, (Screen.height / 2))).y + 0.5f,
                                   10);
      }
      else
      {
        pozDarkBlueSet = new Vector3(camera.ScreenToWorldPoint(new Vector2(0, Screen.height / 2)).x + 1.33f,
                                  camera.ScreenToWorldPoint(new Vector2(0, Screen.height / 2)).y - 0.5f,
                                  10);
      }
      GameObject ColoredBall5 = Instantiate(chooseColorPF, pozDarkBlueSet, Quaternion.identity) as GameObject;
      coloredBallsLeft.Add(ColoredBall5);
      ColoredBall5.GetComponentInChildren<MeshRenderer>().material = darkBlue;
      ColoredBall5.name = "5";
      if (Screen.orientation.ToString() == "Portrait" || Screen.orientation.ToString() == "PortraitUpsideDown")
      {
        pozOrangeSet = new Vector3(camera.ScreenToWorldPoint(new Vector2(0, (Screen.height / 2))).x + 1f,
                                   camera.ScreenToWorldPoint(new Vector2(0, (Screen.height / 2))).y + 0.5f,
                                   10);
      }
      else
      {
        pozOrangeSet = new Vector3(camera.ScreenToWorldPoint(new Vector2(0, Screen.height / 2)).x + 2.83f,
                                  camera.ScreenToWorldPoint(new Vector2(0, Screen.height / 2)).y - 0.5f,
                                  10);
      }
      GameObject ColoredBall6 = Instantiate(chooseColorPF, pozOrangeSet, Quaternion.identity) as GameObject;
      coloredBallsLeft.Add(ColoredBall6);
      ColoredBall6.GetComponentInChildren<MeshRenderer>().material = orange;
      ColoredBall6.name = "6";
      foreach (GameObject ColoredBall in coloredBallsLeft)
      {
        ColoredBall.transform.localScale *= markerScale;
      }

      // Markers stay hidden during the tutorial or a practice round. StartTutorial,
      // TryRoundForEveryone and TutorialRehit show them again.
      if(GameData.savedData.tutorial || TutorialRoundForThisPlayer)
      {
        HudManagment.control.ChooseColorText.text = string.Empty;
        foreach (GameObject ColoredBall in coloredBallsLeft)
        {
          ColoredBall.SetActive(false);

        }
      }
      // Index 0 is preselected, matching marker "1".
      choosenColor = 0;
    }
    else
    {
      HudManagment.control.ChooseColorText.text = string.Empty;
    }
    HudManagment.control.WorldButton.SetActive(true);

  }

  /// <summary>
  /// Opens the store URL, saves the rated flag so that phase 5 skips the prompt from then on, and
  /// ends the game.
  /// </summary>
  public void RateMeNow()
  {
    string url = "market://details?id=com.Pelrivex.PelrivexMiniGolf";
    Application.OpenURL(url);
    GameData.savedData.ratedMe = true;
    GameData.savedData.Save();
    EndGame();
  }
  /// <summary>
  /// Saves the rated flag without opening anything, so the prompt does not come back, and ends the
  /// game.
  /// </summary>
  public void RateMeNever()
  {
    GameData.savedData.ratedMe = true;
    GameData.savedData.Save();
    EndGame();
  }
  /// <summary>
  /// Ends the game without saving the flag, so the prompt can appear again at the next end of a
  /// run.
  /// </summary>
  public void RateMeLater()
  {
    EndGame();
  }
}
