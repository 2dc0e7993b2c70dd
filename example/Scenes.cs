// The scenes, built in code: what Unity's scene and prefab files would place and wire, with placeholder art
// (empty objects, renderers with plain materials, placeholder animator controllers, blank sprites).
using System;
using System.Linq;
using EZCameraShake;
using Prototype.NetworkLobby;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scenes in code and registers the builders by name with StandIn, while the two
/// loading-screen prefabs are built at once inside Register. Small helpers create named objects
/// under a parent at a local position and attach buttons, materials, animators and cameras. The
/// Title, Lobby and Duel builders then fill in each script's references. Lobby reuses
/// LobbyManager.s_Singleton when it is already set, and Duel keeps only the minigames named in
/// miniGames, so that array must be filled before the Duel scene is built.
/// </summary>
public static class Scenes
{
    /// <summary>The minigames the Duel scene offers, by name; empty means all.</summary>
    public static string[] miniGames = new string[0];

    public static void Register()
    {
        StandIn.RegisterScene("Title", Title);
        StandIn.RegisterScene("Lobby", Lobby);
        StandIn.RegisterScene("Duel", Duel);
        // LoadingScreen runs here, not at scene load; the path suffixes match the style names the
        // Title buttons pass to SetStyle.
        StandIn.RegisterResource("Loading Screens/Standard", LoadingScreen(false));
        StandIn.RegisterResource("Loading Screens/Radial", LoadingScreen(true));
    }

    // ---------- helpers ----------

    static GameObject Obj(string name, UnityEngine.Object parent = null, float x = 0, float y = 0, float z = 0, bool active = true)
    {
        var g = new GameObject(name);
        // The parent may be a GameObject or any Component; any other UnityEngine.Object, such as a
        // Material, fails the cast. Passing false keeps local values, so the position set next is
        // relative to the parent.
        if (parent != null) g.transform.SetParent(parent is GameObject p ? p.transform : ((Component)parent).transform, false);
        g.transform.localPosition = new Vector3(x, y, z);
        // Activation is set last, so an inactive object is still fully parented and placed.
        g.SetActive(active);
        return g;
    }

    static T Add<T>(string name, UnityEngine.Object parent = null, float x = 0, float y = 0, float z = 0) where T : Component, new() =>
        Obj(name, parent, x, y, z).AddComponent<T>();

    /// <summary>
    /// Gives the button a child named Label whose text is the button's own name.
    /// </summary>
    static Button Btn(string name, UnityEngine.Object parent, UnityAction onClick)
    {
        var b = Add<Button>(name, parent);
        b.onClick.AddListener(onClick);
        Add<TextMeshProUGUI>("Label", b).text = name;
        return b;
    }

    static Material Mat(string name, Color color) => new Material { name = name, color = color };

    static MeshRenderer Model(string name, UnityEngine.Object parent, Color color, float x = 0, float y = 0, float z = 0)
    {
        var r = Add<MeshRenderer>(name, parent, x, y, z);
        r.sharedMaterial = Mat(name, color);
        return r;
    }

    /// <summary>A holder with the 32 character models, the first one shown.</summary>
    static GameObject Characters(string name, UnityEngine.Object parent, bool active = true)
    {
        GameObject holder = Obj(name, parent, active: active);
        // Makes Character0 to Character31, only Character0 active, each with its own white Default
        // material; the count matches the 32 entries of PlayerData.unlockedChar and
        // gunIndexAtCharIndex.
        for (int i = 0; i < 32; i++)
            Obj("Character" + i, holder.transform, active: i == 0).AddComponent<SkinnedMeshRenderer>().sharedMaterial = Mat("Default", Color.white);
        return holder;
    }

    /// <summary>
    /// The controller may be null, as for the shake bottle and the horse model, leaving an animator
    /// with nothing assigned.
    /// </summary>
    static Animator Anim(GameObject g, RuntimeAnimatorController controller, bool enabled = true)
    {
        var a = g.AddComponent<Animator>();
        a.runtimeAnimatorController = controller;
        a.enabled = enabled;
        return a;
    }

