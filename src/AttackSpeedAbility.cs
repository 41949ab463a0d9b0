/*
 * Shortens the attack delay of the player's AttackAbility as this stat ability levels up. It reads
 * from an eleven-entry delay table built when cloud data is applied.
 */
using UnityEngine;

public class AttackSpeedAbility : StatAbility
{
	public AttackAbility attackAbility;
	public float durationDelta = .12f;
	float[] perLevelDelay = new float[11];

	public override void AbilityStart()
	{
		base.AbilityStart();

		attackAbility = GetAbility<AttackAbility>();
	}

	public override void UpdateLevel()
	{
		base.UpdateLevel();
		
		if(playerAbility)
			attackAbility.attackDelay = perLevelDelay[level];
	}

	public override void ApplyCloudData(Animal.CloudAbilitiesData data)
	{
		for(int i = 0; i < perLevelDelay.Length; i++)
		{
			// Each level takes durationDelta off the delay, with a floor of 0.1. For a delay of 1
			// and the default 0.12, level 5 gives 0.4, and level 8 gives 0.04, which is raised to
			// 0.1.
			perLevelDelay[i] = attackAbility.attackDelay - durationDelta * i;
			if (perLevelDelay[i] < 0.1f)
				perLevelDelay[i] = 0.1f;
		}
	}
}
