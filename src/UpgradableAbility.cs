/*
 * In Awake it searches the player's abilities, inactive children included, for the first one whose
 * simple class name equals abilityTypeName. It then wires the buy button so that a click calls
 * shop.Upgrade with this item's index.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A shop item that upgrades one of the player's abilities.
/// </summary>
public class UpgradableAbility : MonoBehaviour
{
    public string abilityTypeName;
    public Ability ability;
    public int[] levelsPrices;
    public Text nameText, priceText;
    public GameObject buyButton;
    public StatBar bar;

    [HideInInspector]
    public AbilitiesShop shop;
    [HideInInspector]
    public int index;

    public void Awake()
    {
        if (Player.Instance != null)
        {
            foreach (var playerAbility in Player.Instance.GetComponentsInChildren<Ability>(true))
            {
                if (playerAbility.GetType().Name == abilityTypeName)
                {
                    ability = playerAbility;
                    break;
                }
            }
        }

        if (buyButton != null)
        {
            Button button = buyButton.GetComponent<Button>();
            button.onClick.RemoveAllListeners();
            // The lambda reads shop and index when clicked, so they may be assigned after Awake.
            button.onClick.AddListener(() => shop.Upgrade(index));
        }
    }
}
