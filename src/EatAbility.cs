/*
 * Each tick takes at most one bite from the trigger's contents and turns the portion eaten into
 * satiety and health. Both stats are looked up in AbilityStart, so a missing one is simply
 * skipped. Ate counts toward the Eat mission only for the player.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Bites one piece of food or one dead animal in its trigger each tick; the portion eaten restores
/// satiety and health.
/// </summary>
public class EatAbility : PassiveAbility
{
	public PlayerTriggerCollider trigger;

	public float biteDamage = 5f;

	private Satiety satiety;

	private Health health;

	public override void AbilityStart()
	{
		base.AbilityStart();
		satiety = GetAbility<Satiety>();
		health = GetAbility<Health>();
	}

	public override void Act()
	{
		base.Act();
		if (trigger == null || trigger.collidedObjects == null)
		{
			return;
		}
		// A copy is iterated, and destroyed entries show up as null and are skipped.
		foreach (GameObject item in new List<GameObject>(trigger.collidedObjects))
		{
			if (item == null)
			{
				continue;
			}
			GameObject target = item;
			Animal other = item.GetComponentInParent<Animal>();
			if (other != null)
			{
				if (other == animal)
				{
					continue;
				}
				Health otherHealth = other.GetAbility<Health>();
				// Only dead animals are eaten; living ones and animals with no Health are passed
				// over, and a dead animal is bitten through its root object.
				if (otherHealth == null || otherHealth.Value > 0f)
				{
					continue;
				}
				target = other.gameObject;
			}
			else if (item.GetComponentInParent<Food>() == null)
			{
				continue;
			}
			Food food = Food.Check(target);
			float portion = food.Eat(this, biteDamage);
			if (satiety != null)
			{
				// If Eat returns a portion of 5 and satietyRestore is 2, satiety rises by 10.
				satiety.Value += portion * food.satietyRestore;
			}
			if (health != null)
			{
				health.Regen(portion * food.healthRestore);
			}
			// Returning after the first bite limits each tick to one target.
			return;
		}
	}

	public void Ate(float size)
	{
		if (playerAbility)
		{
			Mission.Progress(TaskType.Eat);
		}
	}
}
