/*
 * Damages the owner while it stays in water. The player trigger reports objects entering and
 * leaving, and touching the Water layer starts a coroutine. After three seconds in water, that
 * coroutine deals damage every frame, and the damage slowly grows. Leaving a water object stops
 * it. The ability also deactivates itself once health reaches zero.
 */
using System.Collections;
using UnityEngine;

public class SinkAbility : PassiveAbility
{
    Health health;
    int waterLayer;
    Coroutine sinkCoroutine;
    /// <summary>
    /// Reusing one WaitForEndOfFrame saves allocating a new one each frame.
    /// </summary>
    readonly YieldInstruction endOfFrame = new WaitForEndOfFrame();
    bool isSinked;
    float timeInWater;
    public float SinkDamage = 5;
    public PlayerTriggerCollider trigger;

    public override void AbilityStart()
    {
        base.AbilityStart();

        health = GetAbility<Health>();
        waterLayer = LayerMask.NameToLayer("Water");

        // Registering makes the trigger route enters to CheckItem and exits to UncheckItem.
        if (trigger)
            trigger.itemCheckers.Add(this);
    }

    public override void Act()
    {
        base.Act();

        if(health.Value <= 0)
            AddDeactivator(this);
    }

    public override bool CheckItem(GameObject item)
    {
        if(item.layer == waterLayer && health != null)
        {
            if(!isSinked)
            {
                // Any earlier run is stopped first, so only one SinkProcess is ever active.
                if(sinkCoroutine != null)
                    StopCoroutine(sinkCoroutine);

                isSinked = true;
                sinkCoroutine = StartCoroutine(SinkProcess());
            }

            return true;
        }

        // Another object entering ends sinking only once no water is left inside the trigger.
        if(trigger.collidedObjects.Exists(o => o.layer == waterLayer))
            return false;

        isSinked = false;
        
        if(sinkCoroutine != null)
            StopCoroutine(sinkCoroutine);

        return false;
    }

    public override void UncheckItem(GameObject item)
    {
        if(item.layer == waterLayer)
        {
            isSinked = false;

            if(sinkCoroutine != null)
                StopCoroutine(sinkCoroutine);
        }
    }

    IEnumerator SinkProcess()
    {
        float timeDelta = 0;
        timeInWater = 0;

        while(isSinked)
        {
            yield return endOfFrame;

            float dt = Time.deltaTime;
            timeInWater += dt;
            // timeDelta grows by 1% of the time in water from the moment of entry. At 60 fps with
            // the default damage of 5, a frame just after 3 s deals about 5 × (0.0167 + 0.03) ≈
            // 0.23.
            timeDelta += dt * 0.01f;

            if(timeInWater > 3)
                health.ApplyDamage(SinkDamage * (dt + timeDelta), false, true);
        }
    }
}