    /// <summary>
    /// Each call builds a fresh controller starting in Start with one Start-to-End entry given 2f,
    /// so no two holders share a controller.
    /// </summary>
    static RuntimeAnimatorController Cinematic() => new RuntimeAnimatorController("Start").Add("Start", "End", 2f);

    static Camera Cam(string name, UnityEngine.Object parent, float x = 0, float y = 0, float z = 0, bool enabled = true)
    {
        // Every camera made here is tagged MainCamera, which is what Camera.main in Commands.Show
        // looks for.
        var c = Add<Camera>(name, parent, x, y, z);
        c.tag = "MainCamera";
        c.enabled = enabled;
        return c;
    }

    /// <summary>
    /// The fill image is handed back through the out parameter because callers keep it apart from
    /// the slider.
    /// </summary>
    static Slider Bar(string name, UnityEngine.Object parent, out Image fill)
    {
        var s = Add<Slider>(name, parent);
        fill = Add<Image>("Fill", s);
        return s;
    }

    // ---------- Title ----------

    static void Title()
    {
        Cam("TitleCamera", null, 0, 0, -10);
        GameObject canvas = Obj("Canvas");
        var style = canvas.AddComponent<LO_SelectStyle>();
        var link = canvas.AddComponent<LO_LaunchURL>();
        var load = canvas.AddComponent<LO_LoadScene>();
        // Each lambda captures the component added above, so a click calls that canvas's own
        // script.
        Btn("StyleStandard", canvas.transform, () => style.SetStyle("Standard"));
        Btn("StyleRadial", canvas.transform, () => style.SetStyle("Radial"));
        Btn("Link", canvas.transform, () => link.urlLinkOrWeb("https://example.com/duel"));
        Btn("Play", canvas.transform, () => load.ChangeToScene("Lobby"));
    }

    static GameObject LoadingScreen(bool radial)
    {
        GameObject root = Obj("LoadingScreen");
        var screen = root.AddComponent<LO_LoadingScreen>();
        screen.loadingBar = Bar("LoadingBar", root.transform, out Image fill);
        // The radial ring reads the same loadingBar slider as the standard screen, and adds an
        // Image as its own sliderImage.
        if (radial)
        {
            var ring = Add<LO_RadialSlider>("Ring", root.transform);
            ring.sliderImage = ring.gameObject.AddComponent<Image>();
            ring.baseSlider = screen.loadingBar;
        }
        GameObject press = Obj("PressAnyKey", root.transform);
        var pak = press.AddComponent<LO_PressAnyKey>();
        // The press-any-key script refers back to the loading-screen root, and the screen's
        // onFinish points at this same PressAnyKey object.
        pak.scriptObject = root;
        pak.animatorComponent = Anim(press, new RuntimeAnimatorController("PAK Fade-in"));
        screen.onFinish = press;
        return StandIn.Prefab(root);
    }

    // ---------- Lobby ----------

