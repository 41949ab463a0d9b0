/*
 * Drives one scripted run. It registers and loads the menu, clicks the level-1 button, dismisses
 * the tutorial, then steps the game twelve times while printing values read from UI texts. Those
 * texts are looked up by object name, so the output depends on the names Scenes gives its objects.
 */
using System;
using LANRIDOR;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: loads the menu, enters level 1 through its button, runs the game loop with the
/// player walking forward, and prints what the game shows once a game-second.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Engine.Reset();
        // A fixed seed makes every Random draw the same each time, and so the printed run as well.
        UnityEngine.Random.InitState(1);
        Scenes.Register();
        SceneManager.LoadScene("Menu");
        Engine.Step();
        Console.WriteLine("Menu: money " + Text("CounterScores") + ", level 1 " + Text("Number"));

        foreach (var button in UnityEngine.Object.FindObjectsOfType<LevelButton>())
            if (button.levelNumber == 1)
                button.GetComponent<Button>().onClick.Invoke();
        Engine.Step();
        Console.WriteLine("Game: state " + GameManager.Instance.state);
        GameObject.Find("TutorialOk").GetComponent<Button>().onClick.Invoke();

        Input.SetAxis("Vertical", 1);
        for (int second = 1; second <= 12; second++)
        {
            // The axis is released before the fifth step, so the player walks only during the
            // first four.
            if (second == 5)
                Input.SetAxis("Vertical", 0);
            Engine.Run(1);
            var player = Player.Instance;
            Console.WriteLine(string.Format("t={0,2}s  state {1,-5} money {2,-5} health {3,5:0.0}  satiety {4,5:0.0}  position {5}  task: {6} {7}",
                second, GameManager.Instance.state, Text("Money"),
                player.GetAbility<Health>().Value, player.GetAbility<Satiety>().Value, player.transform.position,
                Text("TaskName"), Text("TaskProgress")));
        }
        foreach (var line in Debug.messages)
            if (line.StartsWith("Error") || line.StartsWith("Exception"))
                Console.WriteLine(line);
    }

    static string Text(string name)
    {
        var go = GameObject.Find(name);
        // Returns a dash when no object has that name, so a missing text prints "-" instead of
        // throwing.
        return go != null ? go.GetComponent<Text>().text : "-";
    }
}
