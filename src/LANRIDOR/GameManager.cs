/*
 * Runs one game scene. It holds the money balance persisted under the scores key, switches UI
 * panels by game state, pauses through Time.timeScale, and ends levels with stars or records.
 * Awake loads the balance, shows the loading panel and waits for the ad initializer's load
 * callback, or calls that callback at once when no initializer exists. The callback runs Init,
 * which pulls cloud balance data, enters the Game or Tutorial state and initializes the shop.
 * SetGameState does the panel switching, while AddMoney and Buy keep the balance, PlayerPrefs and
 * the UI in step.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace LANRIDOR
{
    public class GameManager : MonoBehaviour
    {
        private static GameManager instance;
        public GameState state;

        /// <summary>
        /// Groups the objects shown for one GameState; useMainCam chooses between the live main
        /// camera and a captured frame of it shown behind otherCamera.
        /// </summary>
        [System.Serializable]
        public class Panel
        {
            [HideInInspector]
            public string name;
            public GameState state;
            public GameObject[] gameObjects;
            public Vector2 initialSize;
            public bool useMainCam = true;
        }
        public Panel[] panels;
        protected Panel currentPanel;

        /// <summary>
        /// Sets each panel's hidden name to its state, so the inspector labels array entries by
        /// state.
        /// </summary>
        void OnValidate()
        {
            if (panels != null)
            {
                foreach (var p in panels)
                {
                    p.name = p.state.ToString();
                }
            }

        }

        /// <summary>
        /// Finds and caches the scene's GameManager on first use; it is null while the scene has
        /// none.
        /// </summary>
        public static GameManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<GameManager>();
                }
                return instance;
            }
        }

        [Header("Game Parameters")]
        [SerializeField]
        private bool isAngryAnimal;
        /// <summary>
        /// Points earned on this level; Win and the records calculation add them to scores, which
        /// is the spendable balance shown in the UI.
        /// </summary>
        public int ScoresOnCurrentLevel = 0;
        public int scores = 0;
        public int crystals = 0;
        public int xp = 0;

        [Header("GUI")]
        public GameObject[] starsEnabled;
        public GameObject[] starsDisabled;
        public GameObject noMoneyPanel;
        public GameObject loadingPanel;
        public Text infoText;
        private Coroutine infoCoroutine;

        [Header("Main Camera")]
        public Camera cameraMain;
        public Camera otherCamera;
        public RawImage backgroundCamImage;
        public RenderTexture mainScreenRenderTexture;
        public Texture2D tempTexture2D;
        public AudioListener cameraAudioListener;

        [Header("Sounds")]
        public AudioSource soundEffects;
        public AudioSource music;

        public Transform mapMarksContainer;

        public Text textScores;

        private bool tutorial = false;

        public int standartReward = 150;
        public int paidVersionStartMoney = 30000;

        public Text levelReward;
        private int garbageCollectorHelper;

        public bool IsAngryAnimal
        {
            get
            {
                return isAngryAnimal;
            }
        }

        public void OpenGameURL(string sURL)
        {
            Application.OpenURL(sURL);
        }

        /// <summary>
        /// Restarts mission progress when a MissionManager exists and the player's MakeChildAbility
        /// when present; Player.Instance itself must exist.
        /// </summary>
        public void ResetProgress()
        {
            if (MissionManager.Instance != null)
            {
                MissionManager.Instance.Restart();
            }

            MakeChildAbility makeChildAbility = Player.Instance.GetAbility<MakeChildAbility>();
            if (makeChildAbility != null)
            {
                makeChildAbility.Restart();
            }
        }


        #region Buttons
        public void ButtonRestart()
        {
            // Progress is reset and time unpaused before the scene reloads, because the pause and
            // end screens leave timeScale at 0.
            ResetProgress();
            Time.timeScale = 1;
            if (LANRIDORFlurry.Instance) LANRIDORFlurry.Instance.pSetEventStr("Tap Replay PW");

            SceneManager.LoadScene("Game");
        }

        public void ButtonNextLevel()
        {
            Debug.Log("<color=yellow><b>Уровень " + (PlayerPrefs.GetInt("levelCurrent") + 1) + " загружен</b></color>");
            Time.timeScale = 1;

            // The stored level advances only while it is below levelMax, so on the last level the
            // same level loads again.
            if (PlayerPrefs.GetInt("levelCurrent") < PlayerPrefs.GetInt("levelMax"))
            {
                PlayerPrefs.SetInt("levelCurrent", PlayerPrefs.GetInt("levelCurrent") + 1);
            }

            SceneManager.LoadScene("Game");
        }

        #endregion

        public void SoundPlay(string s)
        {
            // Finds the object by name on every call; it must exist and carry an AudioSource.
            GameObject.Find(s).GetComponent<AudioSource>().Play();
        }

        public void ButtonMainMenu()
        {
            Time.timeScale = 1;
            if (LANRIDORFlurry.Instance) LANRIDORFlurry.Instance.pSetEventStr("Tap Main Menu PW");

            SceneManager.LoadScene("Menu");
        }

        /// <summary>
        /// Pause, shop and map share one pattern: opening freezes time and switches to the matching
        /// state, and closing restores timeScale 1 and the Game state.
        /// </summary>
        public void ButtonPause(bool pauseOn)
        {
            if (pauseOn)
            {
                Time.timeScale = 0;
                SetGameState(GameState.Pause);
                GBNHZshow.Instance.Show("pause");
            }
            else
            {
                Time.timeScale = 1;
                if (LANRIDORFlurry.Instance) LANRIDORFlurry.Instance.pSetEventStr("Tap Resume PW");
                SetGameState(GameState.Game);
            }
        }

        public void ButtonShop(bool shopOn)
        {
            if (shopOn)
            {
                Time.timeScale = 0;
                SetGameState(GameState.Shop);
                if (LANRIDORFlurry.Instance) LANRIDORFlurry.Instance.pSetEventStr("Shop");
            }
            else
            {
                Time.timeScale = 1;
                SetGameState(GameState.Game);
                if (LANRIDORFlurry.Instance) LANRIDORFlurry.Instance.pSetEventStr("Close Shop");
            }
        }

        public void ButtonMap(bool mapOn)
        {
            if (mapOn)
            {
                Time.timeScale = 0;
                SetGameState(GameState.Map);
                if (LANRIDORFlurry.Instance) LANRIDORFlurry.Instance.pSetEventStr("Enter Map");
            }
            else
            {
                Time.timeScale = 1;
                SetGameState(GameState.Game);
                if (LANRIDORFlurry.Instance) LANRIDORFlurry.Instance.pSetEventStr("Close Map");
            }
        }

        public void Win()
        {

            Time.timeScale = 0;

            int stars = 0;

            // The level score is added to the money before the stars are computed.
            AddMoney(ScoresOnCurrentLevel);

            SetGameState(GameState.Win);
            if (LANRIDORFlurry.Instance) LANRIDORFlurry.Instance.pSetEventStr("Win Level " + PlayerPrefs.GetInt("levelCurrent"));

            // Stars from the level score: 300 or more gives 3, 200 to 299 gives 2, and anything
            // lower, including 0, gives 1. For example, 250 lights stars 0 and 1 and greys star 2.
            if (ScoresOnCurrentLevel >= 300)
            {
                stars = 3;
            }
            else if (ScoresOnCurrentLevel >= 200)
            {
                stars = 2;
            }
            else
            {
                stars = 1;
            }

            // starsEnabled and starsDisabled each need at least three entries.
            for (int i = 0; i < stars; i++)
            {
                starsEnabled[i].SetActive(true);
                starsDisabled[i].SetActive(false);
            }

            for (int i = stars; i < 3; i++)
            {
                starsEnabled[i].SetActive(false);
                starsDisabled[i].SetActive(true);
            }

            // The saved star count per level only rises, so replaying with a lower score keeps the
            // best result.
            if (PlayerPrefs.GetInt("levelStars" + PlayerPrefs.GetInt("levelCurrent")) < stars)
            {
                PlayerPrefs.SetInt("levelStars" + PlayerPrefs.GetInt("levelCurrent"), stars);
            }
        }

        public void Lose()
        {
            Time.timeScale = 0;

            // Replaces the main mannequin's current customization choice with the saved one, whose
            // key is built from the customization's runtime type name.
            Mannequin.GetMainMannequin().mainCustomize.selected =
                PlayerPrefs.GetInt("Customizable_" + Mannequin.GetMainMannequin().mainCustomize.GetType() + "_selected");

            SetGameState(GameState.Lose);
            // Records are computed and paid out on losing only in angry-animal mode.
            if (IsAngryAnimal)
            {
                CalculateRecords();
            }

            if (LANRIDORFlurry.Instance)
            {
                LANRIDORFlurry.Instance.pSetEventKeyVal("Death", "0");
                LANRIDORFlurry.Instance.pSetEventStr("Lose Level " + PlayerPrefs.GetInt("levelCurrent"));
            }

            GBNHZshow.Instance.Show("lose");
        }

        /// <summary>
        /// The score is half the meters plus the kill reward plus 2.5 per spawned animal, each part
        /// truncated. For example, 101 meters, reward 40 and 3 spawns give 50 + 40 + 7 = 97, which
        /// is shown and added to the balance.
        /// </summary>
        private void CalculateRecords()
        {
            var rc = RecordsCounter.Instance;
            //В пересчёте очков пикирую на 50%
            int recordMeters = (int)(rc.meters * 0.5f);
            int recordKill = (int)rc.killedReward;
            int spawnRecord = (int)(rc.spawnedAnimals * 2.5f);
            ScoresOnCurrentLevel = recordMeters + recordKill + spawnRecord;
            UIController.Instance.ShowTotalRecords((int)rc.meters, rc.killedAnimals, rc.spawnedAnimals, ScoresOnCurrentLevel);
            AddMoney(ScoresOnCurrentLevel);
        }

        void Awake()
        {
            // Makes sure the balance key exists before it is read below.
            if (!PlayerPrefs.HasKey("scores"))
            {
                PlayerPrefs.SetInt("scores", 0);
            }

            // Fills the cached sheet id from the ad initializer, the same way balanceSheetId does.
            if (balanceSheet==null)
            {
                var adsInit = FindObjectOfType<GBNHZinit>();
                if(adsInit!=null)
                {
                    balanceSheet = adsInit.cloudAdsId;
                }
            }

            // Scene index 0 never shows the tutorial; other scenes show it until Init saves
            // tutorialShown as 1.
            if (Application.loadedLevel != 0)
            {
                tutorial = PlayerPrefs.GetInt("tutorialShown") == 0;
            }
            
            ScoresOnCurrentLevel = 0;
            scores = PlayerPrefs.GetInt("scores");
            UIController.Instance.SetMoney(scores);
            // Screen-sized texture that receives the main camera's last frame when a panel without
            // the main camera opens.
            mainScreenRenderTexture = new RenderTexture(Screen.width, Screen.height, 0);

            loadingPanel.SetActive(true);

            // With an ad initializer present, Init and hiding the loading panel wait for its load
            // callback; without one they happen immediately.
            if (FindObjectOfType<GBNHZinit>() != null)
            {
                GBNHZinit.AddOnLoadListener(OnAdsLoaded);
            }
            else
            {
                OnAdsLoaded(true);
            }
        }

        /// <summary>
        /// Static, lazily filled id of the cloud balance sheet, taken from the ad initializer's
        /// cloudAdsId; it stays null while no initializer is found, and CloudHelper then skips
        /// loading.
        /// </summary>
        public static string balanceSheetId
        {
            get
            {
                if (balanceSheet == null)
                {
                    var adsInit = FindObjectOfType<GBNHZinit>();
                    if (adsInit != null)
                    {
                        balanceSheet = adsInit.cloudAdsId;
                    }
                }
                return balanceSheet;
            }
        }
        private static string balanceSheet;

        void Update()
        {
            garbageCollectorHelper++;
            if (garbageCollectorHelper >= 30)
            {
                garbageCollectorHelper = 0;
                System.GC.Collect();
            }
        }

        private void OnAdsLoaded(bool check)
        {
            Init();
            loadingPanel.SetActive(false);
        }

        void OnDestroy()
        {
            // Removes the callback registered in Awake so it is not invoked on a destroyed
            // manager.
            GBNHZinit.RemoveOnLoadListener(OnAdsLoaded);
        }

        void Init()
        {

            // Cloud values are applied before the first state change and before the shop is
            // initialized.
            if (CloudHelper.Instance != null)
            {
                if (!string.IsNullOrEmpty(balanceSheetId))
                {
                    CloudHelper.Instance.LoadData();                    
                }            
            }

            cameraMain.depthTextureMode = DepthTextureMode.None;
            if (!tutorial)
            {
                SetGameState(GameState.Game);
            }
            else
            {
                // The tutorial starts paused; ExitTutorial restores the Game state and timeScale
                // 1.
                Time.timeScale = 0;
                SetGameState(GameState.Tutorial);
                PlayerPrefs.SetInt("tutorialShown", 1);
            }

            // Searching inactive children finds the shop even while its panel is hidden.
            ShopController sc = GetComponentInChildren<ShopController>(true);
            sc.Initialize();
        }

        public void ExitTutorial()
        {
            SetGameState(GameState.Game);
            Time.timeScale = 1;
        }

        public enum GameState
        {
            Game,
            Pause,
            Shop,
            Win,
            Lose,
            Map,
            Tutorial
        }

        public bool Buy(int price)
        {
            // A purchase succeeds when the balance covers the price exactly or more; for example,
            // 150 with price 150 leaves 0.
            if (scores >= price)
            {
                scores -= price;
                PlayerPrefs.SetInt("scores", scores);
                UIController.Instance.SetMoney(scores);
                return true;
            }
            else
            {
                // On failure the no-money panel appears only if some reward button is active, and
                // is hidden otherwise.
                noMoneyPanel.SetActive(System.Linq.Enumerable.Any(GBNHZshow.Instance.rewardButtons, 
                                                b => b.activeSelf == true));
                return false;
            }
        }

        public void AddMoney(int add)
        {
            scores += add;
            PlayerPrefs.SetInt("scores", scores);
            UIController.Instance.SetMoney(scores);

        }

        /// <summary>
        /// Looks the reward up by exact name in GameRewardsController, whose values
        /// CloudHelper.LoadGameRewards may have updated from the cloud.
        /// </summary>
        public void AddMoney(string key)
        {
            AddMoney(GameRewardsController.Instance.rewards.Find(o => o.name.Equals(key)).value);
        }

        /// <summary>
        /// Any negative argument, including the default -1, pays standartReward, which LoadData may
        /// have set from the cloud.
        /// </summary>
        public void Reward(int reward = -1)
        {
            if(reward<0)
            {
                reward = standartReward;
            }
            AddMoney(reward);
        }

        #region Screen Control
        /// <summary>
        /// Renders the camera once into its target texture and copies the pixels into a new
        /// Texture2D; cam.targetTexture must be set.
        /// </summary>
        private Texture2D RTImage(Camera cam)
        {
            // The Render Texture in RenderTexture.active is the one
            // that will be read by ReadPixels.
            var currentRT = RenderTexture.active;
            RenderTexture.active = cam.targetTexture;

            // Render the camera's view.
            cam.Render();

            // Make a new texture and read the active Render Texture into it.
            Texture2D image = new Texture2D(cam.targetTexture.width, cam.targetTexture.height);
            image.ReadPixels(new Rect(0, 0, cam.targetTexture.width, cam.targetTexture.height), 0, 0);
            image.Apply();

            // Replace the original active Render Texture.
            RenderTexture.active = currentRT;
            return image;
        }

        /// <summary>
        /// Activates each panel object whose panel state equals the new state, deactivates the
        /// rest, and skips null entries. Moving from a main-camera panel to one without it renders
        /// the main camera's frame into mainScreenRenderTexture, which then shows as the background
        /// behind otherCamera. Cameras are switched only once a previous panel is known, so the
        /// first call leaves them as they are.
        /// </summary>
        public void SetGameState(GameState _state)
        {
            state = _state;

            foreach (var p in panels)
            {
                foreach (var o in p.gameObjects)
                {
                    if (o != null)
                    {
                        if (p.state == state)
                        {
                            if (currentPanel != null)
                            {
                                if (currentPanel.useMainCam && !p.useMainCam)
                                {
                                    cameraMain.targetTexture = mainScreenRenderTexture;
                                    if (tempTexture2D != null)
                                        Destroy(tempTexture2D);
                                    tempTexture2D = RTImage(cameraMain);
                                    cameraMain.targetTexture = null;
                                    backgroundCamImage.texture = mainScreenRenderTexture;
                                }
                                cameraMain.gameObject.SetActive(p.useMainCam);
                                otherCamera.gameObject.SetActive(!p.useMainCam);
                                backgroundCamImage.gameObject.SetActive(!p.useMainCam);
                            }
                            currentPanel = p;
                        }
                        o.SetActive(p.state == state);
                    }
                }
            }
        }
        #endregion

        public void HideAll(float duration)
        {
            StartCoroutine(HideAllCoroutine(duration));
        }

        IEnumerator HideAllCoroutine(float duration)
        {
            // Counts real time, so the wait still ends while timeScale is 0.
            var endTime = Time.realtimeSinceStartup + duration;
            while (endTime > Time.realtimeSinceStartup)
            {
                yield return 0;
            }
        }

        public void PaidResurrect()
        {

        }

        public void Resurrect()
        {
            SetGameState(GameState.Game);
            Time.timeScale = 1;
            var health = Player.Instance.GetAbility<Health>();
            health.Resurrect();
        }

        public void ShowInfo(string info)
        {
            // Stopping the previous coroutine lets a new message replace one that is still showing
            // or fading.
            if (infoCoroutine != null)
            {
                StopCoroutine(infoCoroutine);
            }
            infoCoroutine = StartCoroutine(ShowInfoCoroutine(info));
        }

        IEnumerator ShowInfoCoroutine(string info)
        {
            infoText.text = info;
            var color = Color.white;
            infoText.color = color;
            // WaitForSeconds uses scaled time, so at timeScale 0 the text stays fully visible;
            // after the wait, alpha falls linearly from 1 to 0 over one real second.
            yield return new WaitForSeconds(3);
            var endTime = Time.realtimeSinceStartup;
            while (endTime + 1 > Time.realtimeSinceStartup && color.a > 0)
            {
                color.a = (endTime + 1 - Time.realtimeSinceStartup);
                infoText.color = color;
                yield return 0;
            }
        }

    }
}
