using LANRIDOR;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the example's scenes for a test and reaches what a player or the engine would touch.
/// </summary>
static class Play
{
    /// <summary>The game scene after its first frame (ads reported, Init run); tutorial seen.</summary>
    public static GameManager Game(bool tutorialSeen = true)
    {
        Reset();
        if (tutorialSeen)
            PlayerPrefs.SetInt("tutorialShown", 1);
        SceneManager.LoadScene("Game");
        Engine.Step();
        return GameManager.Instance;
    }

    public static void Menu()
    {
        Reset();
        SceneManager.LoadScene("Menu");
        Engine.Step();
    }

    public static void Reset()
    {
        Engine.Reset();
        Random.InitState(1);
        Scenes.Register();
    }

    public static T Get<T>(string name) where T : class
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    public static T Ability<T>(string animal = "Player") where T : class
    {
        return Get<Animal>(animal).GetAbility<T>();
    }

    public static void Click(string name)
    {
        Get<Button>(name).onClick.Invoke();
    }

    public static string Text(string name)
    {
        return Get<Text>(name).text;
    }

    public static void Place(string name, Vector3 position)
    {
        GameObject.Find(name).transform.position = position;
    }
}
