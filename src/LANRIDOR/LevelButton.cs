/*
 * Sets up a level-select button and starts the chosen level. SetStars takes the level's star
 * count, or -1 for a locked level. A locked button hides its stars and number, shows the hint or
 * buy markers picked by per-level flags, and disables its Button; an unlocked one shows n filled
 * stars. LoadLevel stores the number as levelCurrent, which GameManager reads, and loads the Game
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace LANRIDOR
{
    public class LevelButton : MonoBehaviour
    {
        public int levelNumber;
        public Text textLevelNumber;
        public Sprite spriteButtonOpened;
        public Sprite spriteButtonLocked;
        public Image locker;

        public GameObject needInfo, buyLevel, starsBack;
        public GameObject[] starsOpened, starsLocked;

        public bool[] needInfoFlags, buyLevelFlags;

        public void LoadLevel()
        {
            // Time is unpaused before loading so the level does not start frozen.
            Time.timeScale = 1;

            PlayerPrefs.SetInt("levelCurrent", levelNumber);
            Debug.Log("<color=yellow><b><i>Уровень " + levelNumber + " загружен</i></b></color>");
            SceneManager.LoadScene("Game");

        }

        public void SetStars(int n)
        {
            if (n == -1)
            {
                starsBack.SetActive(false);
                needInfo.SetActive(false);
                buyLevel.SetActive(false);
                // Flags are indexed from 0 while levels are numbered from 1, so level 1 reads
                // index 0; both arrays need an entry for every locked level.
                if (needInfoFlags[levelNumber - 1])
                {
                    needInfo.SetActive(true);
                }
                if (buyLevelFlags[levelNumber - 1])
                {
                    buyLevel.SetActive(true);
                }


                GetComponent<Image>().sprite = spriteButtonLocked;

                for (int i = 0; i < 3; i++)
                {
                    starsOpened[i].SetActive(false);
                    starsLocked[i].SetActive(false);
                }

                GetComponent<Button>().enabled = false;

                textLevelNumber.text = "";
            }
            else
            {
                locker.GetComponent<Image>().enabled = false;
                needInfo.SetActive(false);
                buyLevel.SetActive(false);
                
                
                GetComponent<Image>().sprite = spriteButtonOpened;

                // For n = 2, locked images 0 and 1 are hidden, filled stars 0 and 1 are shown and
                // filled star 2 is hidden, while locked image 2 keeps its previous state.
                for (int i = 0; i <= n - 1; i++)
                {
                    starsLocked[i].SetActive(false);
                }

                for (int i = 0; i < n; i++)
                {
                    starsOpened[i].SetActive(true);
                }


                for (int i = n; i < 3; i++)
                {
                    starsOpened[i].SetActive(false);
                }


                textLevelNumber.text = levelNumber.ToString();
            }
        }
    }
}
