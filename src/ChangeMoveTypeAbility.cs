/*
 * Matches the animal's movement type to that of the animal it is pathing toward. The target's
 * Animal component is looked up only when the path target changes. On each Act, the target's
 * active move abilities are scanned in order. The first one whose class name matches one of this
 * animal's moves becomes the only active move here.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChangeMoveTypeAbility : PassiveAbility
{
	private PathFindAbility pathFind;

	private Transform prevTarget;

	[SerializeField]
	[ColorBackground(ColorBackground.ColorType.DebugOnly)]
	private Animal targetAnimal;

	private List<MoveAbility> moves;

	public override void AbilityStart()
	{
		base.AbilityStart();
		pathFind = GetAbility<PathFindAbility>();
		moves = GetAbilities<MoveAbility>();
	}

	public override void Act()
	{
		base.Act();
		if (prevTarget != pathFind.target)
		{
			prevTarget = pathFind.target;
			if (prevTarget != null)
			{
				targetAnimal = pathFind.target.GetComponent<Animal>();
			}
		}
		if (targetAnimal == null)
		{
			return;
		}
		List<MoveAbility> abilities = targetAnimal.GetAbilities<MoveAbility>();
		if (abilities == null)
		{
			return;
		}
		// Only moves that are currently active on the target are considered.
		abilities.RemoveAll((MoveAbility o) => !o.active);
		while (abilities.Count > 0)
		{
			if (moves.Count <= 0)
			{
				break;
			}
			// Matching uses the exact class name. For example, if the target's only active move is
			// a Walk and this animal has a Walk, that Walk is chosen and the loop ends.
			MoveAbility moveAbility = moves.Find((MoveAbility o) => o.GetType().Name.Equals(abilities[0].GetType().Name));
			if (moveAbility != null)
			{
				ChangeMoveType(moveAbility);
				break;
			}
			abilities.RemoveAt(0);
		}
	}

	private void ChangeMoveType(MoveAbility move)
	{
		foreach (MoveAbility otherMove in moves)
		{
			if (otherMove != move)
			{
				// Each move is blocked with itself as the key, so RemoveDeactivator(move) below
				// can lift exactly that block when the move is chosen later.
				otherMove.AddDeactivator(otherMove);
			}
		}
		move.RemoveDeactivator(move);
	}
}
