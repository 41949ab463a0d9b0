using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Steers the animal's moves straight toward the target: there are no navigation graphs, so
/// graphMask is only kept. Far off course it turns nearly in place before going on.
/// </summary>
public class PathFindAbility : PassiveAbility
{
	public Transform target;

	public bool needToLookAtTarget;

	public int graphMask;

	public float reachDistance = 1.5f;

	private List<MoveAbility> moves;

	public bool TargetReached
	{
		get
		{
			return target != null && (target.position - animal.transform.position).XZ().magnitude <= reachDistance;
		}
	}

	public override void AbilityStart()
	{
		base.AbilityStart();
		moves = GetAbilities<MoveAbility>();
	}

	public override void Act()
	{
		base.Act();
		float turn = 0f;
		float forward = 0f;
		if (target != null)
		{
			Vector3 offset = (target.position - animal.transform.position).XZ();
			if (TargetReached)
			{
				if (needToLookAtTarget && offset.sqrMagnitude > 0f)
				{
					animal.transform.LookAt(animal.transform.position + offset, Vector3.up);
				}
			}
			else
			{
				Vector3 look = animal.transform.forward.XZ();
				// Signed angle around up: positive when the target is to the right.
				float angle = Mathf.Atan2(look.z * offset.x - look.x * offset.z, look.x * offset.x + look.z * offset.z) * Mathf.Rad2Deg;
				turn = Mathf.Clamp(angle / 45f, -1f, 1f);
				forward = Mathf.Clamp01(2f - Mathf.Abs(angle) / 45f);
			}
		}
		foreach (MoveAbility move in moves)
		{
			move.moveDirection.x = turn;
			move.moveDirection.z = forward;
		}
	}
}
