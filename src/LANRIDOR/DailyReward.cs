using UnityEngine;
using UnityEngine.UI;

namespace LANRIDOR
{
    /// <summary>
    /// Shows today's daily reward image. The day is always 0 here, so dayImages must have at least
    /// one entry.
    /// </summary>
    public class DailyReward : MonoBehaviour
    {

        public Image[] dayImages;
        public Image todayImage;
        public int currentDay;

        private void GetCurrentDay()
        {
            currentDay = 0;
        }

        // Use this for initialization
        void Start()
        {
            GetCurrentDay();
            todayImage.sprite = dayImages[currentDay].sprite;
        }
    }
}
