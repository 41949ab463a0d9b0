using UnityEngine;

namespace LANRIDOR
{
    /// <summary>
    /// Menu controller: saved counters, and the level buttons' stars or locks.
    /// </summary>
    public class MenuManager : MonoBehaviour
    {
        public int scores;
        public int crystals;
        public int xp;

        public LevelButton[] levelButtons;

        void Awake()
        {
            scores = PlayerPrefs.GetInt("scores");
            crystals = PlayerPrefs.GetInt("crystals");
            xp = PlayerPrefs.GetInt("xp");
        }

        void Start()
        {
            foreach (var button in levelButtons)
            {
                int n = button.levelNumber;
                // A level stays locked until the one before it has stars.
                if (n - 1 >= 1 && PlayerPrefs.GetInt("levelStars" + (n - 1)) == 0)
                {
                    button.SetStars(-1);
                }
                else
                {
                    button.SetStars(PlayerPrefs.GetInt("levelStars" + n));
                }
            }

            PlayerPrefs.SetInt("levelMax", levelButtons.Length);
        }
    }
}
