/*
 * Exercises the game's shop, cloud-loaded balance data, mission chain and records display through
 * scene-level tests. Each test builds a fresh game through the Play helper, drives it with button
 * clicks, direct calls or frame steps, and checks the resulting UI text, ability stats and saved
 * state. Shop and mission rewards are checked through the Money label, and persistence is checked
 * by reloading the Game scene and stepping once.
 */
using System.IO;
using LANRIDOR;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using S = LANRIDOR.GameManager.GameState;

public class ShopMissionTests
{
    /// <summary>
    /// The Money UI label is read as text, so amounts are compared as strings.
    /// </summary>
    static string Money => Play.Text("Money");

    [Fact]
    public void Shop_upgrade_pays_levels_and_saves()
    {
        var gm = Play.Game();
        gm.AddMoney(250);
        gm.ButtonShop(true);
        var h = Play.Get<UpgradableAbility>("Health");
        Assert.Equal("100", h.priceText.text);
        Assert.Equal("150", Play.Get<UpgradableAbility>("AttackAbility").priceText.text);
        Assert.Equal(0, h.bar.Fill);
        Assert.Equal(5, h.bar.MaxValue);
        var buy = h.buyButton.GetComponent<Button>();
        // Starting with 250 money, the first Health level costs 100, leaving 150 and raising the
        // next price to 200.
        buy.onClick.Invoke();
        Assert.Equal(1, h.bar.Fill);
        Assert.Equal("200", h.priceText.text);
        Assert.Equal("150", Money);
        Assert.Equal(140, Play.Ability<Health>().maxValue);
        // The second click needs 200 but only 150 is left, so the level and the money stay
        // unchanged.
        buy.onClick.Invoke();
        Assert.Equal(1, h.ability.level);
        Assert.Equal("150", Money);
        var sp = Play.Ability<SprintAbility>();
        sp.Enable();
        Assert.False(sp.active);
        Assert.Equal(1f, Play.Ability<MoveAbility>().speedMultiplyer);
        // Reloading the scene and stepping once shows the bought level survived, with health
        // refilled to the new maximum of 140.
        SceneManager.LoadScene("Game");
        Engine.Step();
        Assert.Equal(1, Play.Ability<Health>().level);
        Assert.Equal(140, Play.Ability<Health>().maxValue);
        Assert.Equal(140, Play.Ability<Health>().Value);
    }

    [Fact]
    public void Shop_past_last_price_and_short_money()
    {
        Play.Game();
        // Level 5 equals the bar's maximum, so no further price exists and the buy controls are
        // hidden.
        PlayerPrefs.SetInt("Ability_Health_skin0_level", 5);
        SceneManager.LoadScene("Game");
        Engine.Step();
        GameManager.Instance.ButtonShop(true);
        var h = Play.Get<UpgradableAbility>("Health");
        Assert.False(h.buyButton.activeSelf || h.priceText.gameObject.activeSelf);
        h.shop.Upgrade(0);
        Assert.Equal(5, h.ability.level);
        h.shop.Upgrade(1);
        // With no money, the no-money panel stays hidden until reward buttons are assigned.
        Assert.False(GameManager.Instance.noMoneyPanel.activeSelf);
        GBNHZshow.Instance.rewardButtons = new[] { Scenes.Obj("Ad") };
        h.shop.Upgrade(1);
        Assert.True(GameManager.Instance.noMoneyPanel.activeSelf);
        Assert.Equal(0, Play.Ability<AttackAbility>().level);
        Assert.Equal("0", Money);
    }

    [Fact]
    public void Cloud_balance_data_loaded()
    {
        var gm = Play.Game();
        var food = CloudHelper.Instance.foodPrefabs;
        Assert.Equal(5, food[0].healthRestore);
        Assert.Equal(25, food[1].satietyRestore);
        Assert.True(food[1].isSpecial);
        Assert.Equal(120, gm.standartReward);
        var r = GameRewardsController.Instance.rewards;
        Assert.Equal(100, r.Find(o => o.name == "daily").value);
        Assert.Equal(250, r.Find(o => o.name == "level").value);
    }

