/*
 * Loads the next scene in build order and wraps round to the first after the last.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneSwaper : MonoBehaviour
{
    private int curScene;
    private void Awake()
    {
        curScene = SceneManager.GetActiveScene().buildIndex;
    }


    public void NextScene()
    {
        // With three scenes in the build, index 1 goes to 2 and index 2 goes back to 0.
        if (curScene + 1 <= SceneManager.sceneCountInBuildSettings - 1)
            SceneManager.LoadScene(curScene + 1);
        else
            SceneManager.LoadScene(0);
    }
}
