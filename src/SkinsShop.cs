using System;

/// <summary>
/// The skins page: the selected skin and each skin's level range.
/// </summary>
public class SkinsShop : ShopPanel
{
    [Serializable]
    public class Skin
    {
        public int minValue;
        public int maxValue;
    }

    private static SkinsShop instance;
    public static SkinsShop Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<SkinsShop>();
            }
            return instance;
        }
    }

    public int selectedSkin;
    public Skin[] skins;

    public override void Initialize()
    {
        base.Initialize();
        instance = this;
    }
}
