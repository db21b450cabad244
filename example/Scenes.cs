/*
 * Builds each scene's objects in code, run by Engine.Load through a builder that Start registered.
 * Make creates a named object with a position, parent and tag, Box adds a cube collider, and Ui
 * adds a text or image element. Engine.Set fills script fields by name through reflection, private
 * ones included. Menu and LoadingScreen are short. Stage builds the Tutorial, Level and Savepoint
 * from a shared HUD, player and pickups, adds each stage's own obstacles, and at the end wires the
 * controller to objects made after it.
 */
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part: the scenes the scripts load, made in code, with the project's scripts placed
/// and their fields set as a scene sets them. Objects are made in the order their Update runs.
/// </summary>
public static partial class Game
{
    /// <summary>
    /// A null tag leaves the object's own tag; x, y and z are written to position once the parent
    /// is set.
    /// </summary>
    private static GameObject Make(string name, float x = 0f, float y = 0f, float z = 0f, Transform parent = null, string tag = null)
    {
        var o = new GameObject(name);
        o.transform.SetParent(parent);
        o.transform.position = new Vector3(x, y, z);
        o.tag = tag ?? o.tag;
        return o;
    }

    /// <summary>
    /// Clips last half a second unless a length is given.
    /// </summary>
    private static AudioClip Clip(string name, float length = 0.5f) => new AudioClip(name, length);

