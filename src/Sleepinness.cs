/*
 * Sleepiness stat that falls by decreaseSpeed per second on each tick; at 5 or below each tick
 * calls ForcedSleep, and Regen adds any amount, negative included.
 */
using UnityEngine;

public class Sleepinness:StatAbility
{
    SleepAbility sleepAbility;
    //хочется спать

    public float decreaseSpeed = 0.3f; //скорость убывания параметра

    public override void AbilityStart()
    {
        base.AbilityStart();
        sleepAbility = GetAbility<SleepAbility>();
    }
    public override void Act()
    {
        base.Act();
        Value -= decreaseSpeed * refreshTime;
        if (Value<=5)
        {
            sleepAbility.ForcedSleep();
        }
    }

    public void Regen(float regen)
    {
        Value += regen;
    }
}
