/*
 * Hunger stat that falls by lowingSpeed per second on each Act tick; on ticks where Value is
 * exactly zero it deals damageSpeed per second to the animal's Health.
 */
using UnityEngine;

public class Satiety:StatAbility {
    //степень сытости

    public float lowingSpeed=0.5f;
    public float damageSpeed=1f; //скорость нанесения урона, если параметр сытость равен нулю

    Health health;

    public override void AbilityStart()
    {
        base.AbilityStart();
        health = GetAbility<Health>();
    }

    public override void Act()
    {
        base.Act();
        Value -= lowingSpeed*refreshTime;
        if (Value==0f)
        {
            health.ApplyDamage(damageSpeed * refreshTime, false, true);
        }
    }
}
