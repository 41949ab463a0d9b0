/*
 * ForcedSleep marks the animal asleep, registers itself as a deactivator on every MoveAbility and
 * sets the animator's sleep flag. Each Act then regenerates Sleepinness by regen times
 * refreshTime. Once Sleepinness reaches its maxValue, the deactivators are removed and the flag is
 * cleared.
 */
using System.Collections.Generic;

/// <summary>
/// Forced sleep: the animal stops moving and Sleepinness regenerates until it is full.
/// </summary>
public class SleepAbility : PassiveAbility
{
	public float regen = 10f;

	public bool sleeping;

	private List<MoveAbility> moves;

	private Sleepinness sleepinness;

	public override void AbilityStart()
	{
		base.AbilityStart();
		moves = GetAbilities<MoveAbility>();
		sleepinness = GetAbility<Sleepinness>();
	}

	public void ForcedSleep()
	{
		// A second call while asleep returns early, so the deactivator is not added twice.
		if (sleeping)
		{
			return;
		}
		sleeping = true;
		foreach (MoveAbility move in moves)
		{
			move.AddDeactivator(this);
		}
		if (animal.animator != null)
		{
			animal.animator.SetBool("sleep", true);
		}
	}

	public override void Act()
	{
		base.Act();
		if (!sleeping || sleepinness == null)
		{
			return;
		}
		sleepinness.Regen(regen * refreshTime);
		if (sleepinness.Value >= sleepinness.maxValue)
		{
			sleeping = false;
			foreach (MoveAbility move in moves)
			{
				move.RemoveDeactivator(this);
			}
			if (animal.animator != null)
			{
				animal.animator.SetBool("sleep", false);
			}
		}
	}
}
