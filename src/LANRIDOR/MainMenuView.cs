/*
 * When showTopPanel is off, Awake destroys the object named PanelTop and resets PanelMain's local
 * position and size delta to zero. Both objects are found by name, and PanelMain must exist.
 */
using UnityEngine;

namespace LANRIDOR
{
    public class MainMenuView : MonoBehaviour
    {
        public bool showTopPanel;

        void Awake()
        {
            if (!showTopPanel)
            {
                Destroy(GameObject.Find("PanelTop"));
                GameObject.Find("PanelMain").GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
                GameObject.Find("PanelMain").GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0);
            }
        }
    }
}
