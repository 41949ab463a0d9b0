/*
 * Drives a car between random car points on path graph mask 2. On the first collision with an
 * animal of another side, it freezes the car, deals 50 damage to that animal and kills the car
 * itself. The object is then destroyed after 120 seconds.
 */
using UnityEngine;

public class CarAbility : PassiveAbility
{
	private PathFindAbility pathFind;

	public override void AbilityStart()
	{
		base.AbilityStart();
		pathFind = GetAbility<PathFindAbility>();
		pathFind.graphMask = 2;
		animal.collisionCheckers.Add(this);
	}

	public override void Act()
	{
		base.Act();
		// A new random point is chosen when there is no target or the current one has been
		// reached.
		if (pathFind.target == null || pathFind.TargetReached)
		{
			pathFind.target = GamePrefabs.Instance.carPoints.RandomItem();
		}
	}

	public override void AnimalOnCollisionEnter(Collision col)
	{
		Animal component = col.gameObject.GetComponent<Animal>();
		if (component != null && component.side != animal.side)
		{
			// Unregistering from collisions and deactivating itself make sure the crash is handled
			// only once.
			animal.collisionCheckers.Remove(this);
			AddDeactivator(this);
			animal.rb.constraints = RigidbodyConstraints.FreezeAll;
			if (animal.cc != null)
			{
				animal.cc.enabled = false;
			}
			Health ability = component.GetAbility<Health>();
			if (ability != null)
			{
				ability.ApplyDamage(50f, false, true);
			}
			Object.Destroy(gameObject, 120f);
			Health ownHealth = animal.GetAbility<Health>();
			if (ownHealth != null)
			{
				ownHealth.ApplyDamage(float.PositiveInfinity, true, true);
			}
		}
	}
}
