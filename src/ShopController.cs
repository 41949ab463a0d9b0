using UnityEngine;

/// <summary>
/// Initializes the shop panels under it, the skins shop first since the others read it.
/// </summary>
public class ShopController : MonoBehaviour
{
    public void Initialize()
    {
        ShopPanel[] panels = GetComponentsInChildren<ShopPanel>(true);
        foreach (var panel in panels)
        {
            if (panel is SkinsShop)
            {
                panel.Initialize();
            }
        }
        foreach (var panel in panels)
        {
            if (!(panel is SkinsShop))
            {
                panel.Initialize();
            }
        }
    }
}
