/*
 * Writes a task name and progress string into two Text fields, skipping whichever is unassigned.
 * It passes Restart on to the scene's Mission, which it finds through the lazily cached
 * Mission.Instance.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the current task and starts the mission over.
/// </summary>
public class MissionManager : MonoBehaviour
{
    private static MissionManager instance;
    public static MissionManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<MissionManager>();
            }
            return instance;
        }
    }

    public Text taskNameText, taskProgressText;

    public void SetProgress(string name, string progress)
    {
        if (taskNameText != null)
        {
            taskNameText.text = name;
        }
        if (taskProgressText != null)
        {
            taskProgressText.text = progress;
        }
    }

    public void Restart()
    {
        // Without a Mission in the scene, a restart does nothing.
        if (Mission.Instance != null)
        {
            Mission.Instance.Restart();
        }
    }
}
