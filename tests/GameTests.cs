/*
 * Drives the game scene's manager through its states: tutorial start, pause, shop and map panels,
 * money, winning with stars, losing, level switching, resurrection and the info text. Each fact
 * loads a fresh scene through Play, calls GameManager methods or clicks buttons, then checks
 * state, Time.timeScale, which panels are active and what PlayerPrefs holds. On relies on
 * GameObject.Find, which skips inactive objects, so it only returns true for an active object.
 */
using System.Linq;
using System.Reflection;
using LANRIDOR;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using S = LANRIDOR.GameManager.GameState;

public class GameTests
{
    static bool On(string n) => GameObject.Find(n) != null;

    [Fact]
    public void Start_level_tutorial_cloud_and_shop()
    {
        // Without tutorialShown, the scene opens in Tutorial with time stopped and records the
        // tutorial as shown. Clicking TutorialOk resumes time and switches to the game panel.
        var gm = Play.Game(false);
        Assert.Equal(S.Tutorial, gm.state);
        Assert.Equal(0, Time.timeScale);
        Assert.False(On("LoadingPanel"));
        Assert.Equal(1, PlayerPrefs.GetInt("tutorialShown"));
        Assert.Equal(120, gm.standartReward);
        Assert.Equal(5, gm.GetComponentInChildren<UpgradableAbility>(true).levelsPrices.Length);
        Play.Click("TutorialOk");
        Assert.Equal(S.Game, gm.state);
        Assert.Equal(1, Time.timeScale);
        Assert.True(On("GamePanel") && !On("TutorialPanel"));
    }

    [Fact]
    public void Panels_switch_state_time_and_cameras()
    {
        var gm = Play.Game();
        Assert.False(On("Background"));
        gm.ButtonPause(true);
        Assert.Equal(S.Pause, gm.state);
        Assert.True(Time.timeScale == 0 && On("PausePanel") && !On("GamePanel"));
        gm.ButtonPause(false);
        Assert.True(Time.timeScale == 1 && On("GamePanel") && !On("PausePanel"));
        gm.ButtonShop(true);
        Assert.True(gm.state == S.Shop && Time.timeScale == 0 && On("ShopPanel"));
        gm.ButtonShop(false);
        gm.ButtonMap(true);
        // The map panel swaps the main camera for the map camera and keeps the main screen's
        // render texture as the background image.
        Assert.True(On("MapPanel") && On("Map Camera") && !On("Main Camera"));
        Assert.Same(gm.mainScreenRenderTexture, gm.backgroundCamImage.texture);
        Assert.NotNull(gm.tempTexture2D);
        gm.ButtonMap(false);
        Assert.True(gm.state == S.Game && On("Main Camera") && !On("Map Camera") && !On("Background"));
    }

    [Fact]
    public void Money_buy_add_reward_shown()
    {
        var gm = Play.Game();
        gm.AddMoney(300);
        // 300 - 100 = 200. Buy(201) fails and takes nothing. Reward and the daily bonus together
        // add 220, bringing the total to 420, which is also saved.
        Assert.True(gm.Buy(100));
        Assert.False(gm.Buy(201));
        Assert.Equal("200", Play.Text("Money"));
        gm.Reward();
        gm.AddMoney("daily");
        Assert.Equal("420", Play.Text("Money"));
        Assert.Equal(420, PlayerPrefs.GetInt("scores"));
    }

    [Fact]
    public void Win_when_last_task_done_saves_stars()
    {
        var gm = Play.Game();
        PlayerPrefs.SetInt("levelCurrent", 1);
        gm.ScoresOnCurrentLevel = 250;
        // Iterates over a copy so Progress can change the task list without breaking the loop.
        foreach (var t in Mission.Instance.tasks.ToArray())
            Mission.Progress(t.type, t.neededProgress);
        Assert.Equal(S.Win, gm.state);
        Assert.True(Time.timeScale == 0 && On("WinPanel") && On("StarEnabled1") && !On("StarEnabled2") && On("StarDisabled2"));
        Assert.Equal(2, PlayerPrefs.GetInt("levelStars1"));
        Assert.Equal(400, PlayerPrefs.GetInt("scores"));
        gm.AddMoney(10);
        Assert.Equal(410, PlayerPrefs.GetInt("scores"));
    }

