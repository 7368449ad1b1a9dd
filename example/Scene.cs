/*
 * Builds the whole ball-and-hoop scene in code and returns a Scene whose public fields let the
 * driver reach the camera, texts, badges and game components. Build creates GameObjects through
 * the small helpers, adds the game's components and fills their fields with the other objects and
 * assets they need. Make places an object relative to an optional parent, and Box adds a box
 * collider with the wanted component beside it. UIText and UIImage hang texts and images under a
 * canvas. The rim, zones, net and level-up emitter are children of one kinematic hoop root, so
 * moving that root carries them along. Build sends no messages itself: Awake and Start come with
 * the first Engine.Frame after it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Lays out in code the scene that the game's scene file would hold: every component of src/ in
/// its place, its fields set. Art is blank placeholders.
/// </summary>
public class Scene {
    /// <summary>
    /// World point that the driver projects through the main camera to find where to press. It lies
    /// inside the InstancePlace trigger: that box is centred at (0, -0.1, -6.7) with size (1, 0.8,
    /// 1), so it spans y -0.5 to 0.3 and z -7.2 to -6.2, and -0.28 and -6.80 fall within both
    /// ranges.
    /// </summary>
    public static readonly Vector3 spawnPoint = new Vector3(0, -0.28f, -6.80f);

    public Camera mainCamera, screensCamera;
    public GameObject ballSource;
    public GameManager gameManager;
    public GameTimer timer;
    public HintManager hints;
    public BallManager ballManager;
    public BallControl ballControl;
    public HoopMoving hoop;
    public Collider rim;
    public MagneticZone magnetic;
    public SimpleWindZone wind;
    public Text level, score, result, best, bestArcade, bestEndless, rulesText;
    public Image[] badges;
    public Image progressBar, title, videoButtonImage;
    public Toggle russian, english;
    public LanguageManager language;
    /// <summary>
    /// Blank sprites that exist as soon as the Scene does; the title starts on titleEn, and the
    /// language item pairs both sprites with that image.
    /// </summary>
    public Sprite titleRu = new Sprite(), titleEn = new Sprite();
    public DisablerAds disablerAds;
    public Canvas adsCanvas;
    public C3DScreens screens;
    public MeshRenderer backdrop;
    public BackgroundGUI background;
    public Transform picker, netBone;
    public Mesh netMesh;
    public ParticleEmitter levelUpShot;

    /// <summary>
    /// The position is local to the parent; with no parent it is the world position.
    /// </summary>
    static GameObject Make(string name, Vector3 position, Transform parent = null) {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = position;
        return go;
    }

    /// <summary>
    /// When T is BoxCollider the collider itself is returned, so no second collider is added.
    /// Otherwise T is added beside the box, so, for example, Box&lt;Hoop&gt;(...).collider is that
    /// box.
    /// </summary>
    static T Box<T>(string name, Vector3 position, Vector3 size, bool trigger, Transform parent = null) where T : Component {
        GameObject go = Make(name, position, parent);
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return typeof(T) == typeof(BoxCollider) ? box as T : go.AddComponent<T>();
    }

    static Text UIText(string name, Transform canvas) { return Make(name, Vector3.zero, canvas).AddComponent<Text>(); }

    /// <summary>
    /// Every image gets the same 200 by 60 size, at the canvas origin like the texts.
    /// </summary>
    static Image UIImage(string name, Transform canvas) {
        Image image = Make(name, Vector3.zero, canvas).AddComponent<Image>();
        image.rectTransform.sizeDelta = new Vector2(200, 60);
        return image;
    }

    /// <summary>
    /// A square of side 2 * half in the XY plane, made of triangles 0-1-2 and 2-3-0. The two bottom
    /// vertices are red and the two top ones blue; with half = 0.5 the corners sit at ±0.5.
    /// </summary>
    static Mesh Quad(float half) {
        Color red = new Color(1, 0, 0), blue = new Color(0, 0, 1);
        return new Mesh {
            vertices = new[] { new Vector3(-half, -half, 0), new Vector3(half, -half, 0), new Vector3(half, half, 0), new Vector3(-half, half, 0) },
            triangles = new[] { 0, 1, 2, 2, 3, 0 },
            colors = new[] { red, red, blue, blue }
        };
    }

    public static Scene Build() {
        Scene s = new Scene();
        Texture2D blank = new Texture2D(1, 1);

        GameObject cam = Make("Main Camera", new Vector3(0, 0.6f, -9.0f));
        cam.tag = "MainCamera";
        cam.transform.localRotation = Quaternion.Euler(-8, 0, 0);
        s.mainCamera = cam.AddComponent<Camera>();
        // BallControl shares the main camera's object, and the driver polls its enabled flag
        // before each throw.
        s.ballControl = cam.AddComponent<BallControl>();

        // Kept 100 units along x from the play area; the ColorPicker quad at (100, 0, 3) stands 3
        // units along +z from it.
        GameObject screensCam = Make("Screens Camera", new Vector3(100, 0, 0));
        s.screensCamera = screensCam.AddComponent<Camera>();
        screensCam.AddComponent<CamsScreenTrigger>();

        // This is a trigger tagged InstancePlace with a StartArea, and it encloses spawnPoint.
        BoxCollider spawnBox = Box<BoxCollider>("InstancePlace", new Vector3(0, -0.1f, -6.7f), new Vector3(1, 0.8f, 1), true);
        spawnBox.gameObject.tag = "InstancePlace";
        spawnBox.gameObject.AddComponent<StartArea>();

        // The source ball is parked at y = -50, well below the OutZone, which spans y -5 to -3.
        // The BallManager receives it as ballSource.
        GameObject ball = s.ballSource = Make("Ball", new Vector3(0, -50, 0));
        ball.tag = "Ball";
        ball.AddComponent<SphereCollider>().radius = 0.12f;
        ball.AddComponent<Rigidbody>().useGravity = false;
        ball.AddComponent<MeshRenderer>();

        // The hoop: kinematic body moved by HoopMoving, rim colliders, the goal and magnetic zones, the net.
        GameObject hoopRoot = Make("Hoop", new Vector3(0, 3.0f, 2.0f));
        // The root's body is kinematic and HoopMoving sits on the same object, so every child
        // under h follows the root.
        hoopRoot.AddComponent<Rigidbody>().isKinematic = true;
        s.hoop = hoopRoot.AddComponent<HoopMoving>();
        Transform h = hoopRoot.transform;
        // Four bars 0.6 long and 0.06 thick, each 0.3 from the centre, form a square ring 0.6
        // across at the root's height.
        Vector3 across = new Vector3(0.6f, 0.06f, 0.06f), along = new Vector3(0.06f, 0.06f, 0.6f);
        // The Front bar's collider is kept as rim.
        s.rim = Box<Hoop>("Rim Front", new Vector3(0, 0, -0.3f), across, false, h).collider;
        Box<Hoop>("Rim Back", new Vector3(0, 0, 0.3f), across, false, h);
        Box<Hoop>("Rim Left", new Vector3(-0.3f, 0, 0), along, false, h);
        Box<Hoop>("Rim Right", new Vector3(0.3f, 0, 0), along, false, h);
        // A 0.4-wide trigger 0.1 high, centred 0.15 below the ring; it spans local y -0.2 to -0.1
        // and fits inside the 0.6 ring.
        Box<GolTrigger>("GolTrigger", new Vector3(0, -0.15f, 0), new Vector3(0.4f, 0.1f, 0.4f), true, h);
        // It spans local y 0 to 0.6 above the ring and is 0.8 wide, wider than the ring itself.
        s.magnetic = Box<MagneticZone>("MagneticZone", new Vector3(0, 0.3f, 0), new Vector3(0.8f, 0.6f, 0.8f), true, h);
        // A smaller 0.3-wide trigger from y 0 to 0.1 lies inside the magnetic zone and holds a
        // reference to that same zone.
        Box<MagneticOff>("MagneticOff", new Vector3(0, 0.05f, 0), new Vector3(0.3f, 0.1f, 0.3f), true, h).magnetic = s.magnetic;

        GameObject net = Make("Net", new Vector3(0, -0.1f, 0), h);
        // A 3 by 3 grid of vertices spaced 0.2 apart, spanning x ±0.2 and y 0 to -0.4, split into
        // 8 triangles (24 indices) over its four cells.
        s.netMesh = new Mesh {
            vertices = new[] {
                new Vector3(-0.2f, 0, 0), new Vector3(0, 0, 0), new Vector3(0.2f, 0, 0),
                new Vector3(-0.2f, -0.2f, 0), new Vector3(0, -0.2f, 0), new Vector3(0.2f, -0.2f, 0),
                new Vector3(-0.2f, -0.4f, 0), new Vector3(0, -0.4f, 0), new Vector3(0.2f, -0.4f, 0) },
            triangles = new[] { 0, 1, 4, 0, 4, 3, 1, 2, 5, 1, 5, 4, 3, 4, 7, 3, 7, 6, 4, 5, 8, 4, 8, 7 }
        };
        net.AddComponent<MeshFilter>().sharedMesh = s.netMesh;
        // Placed at local y -0.4 under the net, that is, on the grid's bottom row; its transform
        // is kept as netBone.
        s.netBone = Box<BoxCollider>("Net Bone", new Vector3(0, -0.4f, 0), Vector3.one * 0.1f, true, net.transform).transform;
        SkinMeshControl skin = net.AddComponent<SkinMeshControl>();
        skin.sourceGO = net;
        // The helper's parent is the hoop root h, not the net, so it sits at the same height as
        // the net (0.1 below the ring).
        skin.helper = Box<BoxCollider>("Net Helper", new Vector3(0, -0.1f, 0), new Vector3(0.6f, 0.1f, 0.1f), true, h).gameObject;

        // Not parented to the hoop, so it stays fixed at x = -6 with a 2-unit cube and pushes 0.05
        // along +x.
        s.wind = Box<SimpleWindZone>("WindZone", new Vector3(-6, 2, 0), new Vector3(2, 2, 2), true);
        s.wind.force = new Vector3(0.05f, 0, 0);
        // A 60 by 60 trigger slab spanning y -5 to -3, below the play area.
        Box<OutBallControl>("OutZone", new Vector3(0, -4, 0), new Vector3(60, 2, 60), true);

        GameObject backdrop = Make("Backdrop", new Vector3(0, 2, 12));
        s.backdrop = backdrop.AddComponent<MeshRenderer>();
        s.backdrop.material = new Material();
        // A 40 by 20 wall, 0.2 thick, at z = 12 behind the hoop; it is also listed among the
        // ignored colliders below.
        BoxCollider wall = backdrop.AddComponent<BoxCollider>();
        wall.size = new Vector3(40, 20, 0.2f);

        // The screens component gets the backdrop's renderer and four 1 by 1 textures.
        s.screens = backdrop.AddComponent<C3DScreens>();
        s.screens.plShitRenderer = s.backdrop;
        s.screens.playBG = new Texture2D(1, 1);
        s.screens.mainMenuBG = new Texture2D(1, 1);
        s.screens.hightScoreBG = new Texture2D(1, 1);
        s.screens.resultBG = new Texture2D(1, 1);

        BallManager bm = s.ballManager = Make("BallManager", Vector3.zero).AddComponent<BallManager>();
        bm.ballSource = ball;
        // This is the magnetic zone's box collider, the one made by Box<MagneticZone>.
        bm.magnetic = s.magnetic.collider;
        bm.sourceMaterial = new Material();
        bm.fireBallMaterial = new Material();
        bm.freezeTimeBallMaterial = new Material();
        bm.freezHoopBallMaterial = new Material();
        bm.freezHoopAndTimeBallMaterial = new Material();
        bm.smallBallMaterial = new Material();

        // ball.collider is the source ball's sphere, the first Collider on that object.
        Make("IgnoryColliders", Vector3.zero).AddComponent<AddToIgnoryColliders>().collids = new[] { s.magnetic.collider, wall, ball.collider };

        // The interface: texts, streak badges, banners, language, ads.
        Transform ui = Make("Canvas", Vector3.zero).transform;
        ui.gameObject.AddComponent<Canvas>();
        s.level = UIText("Level", ui);
        s.score = UIText("Score", ui);
        s.result = UIText("Result", ui);
        s.best = UIText("Best", ui);
        s.bestArcade = UIText("BestArcade", ui);
        s.bestEndless = UIText("BestEndless", ui);
        // The badges are ordered x2 to x5, and the same array goes to GameManager as imgXs.
        s.badges = new[] { UIImage("x2", ui), UIImage("x3", ui), UIImage("x4", ui), UIImage("x5", ui) };
        // They start hidden, so the driver's Badge check reads "none" until one is activated.
        foreach (Image badge in s.badges) badge.gameObject.SetActive(false);
        s.progressBar = UIImage("ProgressBar", ui);

        GameObject gm = Make("GameManager", Vector3.zero);
        s.gameManager = gm.AddComponent<GameManager>();
        GameManager g = s.gameManager;
        g.anReadySteadyThrow = Make("ReadySteadyThrow", Vector3.zero, ui).AddComponent<Animator>();
        g.imgXs = s.badges;
        g.uiTextLevel = s.level;
        g.uiTextScore = s.score;
        // result is the text that the driver's throw loop watches; the loop stops once it is no
        // longer empty.
        g.uiResultScore = s.result;
        g.uiTopResultScore = s.best;
        g.scoreArcade = s.bestArcade;
        g.scoreEndless = s.bestEndless;
        g.magnetic = s.magnetic;
        g.simpleWindZone = s.wind;

        // The timer shares the GameManager object, and its two events are created here, each with
        // a single GameManager listener.
        s.timer = gm.AddComponent<GameTimer>();
        s.timer.progressBar = s.progressBar;
        s.timer.OnEndGame = new UnityEvent();
        s.timer.OnEndGame.AddListener(g.EndGame);
        s.timer.OnEndFrameArcade = new UnityEvent();
        s.timer.OnEndFrameArcade.AddListener(g.EndFrameArcade);

        Transform hintCanvas = Make("HintCanvas", Vector3.zero).transform;
        hintCanvas.gameObject.AddComponent<Canvas>();
        GameObject hintObject = Make("Hints", Vector3.zero, hintCanvas);
        // Eleven named banner images are made under Hints before HintManager is added, so they
        // already exist when its Awake and Start run on the first frame.
        foreach (string banner in new[] { "level1", "level2", "level3", "level4", "levelup", "hot", "awesome", "faster", "timeisup", "freezetime", "freezeball" })
            UIImage(banner, hintObject.transform);
        s.hints = hintObject.AddComponent<HintManager>();
        // A straight line from (0, 0) through (0.5, 0.5) to (1, 1).
        s.hints.queueAnimCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 0.5f), new Keyframe(1, 1));

        CFrameScreen splash = Make("Splash", Vector3.zero).AddComponent<CFrameScreen>();
        splash.timeDelay = 1;
        // All three splash textures are the same 1 by 1 blank texture.
        splash.txtFirstScreen = splash.txtLogoCompany = splash.txtLogoGame = blank;

        s.language = Make("Language", Vector3.zero, ui).AddComponent<LanguageManager>();
        s.russian = Make("Russian", Vector3.zero, ui).AddComponent<Toggle>();
        s.english = Make("English", Vector3.zero, ui).AddComponent<Toggle>();
        // English starts switched on, and the title and rules text start on their English sprite
        // and string to match.
        s.english.isOn = true;
        s.language.tRu = s.russian;
        s.language.tEn = s.english;
        s.title = UIImage("Title", ui);
        s.title.sprite = s.titleEn;
        s.language.langItems = new[] { new LanguageManager.LangItem { img = s.title, ru = s.titleRu, en = s.titleEn } };
        s.rulesText = UIText("Rules", ui);
        s.rulesText.text = "Flick the ball into the hoop";
        s.language.langWordItems = new[] { new LanguageManager.LangWordItem { txt = s.rulesText, ru = "Забрось мяч в кольцо", en = "Flick the ball into the hoop" } };

        s.videoButtonImage = UIImage("VideoButton", ui);
        PlayVideoZoneButton videoButton = s.videoButtonImage.gameObject.AddComponent<PlayVideoZoneButton>();
        videoButton.appId = "app";
        videoButton.zoneString = "zone";
        GameObject ads = Make("AdsCanvas", Vector3.zero);
        s.adsCanvas = ads.AddComponent<Canvas>();
        s.adsCanvas.enabled = false;
        s.disablerAds = ads.AddComponent<DisablerAds>();
        s.disablerAds.can = s.adsCanvas;
        videoButton.uiButton = s.videoButtonImage;
        // Both the ads canvas and the video button's image start disabled.
        s.videoButtonImage.enabled = false;

        s.background = Make("BackgroundGUI", Vector3.zero).AddComponent<BackgroundGUI>();
        s.background.background = blank;

        // A vertex-coloured quad in front of the screens camera: red lower right, blue upper left.
        GameObject quad = Make("ColorPicker", new Vector3(100, 0, 3));
        s.picker = quad.transform;
        quad.AddComponent<MeshFilter>().sharedMesh = Quad(0.5f);
        // The collider shares the very mesh that MeshFilter holds.
        quad.AddComponent<MeshCollider>().sharedMesh = quad.GetComponent<MeshFilter>().sharedMesh;
        MeshColorPickerEvent pick = quad.AddComponent<MeshColorPickerEvent>();
        pick.cam = s.screensCamera;
        // The two event colours equal the vertex colours that Quad uses.
        pick.colEvents = new[] {
            new MeshColorPickerEvent.ColorEvent { name = "RedPicked", color = new Color(1, 0, 0) },
            new MeshColorPickerEvent.ColorEvent { name = "BluePicked", color = new Color(0, 0, 1) } };

        // The emitter is a child of the hoop root h, so it follows the hoop.
        s.levelUpShot = Make("LevelUpShot", Vector3.zero, h).AddComponent<ParticleEmitter>();
        s.levelUpShot.gameObject.AddComponent<ShotEmitOnLevelUp>();
        TestFont testFont = Make("TestFont", Vector3.zero).AddComponent<TestFont>();
        testFont.text = "Score 0123456789";
        testFont.style = new GUIStyle();
        testFont.exampleImage = blank;
        // ADManager and OFAPI are added with no fields set.
        GameObject services = Make("Services", Vector3.zero);
        services.AddComponent<ADManager>();
        services.AddComponent<OFAPI>();
        return s;
    }
}
