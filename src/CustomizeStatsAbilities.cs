/*
 * On Start, replaces a bot animal's health, attack damage, attack animation duration and move
 * speed with values rolled from BotStatsController for Type. Each ability is changed only if the
 * animal has it, and nothing happens without an animal or a controller.
 */
using UnityEngine;

public class CustomizeStatsAbilities : MonoBehaviour
{
	public MobType Type;
	public Animal animal;

	Health healthAbility;
	AttackAbility attackAbility;
	MoveAbility moveAbility;

	void Start ()
	{
		if(animal != null && BotStatsController.Instance != null)
        	{
			healthAbility = animal.GetAbility<Health>();

			if(healthAbility)
			{
				healthAbility.maxValue = BotStatsController.Instance.GetHealthByType(Type);
				healthAbility.SetMaxHealth();
			}

			attackAbility = animal.GetAbility<AttackAbility>();

			if(attackAbility)
			{
				attackAbility.damage = BotStatsController.Instance.GetAttackByType(Type);
				// Duration is scaled by the rolled attack speed over the maximum. A roll of 0.8
				// against a max of 1 leaves 80% of the duration.
				attackAbility.animationDuration *= BotStatsController.Instance.GetAttackSpeedByType(Type) / BotStatsController.Instance.GetMaxAttackSpeedByType(Type);
			}

			moveAbility = animal.GetAbility<MoveAbility>();

			if(moveAbility)
			{
				// Speed uses the same ratio: a roll of 3 out of a max of 4 gives 75% of the
				// existing speed.
				moveAbility.moveSpeed = moveAbility.moveSpeed * BotStatsController.Instance.GetSpeedByType(Type) / BotStatsController.Instance.GetMaxSpeedByType(Type);
			}
		}
	}
}
