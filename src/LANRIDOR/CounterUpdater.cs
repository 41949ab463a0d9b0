/*
 * Copies one counter into a UI Text every frame. Start looks up a GameManager and a MenuManager;
 * the value comes from the GameManager if one exists, otherwise from the MenuManager. CounterType
 * picks scores, crystals or xp.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LANRIDOR
{
    public class CounterUpdater : MonoBehaviour
    {
        public CounterType counterType;

        MenuManager mm;
        GameManager gm;
        bool isGame = false;

        Text text;
        // Use this for initialization
        void Start()
        {
            mm = FindObjectOfType<MenuManager>();
            gm = FindObjectOfType<GameManager>();
            if (gm != null)
            {
                isGame = true;
            }

            text = GetComponent<Text>();
        }

        // Update is called once per frame
        void Update()
        {
            // Any other counter type leaves the text as it was.
            if(counterType== CounterType.Scores)
            {
                text.text = isGame ? gm.scores.ToString() : mm.scores.ToString();
            }
            else if(counterType == CounterType.Crystals)
            {
                text.text = isGame ? gm.crystals.ToString() : mm.crystals.ToString();
            }
            else if (counterType == CounterType.Xp)
            {
                text.text = isGame ? gm.xp.ToString() : mm.xp.ToString();
            }
        }
    }
}
