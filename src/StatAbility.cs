/*
 * Holds a stat value for a passive ability, clamped to between zero and maxValue, calls low/normal
 * hooks when it crosses lowValue, and shows the fill ratio on a stat bar for player abilities.
 * UpdateLevel derives maxValue and regeneration from base and per-level figures, which
 * ApplyCloudData overwrites.
 */
using UnityEngine;

public class StatAbility : PassiveAbility
{
    public StatBar statBar;

    public float regeneration;
    public float perLevelBonus;

    public float baseRegeneration;
    public float perLevelRegenerationBonus;

    [SerializeField] private float value;
    public float Value
    {
        get { return value; }
        set
        {           
            // While inMenu is true, assignments are dropped entirely and no hooks run.
            if (!inMenu)
            {
                // Hooks compare the unclamped incoming value with the stored one, so setting -5
                // from 0.3 still fires OnLowValue.
                if(value < lowValue && this.value >= lowValue)
                {
                    OnLowValue();
                }
                else if(value > lowValue && this.value <= lowValue)
                {
                    OnNormalValue();
                }
                if (value <= maxValue)
                {
                    if (value > 0)
                    {
                        this.value = value;
                    }
                    else
                    {
                        this.value = 0;
                    }
                }
                else
                {
                    this.value = maxValue;                  
                }
                if (playerAbility)
                {
                    if(statBar)
                    {
                        statBar.fillAmount = this.value / maxValue;
                    }
                }
            }
        }
    }

    public float lowValue = 0.25f;
    public float baseStats = 100;
    public float maxValue  = 100;
    public float maxValueMultiplier = 1;

    public override void AbilityAwake()
    {
        // Writes the backing field directly, skipping hooks and the stat bar.
        value = maxValue;
        base.AbilityAwake();
    }
    public override void AbilityStart()
    {
        base.AbilityStart();
        Value = maxValue;
    }

    protected virtual void OnNormalValue() { }    
    protected virtual void OnLowValue() { }

    public override void UpdateLevel()
    {
        base.UpdateLevel();
        // Example: baseStats 100, perLevelBonus 10, level 3, multiplier 1.5 gives (100 + 30) × 1.5
        // = 195.
        maxValue = (baseStats + perLevelBonus * level) * maxValueMultiplier;
        regeneration = baseRegeneration + perLevelRegenerationBonus * level;
    }

    public virtual void UpdateToMaxValue()
    {
        Value = maxValue;
    }

    public override void ApplyCloudData(Animal.CloudAbilitiesData data)
    {
        baseStats = data.baseLevel;
        perLevelBonus = data.perLevelBonus;
        baseRegeneration = data.regeneration;
        perLevelRegenerationBonus = data.perLevelRegenerationBonus;
    }
}