    /// <summary>
    /// A cube collider with the given edge, a trigger unless trigger is false, as for the pickups,
    /// the guard and the enemy.
    /// </summary>
    private static BoxCollider Box(GameObject o, float size, bool trigger = true)
    {
        var box = o.AddComponent<BoxCollider>();
        box.size = new Vector3(size, size, size);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// Text is written only when the graphic is a Text or TMP_Text, so images ignore it; prompts
    /// pass active false and start hidden.
    /// </summary>
    private static T Ui<T>(string name, Transform parent = null, string text = null, bool active = true) where T : Graphic, new()
    {
        GameObject o = Make(name, parent: parent);
        o.AddComponent<RectTransform>();
        T graphic = o.AddComponent<T>();
        (graphic as TMP_Text)?.text = text;
        (graphic as Text)?.text = text;
        o.SetActive(active);
        return graphic;
    }

    private static Camera MainCamera(float z)
    {
        // The MainCamera tag lets lookups by that tag find this camera.
        GameObject o = Make("Main Camera", 0f, 0f, z, tag: "MainCamera");
        return o.AddComponent<Camera>();
    }

    private static void Menu()
    {
        MainCamera(-10f);

        GameObject music = Make("Music");
        music.AddComponent<AudioSource>();
        var manager = music.AddComponent<BackgroundMusicManager>();
        // Engine.Set finds the field by name through reflection; a name the script lacks makes
        // GetField return null, and the call throws.
        Engine.Set(manager, "normalBackgroundMusic", Clip("Normal Theme", 120f));
        Engine.Set(manager, "tutorialBackgroundMusic", Clip("Tutorial Theme", 120f));

        GameObject frog = Make("Frog");
        var animator = frog.AddComponent<Animator>();
        animator.AddState("Idle", "Idle");
        animator.AddState("IdleB", "IdleB");
        animator.AddState("IdleC", "IdleC");
        frog.AddComponent<MenuAnim>().animator = animator;

        // sound is declared first so the slider's listener can capture it; the listener reads it
        // only when the value changes, which is after SoundManager has been added below.
        SoundManager sound = null;
        var volume = Make("Volume").AddComponent<Slider>();
        volume.onValueChanged.AddListener(v => sound.ChangeVolume());
        sound = Make("Sound").AddComponent<SoundManager>();
        Engine.Set(sound, "volumeSlider", volume);

        // Play loads the Tutorial, whose Exit names the Level as the next scene.
        Make("Play").AddComponent<SceneLoader>().sceneToLoad = "Tutorial";

        Text tip = Ui<Text>("Tip", text: "Tip: hide in boxes when the cameras turn off.");
        tip.gameObject.AddComponent<CanvasGroup>();
        tip.gameObject.AddComponent<TextFadeTransition>().textComponent = tip;

        Image logo = Ui<Image>("Logo");
        logo.gameObject.AddComponent<RotateImage>().uiImage = logo;
        Image arrow = Ui<Image>("Arrow");
        arrow.gameObject.AddComponent<HoverImage>().uiImage = arrow;
        TextMeshProUGUI title = Ui<TextMeshProUGUI>("Title", text: "Sneak In");
        title.gameObject.AddComponent<TextHoverEffect>().textMeshPro = title;
        GameObject shake = Make("Shake");
        shake.AddComponent<RectTransform>();
        shake.AddComponent<UI_Elements>();
        Make("Badge", 0f, 0f, 5f).AddComponent<ImageGrow>();
    }

    private static void LoadingScreen()
    {
        MainCamera(0f);
        Make("Spinner").AddComponent<LoadingScreenLogic>();
    }

    // The Tutorial, or with level set the Level; saved makes the Savepoint: the Level part-played.
    private static void Stage(bool level, bool saved = false)
    {
        MainCamera(-10f);
        var followCam = Make("Follow Cam").AddComponent<CinemachineVirtualCamera>();
        // Engine.Screen reports the active virtual camera with the highest Priority, and the later
        // one on a tie, so this value and the order of these three cameras decide which one it
        // shows.
        followCam.Priority = 1;
        var roomCam = Make("Room Cam").AddComponent<CinemachineVirtualCamera>();
        var boxCam = Make("Box Cam").AddComponent<CinemachineVirtualCamera>();

        var hud = Make("HUD").AddComponent<Canvas>();
        Transform h = hud.transform;
        var title1 = Ui<TextMeshProUGUI>("Title1", h, level ? "Get  The  Tools" : "Tutorial");
        // Each second text of a pair starts with the string of the first, and the scripts are
        // given both.
        var title2 = Ui<TextMeshProUGUI>("Title2", h, title1.text);
        var main1 = Ui<TextMeshProUGUI>("Main1", h, level ? "Collect all the tools: 0/3" : "Move with W, A, S and D.");
        var main2 = Ui<TextMeshProUGUI>("Main2", h, main1.text);
        var countdown1 = Ui<TextMeshProUGUI>("Countdown1", h, "");
        var countdown2 = Ui<TextMeshProUGUI>("Countdown2", h, "");
        var skip = Ui<TextMeshProUGUI>("Skip", h, "Hold E to skip the tutorial", false);
        var leave = Ui<TextMeshProUGUI>("Leave", h, "Hold E to leave", false);
        var hide = Ui<TextMeshProUGUI>("Hide", h, "Press Q to hide", false);
        var unhide = Ui<TextMeshProUGUI>("Unhide", h, "Press Q to unhide", false);
        // icons, pressEs and the pickups made below share one index, so items[i] gets icons[i] and
        // pressEs[i]; the Tutorial has one item and the Level has three.
        string[] items = level ? new[] { "Zenergy", "CoffeeCubed", "SecondSight" } : new[] { "SecondSight" };
        var icons = new Image[items.Length];
        var pressEs = new TMP_Text[items.Length];
        for (int i = 0; i < items.Length; i++)
        {
            icons[i] = Ui<Image>(items[i] + " Icon", h);
            pressEs[i] = Ui<TextMeshProUGUI>(items[i] + " Press E", h, "Press E to use", false);
        }
        // These two exist only in the Level; the Tutorial leaves them null and nothing below reads
        // them there.
        TMP_Text sabotage = level ? Ui<TextMeshProUGUI>("Sabotage", h, "Hold E to sabotage", false) : null;
        Image glassOverlay = level ? Ui<Image>("Glass Overlay", h) : null;

        var gameOver = Make("GameOver").AddComponent<Canvas>();
        Ui<TextMeshProUGUI>("Caught", gameOver.transform, "Caught! Press R to restart");
        gameOver.gameObject.SetActive(false);
        GameObject pausePanel = Make("Pause Panel");
        pausePanel.SetActive(false);
        var pause = Make("Pause").AddComponent<PauseMenu>();
        pause.pauseMenu = pausePanel;

        // Stays null in the Level, so the controller's tutorialScript is null there.
        TutorialScript tutorial = null;
        if (!level)
        {
            GameObject t = Make("Tutorial");
            tutorial = t.AddComponent<TutorialScript>();
            tutorial.titleText1 = title1;
            tutorial.titleText2 = title2;
            tutorial.mainText1 = main1;
            tutorial.mainText2 = main2;
            tutorial.completed = Clip("Completed");
            Engine.Set(tutorial, "audioSource", t.AddComponent<AudioSource>());
        }
        var settings = level ? Make("Settings").AddComponent<ChangeVariableScript>() : null;

        // The Savepoint puts the player at x 50, past the tools at 6, 12 and 18 and the BriefCase
        // at 48, and near the End Light at 54; saved also marks the three objectives done below.
        GameObject player = Make("Player", saved ? 50f : 0f, tag: "Player");
        var body = player.AddComponent<CharacterController>();
        var playerAnimator = player.AddComponent<Animator>();
        playerAnimator.AddState("Idle", "Idle");
        playerAnimator.AddState("Jump", "isJumping");
        var playerAudio = player.AddComponent<AudioSource>();
        // Two sources sit on one object: playerAudio is shared with the counter, while boxAudio
        // goes to the controller alone.
        var boxAudio = player.AddComponent<AudioSource>();
        var controller = player.AddComponent<ThirdPersonController>();
        controller.tutorialScript = tutorial;
        controller.hudCanvas = hud;
        controller.gameOverCanvas = gameOver;
        controller.enter = Clip("Box Enter");
        controller.exit = Clip("Box Exit");
        controller.jump = Clip("Jump");
        controller.stepSounds = new[] { Clip("Step 1", 0.4f), Clip("Step 2", 0.4f) };
        controller.gameover = Clip("Game Over", 2f);
        Engine.Set(controller, "playerAudioSource", playerAudio);
        Engine.Set(controller, "boxAudioSource", boxAudio);
        var counter = player.AddComponent<CollectibleCounter>();
        counter.titleText1 = title1;
        counter.titleText2 = title2;
        counter.mainText1 = main1;
        counter.mainText2 = main2;
        counter.leaveText = leave;
        counter.nextLevelName = level ? "Menu" : null;
        counter.pickedUp = Clip("Picked Up");
        counter.completed = Clip("Completed");
        // A chained assignment: all three flags take the value of saved, which is false in the
        // Tutorial and the Level.
        counter.objective1complete = counter.objective2complete = counter.objective3complete = saved;
        Engine.Set(counter, "audioSource", playerAudio);
        Make("Body", 0f, 1f, 0f, player.transform).AddComponent<Renderer>();
        pause.playerController = controller;
        if (settings != null)
        {
            settings.newLevelNum = 2;
            settings.thirdPersonController = controller;
        }

        if (level)
        {
            for (int i = 1; i <= 3; i++)
            {
                // The tools stand at x 6, 12 and 18, half a unit up, as triggers tagged
                // Collectible.
                GameObject tool = Make("Tool " + i, 6f * i, 0.5f, 0f, tag: "Collectible");
                Box(tool, 1f);
                tool.AddComponent<Rotator>();
            }
        }
        else
        {
            Make("Checkpoint").AddComponent<Tutorial4Checkpoint>();
            GameObject sign = Make("Sign", 3f, 2f, 4f);
            sign.AddComponent<Renderer>();
            sign.AddComponent<Billboard>();
        }
        for (int i = 0; i < items.Length; i++)
        {
            // In the Tutorial the can stands on the path; in the Level the pickups stand off it.
            GameObject item = Make(items[i], 6f * (i + 1), 0.5f, level ? -8f : 0f, tag: items[i]);
            // Pickups get solid colliders; in the Level they share the tools' x of 6, 12 and 18
            // but lie at z -8, beside them.
            Box(item, 1f, false);
            var pickup = item.AddComponent<PickUpItem>();
            pickup.pickupImage = icons[i].gameObject;
            pickup.pressE = pressEs[i].gameObject;
            pickup.pickupSound = Clip(items[i] + " Picked Up");
            pickup.usedSound = Clip(items[i] + " Used");
            Engine.Set(pickup, "audioSource", item.AddComponent<AudioSource>());
            item.AddComponent<Rotator>();
            item.AddComponent<HoverEffect3D>();
            // The Can child is placed at the item's own coordinates.
            Make("Can", 6f * (i + 1), 0.5f, level ? -8f : 0f, item.transform).AddComponent<Renderer>();
        }

        TransparentWalls walls = null;
        BoxCollider hidingBox = null;
        if (level)
        {
            GameObject glass = Make("Glass", 24f);
            Box(glass, 2f);
            var onEnter = glass.AddComponent<TransparentOnEnter>();
            onEnter.uiImage = glassOverlay;
            onEnter.playerCollider = body;

            GameObject electricity = Make("Electricity Box", 30f);
            var objective = electricity.AddComponent<Objective2>();
            objective.sabotageText = sabotage;
            // Box returns the collider, so the objective keeps the same trigger its object was
            // given.
            objective.objectiveCollider = Box(electricity, 2f);
            objective.activeCam = boxCam;

            GameObject security = Make("Security Light", 36f, 4f, 0f);
            security.AddComponent<Light>();
            security.AddComponent<BlinkingSpotlight>();
            Beam(security.transform, 36f);
            // The hiding box stands at x 36, under the security light and inside its beam, which
            // spans 34.5 to 37.5.
            hidingBox = HidingBox(36f, hide, unhide, followCam, boxCam, player.transform);
            walls = Walls();

            GameObject guard = Make("Guard", 42f, 0f, 4f);
            guard.AddComponent<Rigidbody>();
            Box(guard, 1f, false);
            guard.AddComponent<PlayerDetection>();
            GameObject guardLight = Make("Guard Light", 42f, 1f, 3f, guard.transform);
            guardLight.AddComponent<Light>();
            // From z 3 the light is turned toward the path at z 0, so Screen prints its facing.
            guardLight.transform.LookAt(new Vector3(42f, 1f, 0f), Vector3.up);
            // This collider is made without Box, so it keeps a flat 4 by 3 by 0.4 shape and the
            // collider's default trigger setting.
            var wall = Make("Wall", 42f, 1f, 10f).AddComponent<BoxCollider>();
            wall.size = new Vector3(4f, 3f, 0.4f);
            Box(Make("Enemy", 60f, 0f, 20f, tag: "Enemy"), 1f, false);

            // The sabotage turns this light off for good, so it does not blink.
            GameObject office = Make("Office Light", 45f, 4f, 0f);
            objective.spotlight = office.AddComponent<Light>();
            Beam(office.transform, 45f);

            GameObject briefcase = Make("BriefCase", 48f, 0.5f, 0f, tag: "BriefCase");
            Box(briefcase, 1f);
            briefcase.AddComponent<Rotator>();
        }
        else
        {
            walls = Walls();
            GameObject countdown = Make("Countdown");
            var cameraCountdown = countdown.AddComponent<CameraCountdown>();
            cameraCountdown.countdownTexts = new TMP_Text[] { countdown1, countdown2 };
            cameraCountdown.thirdPersonController = controller;
            cameraCountdown.countdown = Clip("Countdown", 1f);
            Engine.Set(cameraCountdown, "audioSource", countdown.AddComponent<AudioSource>());
            GameObject cameraLight = Make("Camera Light", 12f, 5f, 0f);
            cameraCountdown.spotlight = cameraLight.AddComponent<Light>();
            // The light is handed to the countdown before its object is hidden, so the script
            // keeps a reference to it while it is off.
            cameraLight.SetActive(false);

            // In the Tutorial the hiding box shares x 12 with the camera light.
            hidingBox = HidingBox(12f, hide, unhide, followCam, boxCam, player.transform);
            GameObject room = Make("Room", 18f);
            Box(room, 2f);
            // The Room trigger at x 18 holds roomCam as its switcher's camera.
            room.AddComponent<CameraSwitcher>().activeCam = roomCam;
            Make("Waterfall", 0f, 5f, 12f).AddComponent<WaterFall>();
            GameObject exit = Make("Exit", 24f);
            Box(exit, 2f);
            // The Exit trigger at x 24 names the Level as the next scene and holds the skip and
            // leave prompts.
            var change = exit.AddComponent<LevelChangeTrigger>();
            change.nextLevelName = "Level";
            change.skipText = skip;
            change.leaveText = leave;
        }

        // The End Light's beam stands on the Level's path, and far from the Tutorial's.
        GameObject endLight = level ? Make("End Light", 54f, 4f, 0f) : Make("End Light", 0f, 4f, -40f);
        endLight.AddComponent<Light>();
        var endBlink = endLight.AddComponent<EndBlink>();
        endBlink.collectibleCounter = counter;
        endBlink.saved = saved;
        // The beam is placed at the light's own x and z: (54, 0, 0) in the Level and (0, 0, -40)
        // in the Tutorial.
        Beam(endLight.transform, endLight.transform.position.x, endLight.transform.position.z);
        if (level)
        {
            // E-Ville at x 60 is a size 2 trigger tagged EVille.
            Box(Make("E-Ville", 60f, tag: "EVille"), 2f);
        }

        // These three are set last because the End Light, the hiding box and the walls are made
        // after the controller; walls is written by name through Engine.Set.
        controller.endBlink = endBlink;
        controller.hideableBoxCollider = hidingBox;
        Engine.Set(controller, "transparentWalls", walls);
    }

    /// <summary>
    /// The beam is a trigger child of the light at ground height; Box's cube of 3 is then stretched
    /// to 3 wide, 4 high and 3 deep.
    /// </summary>
    private static void Beam(Transform light, float x, float z = 0f)
    {
        GameObject beam = Make("Beam", x, 0f, z, light);
        Box(beam, 3f).size = new Vector3(3f, 4f, 3f);
        beam.AddComponent<CameraPlayerDetection>();
    }

    private static BoxCollider HidingBox(float x, TextMeshProUGUI hide, TextMeshProUGUI unhide,
        CinemachineVirtualCamera followCam, CinemachineVirtualCamera boxCam, Transform player)
    {
        // A size 2 trigger on the path at x. BoxCameraSwitcher's activeCam gets followCam and its
        // originalCam gets boxCam, and the collider is returned for the controller's
        // hideableBoxCollider.
        GameObject box = Make("Box", x);
        BoxCollider collider = Box(box, 2f);
        var ui = box.AddComponent<HideableBoxUI>();
        ui.enterMessageText = hide;
        ui.exitMessageText = unhide;
        var switcher = box.AddComponent<BoxCameraSwitcher>();
        switcher.Player = player;
        switcher.activeCam = followCam;
        switcher.originalCam = boxCam;
        switcher.hideableBox = ui;
        return collider;
    }

    private static TransparentWalls Walls()
    {
        // Both stages get the same pair of walls: a parent at (10, 1, 8) with renderer children at
        // x 8 and x 12.
        GameObject walls = Make("Walls", 10f, 1f, 8f);
        Make("Wall 1", 8f, 1f, 8f, walls.transform).AddComponent<Renderer>();
        Make("Wall 2", 12f, 1f, 8f, walls.transform).AddComponent<Renderer>();
        return walls.AddComponent<TransparentWalls>();
    }
}
