/*
 * Builds both scenes in code and registers them by name, so that SceneManager.LoadScene("Menu") or
 * ("Game") runs the matching builder. Obj, Add, Objs and Bar create named GameObjects, and Program
 * later finds several of them with GameObject.Find. The game builder creates the managers and UI
 * first, then the player, because the shop, the ally template and the cub all take parts of the
 * player. After that come the bots, food and lake. Inactive holders keep templates and hidden
 * panels out of play until something shows or copies them.
 */
using System;
using LANRIDOR;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "Menu" and "Game" scenes that a Unity project would hold, built in code: the objects and
/// components with their inspector values. Art is left out (blank sprites and materials).
/// </summary>
public static class Scenes
{
    /// <summary>
    /// In the shown code this constant's only use is GBNHZinit.cloudAdsId.
    /// </summary>
    public const string Book = "balance";

    /// <summary>
    /// Must run before any LoadScene call; Program calls it just before loading "Menu".
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("Menu", BuildMenu);
        Engine.RegisterScene("Game", BuildGame);
    }

    /// <summary>
    /// Passing false to SetParent keeps the new object's local position at zero relative to its
    /// parent. An inactive object keeps its components from running until it is activated.
    /// </summary>
    public static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Every call makes a fresh object named after its purpose, which is the name GameObject.Find
    /// looks up later.
    /// </summary>
    public static T Add<T>(string name, Transform parent = null) where T : Component
    {
        return Obj(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// Names get the index appended, so a count of 3 gives "StarOpened0", "StarOpened1" and
    /// "StarOpened2".
    /// </summary>
    static GameObject[] Objs(string name, int count, Transform parent)
    {
        var objs = new GameObject[count];
        for (int i = 0; i < count; i++)
            objs[i] = Obj(name + i, parent);
        return objs;
    }

    /// <summary>
    /// The bar's Image sits on the same object as the StatBar.
    /// </summary>
    static StatBar Bar(string name, Transform parent)
    {
        var bar = Add<StatBar>(name, parent);
        bar.image = bar.gameObject.AddComponent<Image>();
        return bar;
    }

    static void BuildMenu()
    {
        var canvas = Add<Canvas>("Canvas").transform;
        Obj("PanelTop", canvas);
        var main = Obj("PanelMain", canvas);
        main.AddComponent<RectTransform>();
        Add<MainMenuView>("MainMenuView");

        var menu = Add<MenuManager>("MenuManager");
        // Three buttons numbered 1 to 3; each button's flag arrays are sized to that same count.
        menu.levelButtons = new LevelButton[3];
        for (int i = 0; i < menu.levelButtons.Length; i++)
        {
            var go = Obj("Level" + (i + 1), main.transform);
            go.AddComponent<Image>();
            var button = go.AddComponent<LevelButton>();
            // The listener is bound to this button's LoadLevel; Program invokes it for the button
            // whose levelNumber is 1.
            go.AddComponent<Button>().onClick.AddListener(button.LoadLevel);
            button.levelNumber = i + 1;
            button.textLevelNumber = Add<Text>("Number", go.transform);
            button.spriteButtonOpened = new Sprite();
            button.spriteButtonLocked = new Sprite();
            button.locker = Add<Image>("Locker", go.transform);
            button.needInfo = Obj("NeedInfo", go.transform);
            button.buyLevel = Obj("BuyLevel", go.transform);
            button.starsBack = Obj("StarsBack", go.transform);
            button.starsOpened = Objs("StarOpened", 3, go.transform);
            button.starsLocked = Objs("StarLocked", 3, go.transform);
            button.needInfoFlags = new bool[menu.levelButtons.Length];
            button.buyLevelFlags = new bool[menu.levelButtons.Length];
            menu.levelButtons[i] = button;
        }

        // One counter text per CounterType value, named "Counter" plus the value; Program reads
        // the one named "CounterScores".
        foreach (CounterType type in Enum.GetValues(typeof(CounterType)))
            Add<Text>("Counter" + type, main.transform).gameObject.AddComponent<CounterUpdater>().counterType = type;

        var daily = Add<DailyReward>("DailyReward", canvas);
        daily.todayImage = Add<Image>("Today", daily.transform);
        // Seven day images, each given its own blank sprite.
        daily.dayImages = new Image[7];
        for (int i = 0; i < daily.dayImages.Length; i++)
        {
            daily.dayImages[i] = Add<Image>("Day" + (i + 1), daily.transform);
            daily.dayImages[i].sprite = new Sprite();
        }

        var settings = Add<SettingsManager>("SettingsManager", canvas);
        settings.soundSlider = Add<Slider>("SoundSlider", settings.transform);
        settings.musicSlider = Add<Slider>("MusicSlider", settings.transform);
    }

    static void BuildGame()
    {
        Add<GBNHZinit>("GBNHZinit").cloudAdsId = Book;
        Add<LANRIDORFlurry>("LANRIDORFlurry");

        // The "MainCamera" tag is what Camera.main looks for.
        var camera = Add<Camera>("Main Camera");
        camera.gameObject.tag = "MainCamera";
        var mapCamera = Add<Camera>("Map Camera");
        // The map camera is orthographic with size 20 and starts inactive.
        mapCamera.orthographic = true;
        mapCamera.orthographicSize = 20;
        mapCamera.gameObject.SetActive(false);

        var canvas = Add<Canvas>("Canvas").transform;
        var ui = canvas.gameObject.AddComponent<UIController>();
        // The "Money" text is read by Program and is also handed to GameManager as textScores.
        ui.moneyText = Add<Text>("Money", canvas);
        ui.metersText = Add<Text>("Meters", canvas);
        ui.killedText = Add<Text>("Killed", canvas);
        ui.alliesText = Add<Text>("Allies", canvas);
        ui.totalMetersText = Add<Text>("TotalMeters", canvas);
        ui.totalKilledText = Add<Text>("TotalKilled", canvas);
        ui.totalSpawnedText = Add<Text>("TotalSpawned", canvas);
        ui.totalScoreText = Add<Text>("TotalScore", canvas);

        var missionManager = Add<MissionManager>("MissionManager", canvas);
        // Program prints these two texts as the task line.
        missionManager.taskNameText = Add<Text>("TaskName", missionManager.transform);
        missionManager.taskProgressText = Add<Text>("TaskProgress", missionManager.transform);
        // The mission draws on three task types; Eat is the one EatAbility reports for the player.
        var mission = Add<Mission>("Mission");
        mission.taskTypes = new[] { TaskType.Eat, TaskType.KillPeacefulAnimal, TaskType.KillPredator };
        mission.difficulty = 3;

        var gm = Add<GameManager>("GameManager");
        gm.cameraMain = camera;
        gm.otherCamera = mapCamera;
        gm.backgroundCamImage = Obj("Background", canvas, false).AddComponent<RawImage>();
        gm.noMoneyPanel = Obj("NoMoneyPanel", canvas, false);
        gm.loadingPanel = Obj("LoadingPanel", canvas);
        gm.infoText = Add<Text>("Info", canvas);
        gm.textScores = ui.moneyText;
        gm.levelReward = Add<Text>("LevelReward", canvas);
        gm.starsEnabled = Objs("StarEnabled", 3, canvas);
        gm.starsDisabled = Objs("StarDisabled", 3, canvas);
        gm.mapMarksContainer = Obj("MapMarks").transform;
        gm.soundEffects = Add<AudioSource>("Sounds");
        gm.music = Add<AudioSource>("Music");
        gm.cameraAudioListener = camera.gameObject.AddComponent<AudioListener>();

        // The shop panel hangs under GameManager, not the canvas, and starts hidden.
        var shopPanel = Obj("ShopPanel", gm.transform, false);
        // The player is built before the shop and the bots, because BuildShop takes its
        // SprintAbility and the ally and cub take its GetAllysAbility and MakeChildAbility.
        var player = BuildPlayer(canvas);
        BuildShop(shopPanel.transform, player);
        // One panel per game state; only Shop and Map leave useMainCam false. Tutorial is the
        // seventh entry, which the next line depends on.
        gm.panels = new[]
        {
            Panel(GameManager.GameState.Game, Obj("GamePanel", canvas)),
            Panel(GameManager.GameState.Pause, Obj("PausePanel", canvas, false)),
            Panel(GameManager.GameState.Shop, shopPanel, false),
            Panel(GameManager.GameState.Win, Obj("WinPanel", canvas, false)),
            Panel(GameManager.GameState.Lose, Obj("LosePanel", canvas, false)),
            Panel(GameManager.GameState.Map, Obj("MapPanel", canvas, false), false),
            Panel(GameManager.GameState.Tutorial, Obj("TutorialPanel", canvas, false)),
        };
        // Indexes panels[6], so reordering the array would put the tutorial button on another
        // panel. Program clicks this button to leave the tutorial.
        Add<Button>("TutorialOk", gm.panels[6].gameObjects[0].transform).onClick.AddListener(gm.ExitTutorial);

        Add<RecordsCounter>("RecordsCounter");
        var rewards = Add<GameRewardsController>("GameRewardsController");
        // A single reward named "daily" worth 50.
        rewards.rewards.Add(new GameRewardsController.Reward("daily", 50));
        // Prefab assets: kept under an inactive holder, so they are not in play themselves.
        var assets = Obj("Prefabs", null, false).transform;
        // Both food prefabs are built under the inactive holder, so they only serve as templates.
        var cloud = Add<CloudHelper>("CloudHelper");
        cloud.loadFoodParameters = true;
        cloud.foodPrefabs = new System.Collections.Generic.List<Food> { FoodPiece("Berry", Vector3.zero, assets), FoodPiece("Mushroom", Vector3.zero, assets) };

        var prefabs = Add<GamePrefabs>("GamePrefabs");
        // The health-bar prefab is a canvas holding Back with a Fill image.
        var healthBar = Add<Canvas>("CanvasHealthBar", assets);
        Add<Image>("Fill", Obj("Back", healthBar.transform).transform);
        prefabs.canvasHealthBar = healthBar;
        prefabs.bloodParticles = new[] { Obj("Blood", assets) };
        prefabs.childGrowUpParticles = Obj("GrowUp", assets);
        // The two car points sit at x -40 and x 40, both at z 30; the car bot starts on the first
        // one.
        prefabs.carPoints = new[] { Obj("CarPointA").transform, Obj("CarPointB").transform };
        prefabs.carPoints[0].position = new Vector3(-40, 0, 30);
        prefabs.carPoints[1].position = new Vector3(40, 0, 30);

        var stats = Add<BotStatsController>("BotStatsController");
        // One stats row for PredatorSmall, giving health 40 to 60, attack 4 to 6 and speed 2 to 3;
        // the wolf's CustomizeStatsAbilities is set to this type.
        stats.parameters = new[]
        {
            new MobParameters { type = MobType.PredatorSmall, minHealth = 40, maxHealth = 60, minAttack = 4, maxAttack = 6, minSpeed = 2, maxSpeed = 3, minAttackSpeed = 1, maxAttackSpeed = 1 },
        };
        Add<BotManager>("BotManager");

        // The deer is peaceful, while wolf, bear and tiger are predators, and bear and tiger also
        // get NeutralAbility and BossAbility.
        BuildBot("Deer", new Vector3(4, 0, 8), false);
        var wolf = BuildBot("Wolf", new Vector3(-12, 0, 24), true);
        var wolfStats = wolf.gameObject.AddComponent<CustomizeStatsAbilities>();
        wolfStats.Type = MobType.PredatorSmall;
        wolfStats.animal = wolf;
        BuildBot("Bear", new Vector3(25, 0, -5), true, typeof(NeutralAbility));
        BuildBot("Tiger", new Vector3(-30, 0, -30), true, typeof(BossAbility));
        var car = BuildBot("Car", prefabs.carPoints[0].position, false, typeof(CarAbility));
        // DestroyImmediate removes the component at once instead of at frame end, so later
        // GetComponent calls no longer find it.
        UnityEngine.Object.DestroyImmediate(car.GetComponent<PeacefulAbility>());
        // The car moves at 8 instead of the bot default of 3.
        car.GetComponent<MoveAbility>().moveSpeed = 8;
        var ally = BuildBot("Ally", Vector3.zero, true, typeof(AllyAbility));
        // The ally keeps the AttackAbility it got as a predator but loses the aggression.
        UnityEngine.Object.DestroyImmediate(ally.GetComponent<AgressiveAbility>());
        var allyPrefab = player.GetComponent<GetAllysAbility>().allyPrefab = ally.GetComponent<AllyAbility>();
        // This is the ally's own Trigger child, created by BuildBot.
        allyPrefab.triggerCollider = ally.GetComponentInChildren<PlayerTriggerCollider>();
        allyPrefab.allyDefenseRadius = 15;
        // A mask of 1 selects only layer 0.
        allyPrefab.allyDefenseMask = 1;
        // Under the inactive holder the ally is out of play and serves only as the template that
        // GetAllysAbility copies.
        ally.transform.SetParent(assets, false);
        // The cub starts on the enemy side like every bot and is switched to Ally on the next
        // line.
        var cub = BuildBot("Cub", new Vector3(2, 0, -3), false, typeof(AllyAbility), typeof(ChildAbility));
        cub.side = Animal.Side.Ally;
        cub.GetComponent<AllyAbility>().triggerCollider = cub.GetComponentInChildren<PlayerTriggerCollider>();
        var child = cub.GetComponent<ChildAbility>();
        child.parent = player.GetComponent<MakeChildAbility>();
        // The cub's home is a marker placed where the cub starts, at (2, 0, -3).
        child.home = Obj("CubHome").transform;
        child.home.position = cub.transform.position;
        // Two berries in the scene itself, at z 3 and z 6 near the origin where the player is
        // created.
        FoodPiece("Berry", new Vector3(0, 0, 3), null);
        FoodPiece("Berry", new Vector3(0.5f, 0, 6), null);
        // The lake is a trigger sphere of radius 6 at (30, 0, -30) on the "Water" layer.
        var water = Add<SphereCollider>("Lake");
        water.isTrigger = true;
        water.radius = 6;
        water.gameObject.layer = LayerMask.NameToLayer("Water");
        water.transform.position = new Vector3(30, 0, -30);
    }

    /// <summary>
    /// Wraps one GameObject as the panel for a state; useMainCam is true unless passed.
    /// </summary>
    static GameManager.Panel Panel(GameManager.GameState state, GameObject go, bool useMainCam = true)
    {
        return new GameManager.Panel { state = state, gameObjects = new[] { go }, useMainCam = useMainCam };
    }

    /// <summary>
    /// Every piece has size 10 and a 0.3 sphere collider; a null parent puts it in play, and a
    /// holder parent makes it a template.
    /// </summary>
    static Food FoodPiece(string name, Vector3 position, Transform parent)
    {
        var food = Add<Food>(name, parent);
        food.size = 10;
        food.gameObject.AddComponent<SphereCollider>().radius = 0.3f;
        food.transform.position = position;
        return food;
    }

    /// <summary>
    /// Adds a child named "Trigger" carrying a trigger sphere of the given radius.
    /// </summary>
    static PlayerTriggerCollider Trigger(Transform parent, float radius)
    {
        var trigger = Add<PlayerTriggerCollider>("Trigger", parent);
        var sphere = trigger.gameObject.AddComponent<SphereCollider>();
        sphere.isTrigger = true;
        sphere.radius = radius;
        return trigger;
    }

    /// <summary>
    /// The player uses a CharacterController, not a Rigidbody. One radius-2 trigger is shared by
    /// attack, super attack, swim, sink and eat.
    /// </summary>
    static Player BuildPlayer(Transform canvas)
    {
        var go = Obj("Player");
        go.AddComponent<CharacterController>().radius = 0.5f;
        go.AddComponent<Animator>();
        var player = go.AddComponent<Player>();
        player.size = 10;
        var trigger = Trigger(go.transform, 2);

        go.AddComponent<MoveAbility>().refreshTime = 0.1f;
        // Each stat gets its own bar on the canvas through Stat.
        Stat(go.AddComponent<Health>(), Bar("HealthBar", canvas));
        Stat(go.AddComponent<Satiety>(), Bar("SatietyBar", canvas));
        Stat(go.AddComponent<WaterStat>(), Bar("WaterBar", canvas));
        Stat(go.AddComponent<Sleepinness>(), Bar("SleepBar", canvas));
        go.AddComponent<SleepAbility>();
        Stat(go.AddComponent<Endurance>(), Bar("EnduranceBar", canvas));
        var attack = go.AddComponent<AttackAbility>();
        attack.trigger = trigger;
        attack.enemyHealthBar = Bar("EnemyHealthBar", canvas);
        // Six damage levels rising by 4, from 10 up to 30.
        attack.perLevelDamage = new[] { 10f, 14f, 18f, 22f, 26f, 30f };
        var super = go.AddComponent<SuperAttackAbility>();
        super.triggerCollider = trigger;
        super.buttonCoolDown = Add<ButtonCoolDown>("SuperAttackButton", canvas);
        super.buttonCoolDown.button = super.buttonCoolDown.gameObject.AddComponent<Button>();
        // The super attack button calls Act directly.
        super.buttonCoolDown.button.onClick.AddListener(super.Act);
        super.PoisonCloud = Obj("PoisonCloud", go.transform, false);
        var speed = go.AddComponent<AttackSpeedAbility>();
        speed.attackAbility = attack;
        var sprint = go.AddComponent<SprintAbility>();
        // Three sprint levels with multipliers of 1.5, 1.75 and 2.
        sprint.perLevelSpeedMultipliers = new[] { 1.5f, 1.75f, 2f };
        sprint.button = Add<Button>("SprintButton", canvas);
        var swim = go.AddComponent<SwimAbility>();
        swim.trigger = trigger;
        swim.diveButton = Obj("DiveButton", canvas, false);
        swim.controls = Obj("SwimControls", canvas, false);
        // Sprint is the only ability listed for swimming to deactivate.
        swim.abilitiesToDeactivate = new System.Collections.Generic.List<Ability> { sprint };
        go.AddComponent<SinkAbility>().trigger = trigger;
        go.AddComponent<EatAbility>().trigger = trigger;
        var spawn = go.AddComponent<SpawnAllies>();
        Stat(spawn, Bar("AlliesBar", canvas));
        // The allies panel is filled by SpawnAllies; GetAllysAbility makes an ally each time that
        // panel is full.
        spawn.baseRegeneration = 2;
        go.AddComponent<SizeOfPackAbility>();
        go.AddComponent<AllyHealthAbility>();
        go.AddComponent<GetAllysAbility>();
        go.AddComponent<SplashBloodAbility>();
        go.AddComponent<MakeChildAbility>().childsTimerBar = Add<Image>("ChildsTimer", canvas);
        var knight = go.AddComponent<KnightCustomizeAbility>();
        var mannequin = go.AddComponent<Mannequin>();
        // This mannequin is marked as the main one and uses the knight customisation.
        mannequin.isMain = true;
        mannequin.mainCustomize = knight;
        return player;
    }

    static void Stat(StatAbility stat, StatBar bar)
    {
        stat.statBar = bar;
    }

    /// <summary>
    /// Every bot gets a Rigidbody, a 0.5 sphere collider, the Enemy side, size 10, speed 3, health,
    /// path finding, peaceful behaviour, a health bar and blood splashes. Predators also get
    /// aggression and a one-level attack of 5. Extra ability types are added last, so the cub, for
    /// example, receives AllyAbility and ChildAbility on top of this set.
    /// </summary>
    static Bot BuildBot(string name, Vector3 position, bool predator, params Type[] abilities)
    {
        var go = Obj(name);
        go.transform.position = position;
        go.AddComponent<SphereCollider>().radius = 0.5f;
        go.AddComponent<Rigidbody>();
        go.AddComponent<Animator>();
        var bot = go.AddComponent<Bot>();
        bot.side = Animal.Side.Enemy;
        bot.size = 10;
        var trigger = Trigger(go.transform, 2);
        go.AddComponent<MoveAbility>().moveSpeed = 3;
        go.AddComponent<Health>();
        go.AddComponent<PathFindAbility>();
        go.AddComponent<PeacefulAbility>();
        go.AddComponent<HealthBarAbility>();
        go.AddComponent<SplashBloodAbility>();
        if (predator)
        {
            go.AddComponent<AgressiveAbility>().triggerCollider = trigger;
            var attack = go.AddComponent<AttackAbility>();
            attack.trigger = trigger;
            attack.perLevelDamage = new[] { 5f };
        }
        // AddComponent(Type) attaches each extra ability by its type.
        foreach (var ability in abilities)
            go.AddComponent(ability);
        return bot;
    }

    /// <summary>
    /// Three upgradable items, each priced 100, 200 and 300 per level, are named by strings that
    /// match the class names of the player's abilities. A buyable "Sprint" item is bound to the
    /// player's SprintAbility.
    /// </summary>
    static void BuildShop(Transform panel, Player player)
    {
        panel.gameObject.AddComponent<ShopController>();
        var skins = Add<SkinsShop>("SkinsShop", panel);
        // One skin covering values 0 to 5.
        skins.skins = new[] { new SkinsShop.Skin { minValue = 0, maxValue = 5 } };
        var shop = Add<AbilitiesShop>("AbilitiesShop", panel);
        shop.useCloudData = true;
        foreach (var ability in new[] { "Health", "AttackAbility", "Endurance" })
        {
            var item = Add<UpgradableAbility>(ability, shop.transform);
            item.abilityTypeName = ability;
            item.levelsPrices = new[] { 100, 200, 300 };
            item.nameText = Add<Text>("Name", item.transform);
            item.priceText = Add<Text>("Price", item.transform);
            item.buyButton = Add<Button>("Buy", item.transform).gameObject;
            item.bar = Bar("Bar", item.transform);
        }
        var buyable = Add<BuyableAbility>("Sprint", shop.transform);
        buyable.abilityTypeName = "SprintAbility";
        buyable.ability = player.GetComponent<SprintAbility>();
    }
}
