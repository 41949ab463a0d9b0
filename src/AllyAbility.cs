/*
 * Makes an animal follow and defend another animal once SetAlly is called. SetAlly removes the
 * animal from the bot manager, switches off its peaceful ability, moves it to the Ally side, sets
 * the ally as path target and registers with the trigger collider. After that, each Act attacks
 * activated aggressive animals reported by CheckItem while any remain. When none remain, Act
 * sphere-casts around itself to pick such an animal as target and falls back to the ally when the
 * ally is not in the cast. If it dies while following the player in angry-animal mode, the
 * player's pack count goes down by one.
 */
using System.Collections.Generic;
using LANRIDOR;
using UnityEngine;

public class AllyAbility : PassiveAbility
{
	public float maxPlayerDistance = 30f;

	public PlayerTriggerCollider triggerCollider;

	public bool isAlly;

	public bool iFuckedWithYou;

	public float allyDefenseRadius;

	public LayerMask allyDefenseMask;

	private PathFindAbility pathFindAbility;

	private PeacefulAbility peacefulAbility;

	private AttackAbility attackAbility;

	private Health health;

	private Animal ally;

	private List<AgressiveAbility> enemies;

	public override void AbilityAwake()
	{
		base.AbilityAwake();
		enemies = new List<AgressiveAbility>();
	}

	public override void AbilityStart()
	{
		base.AbilityStart();
		pathFindAbility = GetAbility<PathFindAbility>();
		peacefulAbility = GetAbility<PeacefulAbility>();
		attackAbility = GetAbility<AttackAbility>();
		health = GetAbility<Health>();
		// A spawned ally is started twice (ForceStart, then its own Start): subscribe once.
		health.Death -= OnDeath;
		health.Death += OnDeath;
	}

	private void OnDeath()
	{
		if (ally == Player.Instance && GameManager.Instance.IsAngryAnimal)
		{
			health.Death -= OnDeath;
			SizeOfPackAbility ability = ally.GetAbility<SizeOfPackAbility>();
			if (ability != null)
			{
				ability.spawned--;
			}
		}
	}

	public void ForceStart()
	{
		AbilityStart();
	}

	public override void Act()
	{
		base.Act();
		if (!isAlly)
		{
			return;
		}
		// Unity compares a destroyed target with null, so the follower returns to the ally.
		if (pathFindAbility.target == null)
		{
			pathFindAbility.target = ally.transform;
		}
		if (enemies.Count > 0)
		{
			float allyDistance = Vector3.Distance(ally.transform.position, transform.position);
			// With maxPlayerDistance 30 and the ally 35 away, every enemy is forgotten, no attack
			// runs, and Act returns with the path target left as it is.
			if (allyDistance > maxPlayerDistance)
			{
				enemies.Clear();
			}
			enemies.RemoveAll((AgressiveAbility o) => o.GetAbility<Health>().Value <= 0f);
			if (enemies.Count > 0)
			{
				attackAbility.Act();
			}
			return;
		}
		bool allyNearby = false;
		// A sphere cast of allyDefenseRadius, swept upward by the same distance, finds nearby
		// colliders. If several activated aggressive animals are hit, the last one becomes the
		// target.
		RaycastHit[] hits = Physics.SphereCastAll(animal.transform.position, allyDefenseRadius, Vector3.up, allyDefenseRadius, allyDefenseMask);
		foreach (RaycastHit hit in hits)
		{
			Animal component = hit.collider.GetComponent<Animal>();
			if (component != null)
			{
				AgressiveAbility ability = component.GetAbility<AgressiveAbility>();
				if (ability != null && ability.activated)
				{
					pathFindAbility.target = component.transform;
				}
				else if (component == ally)
				{
					allyNearby = true;
				}
			}
		}
		// If the ally was not among the hits, this overrides any enemy picked above and sends the
		// follower back to the ally.
		if (!allyNearby)
		{
			pathFindAbility.target = ally.transform;
		}
	}

	public override bool CheckItem(GameObject item)
	{
		Animal component = item.GetComponent<Animal>();
		if (component != null && component.GetAbility<AgressiveAbility>() != null && component.GetAbility<AgressiveAbility>().activated)
		{
			enemies.Add(component.GetAbility<AgressiveAbility>());
		}
		return base.CheckItem(item);
	}

	public override void UncheckItem(GameObject item)
	{
		Animal component = item.GetComponent<Animal>();
		if (component != null && component.GetAbility<AgressiveAbility>() != null)
		{
			enemies.Remove(component.GetAbility<AgressiveAbility>());
		}
		base.UncheckItem(item);
	}

	public void SetAlly(Animal animal)
	{
		BotManager.Instance.RemoveBot(this.animal as Bot);
		peacefulAbility.AddDeactivator(this);
		isAlly = true;
		ally = animal;
		this.animal.side = Animal.Side.Ally;
		pathFindAbility.target = ally.transform;
		triggerCollider.itemCheckers.Add(this);
		// Records are counted only for allies of the player in angry-animal mode.
		if (ally == Player.Instance && GameManager.Instance.IsAngryAnimal)
		{
			if (RecordsCounter.Instance)
			{
				RecordsCounter.Instance.allies++;
				RecordsCounter.Instance.spawnedAnimals++;
			}
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (ally != null)
		{
			ally.GetAbility<GetAllysAbility>().allies.Remove(this);
		}
	}
}
