using UnityEngine;

/// <summary>
/// Wanders between random points within wanderRadius of where the animal started. A target set by
/// another ability is left alone until it is reached.
/// </summary>
public class PeacefulAbility : PassiveAbility
{
	public float wanderRadius = 10f;

	private Vector3 home;

	private Transform wanderPoint;

	private PathFindAbility pathFinder;

	public override void AbilityStart()
	{
		base.AbilityStart();
		home = animal.transform.position;
		pathFinder = GetAbility<PathFindAbility>();
		wanderPoint = new GameObject("WanderPoint").transform;
	}

	public override void Act()
	{
		base.Act();
		if (pathFinder == null || (pathFinder.target != null && !pathFinder.TargetReached))
		{
			return;
		}
		Vector3 offset = new Vector3(Random.Range(-1f, 1f), 0f, Random.Range(-1f, 1f));
		if (offset.magnitude > 1f)
		{
			offset = offset.normalized;
		}
		wanderPoint.position = home + offset * wanderRadius;
		pathFinder.target = wanderPoint;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (wanderPoint != null)
		{
			Destroy(wanderPoint.gameObject);
		}
	}
}
