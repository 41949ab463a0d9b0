/*
 * Runs an upgrade shop for the selected skin's abilities. Initialize gathers the child
 * UpgradableAbility and BuyableAbility components, inactive ones included, and may overwrite names
 * and prices from a cloud sheet named after this object. It then loads saved levels and bought
 * flags from PlayerPrefs. OnOpen reloads that state for whichever skin SkinsShop currently
 * selects, so Initialize must run first. Upgrade charges the next level's price through
 * GameManager, raises the level and saves; UpdateScreen runs every frame and after each purchase
 * to keep bars, buy buttons and price labels in step with the levels. Saved keys include the skin
 * index, so each skin keeps its own progress.
 */
using UnityEngine;
using System.Collections.Generic;
using Random = UnityEngine.Random;
using UnityEngine.UI;
using LANRIDOR;

/// <summary>
/// One row read from the cloud balance sheet in Initialize: a display name and up to ten level
/// prices.
/// </summary>
[System.Serializable]
public class UpgradableCloudData
{
    public string name;
    public int level1;
    public int level2;
    public int level3;
    public int level4;
    public int level5;
    public int level6;
    public int level7;
    public int level8;
    public int level9;
    public int level10;

    /// <summary>
    /// Collects prices in level order and stops at the first value that is zero or negative,
    /// ignoring all later columns; e.g. 100, 250, 0, 400 gives {100, 250}. The array length becomes
    /// the level cap in Upgrade and UpdateScreen when baseUpgrade is false.
    /// </summary>
    public int[] Prices()
    {
        List<int> prices = new List<int>();
        int[] levels = { level1, level2, level3, level4, level5, level6, level7, level8, level9, level10 };
        foreach (var level in levels)
        {
            if (level <= 0)
                break;
            prices.Add(level);
        }
        return prices.ToArray();
    }
}

//настройка основная в файле GameManager в методе Buy
public class AbilitiesShop : ShopPanel {

    /// <summary>
    /// Filled on the first read of Instance by searching the scene; if no AbilitiesShop exists it
    /// stays null and every read searches again.
    /// </summary>
    static AbilitiesShop instance;
    public static AbilitiesShop Instance
    {
        get
        {
            if (instance == null)
            {
                instance=FindObjectOfType<AbilitiesShop>();
            }
            return instance;
        }
    }

    /// <summary>
    /// When true, levels are offset by the skin's minValue and capped by its maxValue instead of by
    /// the price array length.
    /// </summary>
    public bool baseUpgrade=false;
    /// <summary>
    /// Forced off in Initialize when GameManager has no balance sheet id.
    /// </summary>
    [Header("Подгружать значения из облака (лист по имени gameObject'а")]
    public bool useCloudData = false;

    //массивы локальных видов
    BuyableAbility[] buyableAbilities;
    UpgradableAbility[] upgradableAbilities;
    SkinsShop.Skin skin;

    /// <summary>
    /// Index into SkinsShop.skins, refreshed in Initialize and OnOpen; it is part of every
    /// PlayerPrefs key.
    /// </summary>
    int selectedSkin;

    public override void OnOpen()
    {
        // Before Initialize the ability arrays are null, so opening does nothing.
        if (!initialized)
        {
            return;
        }
        
        SkinsShop skinShop = SkinsShop.Instance;
        if (skinShop == null)
        {
            Debug.LogError("Магазин скинов не инициализировался!");
        }

        // Re-read on every open so the shop shows the levels saved for the skin selected now.
        selectedSkin = skinShop.selectedSkin;
        skin = skinShop.skins[selectedSkin];


        //создать ссылки, загрузить значения по исходу
        LoadPlayerPrefs();
        UpdateScreen();
    }


    public override void Initialize()
    {
        // The initialized flag makes child lookup, cloud overwrite and index assignment happen
        // once.
        if (!initialized)
        {
            initialized = true;

            //инициализировать, если объект пассивный неактивный
            upgradableAbilities = GetComponentsInChildren<UpgradableAbility>(true);
            //если облачная синхронизация не подключена
            if ((GameManager.balanceSheetId == null) || (GameManager.balanceSheetId.Equals(string.Empty))){
                useCloudData = false;
            }
            UpgradableCloudData[] cloudData = null;
            if (useCloudData)
            {
                // The sheet is chosen by balanceSheetId and the page by this GameObject's name;
                // row i feeds the i-th UpgradableAbility found above.
                cloudData =  LANRIDORCloud.ReadSheet<UpgradableCloudData>(GameManager.balanceSheetId, name);
            }

            //сохранить индексы в объектах
            for (int i = 0; i < upgradableAbilities.Length; i++)
            {
                if (cloudData != null)
                {
                    // Fewer rows than abilities only logs an error; those abilities keep their
                    // inspector prices.
                    if (cloudData.Length > i)
                    {
                        //обновить имя и цены для этого UpgradableAbility:
                        upgradableAbilities[i].nameText.text = cloudData[i].name;
                        upgradableAbilities[i].levelsPrices = cloudData[i].Prices();
                    }
                    else
                    {
                        Debug.LogError("Не хватает цен в облаке! Магазин " + name + " абилка " + upgradableAbilities[i].abilityTypeName);
                    }
                }

                upgradableAbilities[i].shop = this;
                // The index is what Upgrade(int) receives back for this entry. Awake is called
                // directly because children found with includeInactive may not have run it yet.
                upgradableAbilities[i].index = i;
                upgradableAbilities[i].Awake();
            }

            //инициализировать, если объект пассивный неактивный
            buyableAbilities = GetComponentsInChildren<BuyableAbility>(true);

            SkinsShop skinShop = SkinsShop.Instance;
            selectedSkin = skinShop.selectedSkin;
            skin = skinShop.skins[selectedSkin];


            //создать ссылки, загрузить значения по исходу
            LoadPlayerPrefs();
        }
    }