    static void Lobby()
    {
        // The first Lobby build creates the manager through LobbyManagerObject; once s_Singleton
        // is set, later builds reuse it, so its menus and prefabs are not made twice.
        LobbyManager lm = LobbyManager.s_Singleton != null ? LobbyManager.s_Singleton : LobbyManagerObject();

        // The scenery's camera tilts with the phone; the carousel and the bullet have their own upright camera.
        Camera cam = Add<Camera>("MenuCamera", null, 0, 0, -10);
        Cam("ForegroundCamera", null, 0, 0, -10).orthographic = true;
        var tilt = cam.gameObject.AddComponent<RotateArround>();
        // The tilt centre sits exactly where the camera starts, at (0, 0, -10), with the tilt
        // limited to 0 to 30.
        tilt.center = Obj("MenuCameraCenter", null, 0, 0, -10).transform;
        tilt.camHolder = cam.transform;
        tilt.LowPassFilterFactor = 5;
        tilt.minAngle = 0;
        tilt.maxAngle = 30;
        tilt.room = 10;

        var refs = Add<MenuReference>("MenuReference");
        refs.mainCam = cam.transform;
        // The reward character and its camera start hidden and disabled.
        refs.rewardCharacter = Characters("RewardCharacter", refs, false);
        refs.rewardCam = Add<Camera>("RewardCamera", refs, 0, 1, -3);
        refs.rewardCam.enabled = false;

        Model("Billboard", null, Color.white, 3, 3, 5).gameObject.AddComponent<CameraFacingRotation>();
        Model("Waterfall", null, Color.blue, -3, 3, 5).gameObject.AddComponent<ScrollUV>();

        var bullet = Add<Rigidbody2D>("MenuBullet", null, 2, 2, 0);
        // Zero gravity keeps the menu bullet where it is placed; the 6 by 1 ground box below it is
        // centred at y 0.5.
        bullet.gravityScale = 0;
        bullet.gameObject.AddComponent<CircleCollider2D>().radius = 0.5f;
        bullet.gameObject.AddComponent<BulletDrag>();
        Add<BoxCollider2D>("MenuGround", null, 0, 0.5f).size = new Vector2(6, 1);

        var guns = Add<GunSelectionUI>("GunCarousel");
        guns.top = Obj("CarouselTop", guns, 0, 0).transform;
        guns.bot = Obj("CarouselBottom", guns, 0, -4).transform;
        // Five guns laid out 3 apart along x at y -2, giving x of 0, 3, 6, 9 and 12, between a
        // carousel top at y 0 and bottom at y -4.
        guns.weapons = Enumerable.Range(0, 5).Select(i => Model("Gun" + i, guns, Color.gray, 3 * i, -2).transform).ToArray();
        guns.weapons[0].gameObject.AddComponent<Chamber>();
        guns.weapons[1].gameObject.AddComponent<ChamberRifle>().openedPosition = Obj("Opened", guns.weapons[1], 0, 0.2f).transform;
        guns.unselectedSize = 0.5f;
        guns.unselectedOffset = 3;
        guns.centerAnimLength = 0.3f;
        // On a first build this is the You lobby player made in LobbyManagerObject; on reuse it is
        // whatever the existing manager holds.
        guns.lp = lm.lobbyPlayer;
    }

