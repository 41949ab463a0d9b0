/*
 * Holds base health and per-level bonus for allies, both overwritten from cloud data.
 */
using UnityEngine;

public class AllyHealthAbility : Ability
{
	public float baseHealth;
	public float perLevelBonus;
	public override void ApplyCloudData(Animal.CloudAbilitiesData data)
	{
		baseHealth = data.baseLevel;
		perLevelBonus = data.perLevelBonus;
	}
}
