/*
 * Endurance stat that regenerates on each Act tick and slows the animal while low. Regen is
 * regenRate per second with no forward input, half of it when the forward input magnitude is at
 * most 0.5, and zero above that; e.g. regenRate 10, refreshTime 0.1 and input 0.3 add 0.5.
 */
using UnityEngine;

/// <summary>
/// измеритель выносливости
/// </summary>
public class Endurance :StatAbility{
    MoveAbility moveAbility;
    AttackAbility attackAbility;

    public float regenRate = 10f;//скорость регенерации

    public override void AbilityStart()
    {
        moveAbility = GetAbility<MoveAbility>();
        attackAbility = GetAbility<AttackAbility>();
        base.AbilityStart();
    }


    public override void Act()
    {
        base.Act();

        float regen = regenRate;

        float forwardInput = Mathf.Abs(moveAbility.moveDirection.z);
        if (forwardInput > 0)
        {
            if (forwardInput > 0.5f)
            {
                regen = 0;
            }
            else
            {
                regen /= 2f;
            }
        }

        Value += regen * refreshTime;
    }

    public void Change(float change)
    {
        Value += change;
    }

    protected override void OnLowValue()
    {
        base.OnLowValue();
        // OnNormalValue doubles the multiplier again, so the two calls must alternate for it to
        // return to its starting value.
        moveAbility.speedMultiplyer *= 0.5f;
    }

    protected override void OnNormalValue()
    {
        base.OnNormalValue();
        if (moveAbility != null)
        {
            moveAbility.speedMultiplyer *= 2;
        }
    }
}