    /// <summary>The lobby's persistent part: network manager, menus, character data, player prefabs.</summary>
    static LobbyManager LobbyManagerObject()
    {
        GameObject root = Obj("LobbyManager");
        var lm = root.AddComponent<LobbyManager>();
        var chars = root.AddComponent<CharInfo>();
        chars.nbrSuits = 4;
        chars.nbrSkins = 3;
        // Twelve materials, four suits by three skins, matching nbrSuits and nbrSkins. For i = 7,
        // 7 / 3 = 2 and 7 % 3 = 1 give the name Suit2Skin1 and the color (2/3, 0.5, 0.5, 1).
        chars.mats = Enumerable.Range(0, 12).Select(i => Mat("Suit" + i / 3 + "Skin" + i % 3, new Color(i / 3 / 3f, i % 3 / 2f, 0.5f, 1))).ToArray();
        chars.suitButtonColors = Enumerable.Range(0, 4).Select(i => new CharColors { colors = new[] { Color.white, Color.gray, Color.black } }).ToArray();
        // Index 0 is the revolver prefab and index 1 the rifle, the values gunIndexAtCharIndex
        // refers to.
        chars.gunPrefabs = new[] { StandIn.Prefab(Gun("Revolver", false)), StandIn.Prefab(Gun("Rifle", true)) };
        // Even characters get 0 and odd ones 1; character 3 gets 1, the rifle.
        chars.gunIndexAtCharIndex = Enumerable.Range(0, 32).Select(i => i % 2).ToArray();
        chars.charPrefab = StandIn.Prefab(Characters("CharacterPrefab", null));
        lm.lobbyHook = root.AddComponent<NetworkLobbyHook>();
        lm.charSelection = root.AddComponent<CharSelection>();
        root.AddComponent<LobbyMainMenu>().lobbyManager = lm;
        var gm = root.AddComponent<GameManager>();
        var ads = root.AddComponent<AdManager>();
        var discovery = root.AddComponent<LanMatchDiscovery>();

        GameObject menu = Obj("MainMenu", root.transform);
        lm.mainMenu = menu;
        // Both characters and suits stay below 32 and 4, and skins below 3, so they index the
        // lists built above.
        lm.lobbyPlayer = LobbyPlayer("You", menu, 3, 2, 1, Color.blue);
        lm.aiLobbyPlayer = LobbyPlayer("AI", menu, 5, 1, 0, Color.red);

        GameObject difficulty = Obj("DifficultyPanel", menu.transform);
        GameObject levels = Obj("Levels", difficulty.transform);
        // Eight level buttons, matching nbrDif below.
        for (int i = 0; i < 8; i++)
            Level(i, levels);
        GameObject victory = Obj("VictoryScreen", difficulty.transform, active: false);
        var dif = difficulty.AddComponent<DifficultySelection>();
        dif.nbrDif = 8;
        dif.victoryScreen = victory;
        dif.buttonsPanel = levels;
        dif.beatPanel = Color.gray;
        dif.unbeatPanel = Color.white;
        dif.beatPortrait = new Color(0.3f, 0.3f, 0.3f, 1);
        Btn("Thanks", victory.transform, dif.OnClickThanks);
        gm.difficultySelectionPanel = dif;

        // Both panels start hidden; CharSelection.UnlockCharacter shows the reward panel once a
        // character is won.
        GameObject offer = Obj("RewardOffer", menu.transform, active: false);
        Btn("WatchAd", offer.transform, ads.ShowRewardedAd);
        Btn("CloseOffer", offer.transform, ads.OnClickX);
        gm.proposeRewardPanel = offer;
        GameObject reward = Obj("RewardPanel", menu.transform, active: false);
        // The lambda passes the reward panel itself to OnClickContinue.
        Btn("Continue", reward.transform, () => ads.OnClickContinue(reward));
        lm.charSelection.rewardPanel = reward;
        gm.nbrUnlockedChar = Add<TextMeshProUGUI>("UnlockedCount", menu);

        var volume = Add<VolumeController>("Volume", menu);
        // GameManager.Start sets these sliders from the saved SFXVolume and MusicVolume, and the
        // listeners added here pass the change on.
        volume.masterMixer = new AudioMixer { name = "Master" };
        volume.panel = Obj("VolumePanel", volume, active: false);
        volume.volumeSprites = Enumerable.Range(0, 4).Select(i => new Sprite { name = "Volume" + i }).ToArray();
        volume.musicSprites = Enumerable.Range(0, 4).Select(i => new Sprite { name = "Music" + i }).ToArray();
        volume.volIcon = Add<Image>("VolumeIcon", volume.panel.transform);
        volume.musIcon = Add<Image>("MusicIcon", volume.panel.transform);
        volume.volSlider = Add<Slider>("VolumeSlider", volume.panel.transform);
        volume.volSlider.onValueChanged.AddListener(volume.SetVolumeLvl);
        volume.musSlider = Add<Slider>("MusicSlider", volume.panel.transform);
        volume.musSlider.onValueChanged.AddListener(volume.SetMusicLvl);
        Btn("VolumeButton", volume, volume.OnClickOpenClose);
        gm.volumeController = volume;

        discovery.matchList = Obj("MatchList", menu.transform).transform;
        // The join button is built as a root object, wired to its own JoinMatch, and then handed
        // to StandIn.Prefab; the discovery keeps the JoinButton component itself.
        var join = Add<Button>("JoinButton");
        Add<TextMeshProUGUI>("Label", join);
        discovery.joinButtonPrefab = join.gameObject.AddComponent<JoinButton>();
        join.onClick.AddListener(discovery.joinButtonPrefab.JoinMatch);
        StandIn.Prefab(join);

        lm.gamePlayerPrefab = StandIn.Prefab(GamePlayer("Player").gameObject);
        // The AI player is a second game player carrying an AIController, with isAI set and its
        // rigidbody and Player linked by hand.
        AIController ai = GamePlayer("AIPlayer").gameObject.AddComponent<AIController>();
        ai.player = ai.GetComponent<Player>();
        ai.player.isAI = true;
        ai.rb = ai.GetComponent<Rigidbody2D>();
        // Each minigame kind gets a worst and a best value (timing and force for the train,
        // frequency and variance for the others) plus a delay.
        ai.worstTime = 3f; ai.bestTime = 0.5f;
        ai.worstForce = 40f; ai.bestForce = 250f; ai.delayTrain = 0.5f;
        ai.worstFrequencyButton = 10f; ai.bestFrequencyButton = 3f; ai.worstVarianceButton = 0.3f; ai.bestVarianceButton = 0.1f;
        ai.worstFrequencyPrison = 20f; ai.bestFrequencyPrison = 5f; ai.worstVariancePrison = 0.5f; ai.bestVariancePrison = 0.2f; ai.delayPrison = 1f;
        ai.worstFrequencyShake = 12f; ai.bestFrequencyShake = 3f; ai.worstVarianceShake = 0.2f; ai.bestVarianceShake = 0.05f; ai.delayShake = 1f;
        ai.worstFrequencyHorse = 1.2f; ai.bestFrequencyHorse = 0.25f; ai.worstVarianceHorse = 0.2f; ai.bestVarianceHorse = 0.05f; ai.delayHorse = 0.5f;
        lm.aiPlayerPrefab = StandIn.Prefab(ai.gameObject);
        return lm;
    }

