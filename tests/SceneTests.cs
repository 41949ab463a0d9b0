/*
 * Tests the smaller scene components one at a time: the animation helper, trigger collider,
 * cameras, touch controls, cheat taps, ad and cloud status text, analytics events, counters, level
 * buttons, daily reward, scene swapping and settings sliders. Make creates a component inside an
 * Engine.Load callback and applies the optional setup in that same call. Tap presses the mouse at
 * the left or right screen edge for one step, and Set writes private fields by reflection.
 */
using System;
using System.Linq;
using LANRIDOR;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SceneTests
{
    static T Make<T>(Action<T> set = null) where T : Component
    {
        T c = null;
        Engine.Load(() => { c = Scenes.Add<T>(typeof(T).Name); set?.Invoke(c); });
        return c;
    }

    static GameObject Off(string n) => Scenes.Obj(n, null, false);
    static void Load(string s) { SceneManager.LoadScene(s); Engine.Step(); }
    static string Scene => SceneManager.GetActiveScene().name;
    static System.Collections.Generic.List<string> Events => Analytics.MonoSingleton<Analytics.Flurry>.Instance.events;
    /// <summary>
    /// The expected event text when name, key and value are the same string: Ev("X") gives "X
    /// {X=X}".
    /// </summary>
    static string Ev(string s) => s + " {" + s + "=" + s + "}";

    static void Tap(bool left)
    {
        // x = 9 is the left edge and x = 1270 the right edge.
        Input.mousePosition = new Vector3(left ? 9 : 1270, 0);
        Input.PressMouseButton(0);
        Engine.Step();
    }

    static void Taps(int n)
    {
        // Even indices tap left and odd ones tap right, so Taps(n) alternates, starting on the
        // left.
        for (int i = 0; i < n; i++)
            Tap(i % 2 == 0);
    }

    static CheatsFullVersion Cheats(bool buttons)
    {
        GBNHZinit.hasCheats = true;
        // The debug buttons are created inactive, so their activation can be observed.
        return Make<CheatsFullVersion>(c => { if (buttons) { c.AddMoneyButton = Off("Add"); c.ClearDataButton = Off("Clear"); } });
    }

    static void Set(object o, string f, object v) => o.GetType().GetField(f, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(o, v);

    static TestAds Ads(string book, bool sdk) => Make<TestAds>(t =>
    {
        if (sdk) Scenes.Add<GBNHZinit>("GBNHZinit");
        Set(t, "loadingPanel", Scenes.Obj("Loading", t.transform));
        Set(t, "charText", Scenes.Add<Text>("Chars", t.transform));
        Set(t, "bookId", book);
    });

    /// <summary>
    /// Builds an action with speed 2 and no events. interrupt and mustEnd decide whether a running
    /// action may be replaced.
    /// </summary>
    static CharacterAction Act(string n, bool interrupt, bool mustEnd = false) =>
        new CharacterAction { name = n, animationName = n, interrupt = interrupt, mustEnd = mustEnd, speed = 2, events = new CharacterAction.AnimationEvent[0] };

    static AnimationsHelper Legacy(params CharacterAction[] acts) => Make<AnimationsHelper>(h =>
    {
        var an = Scenes.Add<Animation>("L", h.transform);
        foreach (var a in acts)
            an.AddClip(an.clip = new AnimationClip { name = a.name }, a.name);
        h.actions = acts;
        h.currentAction = acts[0];
    });

    [Fact]
    public void AnimationsHelper_animator_or_legacy_actions_with_events()
    {
        Play.Reset();
        // With an Animator present, SetBool and SetTrigger go straight to the animator's
        // parameters and triggers.
        var h = Make<AnimationsHelper>(x => Scenes.Add<Animator>("M", x.transform));
        h.SetBool("run", true);
        h.SetTrigger("bite");
        Assert.Equal(true, h.animator.parameters["run"]);
        Assert.Equal("bite", h.animator.triggers.Single());
        var bite = Act("bite", true);
        h = Legacy(Act("idle", false), bite, Act("eat", false));
        h.gameObject.AddComponent<GameSceneFlurryEvents>();
        bite.events = new[] { new CharacterAction.AnimationEvent { go = h.gameObject, functionName = "ReviewButtonClick" } };
        // Triggering bite must play it at speed 2, make it the current action and fire its event,
        // which calls ReviewButtonClick on the helper's own object.
        h.SetTrigger("bite");
        Assert.True(h.animation.IsPlaying("bite"));
        Assert.Equal(2, h.animation["bite"].speed);
        Assert.Same(bite, h.currentAction);
        Assert.Contains(Ev("Tap Review App PW"), Events);
        h.animation.gameObject.AddComponent<GameSceneFlurryEvents>();
        // The eat event has no go. SetBool("eat") must fire it on the component on the Animation's
        // object while bite keeps playing.
        h.actions[2].events = new[] { new CharacterAction.AnimationEvent { functionName = "MoreGamesButtonClick" } };
        h.SetBool("eat", false);
        Assert.True(h.animation.IsPlaying("bite"));
        Assert.Contains(Ev("Tap More Games PW"), Events);
        h.SetBool("idle", false);
        // By 1.6 s the helper has returned to idle.
        Engine.Run(1.6f);
        Assert.Equal("idle", h.currentAction.name);
    }

    [Fact]
    public void Legacy_action_that_must_end_is_not_interrupted()
    {
        Play.Reset();
        // die has mustEnd set, so the later hit trigger cannot replace it even though hit
        // interrupts.
        var h = Legacy(Act("idle", false), Act("die", true, true), Act("hit", true));
        h.SetTrigger("die");
        h.SetTrigger("hit");
        Assert.True(h.animation.IsPlaying("die"));
        Assert.Equal("die", h.currentAction.name);
    }

    [Fact]
    public void PlayerTriggerCollider_tracks_water_and_tells_checkers()
    {
        Play.Game();
        var s = Play.Ability<SwimAbility>();
        var l = GameObject.Find("Lake");
        Play.Place("Player", new Vector3(30, 0, -30));
        Engine.Step();
        Assert.Contains(l, s.trigger.collidedObjects);
        Assert.True(s.diveButton.activeSelf);
        Play.Place("Player", Vector3.zero);
        Engine.Step();
        Assert.DoesNotContain(l, s.trigger.collidedObjects);
        Assert.False(s.diveButton.activeSelf);
    }

    [Fact]
    public void Cameras_follow_clip_fade_limit_and_scale()
    {
        Play.Reset();
        Renderer r = null;
        var f = Make<SmoothFollow>(c =>
        {
            c.target = Scenes.Obj("T").transform;
            c.target.position = new Vector3(0, 0, 10);
            c.wallClipStartPos = Scenes.Obj("S").transform;
            c.positionDamping = 5;
            c.wallClipMask = 1;
            r = Scenes.Add<MeshRenderer>("R");
            r.sharedMaterial = new Material("m");
            c.transparentRenderers = new[] { r };
            c.transparencyByDistanceCurve = AnimationCurve.Linear(0, 1, 1, 0);
        });
        Engine.Step();
        // The target is at z = 10 with damping 5, and the first step moves the camera from 0 to z
        // = 1.
        Assert.Equal(1, f.transform.position.z, 3);
        float a = r.material.color.a;
        Engine.Run(1);
        // Alpha starts below 1 and keeps falling as the camera closes in. With wall clipping on
        // and a wall at z = 5, the camera settles at z = 2.7.
        Assert.True(r.material.color.a < a && a < 1);
        f.useWallClip = true;
        Scenes.Add<SphereCollider>("Wall").transform.position = new Vector3(0, 0, 5);
        Engine.Run(5);
        Assert.Equal(2.7f, f.transform.position.z, 2);

        var m = Make<MapCamPositionLimit>(c =>
        {
            c.gameObject.AddComponent<Camera>().orthographicSize = 20;
            c.transform.position = new Vector3(0, 30, 0);
            (c.limitA = Scenes.Obj("A").transform).position = new Vector3(-50, 0, -50);
            (c.limitB = Scenes.Obj("B").transform).position = new Vector3(50, 0, 50);
            (c.player = Scenes.Obj("P").transform).position = new Vector3(100, 0, -100);
        });
        var s = Make<CameraRigAgeScaler>(c =>
        {
            var g = Scenes.Obj("Pup");
            var age = c.ageAbility = g.AddComponent<AgeAbility>();
            age.ages = new[] { new AgeAbility.Age(), new AgeAbility.Age { scale = 2 } };
            age.level = 1;
            g.AddComponent<Animal>();
        });
        Engine.Step();
        // With limits at ±50 and the player at (100, -100), the map camera must end at (40, 30,
        // -40), kept inside the limits at its height of 30. Age level 1 has scale 2, so the rig
        // scales to 2.
        Assert.Equal(new Vector3(40, 30, -40), m.transform.position);
        Assert.Equal(Vector3.one * 2, s.transform.localScale);
    }

    [Fact]
    public void ControlsPanel_drag_gives_steering_vector_that_turns_the_player()
    {
        Play.Game();
        var c = Make<ControlsPanel>();
        var p = new PointerEventData(null) { position = new Vector2(500, 300) };
        c.PointerDown(p);
        p.position = new Vector2(450, 320);
        c.Drag(p);
        p.position = new Vector2(420, 320);
        c.Drag(p);
        Engine.Step();
        // The total drag from the press point is (-80, +20). The expected vector flips the signs
        // and scales by 5/720, giving about (0.556, -0.139). On the next step, with no new drag,
        // it is zero.
        Assert.Equal(new Vector3(5 * 80 / 720f, -5 * 20 / 720f), c.currentVector);
        Assert.True(c.active);
        Engine.Step();
        Assert.Equal(Vector3.zero, c.currentVector);
        c.PointerExit(p);
        Assert.False(c.active);
        c.PointerDown(p);
        // Ten drags of 30 px to the left must turn the player to a yaw between 1 and 90 degrees.
        for (int i = 0; i < 10; i++)
        {
            p.position -= new Vector2(30, 0);
            c.Drag(p);
            Engine.Step();
        }
        Assert.InRange(Player.Instance.transform.eulerAngles.y, 1, 90);
    }

    [Fact]
    public void Age_upgrade_rescales_the_camera_rig()
    {
        Play.Game();
        AgeAbility age = null;
        var s = Make<CameraRigAgeScaler>(c =>
        {
            age = c.ageAbility = Player.Instance.gameObject.AddComponent<AgeAbility>();
            age.ages = new[] { new AgeAbility.Age(), new AgeAbility.Age { scale = 2 } };
        });
        Engine.Step();
        Assert.Equal(Vector3.one, s.transform.localScale);
        age.level = 1;
        // UpdateLevel must apply level 1's scale of 2 to the rig at once.
        age.UpdateLevel();
        Assert.Equal(Vector3.one * 2, s.transform.localScale);
    }

    [Fact]
    public void Cheat_code_ten_alternating_taps_show_debug_buttons_or_pay()
    {
        Play.Reset();
        var c = Cheats(true);
        // Nine alternating taps do nothing. The tenth, on the right, shows both debug buttons and
        // saves CheatsActivated. In the game scene, where the cheats have no buttons, the same
        // code pays 10000 money.
        Taps(9);
        Assert.False(c.AddMoneyButton.activeSelf);
        Tap(false);
        Assert.True(c.AddMoneyButton.activeSelf && c.ClearDataButton.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("CheatsActivated"));
        Play.Game();
        Cheats(false);
        Taps(10);
        Assert.Equal("10000", Play.Text("Money"));
    }

    [Fact]
    public void Cheat_taps_out_of_order_too_slow_or_disabled_reset_the_count()
    {
        Play.Reset();
        var c = Cheats(true);
        // Each of these resets the count: a tenth tap on the wrong side, two taps on the same side
        // in a row, and a 3.1 s pause. Ten taps with hasCheats off do nothing, and only the final
        // clean run shows the button.
        Taps(9);
        Tap(true);
        Taps(8);
        Tap(false);
        Tap(false);
        Taps(9);
        Engine.Run(3.1f);
        Tap(false);
        GBNHZinit.hasCheats = false;
        Taps(10);
        Assert.False(c.AddMoneyButton.activeSelf);
        GBNHZinit.hasCheats = true;
        Taps(10);
        Assert.True(c.AddMoneyButton.activeSelf);
    }

    [Fact]
    public void Ads_activator_and_TestAds_report_restart_reward()
    {
        Play.Reset();
        var ad = Off("Banner");
        // Activation must leave the inactive banner active even though the array starts with a
        // null entry.
        Make<AdsActivator>(a => a.ads = new[] { null, ad });
        Assert.True(ad.activeSelf);
        // With the GBNHZinit object and Scenes.Book, one step hides the loading panel and fills
        // Chars with the book listing. Reward replaces the text with "Reward", and Restart shows
        // loading again and then loads Menu.
        var t = Ads(Scenes.Book, true);
        var p = GameObject.Find("Loading");
        Engine.Step();
        Assert.False(p.activeSelf);
        var s = Play.Text("Chars");
        Assert.Contains("Не загружены", s);
        Assert.Contains("1 - Bear (7) <color=red>150</color>\n2 - Fox", s);
        t.Reward();
        Assert.Equal("Reward\n", Play.Text("Chars"));
        t.Restart();
        Assert.True(p.activeSelf);
        Engine.Step();
        Assert.Equal("Menu", Scene);
    }

    [Fact]
    public void TestAds_waits_for_ads_and_reports_only_its_missing_book()
    {
        Play.Reset();
        // The cloud folder points at the test output directory, and the book is CloudData with no
        // SDK object. After 0.1 s the loading panel is still shown and Chars holds exactly the
        // expected status lines.
        LANRIDORCloud.folder = AppContext.BaseDirectory;
        Ads("CloudData", false);
        Engine.Run(0.1f);
        Assert.Equal("Загрузка данных..\n<color=red>Облако недоступно</color>\nДанных в файле нет\n", Play.Text("Chars"));
        Assert.True(GameObject.Find("Loading").activeSelf);
    }

    [Fact]
    public void Analytics_flurry_events_and_scene_buttons()
    {
        Play.Game();
        Assert.Contains(Ev("Init Flurry for game "), Events);
        var e = Scenes.Add<GameSceneFlurryEvents>("E");
        e.MoreGamesButtonClick();
        e.ReviewButtonClick();
        var f = LANRIDORFlurry.Instance;
        f.pSetEventNameKeyVal("Level", "n", "2");
        f.pBeginTimedEvent("Swim");
        f.pEndTimedEvent("Swim");
        // The last five events must be the two button taps, the keyed Level event and the begin
        // and end of the timed Swim event, in call order.
        Assert.Equal(new[] { Ev("Tap More Games PW"), Ev("Tap Review App PW"), "Level {n=2}", "begin Swim", "end Swim" }, Events.Skip(Events.Count - 5));
    }

    [Fact]
    public void Counters_show_saved_values_in_menu_and_game_top_panel_off()
    {
        Play.Reset();
        PlayerPrefs.SetInt("scores", 120);
        PlayerPrefs.SetInt("crystals", 7);
        PlayerPrefs.SetInt("xp", 9);
        Load("Menu");
        Assert.Equal("120 7 9", Play.Text("CounterScores") + " " + Play.Text("CounterCrystals") + " " + Play.Text("CounterXp"));
        // Find returns null for a missing or inactive object, so the top panel must not be active
        // in the menu.
        Assert.Null(GameObject.Find("PanelTop"));
        var gm = Play.Game();
        // A CounterUpdater on a new Text must show the 40 added money after one step.
        var c = Make<Text>(x => x.gameObject.AddComponent<CounterUpdater>());
        gm.AddMoney(40);
        Engine.Step();
        Assert.Equal("40", c.text);
    }

    [Fact]
    public void LevelButton_shows_menu_stars_and_loads_level()
    {
        Play.Reset();
        PlayerPrefs.SetInt("levelStars1", 2);
        Load("Menu");
        var b = Play.Get<LevelButton>("Level1");
        Assert.Equal("1", b.textLevelNumber.text);
        // levelStars1 = 2 lights the first two of three stars, and levelMax is saved as 3.
        Assert.Equal(new[] { true, true, false }, b.starsOpened.Select(o => o.activeSelf));
        Assert.Equal(3, PlayerPrefs.GetInt("levelMax"));
        Play.Click("Level2");
        Engine.Step();
        Assert.Equal(2, PlayerPrefs.GetInt("levelCurrent"));
        Assert.Equal("Game", Scene);
    }

    [Fact]
    public void LevelButton_locked_after_a_level_without_stars()
    {
        Play.Reset();
        PlayerPrefs.SetInt("levelStars1", 1);
        PlayerPrefs.SetInt("levelStars3", 3);
        Load("Menu");
        // Level 2 keeps its number because level 1 has stars. Level 3, which follows star-less
        // level 2, is locked: no number, disabled button and no stars, even with levelStars3 set
        // to 3.
        Assert.Equal("2", Play.Get<LevelButton>("Level2").textLevelNumber.text);
        var b = Play.Get<LevelButton>("Level3");
        Assert.Equal("", b.textLevelNumber.text);
        Assert.False(b.GetComponent<Button>().enabled || b.starsBack.activeSelf || b.starsOpened.Any(o => o.activeSelf));
        b.buyLevelFlags[2] = true;
        // With buyLevelFlags[2] set, SetStars(-1) must show the buy option and hide the needInfo
        // hint.
        b.SetStars(-1);
        Assert.True(b.buyLevel.activeSelf);
        Assert.False(b.needInfo.activeSelf);
    }

    [Fact]
    public void DailyReward_moves_on_each_day_and_wraps()
    {
        Play.Reset();
        // Day numbers are OLE Automation dates, and the first visit stores today. A first day of
        // today, 1 day back, 9 days back or 1 day ahead must select day image 0, 1, 2 and 0
        // respectively.
        int d = (int)DateTime.Today.ToOADate();
        Load("Menu");
        Assert.Equal(d, PlayerPrefs.GetInt("dailyRewardFirstDay"));
        foreach (var (f, n) in new[] { (d, 0), (d - 1, 1), (d - 9, 2), (d + 1, 0) })
        {
            PlayerPrefs.SetInt("dailyRewardFirstDay", f);
            Load("Menu");
            var r = Play.Get<DailyReward>("DailyReward");
            Assert.Same(r.dayImages[n].sprite, r.todayImage.sprite);
        }
    }

    [Fact]
    public void SceneSwaper_loads_next_scene_and_wraps()
    {
        Play.Menu();
        foreach (var n in new[] { "Game", "Menu" })
        {
            // Starting from Menu, NextScene loads Game and then wraps back to Menu.
            Make<SceneSwaper>().NextScene();
            Engine.Step();
            Assert.Equal(n, Scene);
        }
    }

    [Fact]
    public void SettingsManager_puts_saved_volumes_into_sliders()
    {
        Play.Reset();
        PlayerPrefs.SetFloat("soundVolume", .3f);
        PlayerPrefs.SetFloat("musicVolume", .6f);
        Load("Menu");
        // Saved volumes load into the sliders. A fresh Play.Menu with no saved music volume shows
        // the music slider at 1.
        Assert.Equal(.3f, Play.Get<Slider>("SoundSlider").value);
        Assert.Equal(.6f, Play.Get<Slider>("MusicSlider").value);
        Play.Menu();
        Assert.Equal(1, Play.Get<Slider>("MusicSlider").value);
    }
}
