/*
 * Sprint toggle for every MoveAbility on the animal. It starts held off by its own deactivator,
 * and Enable and Disable lift or add that hold. On activation each speed multiplier is multiplied
 * by the current level's entry of perLevelSpeedMultipliers, and on deactivation it is divided by
 * it again, so level must stay the same while sprinting for the two to cancel. While active, each
 * Act tick drains enduranceDecrease per second from Endurance and ends the sprint at zero; the
 * player's button is disabled at 5 or below.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// дает игроку возможность активировать бег
/// </summary>
public class SprintAbility : PassiveAbility {

    public float[] perLevelSpeedMultipliers;

    public override void AbilityStart()
    {
        base.AbilityStart();
        if (inMenu)
        {
            // In menus the object is switched off and no references are gathered.
            gameObject.SetActive(false);
            return;
        }
        AddDeactivator(this); //отключать бег по умолчанию
        moveAbilities = GetAbilities<MoveAbility>();
        endurance = GetAbility<Endurance>();
    }

    void Update()
    {
        if (playerAbility)
        {
            if (endurance.Value <= 5f )
            {
                button.interactable = false;
                Disable();
            }
            else
            {
                button.interactable = true;
            }
        }
    }


    List<MoveAbility> moveAbilities;
    Endurance endurance;
    public float enduranceDecrease = 5f;

    public void Enable()
    {
        // Lifts only the ability's own hold; the boost comes with OnActivate once no other holder
        // keeps sprint off.
        if ((!active) && (endurance.Value>0) )
        {
            RemoveDeactivator(this);
        }
    }

    protected override void OnActivate()
    {
        base.OnActivate();
        foreach (var moveAbility in moveAbilities)
        {
            // E.g. an entry of 1.5 turns a multiplier of 1 into 1.5; OnDeactivate divides by the
            // same entry.
            moveAbility.speedMultiplyer *= perLevelSpeedMultipliers[level];
        }
    }

    float startTime;
    public Button button;

    public void Disable()
    {
        AddDeactivator(this);
    }

    protected override void OnDeactivate()
    {
        base.OnDeactivate();
        // A hold added before AbilityStart finds no boost to take back.
        if (moveAbilities == null)
            return;
        foreach (var moveAbility in moveAbilities)
        {
            moveAbility.speedMultiplyer /= perLevelSpeedMultipliers[level];
        }
    }

    public override void Act()
    {
        base.Act();
        if (inMenu)
        {
            return;
        }

        if (active)
        {
            endurance.Value -= enduranceDecrease * refreshTime;
        }
        if (endurance.Value <= 0 )
        {
            Disable();
        }
    }
}
