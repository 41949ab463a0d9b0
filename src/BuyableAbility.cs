using UnityEngine;

/// <summary>
/// A shop item that unlocks one of the player's abilities.
/// </summary>
public class BuyableAbility : MonoBehaviour
{
    public Ability ability;
    public string abilityTypeName;
    public bool bought;
}
