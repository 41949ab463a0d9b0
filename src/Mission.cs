/*
 * Awake turns each entry of taskTypes into a Task at the configured difficulty, and Start
 * activates index 0. The static Progress finds the scene's Mission through Instance and passes the
 * count to current, doing nothing when there is no Mission or no active task. NextTask steps
 * currentIndex forward; Restart resets every task's progress and goes back to index 0.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level's tasks in order. Only the current task takes progress; finishing the last one wins
/// the level.
/// </summary>
public class Mission : MonoBehaviour
{
    private static Mission instance;
    public static Mission Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<Mission>();
            }
            return instance;
        }
    }

    public TaskType[] taskTypes;
    public int difficulty = 5;

    public List<Task> tasks;
    public Task current;
    int currentIndex;

    void Awake()
    {
        tasks = new List<Task>();
        foreach (var type in taskTypes)
        {
            tasks.Add(new Task(type, difficulty));
        }
    }

    void Start()
    {
        Activate(0);
    }

    public static void Progress(TaskType type, int count = 1)
    {
        Mission mission = Instance;
        if (mission != null && mission.current != null)
        {
            mission.current.SetProgress(type, count);
        }
    }

    public void NextTask()
    {
        if (current == null)
        {
            return;
        }

        if (currentIndex + 1 < tasks.Count)
        {
            Activate(currentIndex + 1);
        }
        else
        {
            // Clearing current before Win makes any later NextTask return at once and drops
            // Progress counts, so Win cannot be called twice without a Restart.
            current = null;
            LANRIDOR.GameManager.Instance.Win();
        }
    }

    public void Restart()
    {
        if (tasks == null)
        {
            return;
        }

        foreach (var task in tasks)
        {
            task.ResetProgress();
        }
        Activate(0);
    }

    void Activate(int index)
    {
        currentIndex = index;
        // With an empty taskTypes array, current stays null, so progress is dropped and NextTask
        // never reaches Win.
        current = index < tasks.Count ? tasks[index] : null;
        if (current != null)
        {
            current.Activate();
        }
    }
}
