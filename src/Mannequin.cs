using UnityEngine;

/// <summary>
/// A customisable figure; the main one carries the customisation restored when the player loses.
/// </summary>
public class Mannequin : MonoBehaviour
{
    public bool isMain;
    public CustomizeAbillity mainCustomize;

    public static Mannequin GetMainMannequin()
    {
        Mannequin[] mannequins = FindObjectsOfType<Mannequin>();
        foreach (var mannequin in mannequins)
        {
            if (mannequin.isMain)
            {
                return mannequin;
            }
        }
        return mannequins.Length > 0 ? mannequins[0] : null;
    }
}
