/*
 * Holds per-mob-type stat ranges set in the inspector and serves them through a scene-wide
 * singleton. Awake indexes parameters by MobType. Each getter then looks the type up and either
 * rolls a value inside the min–max range of health, attack, speed or attack speed, or returns the
 * max of that range. A type with no entry gives 0 from every getter.
 */
using System.Collections.Generic;
using UnityEngine;

public enum MobType
{
	None,
	OrdinaryAnimalSmall,
	OrdinaryAnimalMedium,
	OrdinaryAnimalBig,
	PredatorSmall,
	PredatorMedium,
	PredatorBig,
	KillerBossSmall,
	KillerBossMedium,
	KiilerBossBig
}

public class BotStatsController : MonoBehaviour 
{
	public MobParameters[] parameters;
	public static BotStatsController Instance { get; private set;}
	/// <summary>
	/// Maps each MobType to its index in parameters.
	/// </summary>
	Dictionary<MobType, int> mobsDictionary = new Dictionary<MobType, int>();

	/// <summary>
	/// A second copy destroys its own GameObject, so the first one loaded keeps serving.
	/// </summary>
	void Awake()
	{
		if(Instance != null)
		{
			Destroy(gameObject);
			return;
		}

		Instance = this;

		for(int i = 0; i < parameters.Length; i++)
		{
			// If two entries share a type, only the first is indexed; later ones are never read.
			if(!mobsDictionary.ContainsKey(parameters[i].type))
				mobsDictionary.Add(parameters[i].type, i);
		}
	}

	/// <summary>
	/// With equal bounds the exact value comes back; otherwise the float Random.Range result lies
	/// between min and max inclusive. For example, 80 to 120 might give 97.3.
	/// </summary>
	public float GetHealthByType(MobType type)
	{
		int index = -1;

		// A failed TryGetValue leaves index at 0, not -1, so the reset is needed to keep an
		// unknown type from reading parameters[0].
		if(!mobsDictionary.TryGetValue(type, out index))
			index = -1;

		if(index != -1)
        {
			if(parameters[index].minHealth == parameters[index].maxHealth)
				return parameters[index].minHealth;
			else
			{
				return Random.Range(parameters[index].minHealth, parameters[index].maxHealth);
			}
        }

		return 0;
	}
	/// <summary>
	/// Returns the range's upper bound, which callers can use to scale a rolled value.
	/// </summary>
	public float GetMaxHealthByType(MobType type)
	{
		int index = -1;

		if(!mobsDictionary.TryGetValue(type, out index))
			index = -1;

		if(index != -1)
        {
			return parameters[index].maxHealth;
        }

		return 0;
	}
	/// <summary>
	/// Rolls attack in the same way as health.
	/// </summary>
	public float GetAttackByType(MobType type)
	{
		int index = -1;

		if(!mobsDictionary.TryGetValue(type, out index))
			index = -1;

		if(index != -1)
		{
			if(parameters[index].minAttack == parameters[index].maxAttack)
				return parameters[index].minAttack;
			else
			{
				return Random.Range(parameters[index].minAttack, parameters[index].maxAttack);
			}
        }

		return 0;
	}
	public float GetMaxAttackByType(MobType type)
	{
		int index = -1;

		if(!mobsDictionary.TryGetValue(type, out index))
			index = -1;

		if(index != -1)
        {
			return parameters[index].maxAttack;
        }

		return 0;
	}
	/// <summary>
	/// Rolls speed in the same way as health.
	/// </summary>
	public float GetSpeedByType(MobType type)
	{
		int index = -1;

		if(!mobsDictionary.TryGetValue(type, out index))
			index = -1;

		if(index != -1)
		{
			if(parameters[index].minSpeed == parameters[index].maxSpeed)
				return parameters[index].minSpeed;
			else
			{
				return Random.Range(parameters[index].minSpeed, parameters[index].maxSpeed);
			}
        }

		return 0;
	}
	public float GetMaxSpeedByType(MobType type)
	{
		int index = -1;

		if(!mobsDictionary.TryGetValue(type, out index))
			index = -1;

		if(index != -1)
        {
			return parameters[index].maxSpeed;
        }

		return 0;
	}
	/// <summary>
	/// Rolls attack speed in the same way as health.
	/// </summary>
	public float GetAttackSpeedByType(MobType type)
	{
		int index = -1;

		if(!mobsDictionary.TryGetValue(type, out index))
			index = -1;

		if(index != -1)
		{
			if(parameters[index].minAttackSpeed == parameters[index].maxAttackSpeed)
				return parameters[index].minAttackSpeed;
			else
			{
				return Random.Range(parameters[index].minAttackSpeed, parameters[index].maxAttackSpeed);
			}
        }

		return 0;
	}
	public float GetMaxAttackSpeedByType(MobType type)
	{
		int index = -1;

		if(!mobsDictionary.TryGetValue(type, out index))
			index = -1;

		if(index != -1)
        {
			return parameters[index].maxAttackSpeed;
        }

		return 0;
	}
}
