/*
 * Writes integer counts as text into its Text fields. SetMoney fills the money field,
 * UpdateRecords fills the three record fields, and ShowTotalRecords fills the four total fields.
 * Every write goes through Show, which skips any field left unassigned. The single instance is
 * found lazily through Instance and cached.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows money, the run's records and the lose panel's totals.
/// </summary>
public class UIController : MonoBehaviour
{
    private static UIController instance;
    public static UIController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<UIController>();
            }
            return instance;
        }
    }

    public Text moneyText;

    [Header("Records")]
    public Text metersText;
    public Text killedText;
    public Text alliesText;

    [Header("Totals")]
    public Text totalMetersText;
    public Text totalKilledText;
    public Text totalSpawnedText;
    public Text totalScoreText;

    public void SetMoney(int money)
    {
        Show(moneyText, money);
    }

    public void UpdateRecords(int meters, int killed, int allies)
    {
        Show(metersText, meters);
        Show(killedText, killed);
        Show(alliesText, allies);
    }

    public void ShowTotalRecords(int meters, int killed, int spawned, int total)
    {
        Show(totalMetersText, meters);
        Show(totalKilledText, killed);
        Show(totalSpawnedText, spawned);
        Show(totalScoreText, total);
    }

    /// <summary>
    /// Plain int formatting adds no group separators, e.g. 1500 shows as "1500".
    /// </summary>
    static void Show(Text text, int value)
    {
        if (text != null)
        {
            text.text = value.ToString();
        }
    }
}