    [Fact]
    public void Cloud_missing_sheets_and_rows_keep_local_values()
    {
        var d = Directory.CreateTempSubdirectory().FullName;
        Directory.CreateDirectory(d + "/balance");
        // The HP row lists prices 7, 0 and 9, but only 7 is kept, so a zero price ends the list.
        File.WriteAllText(d + "/balance/AbilitiesShop.csv", "name,level1,level2,level3\nHP,7,0,9\n");
        Play.Reset();
        LANRIDORCloud.folder = d;
        SceneManager.LoadScene("Game");
        Engine.Step();
        var gm = GameManager.Instance;
        var u = gm.GetComponentsInChildren<UpgradableAbility>(true);
        Assert.Equal("HP", u[0].nameText.text);
        Assert.Equal(new[] { 7 }, u[0].levelsPrices);
        // The second ability has no row in the sheet, so it keeps its local prices and a log
        // message names it.
        Assert.Equal(new[] { 100, 200, 300 }, u[1].levelsPrices);
        Assert.Contains(Debug.messages, m => m.Contains("AttackAbility"));
        // No rewards sheet is present, so the local reward values of 150 and 50 are used instead
        // of the cloud values of 120 and 100.
        Assert.Equal(150, gm.standartReward);
        gm.AddMoney("daily");
        Assert.Equal("50", Money);
    }

    [Fact]
    public void Mission_tasks_shown_paid_and_restarted()
    {
        var gm = Play.Game();
        var m = Mission.Instance;
        var t = m.tasks;
        Assert.Equal(t[0].name, Play.Text("TaskName"));
        Assert.Equal("0/" + t[0].neededProgress, Play.Text("TaskProgress"));
        // Finishing the first task pays 50, moves on to the second task and leaves the game state
        // at Game.
        Mission.Progress(TaskType.Eat, t[0].neededProgress);
        Assert.Equal("50", Money);
        Assert.Same(t[1], m.current);
        Assert.Equal(t[1].name, Play.Text("TaskName"));
        Assert.Equal(S.Game, gm.state);
        MissionManager.Instance.Restart();
        Assert.Same(t[0], m.current);
        Assert.Equal("0/" + t[0].neededProgress, Play.Text("TaskProgress"));
    }

    [Fact]
    public void Task_other_type_ignored_and_done_mission_inert()
    {
        Play.Game();
        var m = Mission.Instance;
        Mission.Progress(TaskType.KillBoss, 9);
        Assert.Same(m.tasks[0], m.current);
        Assert.Equal("0/" + m.tasks[0].neededProgress, Play.Text("TaskProgress"));
        // Progress of 9 per task type is assumed to meet each task's need, so the chain ends with
        // no current task.
        foreach (var t in m.tasks.ToArray())
            Mission.Progress(t.type, 9);
        Assert.Null(m.current);
        // With all tasks finished, further progress pays nothing, and the total stays at 150.
        Mission.Progress(TaskType.Eat, 9);
        Assert.Equal("150", Money);
    }

    [Fact]
    public void Records_shown_every_frame()
    {
        Play.Game();
        var rc = RecordsCounter.Instance;
        rc.killedAnimals = 2;
        rc.allies = 1;
        // The point (3, 0, 4) is 5 units from the origin, so after one frame the meter count
        // should be at least 5.
        Play.Place("Player", new Vector3(3, 0, 4));
        Engine.Step();
        Assert.True(rc.meters >= 5);
        Assert.Equal(((int)rc.meters).ToString(), Play.Text("Meters"));
        Assert.Equal("2", Play.Text("Killed"));
        Assert.Equal("1", Play.Text("Allies"));
    }
}
