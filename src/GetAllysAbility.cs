using System.Collections.Generic;
using LANRIDOR;
using UnityEngine;

/// <summary>
/// The allies following this animal. Each time its SpawnAllies panel is full it makes one from
/// allyPrefab beside itself and empties the panel; in angry-animal mode only while the pack has room.
/// </summary>
public class GetAllysAbility : PassiveAbility
{
	public List<AllyAbility> allies = new List<AllyAbility>();

	public AllyAbility allyPrefab;

	public override void Act()
	{
		base.Act();
		SpawnAllies panel = GetAbility<SpawnAllies>();
		SizeOfPackAbility pack = GetAbility<SizeOfPackAbility>();
		bool counted = GameManager.Instance.IsAngryAnimal;
		if (panel.Value < panel.maxValue || (counted && pack.spawned >= pack.MaxAllies))
		{
			return;
		}
		AllyAbility ally = Instantiate(allyPrefab, animal.transform.position + Vector3.right * 2f, animal.transform.rotation);
		AllyHealthAbility allyHealth = GetAbility<AllyHealthAbility>();
		Health health = ally.GetAbility<Health>();
		// Set as the base, so the ally's own Start levels it to the same maximum.
		health.baseStats = allyHealth.baseHealth + allyHealth.perLevelBonus * allyHealth.level;
		health.UpdateLevel();
		health.SetMaxHealth();
		ally.ForceStart();
		ally.SetAlly(animal);
		allies.Add(ally);
		if (counted)
		{
			pack.spawned++;
		}
		panel.Value = 0f;
	}
}
