using UnityEngine;
/// <summary>
/// хочет пить
/// </summary>
public class WaterStat : StatAbility {
    public float lowingSpeed = 0.5f;
    public float damageSpeed = 0.3f; //скорость нанесения урона, если параметр вода равен 0

    Health health;

    public override void AbilityStart()
    {
        base.AbilityStart();
        health = GetAbility<Health>();
    }

    public override void Act()
    {
        base.Act();
        Value -= lowingSpeed * refreshTime;
        // Exact zero test; damage starts only once the stat has dropped fully to its floor.
        if (Value == 0f)
        {
            // With damageSpeed 0.3 and a 0.5 tick, thirst costs 0.15 health per tick.
            health.ApplyDamage(damageSpeed * refreshTime, false, true);
        }
    }
}
