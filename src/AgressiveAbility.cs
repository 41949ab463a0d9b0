/*
 * Turns the animal into a chaser when the player comes within agressiveRadius, and drops the chase
 * once the player is more than letItGoRadius from the spot where the chase began. While chasing,
 * it keeps the peaceful ability off and points the path finder at the player. It also registers
 * with the trigger collider, so CheckItem and UncheckItem track animals of other sides that are in
 * range. While any such animal is tracked, movement is stopped and the attack ability runs each
 * Act. Dead animals are dropped from the list through their Health.Death event.
 */
using System.Collections.Generic;
using UnityEngine;

public class AgressiveAbility : PassiveAbility
{
	public float agressiveRadius = 20f;

	public float letItGoRadius = 30f;

	public PlayerTriggerCollider triggerCollider;

	private float agressiveRadiusSquared;

	private float letItGoRadiusSquared;

	private Transform player;

	private PeacefulAbility peaceful;

	private PathFindAbility pathFinder;

	private AttackAbility attackAbility;

	private MoveAbility move;

	public bool activated;

	private Vector3 agressiveStartPos;

	private List<Animal> otherAnimals;

	public override void AbilityStart()
	{
		base.AbilityStart();
		// The radii are squared once so Act can compare them with sqrMagnitude and skip a square
		// root, e.g. a radius of 20 gives 400.
		agressiveRadiusSquared = agressiveRadius * agressiveRadius;
		letItGoRadiusSquared = letItGoRadius * letItGoRadius;
		otherAnimals = new List<Animal>();
		player = Player.Instance.transform;
		peaceful = GetAbility<PeacefulAbility>();
		pathFinder = GetAbility<PathFindAbility>();
		attackAbility = GetAbility<AttackAbility>();
		move = GetAbility<MoveAbility>();
		pathFinder.needToLookAtTarget = true;
	}

	public override void Act()
	{
		base.Act();
		if (!activated)
		{
			float sqrDistance = (animal.transform.position - player.position).sqrMagnitude;
			if (sqrDistance < agressiveRadiusSquared)
			{
				activated = true;
				agressiveStartPos = animal.transform.position;
				if (peaceful != null)
				{
					peaceful.AddDeactivator(this);
				}
				pathFinder.target = player;
				triggerCollider.itemCheckers.Add(this);
			}
		}
		else
		{
			// The distance is taken from where the chase started, not from the animal, so the
			// animal following the player does not reset the leash.
			float sqrStartDistance = (agressiveStartPos - player.position).sqrMagnitude;
			if (sqrStartDistance > letItGoRadiusSquared)
			{
				activated = false;
				if (peaceful != null)
				{
					peaceful.RemoveDeactivator(this);
				}
				// Gives the path finder the animal's own transform in place of the player.
				pathFinder.target = animal.transform;
				triggerCollider.itemCheckers.Remove(this);
				// Exits are no longer reported, so the animals seen during this chase are forgotten.
				otherAnimals.Clear();
			}
		}
		if (activated && otherAnimals.Count > 0)
		{
			// While an enemy is in trigger range the animal stands still and attacks; otherwise
			// the move block is lifted on every Act.
			move.AddDeactivator(this);
			attackAbility.Act();
		}
		else
		{
			move.RemoveDeactivator(this);
		}
	}

	private void RecheckAnimals()
	{
		otherAnimals.RemoveAll((Animal o) => o.GetAbility<Health>().Value <= 0f);
	}

	public override bool CheckItem(GameObject item)
	{
		Animal component = item.GetComponent<Animal>();
		if (component != null && component.side != animal.side)
		{
			otherAnimals.Add(component);
			Health ability = component.GetAbility<Health>();
			if (ability != null)
			{
				// Lets a tracked animal that dies be removed even though no exit is reported for
				// it. UncheckItem detaches the handler only for animals it actually removed from
				// the list.
				ability.Death += RecheckAnimals;
			}
		}
		return base.CheckItem(item);
	}

	public override void UncheckItem(GameObject item)
	{
		Animal component = item.GetComponent<Animal>();
		if (component != null && otherAnimals.Remove(component))
		{
			Health ability = component.GetAbility<Health>();
			if (ability != null)
			{
				ability.Death -= RecheckAnimals;
			}
		}
		base.UncheckItem(item);
	}
}