    static LobbyPlayer LobbyPlayer(string name, GameObject menu, int character, int suit, int skin, Color color)
    {
        // Each lobby player gets its own 32-model character holder for the menu.
        var lp = Add<LobbyPlayer>(name + "LobbyPlayer", menu);
        lp.playerName = name;
        lp.charIndex = character;
        lp.suitIndex = suit;
        lp.skinIndex = skin;
        lp.playerColor = color;
        lp.characterMenu = Characters(name + "CharacterMenu", lp);
        return lp;
    }

    static void Level(int i, GameObject levels)
    {
        var b = Add<DifficultyButtons>("Level" + i, levels);
        b.button = b.gameObject.AddComponent<Button>();
        b.panel = b.gameObject.AddComponent<Image>();
        // The animator starts disabled; its Locked-to-Unlocked entry carries OnEndAnim as its last
        // argument.
        b.anim = Anim(b.gameObject, new RuntimeAnimatorController("Locked").Add("Locked", "Unlocked", 1f, null, "OnEndAnim"), false);
        b.locked = Obj("Locked", b);
        b.portrait = Add<Image>("Portrait", b);
        b.text = Add<TextMeshProUGUI>("Text", b);
        b.text.text = "Level " + i;
        // The Dead marker starts hidden.
        b.dead = Obj("Dead", b, active: false);
    }

    static Player GamePlayer(string name)
    {
        var p = Add<Player>(name);
        // Zero gravity keeps game players still unless a force moves them.
        p.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0;
        return p;
    }

    // ---------- Duel ----------

