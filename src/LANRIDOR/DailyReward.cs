using UnityEngine;
using UnityEngine.UI;

namespace LANRIDOR
{
    /// <summary>
    /// Shows today's daily reward image. Days count from the first day the screen was shown and wrap
    /// at dayImages.Length; a day before the first (clock set back) counts as the first.
    /// </summary>
    public class DailyReward : MonoBehaviour
    {

        public Image[] dayImages;
        public Image todayImage;
        public int currentDay;

        private void GetCurrentDay()
        {
            int today = (int)System.DateTime.Today.ToOADate();
            if (!PlayerPrefs.HasKey("dailyRewardFirstDay"))
            {
                PlayerPrefs.SetInt("dailyRewardFirstDay", today);
            }
            currentDay = Mathf.Max(0, today - PlayerPrefs.GetInt("dailyRewardFirstDay")) % dayImages.Length;
        }

        // Use this for initialization
        void Start()
        {
            GetCurrentDay();
            todayImage.sprite = dayImages[currentDay].sprite;
        }
    }
}