    private string AbilityName(UpgradableAbility upgradable, int skin)
    {
        string name = string.Empty;
        if (upgradable == null || upgradable.ability == null)
        {
            Debug.LogError("В магазине лишняя абилка " + upgradable.abilityTypeName + "!");
        }
        else
        name = "Ability_" + upgradable.ability.GetType().FullName + "_skin" + skin;
        return name;
    }

    private string AbilityName(BuyableAbility buyable, int skin)
    {
        if (buyable.ability == null)
        {
            Debug.LogError("В магазине лишняя абилка "+buyable.abilityTypeName+"!");
        }
        string name = "Ability_" + buyable.ability.GetType().FullName + "_skin" + skin;

        return name;
    }


    private void LoadPlayerPrefs()
    {
        // Saved levels exclude the base offset; with baseUpgrade and skin minValue 2, a saved 3
        // loads as level 5.
        int baseLevel = baseUpgrade ? skin.minValue : 0 ;

        //загрузить каждую абилку
        foreach (var upgradable in upgradableAbilities)
        {
            if (upgradable.ability == null )
            {
                upgradable.Awake(); //инициализация для неактивных пассивных объектов
            }
            // A missing key reads as 0, so a skin with no saves starts at the base level.
            int level = PlayerPrefs.GetInt(AbilityName(upgradable,selectedSkin) + "_level");
            upgradable.ability.level = level + baseLevel;
            upgradable.ability.UpdateLevel();
            //подгрузить макс жизни если от данной абилки зависит
            var statAbility = upgradable.ability as StatAbility;
            // UpdateToMaxValue is skipped for stats whose Value is zero or below.
            if ((statAbility != null) && (statAbility.Value>0))
            {
                statAbility.UpdateToMaxValue();
            }
        }

        //загрузить купленные абилки
        foreach (var buyable in buyableAbilities)
        {
            // Any nonzero stored value counts as bought; an unbought ability gets this shop as a
            // deactivator.
            buyable.bought = PlayerPrefs.GetInt(AbilityName(buyable, selectedSkin) + "_bought")==0 ? false : true ;

            if (!buyable.bought)
            {
                buyable.ability.AddDeactivator(this);
            }
        }

    }

    /// <summary>
    /// Mirrors LoadPlayerPrefs by subtracting the same base offset before writing, so a save then
    /// load returns the same level; every ability for the current skin is rewritten on each save.
    /// </summary>
    private void SavePlayerPrefs()
    {
        int baseLevel = baseUpgrade ? skin.minValue : 0;

        foreach (var upgradable in upgradableAbilities)
        {
            PlayerPrefs.SetInt(AbilityName(upgradable, selectedSkin) + "_level", upgradable.ability.level - baseLevel);
        }

        foreach (var buyable in buyableAbilities)
        {
            PlayerPrefs.SetInt(AbilityName(buyable,selectedSkin) + "_bought", buyable.bought == false ? 0 : 1);
        }
    }

    //вызвать метод для подключения в инспекторе
    public void Upgrade(int index)
    {
        // index must be one of the values assigned in Initialize, within the upgradableAbilities
        // range.
        UpgradableAbility upgradable = upgradableAbilities[index];
        Ability ability = upgradable.ability;
        int maxValue = baseUpgrade ? skin.maxValue : upgradable.levelsPrices.Length;

        // The current level doubles as the index of the next price: at level 2 with prices {100,
        // 250, 400} the cost is 400, and reaching level 3 hides the button. With baseUpgrade the
        // cap comes from skin.maxValue, but prices are still indexed by level.
        if (ability.level < maxValue)
        {

            int price = upgradable.levelsPrices[ability.level];


            // The level change, analytics event and save happen only when Buy reports success; the
            // screen is refreshed either way.
            if (GameManager.Instance.Buy(price))
            {
                GBNHZshow.Instance.Show("upgrade");
                ability.level++;
                ability.UpdateLevel();

                //если прирастает здоровье		
                var statAbility = ability as StatAbility;
                if (statAbility != null)
                {
                    statAbility.UpdateToMaxValue();
                }
                
                LANRIDORFlurry.Instance.pSetEventNameKeyVal("Upgrade", ability.name, ability.level.ToString());

                SavePlayerPrefs();
            }
        }
        UpdateScreen();
        
    }
        
    /// <summary>
    /// Redraws every frame, so bars also follow level changes made outside Upgrade.
    /// </summary>
    void Update()
    {
        UpdateScreen();
    }

    /// <summary>
    /// Uses the same cap rule as Upgrade; the price label shows levelsPrices[level], which is the
    /// cost of the next level.
    /// </summary>
    private void UpdateScreen()
    {
        foreach (var upgradable in upgradableAbilities)
        {
            Ability ability = upgradable.ability;
            //обновления полоски
            upgradable.bar.Fill = ability.level;
            upgradable.bar.MaxValue = baseUpgrade ? skin.maxValue : upgradable.levelsPrices.Length;


            //обновления кнопки
            int maxValue = baseUpgrade ? skin.maxValue : upgradable.levelsPrices.Length;
            if (ability.level >= maxValue)
            {
                upgradable.buyButton.SetActive(false);
                upgradable.priceText.gameObject.SetActive(false);
            }
            else
            {
                upgradable.buyButton.SetActive(true);
                upgradable.priceText.gameObject.SetActive(true);

                upgradable.priceText.text = upgradable.levelsPrices[ability.level].ToString();
            }
        }
    }
}
