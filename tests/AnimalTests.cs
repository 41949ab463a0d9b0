/*
 * Exercises animal abilities in the loaded game scene: hunger, thirst, sleepiness and endurance
 * stats, melee and super attacks, swimming, bot behaviour, allies, children, food and the
 * deactivator set that every ability shares. Most facts start with Calm, then move objects with
 * Play.Place, advance the engine with Engine.Step or Engine.Run, and assert on ability values, UI
 * fill amounts and PlayerPrefs. The helpers V, A, Ab, T and D shorten lookups by object name, and
 * Ab and D default to the player. Several tests rely on values checked in
 * Cloud_values_reach_each_ability, such as the player's maximum health of 120 and a super attack
 * damage of 80.
 */
using LANRIDOR;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AnimalTests
{
    /// <summary>
    /// Builds a point on the ground plane with y fixed at 0, so every placement in these tests is
    /// at height zero.
    /// </summary>
    static Vector3 V(float x, float z) => new Vector3(x, 0, z);
    static Animal A(string n) => Play.Get<Animal>(n);
    /// <summary>
    /// Looks up ability T on the Animal object with the given name. The name defaults to the
    /// player.
    /// </summary>
    static T Ab<T>(string n = "Player") where T : class => Play.Ability<T>(n);
    static Transform T(string n) => GameObject.Find(n).transform;
    /// <summary>
    /// Straight-line distance between two named objects. When the second name is left out, the
    /// distance is measured to the player.
    /// </summary>
    static float D(string a, string b = "Player") => Vector3.Distance(T(a).position, T(b).position);

    /// <summary>
    /// Loads the game scene and moves each bot in BotManager to its own far spot. The i-th bot goes
    /// to x = 500 + 99·i at z = 500, giving 500, 599, 698 and so on, so no bot starts near the
    /// player's test area.
    /// </summary>
    static GameManager Calm()
    {
        var g = Play.Game();
        int i = 0;
        foreach (var b in BotManager.Instance.bots)
            b.transform.position = V(500 + 99 * i++, 500);
        return g;
    }

    /// <summary>
    /// Returns the player's sprint with the shop's deactivator removed, so Enable can take effect.
    /// Passing true to GetComponentInChildren lets it find the shop even while the shop is
    /// inactive.
    /// </summary>
    static SprintAbility Bought()
    {
        var s = Ab<SprintAbility>();
        s.RemoveDeactivator(GameManager.Instance.GetComponentInChildren<AbilitiesShop>(true));
        return s;
    }

    [Fact]
    public void Hunger_and_thirst_fall_then_cost_health_and_starving_loses()
    {
        var g = Calm();
        var h = Ab<Health>();
        // Runs the same checks on satiety and then on water. Each stat must drop within a second,
        // must stick at exactly 0 once emptied, and while it sits at 0 health must fall.
        foreach (var s in new StatAbility[] { Ab<Satiety>(), Ab<WaterStat>() })
        {
            Engine.Run(1);
            Assert.True(s.Value < 100);
            // Starting from 0.1, the stat empties well within the 2-second run, so both the clamp
            // at 0 and the health drain can be seen.
            s.Value = 0.1f;
            var hp = h.Value;
            Engine.Run(2);
            Assert.Equal(0, s.Value);
            Assert.True(h.Value < hp);
            // Refills the stat so the next stat's pass measures health loss from that stat alone.
            s.Value = 100;
        }
        // With satiety empty and health at 0.3, one second of starving must bring health to zero
        // and switch the game to Lose.
        Ab<Satiety>().Value = 0;
        h.Value = 0.3f;
        Engine.Run(1);
        Assert.Equal(GameManager.GameState.Lose, g.state);
    }

    [Fact]
    public void Sleepiness_forces_sleep_until_restored()
    {
        Calm();
        var s = Ab<Sleepinness>();
        var sleep = Ab<SleepAbility>();
        var p = T("Player");
        // Forward input stays held for the whole test. The z coordinate therefore freezes while
        // the player sleeps and grows again after waking.
        Input.SetAxis("Vertical", 1);
        s.Value = 5.1f;
        Engine.Run(1);
        // z is sampled after one second. Two more seconds must end in forced sleep with z
        // unchanged. After ten more, the player must be awake, must have moved on, and sleepiness
        // must be back above 90.
        var z = p.position.z;
        Engine.Run(2);
        Assert.True(sleep.sleeping);
        Assert.Equal(z, p.position.z);
        Engine.Run(10);
        Assert.False(sleep.sleeping);
        Assert.True(p.position.z > z);
        Assert.True(s.Value > 90);
    }

    [Fact]
    public void Endurance_regenerates_by_input_and_halves_speed_when_low()
    {
        Calm();
        var e = Ab<Endurance>();
        var m = Ab<MoveAbility>();
        // Emptying endurance must halve the move speed multiplier at once, with no engine step in
        // between.
        e.Value = 0;
        Assert.Equal(0.5f, m.speedMultiplyer);
        // Sets the forward axis, runs one second and returns the change in endurance, so
        // regeneration can be compared at different input strengths.
        float Gain(float axis)
        {
            Input.SetAxis("Vertical", axis);
            var v = e.Value;
            Engine.Run(1);
            return e.Value - v;
        }
        // Full forward input must give no gain. Axis 0.4 gives some gain and lifts endurance out
        // of the low band, which restores the multiplier to 1. Standing still must regenerate
        // between 1.5 and 3 times that gain.
        Assert.Equal(0, Gain(1));
        var half = Gain(0.4f);
        Assert.Equal(1f, m.speedMultiplyer);
        Assert.InRange(Gain(0), half * 1.5f, half * 3);
    }

    [Fact]
    public void Ally_panel_fills_from_zero()
    {
        Calm();
        var s = Ab<SpawnAllies>();
        Assert.Equal(0, s.Value);
        Engine.Run(5);
        // Five seconds starting from 0 must land between 8 and 12. The AlliesBar fill must equal
        // Value/100 to three decimals, so a value of 10 gives a fill of 0.1.
        Assert.InRange(s.Value, 8, 12);
        Assert.Equal(s.Value / 100, Play.Get<StatBar>("AlliesBar").fillAmount, 3);
    }

    [Fact]
    public void StatAbility_clamps_fires_thresholds_once_and_levels()
    {
        Calm();
        var e = Ab<Endurance>();
        var m = Ab<MoveAbility>();
        var bar = Play.Get<StatBar>("EnduranceBar");
        // 500 clamps to the maximum of 100, and both -10 and -5 clamp to 0. The bar reads 0 and
        // the low-endurance effect (multiplier 0.5) is on, even though two writes below zero
        // arrived.
        e.Value = 500;
        Assert.Equal(100, e.Value);
        e.Value = -10;
        e.Value = -5;
        Assert.Equal(0, e.Value);
        Assert.Equal(0, bar.fillAmount);
        Assert.Equal(0.5f, m.speedMultiplyer);
        // Passing through lowValue and 1 and ending at 50 must clear the low effect (multiplier 1)
        // and leave the bar at half.
        e.Value = e.lowValue;
        e.Value = 1;
        e.Value = 50;
        Assert.Equal(1f, m.speedMultiplyer);
        Assert.Equal(0.5f, bar.fillAmount);
        // With level 2 and maxValueMultiplier 1.5, UpdateLevel must produce maxValue 180 and
        // regeneration 12. Setting the fields alone is not what the test checks.
        e.level = 2;
        e.maxValueMultiplier = 1.5f;
        e.UpdateLevel();
        Assert.Equal(180, e.maxValue);
        Assert.Equal(12, e.regeneration);
    }

    [Fact]
    public void Attack_hits_other_side_after_delay_and_rewards_kill()
    {
        Calm();
        // The deer is placed straight ahead at z = 1, the cub to the right and the wolf to the
        // left. The first strike must land on the deer only, the wolf is struck only after the
        // deer is dead, and the cub is never hurt.
        Play.Place("Deer", V(0, 1));
        Play.Place("Cub", V(1, 0));
        Play.Place("Wolf", V(-1, 0));
        var a = Ab<AttackAbility>();
        var d = Ab<Health>("Deer");
        var w = Ab<Health>("Wolf");
        var wv = w.Value;
        var bar = a.enemyHealthBar;
        a.level = 2;
        a.UpdateLevel();
        // Damage is delayed. One step after Act the deer is still at 100, and after 0.3 s it is at
        // 82, so the level-2 strike deals 18.
        a.Act();
        Engine.Step();
        Assert.Equal(100, d.Value);
        Engine.Run(0.3f);
        Assert.Equal(82, d.Value);
        Assert.Equal(wv, w.Value);
        Assert.Equal(100, Ab<Health>("Cub").Value);
        Assert.True(bar.gameObject.activeSelf);
        // The enemy health bar shows the deer's fraction, 82/100 = 0.82.
        Assert.Equal(0.82f, bar.fillAmount, 3);
        var m = Mission.Instance;
        // Moves the mission to its next task and makes it need a single unit of progress. The
        // coming kill completes it, and the task name then mentions predators.
        m.NextTask();
        m.current.neededProgress = 1;
        var h = Ab<Health>();
        // The player's health is set to 50 before the kill and must end at 86 or higher, a heal of
        // at least 36 as the kill reward.
        h.Value = 50;
        d.Value = 1;
        a.Act();
        Engine.Run(0.3f);
        Assert.Equal(0, d.Value);
        Assert.Equal(wv, w.Value);
        Assert.Equal(0, bar.fillAmount);
        Assert.True(h.Value >= 86);
        Assert.Contains("predators", Play.Text("TaskName"));
        // With the deer dead, the next strike goes to the wolf for the same 18 damage.
        a.Act();
        Engine.Run(0.3f);
        Assert.Equal(wv - 18, w.Value, 3);
        // Three idle seconds must hide the enemy health bar again.
        Engine.Run(3);
        Assert.False(bar.gameObject.activeSelf);
    }

    [Fact]
    public void Super_attack_costs_endurance_cools_down_poisons_and_pays_by_kind()
    {
        var g = Calm();
        // All four animals share one spot just ahead of the player, so the super attack reaches
        // each of them.
        foreach (var n in new[] { "Deer", "Wolf", "Tiger", "Bear" })
            Play.Place(n, V(0, 1));
        // The tiger and the deer are left with 10 health, so the 80 damage kills them. The bear
        // ends at 20, which means it took the full 80. Kills pay by kind for a score total of
        // 3650, and endurance drops from 100 to 75.
        Ab<Health>("Tiger").Value = 10;
        Ab<Health>("Deer").Value = 10;
        var s = Ab<SuperAttackAbility>();
        var b = s.buttonCoolDown.button;
        // One step is needed before the super attack button shows.
        Engine.Step();
        Assert.True(b.gameObject.activeSelf);
        Play.Click("SuperAttackButton");
        Assert.Equal(3650, g.scores);
        Assert.Equal(20, Ab<Health>("Bear").Value);
        Assert.Equal(75, Ab<Endurance>().Value);
        Assert.True(s.PoisonCloud.activeSelf);
        Assert.False(b.interactable);
        // The poison cloud is gone within 3 s. The button stays disabled through 15.5 s in total,
        // which matches the 15-second base cooldown at level 0.
        Engine.Run(3);
        Assert.False(s.PoisonCloud.activeSelf);
        Assert.False(b.interactable);
        Engine.Run(12.5f);
        Assert.True(b.interactable);
    }

    [Fact]
    public void Attack_speed_level_shortens_the_delay()
    {
        Calm();
        Play.Place("Deer", V(0, 1));
        var s = Ab<AttackSpeedAbility>();
        // At attack speed level 1 the plain 10-damage strike (deer 100 to 90) must land within
        // 0.12 s, whereas the unleveled attack test runs 0.3 s.
        s.level = 1;
        s.UpdateLevel();
        Ab<AttackAbility>().Act();
        Engine.Run(0.12f);
        Assert.Equal(90, Ab<Health>("Deer").Value);
    }

    [Fact]
    public void Sprint_speeds_up_drains_endurance_and_locks_when_tired()
    {
        Calm();
        var s = Bought();
        var m = Ab<MoveAbility>();
        var e = Ab<Endurance>();
        var b = s.button;
        Input.SetAxis("Vertical", 1);
        // Enabling sprint must raise the move multiplier to 1.5 at once.
        s.Enable();
        Assert.Equal(1.5f, m.speedMultiplyer);
        Engine.Run(1);
        Assert.True(e.Value < 100);
        // At 6 endurance, one second of sprinting exhausts it. Sprint then turns off, its button
        // locks and speed returns to 1. Raising endurance to 50 unlocks the button after a single
        // step.
        e.Value = 6;
        Engine.Run(1);
        Assert.False(b.interactable);
        Assert.False(s.active);
        Assert.Equal(1f, m.speedMultiplyer);
        e.Value = 50;
        Engine.Step();
        Assert.True(b.interactable);
        // Enable followed at once by Disable must leave the multiplier back at 1.
        s.Enable();
        s.Disable();
        Assert.Equal(1f, m.speedMultiplyer);
    }

    [Fact]
    public void Swim_in_water_dive_button_controls_and_flight_ends()
    {
        Calm();
        var s = Ab<SwimAbility>();
        var sp = Bought();
        var p = A("Player");
        sp.Enable();
        // (30, -30) is the lake position also used in SceneTests. One step there shows the dive
        // button but does not start swimming by itself.
        Play.Place("Player", V(30, -30));
        Engine.Step();
        Assert.True(s.diveButton.activeSelf);
        Assert.False(s.active);
        // Activating swim must show its controls, hide the dive button, switch sprint off, turn
        // off gravity and use a swim speed multiplier of 1.
        s.Activate();
        Assert.True(s.controls.activeSelf);
        Assert.False(s.diveButton.activeSelf);
        Assert.False(sp.active);
        Assert.Equal(1f, s.speedMultiplyer);
        Assert.False(p.useGravity);
        var x = p.transform.position;
        // Holding up for one second must move the player more than one unit.
        s.Up(true);
        Engine.Run(1);
        Assert.True(Vector3.Distance(x, p.transform.position) > 1);
        // Back on land, one step ends swimming and restores gravity. Sprint, which swim had
        // switched off, comes back with its 1.5 multiplier.
        Play.Place("Player", V(0, 0));
        Engine.Step();
        Assert.False(s.active);
        Assert.False(s.controls.activeSelf);
        Assert.True(sp.active);
        Assert.True(p.useGravity);
        Assert.Equal(1.5f, Ab<MoveAbility>().speedMultiplyer);
        // If the player disables sprint while swimming, leaving the water must not turn sprint
        // back on.
        Play.Place("Player", V(30, -30));
        Engine.Step();
        s.Activate();
        sp.Disable();
        Play.Place("Player", V(0, 0));
        Engine.Step();
        Assert.False(sp.active);
        Assert.Equal(1f, Ab<MoveAbility>().speedMultiplyer);
        FlyAbility f = null;
        // Builds a duck bot whose swim ability lists its fly ability in abilitiesToDeactivate.
        // Entering the water must start swimming and switch flying off.
        Engine.Load(() =>
        {
            var go = Scenes.Obj("Duck");
            go.AddComponent<Bot>();
            go.AddComponent<Animator>();
            f = go.AddComponent<FlyAbility>();
            var w = go.AddComponent<SwimAbility>();
            w.trigger = Scenes.Add<PlayerTriggerCollider>("T", go.transform);
            w.trigger.gameObject.AddComponent<SphereCollider>().isTrigger = true;
            w.abilitiesToDeactivate.Add(f);
        });
        Engine.Step();
        Play.Place("Duck", V(30, -30));
        Engine.Step();
        Assert.True(Ab<SwimAbility>("Duck").active);
        Assert.False(f.active);
    }

    [Fact]
    public void Sink_damages_after_three_seconds_in_water_growing()
    {
        Calm();
        var h = Ab<Health>();
        Play.Place("Player", V(30, -30));
        // Health stays full for the first 2.9 s in water. The loss in the fourth second is the
        // first damage, and the fifth second must cost more than the fourth.
        Engine.Run(2.9f);
        Assert.Equal(h.maxValue, h.Value);
        Engine.Run(1);
        var first = h.maxValue - h.Value;
        Engine.Run(1);
        Assert.True(first > 0 && h.maxValue - h.Value - first > first);
        // With the deer also placed in the water beside the player, health keeps falling.
        Play.Place("Deer", V(31, -30));
        Engine.Step();
        var hurt = h.Value;
        Engine.Run(1);
        Assert.True(h.Value < hurt);
        // Back at the origin on land, health must hold steady for a full second.
        Play.Place("Player", V(0, 0));
        Engine.Step();
        var left = h.Value;
        Engine.Run(1);
        Assert.Equal(left, h.Value);
    }

    [Fact]
    public void Aggressive_bot_chases_hits_player_and_gives_up_past_leash()
    {
        Calm();
        Play.Place("Wolf", V(0, 10));
        var w = Ab<AgressiveAbility>("Wolf");
        // A wolf 10 units ahead must engage within 8 s, close to under 3 units and push the
        // player's health below its maximum of 120.
        Engine.Run(8);
        Assert.True(w.activated);
        Assert.True(D("Wolf") < 3);
        Assert.True(Ab<Health>().Value < 120);
        // Once the player is 60 units from the wolf, aggression must drop within one second.
        Play.Place("Player", V(0, -60));
        Engine.Run(1);
        Assert.False(w.activated);
        Play.Place("Wolf", V(0, -48));
        Engine.Run(6);
        Play.Place("Wolf", V(0, -98));
        Play.Place("Player", V(0, -100));
        // Steps at most 60 frames and stops early once the wolf gives up, so the loop ends either
        // way.
        for (int i = 0; i < 60 && w.activated; i++)
            Engine.Step();
        Play.Place("Player", V(0, -140));
        Engine.Run(1);
        // The player is first moved 42 units from the wolf for a second, then back to 12 units
        // away. Within 8 s the wolf must be engaged again and close to under 3 units.
        Play.Place("Player", V(0, -110));
        Engine.Run(8);
        Assert.True(w.activated && D("Wolf") < 3);
    }

    [Fact]
    public void Neutral_bot_turns_aggressive_once_hurt()
    {
        Calm();
        Play.Place("Bear", V(0, 5));
        var a = Ab<AgressiveAbility>("Bear");
        var h = Ab<Health>("Bear");
        Engine.Run(2);
        Assert.False(a.activated);
        // A hit with both flags set must turn the bear aggressive within 1.5 s and switch its
        // peaceful ability off. It stays aggressive after its health is restored.
        h.ApplyDamage(10, true, true);
        Engine.Run(1.5f);
        Assert.True(a.activated);
        Assert.False(Ab<PeacefulAbility>("Bear").active);
        h.Value = 100;
        Engine.Run(1);
        Assert.True(a.active);
    }

    [Fact]
    public void Boss_walks_back_home()
    {
        Calm();
        // When moved off its home, the tiger must target BossStartPos within a second and get
        // within 20 units of (-30, -30) in ten more seconds.
        Play.Place("Tiger", V(-30, 0));
        Engine.Run(1);
        Assert.Equal("BossStartPos", Ab<PathFindAbility>("Tiger").target.name);
        Engine.Run(10);
        Assert.True(Vector3.Distance(T("Tiger").position, V(-30, -30)) < 20);
    }

    [Fact]
    public void Full_ally_panel_spawns_allies_that_follow_defend_and_fill_the_pack()
    {
        var g = Calm();
        var panel = Ab<SpawnAllies>();
        var allies = Ab<GetAllysAbility>().allies;
        var pack = Ab<SizeOfPackAbility>();
        // With the flag off, a full panel spawns one ally and drops below 2, but pack.spawned
        // stays at 0.
        panel.Value = 100;
        Engine.Run(1);
        Assert.True(allies.Count == 1 && pack.spawned == 0 && panel.Value < 2);
        // isAngryAnimal is private, so reflection sets it. With the flag on, four fills bring
        // spawned to 3. That equals MaxAllies, so the fourth fill leaves the panel at 100.
        typeof(GameManager).GetField("isAngryAnimal", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(g, true);
        for (int i = 0; i < 4; i++)
        {
            panel.Value = 100;
            Engine.Run(1);
        }
        Assert.True(allies.Count == 4 && pack.spawned == 3 && panel.Value == 100);
        var ally = allies[1];
        Assert.Equal(Animal.Side.Ally, ally.animal.side);
        // New allies start with 50 health, the base health of AllyHealthAbility.
        Assert.Equal(50, ally.GetAbility<Health>().Value);
        Assert.Equal(3, RecordsCounter.Instance.allies);
        Play.Place("Player", V(0, -20));
        Engine.Run(10);
        Assert.True(Vector3.Distance(ally.transform.position, T("Player").position) < 4);
        Play.Place("Wolf", V(0, -12));
        var w = Ab<Health>("Wolf");
        var hp = w.Value;
        Engine.Run(6);
        Assert.True(w.Value < hp);
        // A lethal hit drops spawned to 2 at once. One second later a replacement brings it back
        // to 3, and the allies list grows to 5, so the dead ally stays in the list.
        ally.GetAbility<Health>().ApplyDamage(1000, true, true);
        Assert.Equal(2, pack.spawned);
        Engine.Run(1);
        Assert.True(allies.Count == 5 && pack.spawned == 3);
    }

    [Fact]
    public void Car_drives_to_car_points_and_crashes_into_other_side()
    {
        Calm();
        var car = T("Car");
        // After the car is moved off its route, within three seconds it must target one of the
        // carPoints in GamePrefabs and travel more than 3 units.
        car.position = V(-40, 30);
        Engine.Run(3);
        Assert.Contains(Ab<PathFindAbility>("Car").target, GamePrefabs.Instance.carPoints);
        Assert.True(Vector3.Distance(car.position, V(-40, 30)) > 3);
        var ch = Ab<Health>("Car");
        // Touching the deer leaves the car at 100. Touching the player takes the player from 120
        // to 70, drops the car to 0 and freezes its rigidbody entirely.
        Play.Place("Deer", car.position);
        Engine.Step();
        Assert.Equal(100, ch.Value);
        Play.Place("Player", car.position);
        Engine.Step();
        Assert.Equal(70, Ab<Health>().Value);
        Assert.Equal(0, ch.Value);
        Assert.Equal(RigidbodyConstraints.FreezeAll, A("Car").rb.constraints);
    }

    [Fact]
    public void Change_move_type_matches_the_target()
    {
        Play.Game();
        MoveAbility m = null;
        FlyAbility f = null;
        PathFindAbility p = null;
        Engine.Load(() =>
        {
            var b = Scenes.Obj("Bird");
            b.AddComponent<Bot>();
            b.AddComponent<FlyAbility>();
            var go = Scenes.Obj("Hawk");
            go.AddComponent<Bot>();
            m = go.AddComponent<MoveAbility>();
            f = go.AddComponent<FlyAbility>();
            p = go.AddComponent<PathFindAbility>();
            p.target = b.transform;
            go.AddComponent<ChangeMoveTypeAbility>();
        });
        // A hawk chasing a flying bird must switch to flying. After its target changes to the
        // player, it must switch back to walking within one second.
        Engine.Run(1);
        Assert.True(f.active);
        Assert.False(m.active);
        p.target = T("Player");
        Engine.Run(1);
        Assert.True(m.active);
        Assert.False(f.active);
    }

    [Fact]
    public void Child_roams_near_home_dies_after_90_seconds_and_grows_up()
    {
        Calm();
        Play.Place("Cub", V(4, -4));
        var mk = Ab<MakeChildAbility>();
        // childsCount is set to 2, so one child's death shows as the saved count dropping to 1.
        mk.childsCount = 2;
        Engine.Run(45);
        // At 45 of the 90 seconds the timer bar is near half and the cub has stayed within 1.5
        // units of CubHome. By 91 s the cub is gone.
        Assert.InRange(mk.childsTimerBar.fillAmount, 0.45f, 0.55f);
        Assert.True(D("Cub", "CubHome") < 1.5f);
        Engine.Run(46);
        Assert.Null(GameObject.Find("Cub"));
        Assert.Equal(1, PlayerPrefs.GetInt("childsCount"));
        mk.Restart();
        Assert.Equal(0, PlayerPrefs.GetInt("childsCount"));
        Calm();
        // A cub copy with no home must run for one second without logging any exception.
        Object.Instantiate(A("Cub"), V(6, -4), Quaternion.identity).GetAbility<ChildAbility>().home = null;
        Engine.Run(1);
        Assert.DoesNotContain(Debug.messages, m => m.StartsWith("Exception"));
        var c = Ab<ChildAbility>("Cub");
        // Growing up must switch the child ability off, turn on the ally and peaceful abilities,
        // and scale the cub to 0.75.
        c.GrowUp();
        Assert.False(c.active);
        Assert.True(Ab<AllyAbility>("Cub").active && Ab<PeacefulAbility>("Cub").active);
        Assert.Equal(Vector3.one * 0.75f, T("Cub").localScale);
    }

    [Fact]
    public void Health_bar_over_animal_follows_health()
    {
        Calm();
        var fill = A("Deer").GetComponentInChildren<Image>();
        Ab<Health>("Deer").Value = 40;
        Engine.Run(1);
        // Health 40 of a maximum of 100 gives a fill of 0.4 on the first Image under the deer.
        Assert.Equal(0.4f, fill.fillAmount, 2);
    }

    [Fact]
    public void Blood_splashes_on_hits_only()
    {
        Calm();
        var h = Ab<Health>("Deer");
        // Only damage with the second argument true must spawn Blood(Clone), placed at the deer.
        // The splash is gone after 5.1 s.
        h.ApplyDamage(5, false, true);
        Assert.Null(GameObject.Find("Blood(Clone)"));
        h.ApplyDamage(5, true, true);
        Assert.Equal(T("Deer").position, T("Blood(Clone)").position);
        Engine.Run(5.1f);
        Assert.Null(GameObject.Find("Blood(Clone)"));
    }

    [Fact]
    public void Cloud_values_reach_each_ability()
    {
        // These are the values loaded into abilities when the scene starts. Other tests rely on
        // them, for example max health 120, super damage 80 with cooldown 15, and MaxAllies 3.
        Play.Game();
        var h = Ab<Health>();
        Assert.Equal(120, h.maxValue);
        Assert.Equal(1, h.regeneration);
        var s = Ab<SuperAttackAbility>();
        Assert.Equal(80, s.damage);
        Assert.Equal(15, s.baseCooldown);
        Assert.Equal(-1, s.perLevelCoolDownBonus);
        Assert.Equal(3, Ab<SizeOfPackAbility>().MaxAllies);
        Assert.Equal(50, Ab<AllyHealthAbility>().baseHealth);
        Assert.Equal(12, Ab<AttackAbility>("Wolf").perLevelDamage[0]);
        Assert.Equal(100, Ab<Health>("Deer").maxValue);
    }

    [Fact]
    public void Bot_stats_rolled_by_mob_type()
    {
        Play.Game();
        var h = Ab<Health>("Wolf");
        // Rolled stats must fall within per-type ranges, and health must start full. Types without
        // a parameter row report 0.
        Assert.InRange(h.maxValue, 40, 60);
        Assert.Equal(h.maxValue, h.Value);
        Assert.InRange(Ab<AttackAbility>("Wolf").damage, 4, 6);
        Assert.InRange(Ab<MoveAbility>("Wolf").moveSpeed, 2, 2.99f);
        Assert.Equal(0.3f, Ab<AttackAbility>("Wolf").animationDuration, 4);
        Assert.Equal(0, BotStatsController.Instance.GetHealthByType(MobType.KiilerBossBig));
        Assert.Equal(0, BotStatsController.Instance.GetMaxSpeedByType(MobType.None));
        var stats = BotStatsController.Instance;
        // A second BotStatsController must not replace the existing instance.
        Scenes.Add<BotStatsController>("Second");
        Assert.Same(stats, BotStatsController.Instance);
        // With minAttackSpeed lowered to 0.5, each new wolf must roll an animationDuration between
        // 0.15 and 0.3.
        stats.parameters[0].minAttackSpeed = 0.5f;
        for (int i = 0; i < 3; i++)
        {
            var w = Object.Instantiate(A("Wolf"), V(500, 0), Quaternion.identity);
            Engine.Step();
            Assert.InRange(w.GetAbility<AttackAbility>().animationDuration, 0.15f, 0.3f);
        }
    }

    [Fact]
    public void Flower_takes_weighted_material_and_food_values_knight_its_armour()
    {
        Play.Game();
        Material a = new("a"), b = new("b");
        Renderer r = null, k = null;
        Food f = null;
        Engine.Load(() =>
        {
            var go = Scenes.Obj("Flower");
            go.AddComponent<Bot>();
            f = go.AddComponent<Food>();
            r = go.AddComponent<MeshRenderer>();
            var c = go.AddComponent<CustomizeFlowerAbility>();
            c.parentTransform = go.transform;
            // Material a keeps its default range and b has range 1e-3. The flower is expected to
            // end up with b, and b's satiety 30 and health 40 are copied to its Food.
            c.materials = new[] { new MaterialProbability { material = a }, new MaterialProbability { range = 1e-3f, material = b, satiety = 30, health = 40 } };
            var kn = Scenes.Obj("Knight");
            kn.AddComponent<Bot>();
            k = kn.AddComponent<MeshRenderer>();
            var ka = kn.AddComponent<KnightCustomizeAbility>();
            ka.BodyArmorRenderer = new[] { k };
            ka.BodyArmorMaterials = new[] { a, b };
            // BodyArmorMaterialNumber 1 picks b, the second of the two armour materials.
            ka.BodyArmorMaterialNumber = 1;
        });
        Assert.Same(b, r.sharedMaterial);
        Assert.Equal(30, f.satietyRestore);
        Assert.Equal(40, f.healthRestore);
        Assert.Same(b, k.sharedMaterial);
    }

    [Fact]
    public void Food_check_eat_progress_and_trigger()
    {
        Calm();
        var e = Ab<EatAbility>();
        var f = Play.Get<Food>("Berry");
        // Food.Check gives a special food for the tiger, a plain food of size 10 for the deer, and
        // the berry's own Food for the berry.
        Assert.True(Food.Check(GameObject.Find("Tiger")).isSpecial);
        var d = Food.Check(GameObject.Find("Deer"));
        Assert.False(d.isSpecial);
        Assert.Equal(10, d.size);
        Assert.Same(f, Food.Check(f.gameObject));
        f.SetTrigger(true);
        Assert.True(f.GetComponent<SphereCollider>().isTrigger);
        // Each Eat on the berry returns 0.5, whether 5 or 10 is passed.
        Assert.Equal(0.5f, f.Eat(e, 5));
        Assert.Equal(0.5f, f.Eat(e, 10));
        // The infinite deer returns 0.5 after being eaten twice and resets its progress to 0.
        // After 1.1 s the berry is destroyed while the deer remains.
        d.infinite = true;
        d.Eat(e, 5);
        Assert.Equal(0.5f, d.Eat(e, 10));
        Assert.Equal(0, d.progress);
        Engine.Run(1.1f);
        // Unity's overloaded == reports a destroyed object as equal to null, which is why == is
        // used here instead of Assert.Null.
        Assert.True(f == null);
        Assert.True(d != null);
    }

    [Fact]
    public void Eating_restores_satiety_and_health_and_counts_task()
    {
        var g = Calm();
        Mission.Instance.current.neededProgress = 1;
        var s = Ab<Satiety>();
        var h = Ab<Health>();
        s.Value = 50;
        h.Value = 50;
        // From (0, 2), 1.5 s of eating must raise satiety and health above 60. The eating also
        // completes the one-step task, so the next task name mentions peaceful, and adds 50 to the
        // scores.
        Play.Place("Player", V(0, 2));
        Engine.Run(1.5f);
        Assert.True(s.Value > 60);
        Assert.True(h.Value > 60);
        Assert.Contains("peaceful", Play.Text("TaskName"));
        Assert.Equal(50, g.scores);
    }

    /// <summary>
    /// Counts activation and deactivation callbacks, so the test can check that only real state
    /// changes notify.
    /// </summary>
    class Probe : Ability
    {
        public int on, off;
        protected override void OnActivate() { on++; }
        protected override void OnDeactivate() { off++; }
    }

    [Fact]
    public void Deactivators_form_a_set_and_only_changes_notify()
    {
        Play.Reset();
        var p = new GameObject("p").AddComponent<Probe>();
        // Trace: Add(1) deactivates (off=1). A second Add(1) is ignored. Remove(1) reactivates
        // (on=1). Add(1) deactivates again (off=2). Add("b") is ignored and so is Remove(1), since
        // "b" still holds. Remove("b") reactivates (on=2), and a repeated Remove("b") does
        // nothing.
        p.AddDeactivator(1);
        p.AddDeactivator(1);
        p.RemoveDeactivator(1);
        Assert.True(p.active);
        p.AddDeactivator(1);
        p.AddDeactivator("b");
        p.RemoveDeactivator(1);
        Assert.False(p.active);
        Assert.Equal(2, p.off);
        Assert.Equal(1, p.on);
        p.RemoveDeactivator("b");
        p.RemoveDeactivator("b");
        Assert.True(p.active);
        Assert.Equal(2, p.on);
    }

    [Fact]
    public void Health_damage_reports_only_the_kill_spares_without_canKill_and_menu_ignores_stats()
    {
        Calm();
        var h = Ab<Health>("Deer");
        // Without canKill, a 500-damage hit stops at 1 and a hit at 0.5 changes nothing. With
        // canKill, the first hit kills and returns true, and a hit on the dead deer returns false.
        Assert.False(h.ApplyDamage(500, true, false));
        Assert.Equal(1, h.Value);
        h.Value = 0.5f;
        Assert.False(h.ApplyDamage(5, true, false));
        Assert.Equal(0.5f, h.Value);
        Assert.True(h.ApplyDamage(5, true, true));
        Assert.False(h.ApplyDamage(5, true, true));
        var m = Ab<MoveAbility>("Deer");
        Assert.False(m.active);
        // Death switches movement off, and Resurrect restores movement and 100 health.
        h.Resurrect();
        Assert.True(m.active);
        Assert.Equal(100, h.Value);
        Play.Reset();
        // In a bare scene built after Play.Reset, setting health to 5 leaves it at 100.
        Engine.Load(() => { var go = Scenes.Obj("M"); go.AddComponent<Animal>(); h = go.AddComponent<Health>(); });
        Engine.Step();
        h.Value = 5;
        Assert.Equal(100, h.Value);
    }

    [Fact]
    public void Tired_player_cannot_attack_and_super_attack_is_unbound()
    {
        Calm();
        Play.Place("Deer", V(0, 1));
        var b = Ab<SuperAttackAbility>().buttonCoolDown.gameObject;
        var a = Ab<AttackAbility>();
        // At 10 endurance the super attack button is hidden. At 4, an attack does nothing to the
        // deer.
        Ab<Endurance>().Value = 10;
        Engine.Run(0.04f);
        Assert.False(b.activeSelf);
        Ab<Endurance>().Value = 4;
        a.Act();
        Engine.Run(0.4f);
        Assert.Equal(100, Ab<Health>("Deer").Value);
        Ab<Endurance>().Value = 100;
        // Deactivating the attack ability also hides the super attack button, and removing that
        // deactivator shows it again.
        a.AddDeactivator(1);
        Engine.Run(0.04f);
        Assert.False(b.activeSelf);
        a.RemoveDeactivator(1);
        Engine.Run(0.04f);
        Assert.True(b.activeSelf);
    }
}