    static void Duel()
    {
        var dm = Add<DuelManager>("DuelManager");
        dm.shootMG = dm.gameObject.AddComponent<ShootMG>();
        // The duel's manager, shoot minigame and progress bars share one object.
        var bars = dm.gameObject.AddComponent<ProgressBarManager>();

        GameObject canvas = Obj("CanvasDuel");
        dm.canvasDuel = canvas;
        bars.playerProgressBar = Bar("PlayerProgressBar", canvas.transform, out bars.playerProgressBarImage);
        // The progress bar prefab has no parent, so it stands apart from the duel canvas.
        bars.progressBarPrefab = StandIn.Prefab(Bar("ProgressBar", null, out _));
        bars.sliderAlpha = 0.5f;
        dm.endPanel = Obj("EndPanel", canvas.transform, active: false);
        // Rematch and Menu end in DuelManager.Restart through the player's restart command:
        // Rematch adds a vote, Menu sends everyone back.
        Btn("Rematch", dm.endPanel.transform, () => dm.OnClickRestart(true));
        Btn("Menu", dm.endPanel.transform, () => dm.OnClickRestart(false));

        MiniGame[] all = { LockPickPrefab(), ShakePrefab(), HorsePrefab(), TrainPrefab() };
        // Names compare without case, so an argument of lockpick keeps a minigame named LockPick;
        // with no arguments all four are kept.
        dm.miniGames = all.Where(m => miniGames.Length == 0 || miniGames.Contains(m.name, StringComparer.OrdinalIgnoreCase)).ToArray();
    }

    /// <summary>A gun prefab: a revolver whose chamber turns open, or a rifle whose chamber slides to its opened position.</summary>
    static Gun Gun(string name, bool rifle)
    {
        var gun = Add<Gun>(name);
        var model = Model("GunModel", gun, Color.gray);
        model.gameObject.AddComponent<Wiggle>();
        if (rifle)
        {
            // The rifle's chamber opens to a point 0.1 up and 0.3 back, turned 60 degrees about z;
            // the revolver's turns through an openedAngle of 60 instead.
            var chamber = Add<ChamberRifle>("Chamber", model);
            chamber.openedPosition = Obj("OpenedPosition", model, 0, 0.1f, -0.3f).transform;
            chamber.openedPosition.localRotation = Quaternion.Euler(0, 0, 60);
            gun.chamber = chamber;
        }
        else
        {
            gun.chamber = Add<Chamber>("Chamber", model);
            gun.chamber.openedAngle = 60;
        }
        // Applies to either kind, since a ChamberRifle can be stored where a Chamber is expected.
        gun.chamber.defaultTime = 0.3f;
        gun.bullet = Model("Bullet", gun, Color.yellow).gameObject;
        gun.startBulletPos = Obj("BulletStart", gun, 0, 0, -0.6f).transform;
        gun.endBulletPos = Obj("BulletEnd", gun).transform;
        // The up view sits 1.5 up and 2 back, pitched down 35 degrees; the side view sits 3 to the
        // left, turned 90 degrees to face along x.
        gun.camViewUp = Obj("CamViewUp", gun, 0, 1.5f, -2).transform;
        gun.camViewUp.localRotation = Quaternion.Euler(35, 0, 0);
        gun.camViewSide = Obj("CamViewSide", gun, -3, 0, 0).transform;
        gun.camViewSide.localRotation = Quaternion.Euler(0, 90, 0);
        gun.viewChangeLenght = 0.3f;
        gun.fireSmoke = Add<ParticleSystem>("FireSmoke", gun);
        gun.audioSourceObject = Add<AudioSource>("GunAudio", gun);
        gun.audioSourceObject.gameObject.AddComponent<AudioSource>();
        return gun;
    }

    /// <summary>A camera holder with its camera, driven by a cinematic animator on holder or rig.</summary>
    static Transform CamHolder(UnityEngine.Object parent, float x, float y, float z, bool animated = true, bool cameraEnabled = true)
    {
        GameObject holder = Obj("CamHolder", parent, x, y, z);
        // Without animation the holder just carries the camera, so something else, like LockPick's
        // rig, must move it.
        if (animated) Anim(holder, Cinematic());
        Cam("Camera", holder.transform, enabled: cameraEnabled);
        return holder.transform;
    }

