/*
 * Shows a loading panel while two data sources report in: GBNHZinit's load and a LANRIDORCloud
 * sheet for bookId. Listeners are added on enable and removed on disable. Each result is appended
 * to charText, and the cloud handler lists every row of the characters sheet as a CharInfo.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TestAds : MonoBehaviour
{
  [SerializeField] GameObject loadingPanel;
  [SerializeField] Text charText;
  [SerializeField] string bookId;

  bool adsLoaded;
  bool balanceLoaded;

  void Start()
  {
    charText.text = "Загрузка данных..\n";
  }

  void OnEnable()
  {
    loadingPanel.SetActive(true);
    GBNHZinit.AddOnLoadListener (OnAdsLoad);
    LANRIDORCloud.AddOnLoadListener (OnLoad);
  }
  void OnDisable()
  {
    GBNHZinit.RemoveOnLoadListener (OnAdsLoad);
    LANRIDORCloud.RemoveOnLoadListener (OnLoad);
  }
  void OnAdsLoad(bool ok)
  {
    charText.text += ok ? "Загружены данные по Crosspromo и Youtube\n" : "Не загружены данные по Crosspromo и Youtube\n";
    adsLoaded = true;
    // The panel is hidden here whether or not the cloud data has arrived.
    loadingPanel.SetActive(false);
  }

  void OnLoad(string id, bool succsess)
  {
    // Load events for other sheets are ignored.
    if (id == bookId)
    {
      var chars = LANRIDORCloud.ReadSheet<CharInfo>(bookId, "characters");
      if (chars != null)
      {

        // The success flag only picks the status line; the rows are listed either way.
        charText.text += succsess ? "Облако доступно\nЗагружены данные из <b>облака</b>\n" : "<color=red>Облако недоступно</color>\nЗагружены данные из <b>файла</b>\n";
        for (int i=0;i<chars.Length;++i)
          charText.text += i.ToString() + " - " + chars[i].name + " (" + chars[i].age + ") <color=red>" + chars[i].health + "</color>\n";
      }
      else
        charText.text += succsess ? "Облако доступно\nДанных нет\n" : "<color=red>Облако недоступно</color>\nДанных в файле нет\n";

      balanceLoaded = true;
      // The cloud handler hides the panel only once the ads data has also arrived.
      if (adsLoaded)
        loadingPanel.SetActive(false);
    }
  }

  public void Restart()
  {
    loadingPanel.SetActive(true);
    // Build index 0 is loaded, which restarts the game from its first scene.
    SceneManager.LoadScene(0);
  }

  public void Reward()
  {
    charText.text = "Reward\n";
  }

  /// <summary>
  /// Describes one row of the characters sheet.
  /// </summary>
  [System.Serializable]
  public class CharInfo
  {
    public string name;
    public int age;
    public float health;
  }
}
