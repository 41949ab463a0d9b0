/*
 * Represents one mission step with a type, a target count and current progress. The constructor
 * sets the count and display name from the type. Activate raises the count to at least 1 and posts
 * the initial progress. SetProgress adds matching counts, updates MissionManager's display, and
 * once the target is reached pays 50 money and advances the Mission.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public enum TaskType
{
    None,
    Eat,
    KillPeacefulAnimal,
    KillPredator,
    KillBoss
}

[System.Serializable]
public class Task
{
    public string name;
    bool completed;
    public TaskType type;
    public int difficulty;
    public GameObject targetObject;
    /// <summary>
    /// Kept private but serialized, so Unity saves it and shows it in the inspector.
    /// </summary>
    [SerializeField]
    int progress = 0;
    public int neededProgress = 1;

    public Task(TaskType _type, int _difficulty)
    {
        difficulty = _difficulty;
        type = _type;

        switch (type)
        {
            case TaskType.Eat:
                // The int Random.Range excludes its max, so difficulty 5 gives 1 to 4 and
                // difficulty 2 always gives 1.
                neededProgress = Random.Range(1, difficulty);
                name = "Eat " + neededProgress + " times";
                break;
            case TaskType.KillPeacefulAnimal:
                neededProgress = Random.Range(1, difficulty);
                name = "Kill " + neededProgress + " peaceful animals";
                break;
            case TaskType.KillPredator:
                neededProgress = Random.Range(1, difficulty);
                name = "Kill " + neededProgress + " predators";
                break;
            case TaskType.KillBoss:
                name = "Kill Boss";
                // A boss task always needs exactly one kill.
                neededProgress = 1;
                break;
            default:
                break;
        }
    }

    public bool Completed
    {
        get { return completed; }
    }

    public void ResetProgress()
    {
        progress = 0;
    }

    /// <summary>
    /// Every call refreshes the display, even when the type does not match. Progress is not capped,
    /// so 3 of 2 shows "3/2". The method returns true once the target is reached.
    /// </summary>
    public bool SetProgress(TaskType progressType, int count)
    {
        if (type == progressType)
        {
            progress += count;
        }

        MissionManager.Instance.SetProgress(name, progress.ToString() + "/" + neededProgress.ToString());

        if (progress >= neededProgress)
        {
            LANRIDOR.GameManager.Instance.AddMoney(50);

            Mission.Instance.NextTask();
            return true;
        }

        return false;
    }

    public Task Activate()
    {
        if (neededProgress < 1)
        {
            neededProgress = 1;
        }
        SpawnObjects();
        // A None-type call with zero count changes nothing but shows the starting "0/n".
        SetProgress(TaskType.None, 0);

        return this;
    }

    void SpawnObjects()
    {
    }
}
