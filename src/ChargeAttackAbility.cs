/*
 * Adds nothing to SuperAttackAbility and behaves exactly like it under its own type.
 */
using UnityEngine;

public class ChargeAttackAbility : SuperAttackAbility
{
}