    static MiniGame LockPickPrefab()
    {
        GameObject root = Obj("LockPick");
        var placer = root.AddComponent<GunPlacer>();
        var lp = root.AddComponent<LockPick>();
        GameObject rig = Obj("CamRig", root.transform);
        Anim(rig, Cinematic());
        // The rig carries the cinematic here, and the holder's camera starts disabled while
        // PinCamera stays on.
        lp.camHolder = CamHolder(rig, 0, 1, -6, false, false);
        lp.mgCam = Cam("PinCamera", root, 0, 1, -10);
        lp.doorAnim = Anim(Model("Door", root, Color.gray, 0, 0, 1).gameObject,
            new RuntimeAnimatorController("Closed").Add("Closed", "Open", 0, "Start").Add("Open", "End", 1f));
        lp.character = Characters("Character", root);
        lp.prison = Model("Prison", root, Color.gray, 0, 0, 2).gameObject;
        lp.total = Obj("Pins", root);
        lp.isX = true;
        // The Cossin starts at x -2, level with Pin0, just in front of the pins.
        lp.cossin = Obj("Cossin", lp.total.transform, -2, 0, -0.5f).transform;
        Obj("Wire", lp.cossin);
        lp.timeToMoveCossin = 0.2f;
        lp.maxZAngle = 20;
        lp.maxYAngle = 10;
        lp.pinsTransform = Enumerable.Range(0, 5).Select(i =>
        {
            // Five pins at x = i - 2, from -2 to 2, each with a Top and Bot model 0.5 above and
            // below.
            var pin = Add<Pin>("Pin" + i, lp.total, i - 2);
            Model("Top", pin, Color.gray, 0, 0.5f);
            Model("Bot", pin, Color.gray, 0, -0.5f);
            return pin.transform;
        }).ToArray();
        lp.threshold = 0.15f;
        // Heights in Pins space: MinH at 0 and MaxH at 2, between cut lines at -1 and 3.
        lp.minH = Obj("MinH", lp.total).transform;
        lp.maxH = Obj("MaxH", lp.total, 0, 2).transform;
        lp.cutTop = Obj("CutTop", lp.total, 0, 3).transform;
        lp.cutBot = Obj("CutBot", lp.total, 0, -1).transform;
        lp.gunPosition = Obj("GunPosition", root, 0, 0.5f, 2).transform;
        lp.gunPositionAir = Obj("GunPositionAir", root, 0, 2, 2).transform;
        // The placer holds the gun at the ground position; GunPositionAir sits 1.5 higher.
        placer.gunTransform = lp.gunPosition;
        lp.realClose = Color.green;
        lp.ambientLight = new Color(0.2f, 0.2f, 0.3f, 1);
        return StandIn.Prefab(lp);
    }

    static MiniGame ShakePrefab()
    {
        var mg = Add<ShakeMG>("ShakeMG");
        mg.nbrShakeToWin = 20;
        mg.camHolder = CamHolder(mg, 0, 1, -3);
        // GetComponentInChildren finds the camera CamHolder just made, so the shaker moves that
        // view.
        mg.camHolder.GetComponentInChildren<Camera>().gameObject.AddComponent<CameraShaker>();
        mg.character = Characters("Character", mg);
        mg.animBottle = Anim(Model("Bottle", mg, Color.green).gameObject, null);
        mg.animUpDown = Anim(Obj("UpDown", mg.animBottle), null);
        // The cork hangs under UpDown, so it moves with that animator and with the bottle above
        // it.
        Model("Cork", mg.animUpDown, Color.white, 0, 0.5f);
        mg.upside = Obj("Upside", mg, 0, 1.5f).transform;
        mg.camDefault = Obj("CamDefault", mg.animBottle, 0, 0.5f, -2).transform;
        return StandIn.Prefab(mg);
    }

