// The host's part: builds the game's two scenes in code, as the Unity editor's scene files would
// (art is blank placeholders). Road along +z, lanes one unit apart at x = -1, 0, 1, floor top at y = 0.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds scnLoading and scnGame in code. Register passes SceneManager one builder per scene name,
/// and each builder creates GameObjects, adds components and fills the fields the game's components
/// read. Small helpers make plain and UI objects, labels, buttons that can start hidden at zero
/// scale, panels that start transparent with raycasts off, collider boxes and fade-ins. BuildGame
/// wires GameManager to sound, UI, an event system and MainController. It then builds two players
/// that share one swipe controller and two materials, and road and junction prefabs that carry
/// object groups by difficulty. Prefabs are built far below the play area and passed through
/// Engine.Prefab. Host depends on the names, tags, CanvasGroups and positions chosen here.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Road length in world units, used for the road's Size (cast to int), its End point, its floor
    /// and its end trigger.
    /// </summary>
    public const float RoadLength = 30;

    /// <summary>
    /// Only builder methods are handed over. Their names must match those passed to LoadScene, such
    /// as scnLoading in Host.Start.
    /// </summary>
    public static void Register()
    {
        SceneManager.AddScene("scnLoading", BuildLoading);
        SceneManager.AddScene("scnGame", BuildGame);
    }

    #region Helpers
    /// <summary>
    /// The parent is set before the position, so x, y and z are local to the parent, or world
    /// coordinates when there is no parent. Go("Road", null, 0, -900) therefore puts the road at y
    /// -900.
    /// </summary>
    static GameObject Go(string name, Transform parent, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// The RectTransform is added when the object is created, so the cast below holds. Positions
    /// are anchored offsets, such as 0, 800 for the loading header.
    /// </summary>
    static RectTransform Ui(string name, Transform parent, float x = 0, float y = 0)
    {
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent);
        var rect = (RectTransform)go.transform;
        rect.anchoredPosition = new Vector2(x, y);
        return rect;
    }

    /// <summary>
    /// Text defaults to empty, and Host.Show skips empty texts.
    /// </summary>
    static Text Label(string name, Transform parent, string text = "")
    {
        var label = Ui(name, parent).gameObject.AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Adds an Image, a Button, an optional child "Text" label and finally a CustomButton, which is
    /// the component the panels' button fields hold. A hidden button gets zero scale, and
    /// Host.Reachable refuses it until something rescales it.
    /// </summary>
    static CustomButton Button(string name, Transform parent, string label = null, bool hidden = false)
    {
        var rect = Ui(name, parent);
        rect.gameObject.AddComponent<Image>();
        rect.gameObject.AddComponent<Button>();
        if (label != null) Label("Text", rect, label);
        if (hidden) rect.localScale = Vector3.zero;
        return rect.gameObject.AddComponent<CustomButton>();
    }

    /// <summary>
    /// The CanvasGroup starts at alpha 0 with interaction and raycasts off, so a new panel is
    /// invisible and covers no buttons. Host.Show and Host.Reachable read this group on every
    /// UIPanel.
    /// </summary>
    static T Panel<T>(string name, Transform parent) where T : Component
    {
        var rect = Ui(name, parent);
        var group = rect.gameObject.AddComponent<CanvasGroup>();
        group.alpha = 0;
        group.interactable = group.blocksRaycasts = false;
        return rect.gameObject.AddComponent<T>();
    }

    /// <summary>
    /// Boxes are triggers unless told otherwise; floors pass false to be solid. A null tag leaves
    /// the object's tag unchanged.
    /// </summary>
    static BoxCollider Box(GameObject go, string tag, Vector3 center, Vector3 size, bool trigger = true)
    {
        var box = go.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        box.isTrigger = trigger;
        if (tag != null) go.tag = tag;
        return box;
    }

    /// <summary>
    /// The CanvasGroup is added before FadeInOut, and the fade is set up as a FadeIn with the given
    /// delay and speed.
    /// </summary>
    static FadeInOut Fade(GameObject go, float delay, float speed)
    {
        go.AddComponent<CanvasGroup>();
        var fade = go.AddComponent<FadeInOut>();
        fade.FadeType = FadeType.FadeIn;
        fade.Delay = delay;
        fade.AnimationSpeed = speed;
        return fade;
    }
    #endregion

    #region scnLoading
    static void BuildLoading()
    {
        // LoadingPanel sits on the canvas root itself.
        var canvas = Ui("LoadingCanvas", null);
        var panel = canvas.gameObject.AddComponent<LoadingPanel>();
        panel.Header = Ui("Header", canvas, 0, 800);
        // Header and IyilikleBeslenText start at zero scale.
        panel.Header.localScale = Vector3.zero;
        panel.IyilikleBeslenText = Ui("IyilikleBeslenText", canvas, 0, 650);
        panel.IyilikleBeslenText.localScale = Vector3.zero;
        var privolia = Ui("PrivoliaImage", canvas, 0, -700);
        // The image fades in after a 0.5 delay at speed 1.
        Fade(privolia.gameObject, 0.5f, 1f);
        panel.PrivoliaImage = privolia;
        // Each item placed far off-screen, such as SutPesindeImage at x -1200, is paired with a
        // "Forward" transform at a nearer position.
        panel.SutPesindeImage = Ui("SutPesindeImage", canvas, -1200, 300);
        panel.SutPesindeForwardTransform = Ui("SutPesindeForward", canvas, 0, 300);
        panel.IsteYolculukText = Ui("IsteYolculukText", canvas, 0, -1200);
        panel.IsteYolculukForwardTransform = Ui("IsteYolculukForward", canvas, 0, 100);
        panel.BananeChocolateText = Ui("BananeChocolateText", canvas, 0, -1300);
        panel.BananeChocolateForwardTransform = Ui("BananeChocolateForward", canvas, 0, 0);
        var bar = Ui("LoadingBar", canvas, 0, -1400);
        panel.LoadingBarSlider = bar.gameObject.AddComponent<Slider>();
        panel.LoadingBarSliderForwardTransform = Ui("LoadingBarForward", canvas, 0, -400);
        // The "%0" label is a child of the bar, so Host.Show finds it as the slider's first Text.
        panel.LoadingValueText = Label("LoadingValue", bar, "%0");
    }
    #endregion

    #region scnGame
    static void BuildGame()
    {
        var gameManagerGo = Go("GameManager", null);
        // BoostManager lives on the same object as GameManager.
        var gameManager = gameManagerGo.AddComponent<GameManager>();
        gameManagerGo.AddComponent<BoostManager>();
        gameManager.SocialManager = Go("SocialManager", null).AddComponent<SocialManager>();
        gameManager.SoundManager = BuildSound();

        var canvas = Ui("Canvas", null);
        var ui = canvas.gameObject.AddComponent<UIManager>();
        gameManager.UIManager = ui;
        // The UI is built before the players, because BuildPlayer looks up the SwipeController
        // under HudPanel.
        BuildUi(ui, canvas);

        var eventSystem = Go("EventSystem", null);
        eventSystem.AddComponent<EventSystem>();
        eventSystem.AddComponent<PhysicalDragThreshold>();

        var main = Go("MainController", null).AddComponent<MainController>();
        gameManager.MainController = main;
        // All three difficulty durations are 20 seconds.
        main.EasyGameDurationSec = 20;
        main.MediumGameDurationSec = 20;
        main.HardGameDurationSec = 20;
        // The camera starts 3 up and 4 behind the origin.
        var camera = Go("Main Camera", null, 0, 3, -4);
        main.CameraFollow = camera.AddComponent<CameraFollow>();
        main.CameraCurveEffect = camera.AddComponent<CameraCurveEffect>();
        // One magnet and one shield material are shared by both players.
        var materials = new[] { new Material("MagnetRing"), new Material("ShieldRing") };
        main.PlayerDatas = new[]
        {
            BuildPlayer("Elif", ui.HudPanel.GetComponentInChildren<SwipeController>(), materials),
            BuildPlayer("Kaan", ui.HudPanel.GetComponentInChildren<SwipeController>(), materials),
        };
        main.PathController = BuildPaths();
    }

    static SoundManager BuildSound()
    {
        var go = Go("SoundManager", null);
        var sound = go.AddComponent<SoundManager>();
        // Each source is a new AudioSource on the same SoundManager object. A clip is created only
        // when a name is given.
        AudioSource Source(string clip = null, bool loop = false)
        {
            var source = go.AddComponent<AudioSource>();
            source.loop = loop;
            if (clip != null) source.clip = new AudioClip(clip, 0.3f);
            return source;
        }
        AudioClip[] Clips(params string[] names) => names.Select(n => new AudioClip(n, 0.5f)).ToArray();
        // The music source loops and starts with no clip; the menu and in-game tracks are kept
        // separately in MusiAudioClips.
        sound.MusicAudioSource = Source(null, true);
        sound.MusiAudioClips = Clips("MainMenuMusic", "InGameMusic");
        sound.ButtonAudioSource = Source("ButtonClick");
        sound.CoinCounterAudioSource = Source("CoinCounter");
        sound.BlueMilkEffectSource = Source();
        sound.BlueMilkAudioClips = Clips("MilkGrowUp", "MilkGrowDown");
        sound.CollectAudioSource = Source();
        sound.CollectAudioClips = Clips("StarCollect");
        sound.PlayerInteractionSource = Source();
        sound.PlayerInteractionClips = Clips("Jump", "Slide", "Hit");
        sound.BoostActivateSource = Source();
        sound.BoostActivateClips = Clips("ShieldBoost", "MagnetBoost", "FlyBoost");
        return sound;
    }

    /// <summary>
    /// The order in which panels are added under the canvas matters to Host.Reachable, which treats
    /// a shown panel later in the canvas as covering earlier buttons.
    /// </summary>
    static void BuildUi(UIManager ui, RectTransform canvas)
    {
        ui.MusicOn = new Sprite("MusicOn");
        ui.MusicOff = new Sprite("MusicOff");
        ui.EffectOn = new Sprite("EffectOn");
        ui.EffectOff = new Sprite("EffectOff");

        var menu = ui.MainMenuPanel = Panel<MainMenuPanel>("MainMenuPanel", canvas);
        menu.CharacterImage = Ui("CharacterImage", menu.transform).gameObject.AddComponent<Image>();
        menu.CharacterNameText = Label("CharacterNameText", menu.transform);
        menu.CurrentCharacterNameText = Label("CurrentCharacterNameText", menu.transform);
        menu.BrateNixTransform = Ui("Logo", menu.transform, 0, 600);
        menu.MiniBrateNixTransform = Ui("MiniLogo", menu.transform, 0, 800);
        menu.BasePosition = Ui("Base", menu.transform, 0, -1200);
        menu.ToPosition = Ui("BaseTo", menu.transform, 0, -600);
        // The start button sits under BasePosition and begins hidden at zero scale, so it cannot
        // be tapped until it is scaled up.
        menu.StartButton = Button("StartButton", menu.BasePosition, "BAŞLA", true);
        menu.GeneralButton = Button("GeneralButton", menu.BasePosition);
        menu.CharacterNextButton = Button("CharacterNextButton", menu.BasePosition);
        menu.FacebookButton = Button("FacebookButton", menu.BasePosition);
        menu.TwitterButton = Button("TwitterButton", menu.BasePosition);
        menu.LoadingPanel = Ui("LoadingOverlay", menu.transform).gameObject;

        var hud = ui.HudPanel = Panel<HudPanel>("HudPanel", canvas);
        // Both sprite arrays are ordered chocolate, strawberry, banana and shield, magnet, fly.
        hud.Milks = new[] { new Sprite("ChocolateMilk"), new Sprite("StrawberryMilk"), new Sprite("BananaMilk") };
        hud.Boosts = new[] { new Sprite("ShieldBoost"), new Sprite("MagnetBoost"), new Sprite("FlyBoost") };
        Ui("SwipeArea", hud.transform).gameObject.AddComponent<SwipeController>();
        // SwipePanel is a panel nested inside HudPanel and also starts transparent.
        hud.SwipePanel = Panel<SwipePanel>("SwipePanel", hud.transform);
        hud.PauseButton = Button("PauseButton", hud.transform);
        hud.CollectedGoldText = Label("CollectedGoldText", hud.transform, "0");
        hud.DistanceText = Label("DistanceText", hud.transform);
        // Three targets 120 apart at y 850: x -400, -280 and -160.
        hud.MilksPositions = Enumerable.Range(0, 3).Select(i => Ui("MilkPosition" + i, hud.transform, -400 + i * 120, 850)).ToArray();
        hud.MilksImages = Enumerable.Range(0, 3).Select(i =>
        {
            var slot = Ui("MilkSlot" + i, hud.transform);
            // Slots start at zero scale and alpha 0, so Host.Show lists none of them until both
            // change.
            slot.localScale = Vector3.zero;
            slot.gameObject.AddComponent<CanvasGroup>().alpha = 0;
            slot.gameObject.AddComponent<Image>();
            return slot.gameObject.AddComponent<MilkUpdate>();
        }).ToArray();
        // Each From/To pair moves a HUD element from y 1100 down to y 850.
        hud.FirstPositionPause = Ui("PauseFrom", hud.transform, 450, 1100);
        hud.PauseToPosition = Ui("PauseTo", hud.transform, 450, 850);
        hud.FirstPositionStars = Ui("StarsFrom", hud.transform, -450, 1100);
        hud.StarsToPosition = Ui("StarsTo", hud.transform, -450, 850);

        var finish = ui.FinishGamePanel = Panel<FinishGamePanel>("FinishGamePanel", canvas);
        // The texts fade in with delays of 0, 0.2, 0.4 and 0.6 at speed 2, in that order.
        finish.GarreRixFadeIn = Fade(Label("GameOverText", finish.transform, "OYUN BİTTİ").gameObject, 0, 2);
        finish.CongratulationsFadeIn = Fade(Label("CongratulationsText", finish.transform, "TEBRİKLER").gameObject, 0.2f, 2);
        finish.DidBoxMilkFadeIn = Fade(Label("MilkText", finish.transform, "SÜTLERİ TOPLADIN").gameObject, 0.4f, 2);
        finish.PlayedTimeText = Label("PlayedTimeText", finish.transform);
        Fade(finish.PlayedTimeText.gameObject, 0.6f, 2);
        finish.CoinCountText = Label("CoinCountText", finish.transform, "0");
        // The coin counter's IncreamentValueAnimation waits 1 before it starts.
        finish.CoinCountText.gameObject.AddComponent<IncreamentValueAnimation>().Delay = 1;
        finish.RestartButton = Button("RestartButton", finish.transform, null, true);
        finish.GeneralButton = Button("GeneralButton", finish.transform);
        finish.FacebookButton = Button("FacebookButton", finish.transform);
        finish.TwitterButton = Button("TwitterButton", finish.transform);

        var pause = ui.PausePanel = Panel<PausePanel>("PausePanel", canvas);
        // The panel already has its CanvasGroup from Panel, so FadeInOut is added directly, with
        // FadeType left at its default.
        var pauseFade = pause.gameObject.AddComponent<FadeInOut>();
        pauseFade.AnimationSpeed = 4;
        pause.ContinueButton = Button("ContinueButton", pause.transform, null, true);
        pause.RestartButton = Button("RestartButton", pause.transform, null, true);
        pause.GeneralButton = Button("GeneralButton", pause.transform);
        // Music and Effect start hidden here, while the same buttons on SettingsPanel are visible.
        pause.MusicButton = Button("MusicButton", pause.transform, null, true);
        pause.EffectButton = Button("EffectButton", pause.transform, null, true);
        pause.SutPesindeImage = Ui("Logo", pause.transform, -1000, 600);
        pause.SutPesindeToTransform = Ui("LogoTo", pause.transform, 0, 600);

        var general = ui.GeneralPanel = Panel<GeneralPanel>("GeneralPanel", canvas);
        // Only Back and Privacy start visible on GeneralPanel.
        general.SettingsButton = Button("SettingsButton", general.transform, null, true);
        general.StatisticsButton = Button("StatisticsButton", general.transform, null, true);
        general.ScoreBoardButton = Button("ScoreBoardButton", general.transform, null, true);
        general.BackButton = Button("BackButton", general.transform);
        general.PrivacyButton = Button("PrivacyButton", general.transform, "Kullanım Koşulları");
        general.PrivacyButton.gameObject.AddComponent<Outline>();
        general.PrivacyColor = new Color(1, 1, 1, 1);
        general.PrivacyStrokeColor = new Color(0, 0, 0, 1);

        var settings = ui.SettingsPanel = Panel<SettingsPanel>("SettingsPanel", canvas);
        settings.BackButton = Button("BackButton", settings.transform);
        settings.MusicButton = Button("MusicButton", settings.transform);
        settings.EffectButton = Button("EffectButton", settings.transform);
        // Settings reuses the UIManager's four music and effect sprites.
        settings.OpenMusicSprite = ui.MusicOn;
        settings.CloseMusicSprite = ui.MusicOff;
        settings.OpenEffectSprite = ui.EffectOn;
        settings.CloseEffectSprite = ui.EffectOff;
        settings.Header = Ui("Header", settings.transform, 0, 1100);
        settings.ToTransformHeader = Ui("HeaderTo", settings.transform, 0, 700);
        // Music starts at x -1000 and Effect at x 1000, each paired with a To transform at x 0.
        settings.MusicTransform = Ui("Music", settings.transform, -1000, 200);
        settings.ToTransformMusic = Ui("MusicTo", settings.transform, 0, 200);
        settings.EffectTransform = Ui("Effect", settings.transform, 1000, 0);
        settings.ToTransformEffect = Ui("EffectTo", settings.transform, 0, 0);
        settings.PrivacyColor = new Color(0.5f, 0.5f, 0.5f, 1);
        settings.PrivacyStrokeColor = new Color(1, 1, 1, 1);

        var statistics = ui.StatisticsPanel = Panel<StatisticsPanel>("StatisticsPanel", canvas);
        statistics.BackButton = Button("BackButton", statistics.transform);
        statistics.BestGameGold = Label("BestGameGold", statistics.transform);
        statistics.BestGameTime = Label("BestGameTime", statistics.transform);
        statistics.GameTotalGold = Label("GameTotalGold", statistics.transform);
        statistics.GameTotalTime = Label("GameTotalTime", statistics.transform);
        statistics.Header = Ui("Header", statistics.transform, 0, 1100);
        statistics.ToTransformHeader = Ui("HeaderTo", statistics.transform, 0, 700);
        statistics.TopSide = Ui("TopSide", statistics.transform, -1000, 300);
        statistics.ToTransformTopSide = Ui("TopSideTo", statistics.transform, 0, 300);
        statistics.BotSide = Ui("BotSide", statistics.transform, 1000, -300);
        statistics.ToTransformBotSide = Ui("BotSideTo", statistics.transform, 0, -300);

        var privacy = ui.PrivacyPanel = Panel<PrivacyPanel>("PrivacyPanel", canvas);
        privacy.BackButton = Button("BackButton", privacy.transform);
        privacy.Scrollbar = Ui("Scrollbar", privacy.transform).gameObject.AddComponent<Scrollbar>();
        Label("PrivacyText", privacy.transform, "Gizlilik Politikası");
        // The settings screen's privacy link is wired to the privacy panel in the scene, as the editor would.
        var privacyLink = Ui("PrivacyPolicyButton", settings.transform).gameObject;
        privacyLink.AddComponent<Image>();
        privacyLink.AddComponent<Button>().onClick.AddListener(privacy.ShowPanel);

        var tutorial = ui.TutorialPanel = Panel<TutorialPanel>("TutorialPanel", canvas);
        // Range(1, 3) gives pages 1, 2 and 3, each a CanvasGroup with its own label.
        tutorial.Panels = Enumerable.Range(1, 3).Select(i =>
        {
            var page = Ui("Page" + i, tutorial.transform).gameObject.AddComponent<CanvasGroup>();
            Label("Text", page.transform, "Öğretici sayfa " + i);
            return page;
        }).ToArray();
        tutorial.NextButton = Button("NextButton", tutorial.transform, "İLERİ");
        // The tutorial swipe area gets a reference back to its panel.
        Ui("SwipeArea", tutorial.transform).gameObject.AddComponent<TutorialSwipeManager>().TutorialPanel = tutorial;

        // The flash overlay is created last among the canvas children.
        var flash = Ui("FlashEffect", canvas);
        flash.gameObject.AddComponent<Image>();
        ui.FlashEffect = flash.gameObject.AddComponent<FlashEffect>();
    }

    /// <summary>
    /// The name after a number always refers to a state added in this same chain: JumpStart names
    /// JumpEnd, and JumpEnd names Run. Renaming a state therefore means renaming every reference to
    /// it. Fly is the only state added with 0 and no following name.
    /// </summary>
    static RuntimeAnimatorController PlayerAnimator() => new RuntimeAnimatorController()
        .AddState("Idle")
        .AddState("PrepareRun", 1f, "Run", new PrepareRunAnimationState())
        .AddState("Run")
        .AddState("JumpStart", 0.35f, "JumpEnd", new JumpStartAnimationState())
        .AddState("JumpEnd", 0.3f, "Run", new JumpEndAnimationState())
        .AddState("SlideStart", 0.5f, "SlideEnd", new SlideStartAnimationState())
        .AddState("SlideEnd", 0.3f, "Run", new SlideEndAnimationState())
        .AddState("Dead", 1f, "Idle", new DeadAnimationState())
        .AddState("LeftLane", 0.25f, "Run")
        .AddState("RightLane", 0.25f, "Run")
        .AddState("FlyStart", 2f, "Fly", new FlyStartAnimationState())
        .AddState("Fly", 0, null, new FlyingAnimationState())
        .AddState("FlyEnd", 0.5f, "Run", new FlyEndAnimationState())
        .AddState("LeftOnFly", 0.25f, "Fly").From("Fly")
        .AddState("RightOnFly", 0.25f, "Fly").From("Fly");

    static PlayerData BuildPlayer(string name, SwipeController swipe, Material[] materials)
    {
        var go = Go(name, null);
        // The "Player" tag is set on the root that carries the CharacterController.
        go.tag = "Player";
        var body = go.AddComponent<CharacterController>();
        // Center 0.5 and height 1 span y 0 to 1, standing on the floor top at y 0.
        body.center = new Vector3(0, 0.5f, 0);
        body.height = 1;
        body.radius = 0.3f;
        go.AddComponent<Animator>().runtimeAnimatorController = PlayerAnimator();
        var player = go.AddComponent<PlayerController>();
        player.SwipeController = swipe;
        // Lane x positions match the road's lanes at -1, 0 and 1.
        player.Lanes = new[] { -1f, 0f, 1f };
        player.OnGroundLaneChangeSpeed = 10;
        player.OnFlyLaneChangeSpeed = 8;
        player.MagnetMaterial = materials[0];
        player.ShieldMaterial = materials[1];

        var magnet = Go("Magnet", go.transform);
        // A trigger spanning x -2.5 to 2.5 and z -1 to 7 around the player, covering all three
        // lanes ahead; a Rigidbody goes with it on the same object.
        Box(magnet, null, new Vector3(0, 0.5f, 3), new Vector3(5, 2, 8));
        magnet.AddComponent<Rigidbody>();
        player.BoostMagnet = magnet.AddComponent<BoostMagnet>();
        // The magnet point and the default point both sit 2.5 above the player.
        player.BoostMagnet.MagnetTransform = Go("MagnetPoint", go.transform, 0, 2.5f, 0).transform;
        player.BoostMagnet.DefaultTransform = Go("DefaultPoint", go.transform, 0, 2.5f, 0).transform;

        player.PlayerGraphic = Go("Graphic", go.transform).transform;
        player.PlayerGraphic.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        var model = Go("Model", player.PlayerGraphic);
        player.PlayerBlink = Go("Blink", go.transform).AddComponent<Blink>();
        // Blink acts on Model, which sits under the Graphic scaled to 0.8.
        player.PlayerBlink.Object = model;
        var burst = Go("Explode", go.transform, 0, 0.5f, 0);
        player.Explode = burst.AddComponent<Explode>();
        var burstRenderer = burst.AddComponent<MeshRenderer>();
        burstRenderer.sharedMaterial = new Material("Burst");
        // The burst renderer starts disabled.
        burstRenderer.enabled = false;
        player.PlayerShadow = Go("Shadow", go.transform).AddComponent<MeshRenderer>();
        player.GameOverStars = Go("GameOverStars", go.transform, 0, 1.5f, 0);
        // Game-over stars start inactive.
        player.GameOverStars.SetActive(false);
        player.MagnetEffect = Go("MagnetEffect", go.transform);
        player.MagnetRings = Enumerable.Range(0, 2).Select(i => Go("Ring" + i, player.MagnetEffect.transform).AddComponent<MeshRenderer>()).ToArray();
        player.Jetpack = Go("Jetpack", go.transform);
        // Sky gold starts 8 units ahead of the player.
        player.FlyGoldStartPosition = Go("FlyGoldStart", go.transform, 0, 0, 8).transform;

        var effect = Go("SelectionEffect", go.transform);
        var selection = effect.AddComponent<CharacterSelectionEffect>();
        selection.ShineParticle = Go("Shine", effect.transform).AddComponent<ParticleSystem>();
        // The selection effect is built and then deactivated.
        effect.SetActive(false);

        return new PlayerData { Name = name, PlayerController = player, MenuSelectionSprite = new Sprite(name), CharacterSelectionEffect = selection };
    }

    static PathController BuildPaths()
    {
        var paths = Go("PathController", null).AddComponent<PathController>();
        paths.InstantiatePaths = Go("Paths", null).transform;
        // Both path prefabs are built at y -900 before they are registered.
        paths.PathMainRoad = Engine.Prefab(BuildRoad());
        paths.PathSideRoad = Engine.Prefab(BuildJunction());

        var objects = paths.PlatformObjectController = Go("PlatformObjectController", null).AddComponent<PlatformObjectController>();
        objects.InstantiatePlatform = Go("Platforms", null).transform;
        objects.GoldObj = Engine.Prefab(BuildGold());
        objects.MilkObj = Engine.Prefab(Go("Milk", null).AddComponent<CollectableObjects>());
        // The milk trigger box and its "Milk" tag are added to the object that Engine.Prefab
        // returned.
        Box(objects.MilkObj.gameObject, "Milk", new Vector3(0, 0, 0), new Vector3(0.6f, 0.6f, 0.6f));
        // The order is low (Black), grandma (White), high (Stick).
        objects.ObstacleObjects = new List<ObstacleObject>
        {
            Engine.Prefab(Obstacle(ObstacleType.Black, new Vector3(0, 0.25f, 0), new Vector3(0.8f, 0.5f, 0.3f))),
            Engine.Prefab(BuildGrandma()),
            Engine.Prefab(Obstacle(ObstacleType.Stick, new Vector3(0, 1.2f, 0), new Vector3(0.8f, 0.6f, 0.3f))),
        };
        // One boost prefab is made for each FruitType value, in enum order.
        objects.BoostObjects = Enum.GetValues(typeof(FruitType)).Cast<FruitType>().Select(t => Engine.Prefab(BuildFruit(t))).ToList();
        objects.EnvironmentMainRoadPrefabs = new[] { "Tree", "House", "Fence" }.Select(n => Engine.Prefab(Scenery(n, EnviromentType.Main))).ToList();
        objects.EnvironmentSideCornerPrefabs = new[] { "CornerShop", "CornerFarm" }.Select(n => Engine.Prefab(Scenery(n, EnviromentType.Corner))).ToList();
        objects.EnvironmentSideOppositePrefabs = new List<EnvironmentProperty> { Engine.Prefab(Scenery("Barn", EnviromentType.Opposite)) };

        paths.FlyGoldController = Go("FlyGoldController", null).AddComponent<FlyGoldController>();
        paths.FlyGoldController.Groups = Enumerable.Range(0, 4).Select(i =>
        {
            // Four groups are parked at y -1000. Each holds eight gold points 2.5 apart, from z
            // 2.5 to z 20.
            var group = Go("SkyGolds" + i, paths.FlyGoldController.transform, 0, -1000, 0);
            // The next group starts at this one's last gold, so the last gold lies on the middle lane.
            var lanes = new[] { 0, 0, -1, -1, 1, 1, 0, 0 };
            for (int p = 0; p < lanes.Length; p++)
                Go("Point" + p, group.transform, lanes[p], 0, 2.5f + p * 2.5f).AddComponent<PointProperty>().ObjectType = IncludeObjectType.Gold;
            // A "FlyNextGold" trigger 3.2 wide at z 14 spans all three lanes.
            Box(Go("Next", group.transform, 0, 0, 14), "FlyNextGold", Vector3.zero, new Vector3(3.2f, 4, 0.5f));
            return group.AddComponent<FlyGoldGroup>();
        }).ToList();
        return paths;
    }

    static Transform Point(string name, GameObject parent, float x, float z, float yaw = 0)
    {
        var t = Go(name, parent.transform, x, 0, z).transform;
        // Yaw turns the point about the vertical axis; turning points use -90 and 90.
        t.localEulerAngles = new Vector3(0, yaw, 0);
        return t;
    }

    // Road pieces are pooled copies of these prefabs: they wait out of the way, as PassiveMode leaves them.
    static PathProperty BuildRoad()
    {
        // Parked at y -900 so that Host.ShowPlayer's height filter ignores the prefab.
        var go = Go("Road", null, 0, -900);
        var road = go.AddComponent<PathProperty>();
        road.Size = (int)RoadLength;
        road.StartPosition = Point("Start", go, 0, 0);
        road.EndPosition = Point("End", go, 0, RoadLength);
        // A solid floor 1 deep with its top at y 0, 3.2 wide so its edges lie at x ±1.6, covering
        // the full 30-unit length.
        Box(Go("Floor", go.transform), null, new Vector3(0, -0.5f, RoadLength / 2), new Vector3(3.2f, 1, RoadLength), false);
        // The end trigger is centred at z 29.5, 0.5 before the road's end, and spans y 0 to 6.
        Box(Go("PathTrigger", go.transform), "PathTrigger", new Vector3(0, 3, RoadLength - 0.5f), new Vector3(3.2f, 6, 0.5f));
        // Scenery points lie 3 to each side at z 8 and z 22.
        road.EnviromentRightPoints = new List<Transform> { Point("Right1", go, 3, 8), Point("Right2", go, 3, 22) };
        road.EnviromentLeftPoints = new List<Transform> { Point("Left1", go, -3, 8), Point("Left2", go, -3, 22) };
        const IncludeObjectType G = IncludeObjectType.Gold, M = IncludeObjectType.Milk, F = IncludeObjectType.Boost, O = IncludeObjectType.Obstacle;
        const ObstacleType Low = ObstacleType.Black, High = ObstacleType.Stick, Grandma = ObstacleType.White;
        // Each tuple gives the type, obstacle kind, lane x and z along the road. There is one
        // Initial group, two Easy, two Medium, one Hard and one Expert. In the Expert group,
        // grandma, high and low obstacles fill all three lanes at z 8.
        road.PathGroups = new List<GroupProperty>
        {
            Group(go, Difficulty.Initial, (G, Low, 0, 10), (G, Low, 0, 12), (G, Low, 0, 14), (G, Low, 0, 16)),
            Group(go, Difficulty.Easy, (G, Low, 0, 4), (G, Low, 0, 6), (G, Low, 0, 8), (F, Low, -1, 12), (O, Low, 0, 20), (G, Low, 1, 23), (G, Low, 1, 25)),
            Group(go, Difficulty.Easy, (G, Low, -1, 4), (G, Low, -1, 6), (M, Low, 1, 10), (F, Low, 0, 14), (O, High, 0, 22), (G, Low, 0, 26)),
            Group(go, Difficulty.Medium, (G, Low, 0, 6), (G, Low, 0, 8), (O, Low, -1, 10), (O, High, 1, 10), (F, Low, 0, 18), (O, Grandma, 0, 26)),
            Group(go, Difficulty.Medium, (F, Low, 1, 6), (O, High, 0, 12), (O, Low, -1, 12), (G, Low, 1, 16), (G, Low, 1, 18), (M, Low, 0, 24)),
            Group(go, Difficulty.Hard, (G, Low, 1, 4), (G, Low, 1, 6), (O, Low, -1, 8), (O, Low, 0, 8), (O, High, 1, 18), (O, Grandma, 0, 18), (F, Low, -1, 24)),
            Group(go, Difficulty.Expert, (O, Grandma, -1, 8), (O, High, 0, 8), (O, Low, 1, 8), (G, Low, 0, 14), (G, Low, 0, 16), (O, Grandma, 1, 22), (O, Low, 0, 22), (F, Low, -1, 26)),
        };
        return road;
    }

    static GroupProperty Group(GameObject road, Difficulty difficulty, params (IncludeObjectType type, ObstacleType obstacle, float x, float z)[] points)
    {
        // Group objects are named after their difficulty, such as EasyGroup.
        var group = Go(difficulty + "Group", road.transform);
        foreach (var p in points)
        {
            // Obstacle points sit at y 0 and all other points at y 0.5. Point names are built from
            // the type, such as GoldPoint.
            var point = Go(p.type + "Point", group.transform, p.x, p.type == IncludeObjectType.Obstacle ? 0 : 0.5f, p.z).AddComponent<PointProperty>();
            point.ObjectType = p.type;
            point.ObstacleType = p.obstacle;
        }
        // GroupProperty is added only after every point exists under the group.
        var result = group.AddComponent<GroupProperty>();
        result.Difficulty = difficulty;
        return result;
    }

    static PathSideProperty BuildJunction()
    {
        // The junction is 15 long and parked at y -900 like the road.
        var go = Go("Junction", null, 0, -900);
        var junction = go.AddComponent<PathSideProperty>();
        junction.PathPropertyType = PathPropertyType.SideRoad;
        junction.Size = 15;
        junction.StartPosition = Point("Start", go, 0, 0);
        junction.EndPosition = Point("End", go, 0, 15);
        Box(Go("Floor", go.transform), null, new Vector3(0, -0.5f, 7.5f), new Vector3(3.2f, 1, 15), false);
        // The swipe trigger at z 4, the side-path trigger at z 11 and the dead wall at z 15.5
        // share one box shape: 3.2 wide and 6 tall from the floor. Host.ShowPlayer lists the
        // SwipeTrigger and Dead tags.
        Box(Go("SwipeTrigger", go.transform, 0, 0, 4), "SwipeTrigger", new Vector3(0, 3, 0), new Vector3(3.2f, 6, 0.5f));
        Box(Go("PathOnSide", go.transform, 0, 0, 11), "PathOnSide", new Vector3(0, 3, 0), new Vector3(3.2f, 6, 0.5f));
        Box(Go("DeadWall", go.transform, 0, 0, 15.5f), "Dead", new Vector3(0, 3, 0), new Vector3(3.2f, 6, 0.5f));
        // Lanes of a branch lie 12.5, 13.5 and 14.5 along z; a turn ends in the lane nearest the corner it turned at.
        junction.EndPositions = new[] { Point("LeftEnd", go, -1.6f, 13.5f), Point("RightEnd", go, 1.6f, 13.5f) };
        // Turn targets sit on the outer lanes at z 12.5, facing -90 for a left turn and 90 for a
        // right turn.
        junction.TweenLeftEnd = Point("TurnLeft", go, -1, 12.5f, -90);
        junction.TweenRightEnd = Point("TurnRight", go, 1, 12.5f, 90);
        // Corner scenery points lie at x ±3 and the opposite point at z 19, all beyond the
        // junction's 15-unit end.
        junction.RightCornerPoint = Point("RightCorner", go, 3, 17);
        junction.LeftCornerPoint = Point("LeftCorner", go, -3, 17);
        junction.OppositePoint = Point("Opposite", go, 0, 19);
        // The junction has no object groups and no side scenery points.
        junction.PathGroups = new List<GroupProperty>();
        junction.EnviromentRightPoints = new List<Transform>();
        junction.EnviromentLeftPoints = new List<Transform>();
        return junction;
    }

    static CollectableObjects BuildGold()
    {
        var go = Go("Gold", null);
        // A 0.5 trigger tagged Gold; the coin child carries the rotation.
        Box(go, "Gold", Vector3.zero, new Vector3(0.5f, 0.5f, 0.5f));
        var gold = go.AddComponent<CollectableObjects>();
        var interaction = go.AddComponent<GoldInteraction>();
        go.AddComponent<PathAnimation>();
        var coin = Go("Coin", go.transform);
        coin.AddComponent<RotationAnimation>();
        interaction.GoldPosition = coin.transform;
        interaction.ShineEffectPosition = Go("Shine", go.transform).transform;
        return gold;
    }

    static ObstacleObject Obstacle(ObstacleType type, Vector3 center, Vector3 size)
    {
        var go = Go("Obstacle" + type, null);
        // Every obstacle kind is tagged "Obstacle" and named after its type, such as
        // ObstacleBlack.
        Box(go, "Obstacle", center, size);
        var obstacle = go.AddComponent<ObstacleObject>();
        obstacle.ObstacleType = type;
        return obstacle;
    }

    static ObstacleObject BuildGrandma()
    {
        // Grandma's box spans y 0 to 1.6 and covers the player's whole body height, which is why
        // Host describes her as a lane change.
        var obstacle = Obstacle(ObstacleType.White, new Vector3(0, 0.8f, 0), new Vector3(0.8f, 1.6f, 0.3f));
        // Her animator has only two states, Idle and GrandmaDead.
        obstacle.gameObject.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController().AddState("Idle").AddState("GrandmaDead");
        obstacle.gameObject.AddComponent<Grandma>();
        return obstacle;
    }

    static FruitObject BuildFruit(FruitType type)
    {
        var go = Go("Fruit" + type, null);
        // Every fruit is tagged "Fruit"; only its FruitType tells the kinds apart.
        Box(go, "Fruit", Vector3.zero, new Vector3(0.6f, 0.6f, 0.6f));
        var fruit = go.AddComponent<FruitObject>();
        fruit.FruitType = type;
        fruit.GlowTransform = Go("Glow", go.transform).transform;
        fruit.MilkBodyTransform = Go("Body", go.transform).transform;
        return fruit;
    }

    static EnvironmentProperty Scenery(string name, EnviromentType type)
    {
        var scenery = Go(name, null).AddComponent<EnvironmentProperty>();
        // The type decides which of the three scenery lists in BuildPaths the prefab belongs to.
        scenery.EnviromentType = type;
        return scenery;
    }
    #endregion
}
