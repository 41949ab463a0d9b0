/*
 * Keeps a boss near its spawn point. A marker object placed at the start position is parented
 * under the map marks container. Whenever the boss is not chasing and is more than 20 units from
 * the marker, the path finder is sent back to it.
 */
using LANRIDOR;
using UnityEngine;

public class BossAbility : PassiveAbility
{
	private Transform startPos;

	private AgressiveAbility agressiveAbility;

	private PathFindAbility pathFindAbility;

	public override void AbilityStart()
	{
		base.AbilityStart();
		// A separate object keeps the start point fixed while the boss moves, and gives the path
		// finder a Transform to use.
		startPos = new GameObject("BossStartPos").transform;
		startPos.position = transform.position;
		startPos.SetParent(GameManager.Instance.mapMarksContainer);
		agressiveAbility = GetAbility<AgressiveAbility>();
		pathFindAbility = GetAbility<PathFindAbility>();
	}

	public override void Act()
	{
		base.Act();
		if (!agressiveAbility.activated && Vector3.Distance(animal.transform.position, startPos.position) > 20f)
		{
			pathFindAbility.target = startPos;
			agressiveAbility.activated = false;
		}
	}
}