    static MiniGame HorsePrefab()
    {
        // GunPlacer is added first, and HorseRace joins it on the same object, which the next line
        // relies on.
        var hr = Add<GunPlacer>("HorseRace").gameObject.AddComponent<HorseRace>();
        hr.GetComponent<GunPlacer>().gunTransform = Obj("GunAnchor", hr).transform;
        hr.raceEndPos = 60;
        hr.distanceBetweenHorses = 2;
        hr.buttonForce = 300;
        hr.minSpeed = 4;
        hr.startHorseTransform = Obj("HorseStart", hr).transform;
        GameObject buttons = Obj("Buttons", hr);
        hr.buttons = Enumerable.Range(0, 4).Select(i =>
        {
            // i is the Select lambda's own parameter, so each button passes its own index; all
            // four start hidden.
            Button b = Btn("Button" + i, buttons.transform, () => hr.OnPressButton(i));
            b.gameObject.SetActive(false);
            return b;
        }).ToArray();
        hr.camHolder = CamHolder(hr, -3, 2, -4);
        hr.bgCard = Obj("BGCard", hr).transform;
        hr.bgCard.gameObject.AddComponent<BGCard>();
        hr.defaultCamPos = Obj("CamTarget", hr, -4, 2, -6).transform;
        hr.defaultCamPos.localRotation = Quaternion.Euler(10, 30, 0);
        // Two ground sets 20 apart at x 0 and 20, matching the groundHorizontalLength of 20 given
        // to each repeating background.
        Transform[] sets = Enumerable.Range(0, 2).Select(i => Model("BGSet" + i, hr, Color.green, 20 * i, 0, 5).transform).ToArray();
        // Append returns a new sequence and leaves sets unchanged, so BackGroundSets and
        // importantSetPosition hold only the two ground sets.
        foreach (Transform set in sets.Append(Model("Background", hr, Color.blue, 0, 5, 20).transform))
        {
            var bg = set.gameObject.AddComponent<RepeatingBG>();
            bg.groundHorizontalLength = 20;
            bg.bonusSpace = 5;
            bg.importantSetPosition = sets;
            // Only the far Background at (0, 5, 20) is flagged.
            bg.isBackGround = set.name == "Background";
        }
        hr.BackGroundSets = sets;

        var horse = Add<HorsePlayer>("Horse");
        var rb = horse.gameObject.AddComponent<Rigidbody2D>();
        rb.gravityScale = 0;
        // No gravity, with drag 1 so a horse slows without pushes.
        rb.drag = 1;
        horse.character = Characters("Character", horse);
        horse.gunHolder = Obj("GunHolder", horse, 0, 1.5f).transform;
        horse.horseAnim = Anim(Model("HorseModel", horse, Color.black).gameObject, null);
        hr.horsePrefab = StandIn.Prefab(horse.gameObject);
        return StandIn.Prefab(hr);
    }

    static MiniGame TrainPrefab()
    {
        var wr = Add<GunPlacer>("TrainRace").gameObject.AddComponent<WheelRoll>();
        // The train race's gun sits 2 above the race object's origin.
        wr.GetComponent<GunPlacer>().gunTransform = Obj("GunAnchor", wr, 0, 2).transform;
        wr.camHolder = CamHolder(wr, 0, 3, -8);
        wr.wheel = Model("Wheel", wr, Color.gray, 0, -2, -2).transform;
        wr.pushForce = 2;
        wr.distanceBetweenTains = 3;
        wr.raceEndPos = 40;
        wr.bgCard = Obj("BGCard", wr).transform;
        wr.bgCard.gameObject.AddComponent<BGCard>();

        var train = Add<TrainPosition>("Train");
        train.character = Characters("Character", train);
        // Front and back wheels sit 1 either side of the train, with a big wheel radius of 0.5.
        train.bigWheels = new[] { Model("WheelFront", train, Color.gray, 1).transform, Model("WheelBack", train, Color.gray, -1).transform };
        train.bigRayon = 0.5f;
        train.smoke = Add<ParticleSystem>("Smoke", train, 0, 2);
        wr.trainPrefab = StandIn.Prefab(train.gameObject);
        return StandIn.Prefab(wr);
    }
}
