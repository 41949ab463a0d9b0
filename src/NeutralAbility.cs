/*
 * Keeps an animal passive until it is hurt. The aggressive ability is blocked on start. On the
 * first Act with health below max, it blocks the peaceful ability, unblocks the aggressive one and
 * deactivates itself, so the switch happens only once.
 */
using LANRIDOR;
using UnityEngine;

public class NeutralAbility : PassiveAbility
{
	private Health health;

	private PeacefulAbility peacefulAbility;

	private AgressiveAbility agressiveAbility;

	public override void AbilityStart()
	{
		base.AbilityStart();
		health = GetAbility<Health>();
		peacefulAbility = GetAbility<PeacefulAbility>();
		agressiveAbility = GetAbility<AgressiveAbility>();
		if (agressiveAbility != null)
		{
			agressiveAbility.AddDeactivator(this);
		}
	}

	public override void Act()
	{
		base.Act();
		if (health.Value < health.maxValue)
		{
			if (peacefulAbility != null)
			{
				peacefulAbility.AddDeactivator(this);
			}
			if (agressiveAbility != null)
			{
				agressiveAbility.RemoveDeactivator(this);
			}
			AddDeactivator(this);
		}
	}
}
