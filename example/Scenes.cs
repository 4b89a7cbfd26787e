// The start's scene builders, the host's part of a Unity scene: scene 0 is the menu with every
// controller, scenes 1-55 the same small hole. Wired in code; blank objects stand in for the art.
using System;
using System.Collections.Generic;
using System.Reflection;
using Soomla.Store.Example;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Prefab assets by name. They are refilled on each Start and read again each time scene 0 is
    /// built; a later Prefab call with the same name replaces the entry.
    /// </summary>
    static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

    /// <summary>A fresh engine: the prefabs, the 56 scene builders, then scene 0 and its first frame.</summary>
    public static void Start()
    {
        // Reset runs first, so a second Start destroys the earlier prefabs and scenes before new
        // ones are made.
        Engine.Reset();
        // The prefabs are made inside Build, so nothing wakes before Prefab turns each object into
        // an asset, which is never woken.
        Engine.Build(CreatePrefabs);
        Engine.RegisterScene(0, Menu);
        for (int i = 1; i <= 55; i++) Engine.RegisterScene(i, Hole);
        Engine.Start();
        // This one frame runs Start on the menu's behaviours before any command is read.
        Engine.Frame();
    }

    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        go.SetActive(active);
        return go;
    }

    static T Box<T>(string name, Vector3 position, Vector3 size, bool trigger = false) where T : Component
    {
        GameObject go = Obj(name);
        go.transform.position = position;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        // A collider-only piece returns its box rather than adding a second BoxCollider. Otherwise
        // T is added beside the box, so Box<HoleIn> gives the HoleIn on a trigger box.
        return typeof(T) == typeof(BoxCollider) ? box as T : go.AddComponent<T>();
    }

    static void Prefab(string name, GameObject go)
    {
        go.name = name;
        prefabs[name] = Engine.MakePrefab(go);
    }

    /// <summary>Gives every null field of type T a new object named after the field.</summary>
    static void Fill<T>(object target, Func<string, T> make) where T : class
    {
        // Only public fields are seen, and fields already set are kept, so explicit assignments
        // must come first. A make that returns null leaves the field null.
        foreach (FieldInfo f in target.GetType().GetFields())
            if (f.FieldType == typeof(T) && f.GetValue(target) == null) f.SetValue(target, make(f.Name));
    }

    /// <summary>Builds the UI named by layout lines "Parent: Child Child" ("-" before a name: starts
    /// inactive) and puts each object, or its Text or Button, into target's field of that name.</summary>
    static Dictionary<string, GameObject> Wire(Component target, params string[] layout)
    {
        // The empty key is the target's own object, so a line beginning with a colon hangs its
        // names directly on it.
        var made = new Dictionary<string, GameObject> { [""] = target.gameObject };
        foreach (string line in layout)
        {
            // The part before the colon must name an object made by an earlier line, so lines go
            // parent first. A repeated name replaces the earlier entry.
            string[] parts = line.Split(':');
            foreach (string entry in parts[1].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string name = entry.TrimStart('-');
                // A leading "-" builds the object inactive; its children are still built under it.
                GameObject go = Obj(name, made[parts[0].Trim()], !entry.StartsWith("-"));
                made[name] = go;
                FieldInfo f = target.GetType().GetField(name);
                // A name with no public field of that name is still built, only as a container.
                if (f == null) continue;
                // The field's type picks what is stored: a Text field gets a new Text, a
                // Selectable field gets a new Button, and any other field gets the object itself.
                if (f.FieldType == typeof(Text)) f.SetValue(target, go.AddComponent<Text>());
                else if (f.FieldType == typeof(Selectable)) f.SetValue(target, go.AddComponent<Button>());
                else f.SetValue(target, go);
            }
        }
        return made;
    }

    static GameObject Flag(GameObject parent, Vector3 position)
    {
        GameObject flag = Obj("Flag", parent);
        // Tagged Flaga. The cloth flag starts active and the simple flag starts inactive.
        flag.tag = "Flaga";
        flag.transform.position = position;
        FlagChangeComplexity complexity = flag.AddComponent<FlagChangeComplexity>();
        complexity.complexFlag = Obj("ComplexFlag", flag);
        complexity.complexFlag.AddComponent<InteractiveCloth>();
        complexity.complexFlag.AddComponent<FlagaClothScript>();
        complexity.simpleFlag = Obj("SimpleFlag", flag, false);
        return flag;
    }

    /// <summary>
    /// Tagged Ball, with a 0.2-radius sphere collider and a rigidbody with drag 0.5. TheBall and
    /// Potato are both built here and differ only in name.
    /// </summary>
    static GameObject Ball(string name)
    {
        var ball = new GameObject(name) { tag = "Ball" };
        ball.AddComponent<BallData>();
        ball.AddComponent<Rigidbody>().drag = 0.5f;
        ball.AddComponent<SphereCollider>().radius = 0.2f;
        ball.AddComponent<MeshFilter>();
        ball.AddComponent<MeshRenderer>();
        return ball;
    }

    static void CreatePrefabs()
    {
        prefabs.Clear();
        Prefab("TheBall", Ball("TheBall"));
        Prefab("Potato", Ball("Potato"));
        // The colour-choice marker is a trigger on layer 8, the same layer as the game's circle.
        var marker = new GameObject { tag = "ChooseColor", layer = 8 };
        marker.AddComponent<BoxCollider>().isTrigger = true;
        marker.AddComponent<MeshRenderer>();
        Prefab("ChooseColor", marker);
        // Empty objects whose names let Fill give the game's fields of those names a value.
        foreach (string name in new[] { "PhantomBall", "TutorialViewFinger", "TutorialShootFinger", "TutorialViewMouse", "TutorialShootMouse" })
            Prefab(name, new GameObject());
        foreach (string name in new[] { "FireworksWhiteRed", "FireworksWhite", "FireworksBlue", "FireworksYellow", "FireworksGreen", "FireworksWhiteBlue", "FireworksGreenBlue", "FireworksYellowRed" })
        {
            var fireworks = new GameObject();
            fireworks.AddComponent<ParticleSystem>();
            fireworks.AddComponent<FireworksScript>();
            Obj("Sparks", fireworks).AddComponent<ParticleSystem>();
            Prefab(name, fireworks);
        }
        var splash = new GameObject();
        splash.AddComponent<ParticleEmitter>().maxEnergy = 1;
        Prefab("WaterSplash", splash);
        var surface = new GameObject();
        surface.AddComponent<ParticleEmitter>().maxEnergy = 1;
        surface.AddComponent<WaterSurfaceSplashScript>();
        Prefab("WaterSurfaceSplash", surface);
        foreach (string name in new[] { "ShootLineRed", "ShootLineWhite" })
        {
            var line = new GameObject { tag = "ShowShootLine" };
            line.AddComponent<LineRenderer>();
            Prefab(name, line);
        }
        var button = new GameObject();
        button.AddComponent<Button>();
        button.AddComponent<RectTransform>();
        ButtonCustomSetButtonsScript script = button.AddComponent<ButtonCustomSetButtonsScript>();
        script.NumberText = Obj("NumberText", button).AddComponent<Text>();
        // Settings is the child that the edit command taps, through its Button.
        script.buttonSettings = Obj("Settings", button);
        script.buttonSettings.AddComponent<Button>();
        Prefab("CustomSetButton", button);
        // Every public MainMenuControl field ending in Show gets an empty preview under its own
        // name, so Menu's lookup of the same names never misses. Only Easy8Show gets a light, and
        // only SecLevel17Show gets a flag.
        foreach (FieldInfo f in typeof(MainMenuControl).GetFields())
        {
            if (!f.Name.EndsWith("Show")) continue;
            var preview = new GameObject();
            if (f.Name == "Easy8Show")
            {
                GameObject light = Obj("Light", preview);
                light.AddComponent<Light>();
                light.AddComponent<SimpleLight>();
            }
            if (f.Name == "SecLevel17Show") Flag(preview, Vector3.zero);
            Prefab(f.Name, preview);
        }
    }

    /// <summary>
    /// This runs each time scene 0 loads. On a reload, the AudioManagment and AdMobController made
    /// here find the kept first instances and destroy their own objects in Awake.
    /// </summary>
    static void Menu()
    {
        // Made first: components wake in creation order, so GameData is woken before every other
        // behaviour of the menu.
        Obj("GameData").AddComponent<GameData>();

        GameObject rig = Obj("CameraRig");
        GameObject mainCamera = Obj("Main Camera", rig);
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<Camera>();
        CameraController cameraController = rig.AddComponent<CameraController>();
        cameraController.cameraHelper = Obj("cameraHelper", rig);

        GameObject controller = Obj("GameController");
        controller.transform.position = new Vector3(0, -1000, 0);
        controller.AddComponent<Camera>();
        GameController game = controller.AddComponent<GameController>();
        game.circle = Obj("Circle", controller);
        // Uses the same layer 8 as the ChooseColor prefab, inside a 1.5-unit trigger cube.
        game.circle.layer = 8;
        BoxCollider circleBox = game.circle.AddComponent<BoxCollider>();
        circleBox.size = new Vector3(1.5f, 1.5f, 1.5f);
        circleBox.isTrigger = true;
        game.ballCameraPositioner = Obj("ballCameraPositioner", controller);
        Rigidbody positioner = game.ballCameraPositioner.AddComponent<Rigidbody>();
        positioner.useGravity = false;
        positioner.angularDrag = 5;
        // Set before Fill, which leaves these five fields alone because they are no longer null.
        game.theBallPF = prefabs["TheBall"];
        game.thePotatoPF = prefabs["Potato"];
        game.chooseColorPF = prefabs["ChooseColor"];
        game.shootLineRedPF = prefabs["ShootLineRed"].GetComponent<LineRenderer>();
        game.shootLineWhitePF = prefabs["ShootLineWhite"].GetComponent<LineRenderer>();
        // Three passes. GameObject fields take the prefab of the same name or stay null, while
        // Material and Mesh fields get new empty ones named after the field.
        Fill(game, name => prefabs.TryGetValue(name, out GameObject prefab) ? prefab : null);
        Fill(game, name => new Material { name = name });
        Fill(game, name => new Mesh { name = name });

        GameObject hudObject = Obj("Hud");
        HudManagment hud = hudObject.AddComponent<HudManagment>();
        hudObject.AddComponent<Restart>();
        // The scorecard columns: a label, holes 1 to 18, and the total.
        var holes = "Label 1 2 3 4 5 6 7 8 9 10 11 12 13 14 15 16 17 18 Total";
        // The first line hangs its names on the Hud object. The panels and the choice buttons
        // start hidden.
        Dictionary<string, GameObject> made = Wire(hud,
            ": GameHud -GoToMainMenuPanel -EndLevelPanel -PotatoFightButtonYes -PotatoFightButtonNo -TutorialChoiceButtonPractice -TutorialChoiceButtonPlay -rateMePanel",
            "GameHud: Par Score WinText TutorialText TutorialSecondText ChooseColorText Power Percent AP FPS WorldButton NextTurnButton -ShowMoveButton -EndTryRunButton",
            "GoToMainMenuPanel: Tryb",
            "EndLevelPanel: player1panel player2panel player3panel player4panel player5panel player6panel ParPanel");
        // Tryb is stored as an object, so its Text is added here.
        hud.Tryb.AddComponent<Text>();
        hud.ChooseColorText.text = "Choose color:";
        foreach (string panel in new[] { "player1panel", "player2panel", "player3panel", "player4panel", "player5panel", "player6panel", "ParPanel" })
            foreach (string cell in holes.Split(' '))
                Obj(cell, made[panel]).AddComponent<Text>().text = cell != "Label" ? "" : panel == "ParPanel" ? "Par" : "Player " + panel[6];
        foreach (string name in new[] { "PotatoFightButtonYes", "PotatoFightButtonNo", "TutorialChoiceButtonPractice", "TutorialChoiceButtonPlay", "rateMePanel" })
        {
            // These five were built in the HUD but belong to GameController, so they are set on it
            // by reflection. Each gets a Label text of its own name, which the screen command
            // lists.
            typeof(GameController).GetField(name).SetValue(game, made[name]);
            Obj("Label", made[name]).AddComponent<Text>().text = name;
        }

        AudioManagment audio = Obj("AudioManagment").AddComponent<AudioManagment>();
        // Clips are named after their fields, so a sound line shows a name such as menuClick.
        Fill(audio, name => new AudioClip { name = name });
        // This is the unit id that the ad lines print.
        Obj("AdMobController").AddComponent<AdMobController>().interstitialUnitId = "interstitial";

        GameObject menuObject = Obj("MainMenu");
        MainMenuControl menu = menuObject.AddComponent<MainMenuControl>();
        menu.Hud = hudObject;
        menu.buttonPF = prefabs["CustomSetButton"].GetComponent<Button>();
        foreach (FieldInfo f in typeof(MainMenuControl).GetFields())
            if (f.Name.EndsWith("Show")) f.SetValue(menu, prefabs[f.Name]);
        var slots = new List<string>();
        // Eighteen own-level slots, all starting hidden.
        for (int i = 1; i <= 18; i++) slots.Add("-ButtonCustomLevel" + i);
        var layout = new List<string>
        {
            ": MainMenuCanvas",
            "MainMenuCanvas: MainMenuPanel LevelSetPanel PlayerSetupPanel GameOptionsPanel CreditsPanel AdjustPefrormancePanel CreateOwnSetPanel -shopPanel StandardBackgrund shopEnterButton PlayersOrder",
            "GameOptionsPanel: PlayersInteractionsOption TutorialForAll NumberOfAllowedAbovePar",
            "PlayersInteractionsOption: PlayerInteractionButton ChooseBallsColorButton",
            "AdjustPefrormancePanel: AnimatedClothText ComplexBallMeshText PhysicsRefreshNumber FPS SwitchToDarkMarker LightMarker",
            "LevelSetPanel: buttonsSetPanel BuySetOneButtonLock BuySetTwoButtonLock Set2Price Set3Price ScrollToSeeMoreText",
            "CreateOwnSetPanel: PanelForCustomLevel -ButtonDeleteCustomSet -ButtonSaveCustomSet",
            "PanelForCustomLevel: " + string.Join(" ", slots),
            "shopPanel: GetNoAdsPanel GetSecondSetPanel GetThirdSetPanel GetFullGamePanel -ThankYouPanel",
            "GetNoAdsPanel: NoAdsPrice", "GetSecondSetPanel: SecondSetPrice", "GetThirdSetPanel: ThirdSetPrice", "GetFullGamePanel: FullGamePrice",
        };
        // Each slot's text line comes after the PanelForCustomLevel line that builds the slot, so
        // its parent already exists.
        for (int i = 1; i <= 18; i++) layout.Add("ButtonCustomLevel" + i + ": TextCustomLevel" + i);
        Wire(menu, layout.ToArray());
        menu.buttonsSetPanel.AddComponent<RectTransform>();
        menu.TutorialForAll.text = "x";
        menu.ScrollToSeeMoreText.text = "Scroll to see more";
        for (int i = 1; i <= 3; i++) Obj("MenuBall" + i).tag = "MenuRuchomeElementy";

        GameObject shop = Obj("SoomlaShop");
        // The shop gets the same shopPanel object that Wire stored in the menu.
        shop.AddComponent<SoomlaShop>().shopPanel = menu.shopPanel;
        menu.shopEnterButton.AddComponent<ShopButtonExistence>();
    }

    /// <summary>One small hole: tee at the origin, flag 20 ahead (+z), an opening in the left wall
    /// that leads off the edge, and one of each level piece beside the straight line to the flag.</summary>
    static void Hole()
    {
        // Grass 8 wide and 32 long: x runs from -4 to 4 and z from -4 to 28, with the top at y 0.
        Box<BoxCollider>("Trawa", new Vector3(0, -0.5f, 12), new Vector3(8, 1, 32));
        // The right wall runs the whole length. The left wall comes in two parts, z -4.25 to 2.25
        // and z 6.25 to 28.25, leaving a 4-wide opening beside the tee where the ball can roll off
        // the grass.
        Box<BoxCollider>("Wall", new Vector3(4.25f, 0.5f, 12), new Vector3(0.5f, 1, 33));
        Box<BoxCollider>("Wall", new Vector3(-4.25f, 0.5f, -1), new Vector3(0.5f, 1, 6.5f));
        Box<BoxCollider>("Wall", new Vector3(-4.25f, 0.5f, 17.25f), new Vector3(0.5f, 1, 22));
        // The back wall behind the tee is 6 high, where the others are 1.
        Box<BoxCollider>("Wall", new Vector3(0, 3, -4.25f), new Vector3(9, 6, 0.5f));
        Box<BoxCollider>("Wall", new Vector3(0, 0.5f, 28.25f), new Vector3(9, 1, 0.5f));

        GameObject data = Obj("DanePoziomu");
        data.tag = "DanePoziomu";
        // The overview orbits close and low around a point 6 ahead of the tee, so the stand-in's
        // orthographic camera (10 units high) keeps the ball on screen all the way round.
        data.transform.position = new Vector3(0, 0, 6);
        DanePoziomu level = data.AddComponent<DanePoziomu>();
        level.ShowWorldRange = 3;
        level.ShowWorldSpeed = 10;
        level.ShowWorldHeight = 1;

        Flag(null, new Vector3(0, 0, 20));
        // The cup trigger, 0.6 wide and 0.4 high, sits on the grass at the flag.
        Box<HoleIn>("Dolek", new Vector3(0, 0.2f, 20), new Vector3(0.6f, 0.4f, 0.6f), true);
        GameObject point = Obj("LookAtPoint");
        point.tag = "LookAtPoint";
        point.transform.position = new Vector3(0, 0, 20);
        LookAtPointCoordinates coordinates = point.AddComponent<LookAtPointCoordinates>();
        // The aim box spans -1 to 1 on each axis, with neither side unlimited.
        coordinates.greaterThan = new Vector3(-1, -1, -1);
        coordinates.smallerThan = new Vector3(1, 1, 1);

        // Four 2 by 4 trigger pads at x ±3, clear of the centre line. WaterFriction and the
        // script-less Slope are at z 10; NoStop and SpeedTimeStop are at z 16.
        Box<WaterFriction>("WaterFriction", new Vector3(3, 0.15f, 10), new Vector3(2, 0.3f, 4), true);
        Box<BoxCollider>("Slope", new Vector3(-3, 0.15f, 10), new Vector3(2, 0.3f, 4), true);
        Box<NoStop>("NoStop", new Vector3(3, 0.15f, 16), new Vector3(2, 0.3f, 4), true);
        Box<SpeedTimeStop>("SpeedTimeStop", new Vector3(-3, 0.15f, 16), new Vector3(2, 0.3f, 4), true);

        GameObject catapultObject = Obj("Catapult");
        catapultObject.transform.position = new Vector3(2.5f, 0.35f, 23);
        // Tilted 280 degrees about x. It is kinematic, so physics does not move it, and it carries
        // a 0.3-radius trigger.
        catapultObject.transform.rotation = Quaternion.Euler(280, 0, 0);
        catapultObject.AddComponent<Rigidbody>().isKinematic = true;
        SphereCollider catapultZone = catapultObject.AddComponent<SphereCollider>();
        catapultZone.radius = 0.3f;
        catapultZone.isTrigger = true;
        catapultObject.AddComponent<catapult>();

        MoveThings mover = Box<MoveThings>("Obstacle", new Vector3(-2, 0.5f, 6), new Vector3(1, 1, 0.5f));
        // The obstacle moves between x -3 and x -2 at z 6; the second point is where it starts.
        mover.PunktyRuchu = new[] { new PunktyRuchuClass(new Vector3(-3, 0.5f, 6), 2, Vector3.zero), new PunktyRuchuClass(new Vector3(-2, 0.5f, 6), 2, Vector3.zero) };

        GameObject plane = Box<BoxCollider>("MovingPlane", new Vector3(3, 1, 26), new Vector3(1, 0.2f, 1)).gameObject;
        Rigidbody planeBody = plane.AddComponent<Rigidbody>();
        // Mass 1000 with gravity off, so the plane keeps its height by itself.
        planeBody.mass = 1000;
        planeBody.useGravity = false;
        plane.AddComponent<MovePlane>();

        GameObject light = Obj("Light");
        light.AddComponent<Light>();
        light.AddComponent<SimpleLight>();
    }
}
