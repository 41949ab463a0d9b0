/*
 * Pulls balance values from a cloud spreadsheet, identified by GameManager.balanceSheetId, and
 * writes them into local objects. LoadData returns at once when the id is null. Otherwise it can
 * overwrite fields on the listed Food prefabs row by row, then reads the shop sheet for the
 * standard reward and the starting money. Last, it calls LoadGameRewards, which merges the rewards
 * sheet into GameRewardsController's list. A row whose name matches nothing is skipped for food
 * but appended for rewards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class CloudHelper : MonoBehaviour
{
    /// <summary>
    /// Row shape for the Food sheet; name must equal a prefab's GameObject name exactly, since
    /// matching uses string Equals.
    /// </summary>
    [Serializable]
    public class FoodCloudData
    {
        public string name;
        public float health;
        public float satiety;
        public bool isSpecial;
    }

    private static CloudHelper instance;
    [Header("Подгрузка значений еды из облака в префабы. Меняет префабы!")]
    public bool loadFoodParameters;
    public List<Food> foodPrefabs;

    /// <summary>
    /// Finds the scene's CloudHelper on first access and caches it; while none exists it returns
    /// null and searches again on every access.
    /// </summary>
    public static CloudHelper Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<CloudHelper>();
            }

            return instance;
        }
    }

    public void LoadData()
    {
        if (LANRIDOR.GameManager.balanceSheetId == null)
        {
            return;
        }

        // The Food sheet is read only when this flag is set; the shop and rewards sheets are read
        // regardless.
        if (loadFoodParameters)
        {
            var foodData = LANRIDORCloud.ReadSheet<FoodCloudData>(LANRIDOR.GameManager.balanceSheetId, "Food");
            if (foodData != null)
            {
                foreach (FoodCloudData data in foodData)
                {
                    // Matching is exact and case-sensitive; if several prefabs share a name, only
                    // the first is updated, and a row with no matching prefab changes nothing.
                    Food food = foodPrefabs.Find(o => o.name.Equals(data.name));
                    if (food != null)
                    {
                        food.healthRestore = data.health;
                        food.satietyRestore = data.satiety;
                        food.isSpecial = data.isSpecial;
                    }
                }
            }
        }

        BaseCloudData[] shopcloudParams = LANRIDORCloud.ReadSheet<BaseCloudData>(LANRIDOR.GameManager.balanceSheetId, "ShopParameters");
        if (shopcloudParams != null)
        {
            List<BaseCloudData> cloudData = new List<BaseCloudData>(shopcloudParams);
            if (cloudData != null)
            {
                BaseCloudData standarReward = cloudData.Find(o => o.name.Equals("REWARD"));
                if (standarReward != null)
                {
                    LANRIDOR.GameManager.Instance.standartReward = standarReward.value;
                }

                // The paid-version starting money comes from the row with this fixed key, and its
                // value is truncated to int.
                BaseCloudData paidVersionStartMoney = cloudData.Find(o => o.name.Equals("AMAZON"));
                if (paidVersionStartMoney != null)
                {
                    LANRIDOR.GameManager.Instance.paidVersionStartMoney = (int)paidVersionStartMoney.value;
                }
            }
        }

        LoadGameRewards();
    }

    /// <summary>
    /// An existing reward with the same name gets the cloud value, otherwise a new Reward is
    /// appended, so names not defined locally still become usable by GameManager.AddMoney(string).
    /// </summary>
    public void LoadGameRewards()
    {
        var rewards = LANRIDORCloud.ReadSheet<BaseCloudData>(LANRIDOR.GameManager.balanceSheetId, "Rewards");
        if (rewards != null)
        {
            var gameRewards = GameRewardsController.Instance.rewards;
            foreach (var data in rewards)
            {
                var localReward = gameRewards.Find(o => o.name.Equals(data.name));
                if(localReward != null)
                {
                    localReward.value = data.value;
                }
                else
                {
                    gameRewards.Add(new GameRewardsController.Reward(data.name, data.value));
                }
            }
        }
    }
}
