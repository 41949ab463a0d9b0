/*
 * Collects every Ability on itself and its children, including inactive ones. It wakes them in
 * Awake, then in Start starts them, applies balance-sheet rows, levels them and refills their
 * stats. Each frame it ticks the passive abilities on their own refresh timers. Death deactivates
 * all abilities except Health, and collisions are forwarded to the registered collisionCheckers.
 */
using System.Collections.Generic;
using LANRIDOR;
using UnityEngine;

/// <summary>
/// A creature built from abilities on its GameObject and children. It wakes, starts and levels
/// them, applies its balance sheet, acts its passive abilities and stops them all on death.
/// </summary>
public class Animal : MonoBehaviour
{
	public enum Side
	{
		Ally,
		Enemy
	}

	/// <summary>
	/// A balance sheet row; name is the ability's class name.
	/// </summary>
	[System.Serializable]
	public class CloudAbilitiesData
	{
		public string name;

		public float baseLevel;

		public float perLevelBonus;

		public float regeneration;

		public float perLevelRegenerationBonus;
	}

	public Side side;

	public float size = 1f;

	public Animator animator;

	public Rigidbody rb;

	public CharacterController cc;

	public bool useGravity = true;

	public List<Ability> collisionCheckers = new List<Ability>();

	private List<Ability> abilities;

	private Health health;

	protected virtual void Awake()
	{
		if (animator == null)
		{
			animator = GetComponentInChildren<Animator>();
		}
		if (rb == null)
		{
			rb = GetComponent<Rigidbody>();
		}
		if (cc == null)
		{
			cc = GetComponent<CharacterController>();
		}
		// The list is fixed here, so abilities added later are neither ticked nor returned by
		// GetAbility.
		abilities = new List<Ability>(GetComponentsInChildren<Ability>(true));
		foreach (Ability ability in abilities)
		{
			ability.AbilityAwake();
		}
	}

	protected virtual void Start()
	{
		foreach (Ability ability in abilities)
		{
			ability.AbilityStart();
		}
		string sheetId = GameManager.balanceSheetId;
		if (!string.IsNullOrEmpty(sheetId))
		{
			// "(Clone)" is stripped so instantiated copies read the same rows as the object they
			// were copied from. Rows reach abilities by matching their class name, so each ability
			// of that class gets the row.
			CloudAbilitiesData[] rows = LANRIDORCloud.ReadSheet<CloudAbilitiesData>(sheetId, name.Replace("(Clone)", string.Empty));
			if (rows != null)
			{
				foreach (CloudAbilitiesData row in rows)
				{
					foreach (Ability ability in abilities)
					{
						if (ability.GetType().Name == row.name)
						{
							ability.ApplyCloudData(row);
						}
					}
				}
			}
		}
		foreach (Ability ability in abilities)
		{
			ability.UpdateLevel();
			// A stat AbilityStart filled is filled again to its levelled maximum.
			StatAbility stat = ability as StatAbility;
			// A stat still at 0 after AbilityStart is left empty.
			if (stat != null && stat.Value > 0f)
			{
				stat.UpdateToMaxValue();
			}
		}
		health = GetAbility<Health>();
		if (health != null)
		{
			health.Death += OnDeath;
		}
	}

	private void OnDeath()
	{
		// Health.Resurrect lifts this deactivator again.
		foreach (Ability ability in abilities)
		{
			if (ability != null && ability != health)
			{
				ability.AddDeactivator(this);
			}
		}
	}

	protected virtual void Update()
	{
		for (int i = 0; i < abilities.Count; i++)
		{
			PassiveAbility ability = abilities[i] as PassiveAbility;
			// Abilities that are inactive or sit on an inactive object do not accumulate time.
			if (ability == null || !ability.active || !ability.gameObject.activeInHierarchy)
			{
				continue;
			}
			ability.actTimer += Time.deltaTime;
			if (ability.actTimer >= ability.refreshTime)
			{
				// The leftover is carried over: with refreshTime 0.5 and a timer of 0.6, the timer
				// becomes 0.1. A timer of 1.2, at least two periods, is reset to 0, so a long
				// frame gives one Act instead of a burst.
				ability.actTimer = ability.actTimer >= ability.refreshTime * 2f ? 0f : ability.actTimer - ability.refreshTime;
				ability.Act();
			}
		}
	}

	private void OnCollisionEnter(Collision col)
	{
		// A copy is iterated so checkers may add or remove themselves during the call.
		foreach (Ability ability in new List<Ability>(collisionCheckers))
		{
			if (ability != null)
			{
				ability.AnimalOnCollisionEnter(col);
			}
		}
	}

	public T GetAbility<T>() where T : class
	{
		// Builds the list on demand when called before Awake has run.
		if (abilities == null)
		{
			abilities = new List<Ability>(GetComponentsInChildren<Ability>(true));
		}
		foreach (Ability ability in abilities)
		{
			T found = ability as T;
			// The null check skips destroyed abilities; the first match in child order is
			// returned.
			if (found != null && ability != null)
			{
				return found;
			}
		}
		return null;
	}

	public List<T> GetAbilities<T>() where T : class
	{
		if (abilities == null)
		{
			abilities = new List<Ability>(GetComponentsInChildren<Ability>(true));
		}
		List<T> found = new List<T>();
		foreach (Ability ability in abilities)
		{
			if (ability is T && ability != null)
			{
				found.Add(ability as T);
			}
		}
		return found;
	}
}