    [Fact]
    public void Win_star_thresholds_keep_best()
    {
        var gm = Play.Game();
        // 199 gives 1 star, 200 gives 2 and 300 gives 3. A later win with 0 shows 1 star while the
        // saved best stays at 3.
        int[] sc = { 199, 200, 300, 0 }, shown = { 1, 2, 3, 1 }, saved = { 1, 2, 3, 3 };
        for (int i = 0; i < 4; i++)
        {
            gm.ScoresOnCurrentLevel = sc[i];
            gm.Win();
            Assert.Equal(shown[i], gm.starsEnabled.Count(s => s.activeSelf));
            Assert.Equal(3 - shown[i], gm.starsDisabled.Count(s => s.activeSelf));
            Assert.Equal(saved[i], PlayerPrefs.GetInt("levelStars0"));
        }
    }

    [Fact]
    public void Lose_on_death_angry_mode_scores_records()
    {
        var gm = Play.Game();
        // The private flag is set by reflection. Recorded values of 100 meters, reward 10, 3 kills
        // and 2 spawns must total 65, which is also credited as money.
        typeof(GameManager).GetField("isAngryAnimal", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(gm, true);
        var rc = RecordsCounter.Instance;
        rc.meters = 100;
        rc.killedReward = 10;
        rc.killedAnimals = 3;
        rc.spawnedAnimals = 2;
        Play.Ability<Health>().ApplyDamage(1e4f, true, true);
        Assert.Equal(S.Lose, gm.state);
        Assert.True(Time.timeScale == 0 && On("LosePanel"));
        Assert.Equal("3", Play.Text("TotalKilled"));
        Assert.Equal("65", Play.Text("TotalScore"));
        Assert.Equal("65", Play.Text("Money"));
    }

    [Fact]
    public void Next_level_restart_and_main_menu()
    {
        Play.Menu();
        PlayerPrefs.SetInt("tutorialShown", 1);
        Play.Click("Level1");
        Engine.Step();
        GameManager.Instance.Win();
        GameManager.Instance.ButtonNextLevel();
        Engine.Step();
        var gm = GameManager.Instance;
        Assert.Equal(2, PlayerPrefs.GetInt("levelCurrent"));
        gm.Win();
        Assert.Equal(1, PlayerPrefs.GetInt("levelStars2"));
        gm.ButtonRestart();
        Assert.Equal(1, Time.timeScale);
        Engine.Step();
        Assert.NotSame(gm, GameManager.Instance);
        Assert.Equal(2, PlayerPrefs.GetInt("levelCurrent"));
        PlayerPrefs.SetInt("levelCurrent", 3);
        // Level 3 is the highest level, so ButtonNextLevel leaves levelCurrent at 3.
        GameManager.Instance.ButtonNextLevel();
        Assert.Equal(3, PlayerPrefs.GetInt("levelCurrent"));
        GameManager.Instance.ButtonMainMenu();
        Engine.Step();
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Equal("3", Play.Get<LevelButton>("Level3").textLevelNumber.text);
    }

    [Fact]
    public void Resurrect_restores_health_and_play()
    {
        var gm = Play.Game();
        var h = Play.Ability<Health>();
        h.ApplyDamage(1e4f, true, true);
        Assert.Equal(S.Lose, gm.state);
        // After an ordinary loss, the total score text stays empty.
        Assert.Equal("", Play.Text("TotalScore"));
        Assert.False(Play.Ability<MoveAbility>().active);
        gm.Resurrect();
        Assert.True(gm.state == S.Game && Time.timeScale == 1 && On("GamePanel"));
        Assert.Equal(h.maxValue, h.Value);
        Assert.True(Play.Ability<MoveAbility>().active);
    }

    [Fact]
    public void ShowInfo_fades_OpenGameURL_SoundPlay()
    {
        var gm = Play.Game();
        // The info text stays fully opaque through 2.9 s and has faded below 0.1 alpha by 4.4 s.
        gm.ShowInfo("Hi");
        Engine.Run(2.9f);
        Assert.Equal("Hi", Play.Text("Info"));
        Assert.Equal(1, gm.infoText.color.a);
        Engine.Run(1.5f);
        Assert.True(gm.infoText.color.a < 0.1f);
        gm.OpenGameURL("http://g");
        Assert.Contains("http://g", Application.openedURLs);
        gm.SoundPlay("Music");
        Assert.True(gm.music.isPlaying);
    }
}
