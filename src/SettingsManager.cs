/*
 * Keeps sound, music and control settings as a singleton. On Awake it reads the saved volumes from
 * PlayerPrefs, defaulting to 1, and shows them on the sliders.
 */
using UnityEngine.UI;
using UnityEngine;

public class SettingsManager : MonoBehaviour
{
    #region Singleton
    static SettingsManager instance;
    public static SettingsManager Instance
    {
        get
        {
            // Uses a copy already in the scene if there is one; otherwise it creates one on a new
            // GameObject named SettingsManager.
            if (instance == null)
            {
                instance = FindObjectOfType<SettingsManager>();
                if (instance == null)
                    instance = new GameObject("SettingsManager", typeof(SettingsManager)).GetComponent<SettingsManager>();
            }
            return instance;
        }
    }
    #endregion

    #region GUI
    [Header("GUI")]
    public Slider soundSlider;
    public Slider musicSlider;
    #endregion

    #region Sound & Music
    [Header("Sounds")]
    public AudioSource[] soundEffects;
    public AudioSource music;
    public float soundVolume = 1;
    public float musicVolume = 1;
    #endregion

    #region Controls
    [Header("Controls")]
    [Range(0, 1)]
    public float sensitivity = .5f;
	#endregion

	void Awake()
	{
		LoadPlayerPrefs();
	}

	void LoadPlayerPrefs()
	{
		soundVolume = PlayerPrefs.GetFloat("soundVolume", 1);
		musicVolume = PlayerPrefs.GetFloat("musicVolume", 1);

		// Both sliders must be assigned before Awake runs.
		soundSlider.value = soundVolume;
		musicSlider.value = musicVolume;
	}
}
