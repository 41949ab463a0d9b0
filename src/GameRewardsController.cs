/*
 * Keeps the list of named money rewards and exposes the scene's instance through a static
 * property.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Rewards paid by name through GameManager.AddMoney(string).
/// </summary>
public class GameRewardsController : MonoBehaviour
{
    [Serializable]
    public class Reward
    {
        public string name;
        public int value;

        public Reward(string name, int value)
        {
            this.name = name;
            this.value = value;
        }
    }

    private static GameRewardsController instance;
    /// <summary>
    /// Found with FindObjectOfType on first use and cached; stays null when the scene has no such
    /// controller.
    /// </summary>
    public static GameRewardsController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<GameRewardsController>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Scenes adds one reward, "daily" worth 50.
    /// </summary>
    public List<Reward> rewards = new List<Reward>();
}
