/*
 * Special attack for the animal. Each frame, Update adds this ability as its own activator only
 * while AttackAbility is active and Endurance, if present, holds at least enduranceCost, and
 * removes it otherwise. Act spends the endurance, shows the poison cloud for two seconds, starts a
 * cooldown, triggers the animation and damages every Animal of another side that is currently in
 * the trigger collider. For the player, lethal hits pay money and mission progress by target kind,
 * and in angry-animal mode they also feed RecordsCounter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LANRIDOR;

/// <summary>
/// Даст игроку возможность делать суубоуй, используются кулдаун и выносливость
/// Подключено к UI, привязанному к игроку
/// </summary>
public class SuperAttackAbility : ActiveAbility {

    //кулдаун вне клавиши
    public float enduranceCost = 25;
    public float damage=100;
    public float baseCooldown = 20;

    public float perLevelDamageBonus;
    public float perLevelCoolDownBonus=-1;

    public PlayerTriggerCollider triggerCollider;
    AttackAbility attackAbility;
    Endurance endurance;
    Health healthAbility;

    public override void AbilityStart()
    {
        base.AbilityStart();
        attackAbility = GetAbility<AttackAbility>();
        endurance = GetAbility<Endurance>();
        healthAbility = GetAbility<Health>();
    }

    protected override void Update()
    {
        base.Update();
        bool enduranceEnough = endurance == null || endurance.Value >= enduranceCost;
        // The special button is bound only while the normal attack is active and endurance is enough.
        if (attackAbility.active && enduranceEnough)
        {
            //привязать кнопку
            AddActivator(this);
        }
        else
        {
            //отвязать кнопку
            RemoveActivator(this);
        }
    }

    public GameObject PoisonCloud;

    /// <summary>
    /// One wait object shared by every StartPoison run.
    /// </summary>
    YieldInstruction poisonTime = new WaitForSeconds(2f);

    public override void Act()
    {
        base.Act();
        if (endurance != null)
        {
            endurance.Value -= enduranceCost;
        }
        StartCoroutine(StartPoison());
        // The cooldown changes linearly with level: base 20 and bonus -1 give 17 seconds at level
        // 3.
        buttonCoolDown.SetTimer(baseCooldown + perLevelCoolDownBonus * level);
        
        //анимация
        animal.animator.SetFloat("breathFireSpecial", 0.5f * Random.Range(0,3));
        animal.animator.SetTrigger("specialAttack");
        
        //нанести урон и обработать ситуации
        foreach (var item in triggerCollider.collidedObjects)
        {
            // Destroyed objects left in the collected list are skipped.
            if (item == null)
            {
                continue;
            }
            Animal otherAnimal = item.GetComponent<Animal>();
            if ((otherAnimal != null) && (otherAnimal.side!=animal.side))
            {
                Health health = otherAnimal.GetAbility<Health>();
                if (health != null)
                {
                    // Damage also grows linearly: 100 plus a bonus of 20 at level 2 is 140. The
                    // boolean result drives the reward branch below.
                    bool lethal = health.ApplyDamage(damage+ perLevelDamageBonus* level, true, true);
                    if (playerAbility && (!GameManager.Instance.IsAngryAnimal))
                    attackAbility.ShowEnemyHealth(health.Value/health.maxValue);
                    //если в результате атаки проивник умер, начисляются деньги
                    if (playerAbility)
                    {
                        if (lethal)
                        {
                            if ((GameManager.Instance.IsAngryAnimal) && (RecordsCounter.Instance)) RecordsCounter.Instance.killedAnimals++;
                            // Branch order matters: anything without AgressiveAbility counts as
                            // peaceful (50 money and 30% of max health healed) before the neutral,
                            // boss and plain predator checks are reached; neutral kills pay no
                            // money.
                            if (otherAnimal.GetAbility<AgressiveAbility>() == null)
                            {
                                GameManager.Instance.AddMoney(50);
                                Mission.Progress(TaskType.KillPeacefulAnimal);
                                if (healthAbility) healthAbility.Regen(healthAbility.maxValue*0.3f);
                            }
                            else if (otherAnimal.GetAbility<NeutralAbility>() != null)
                            {
                                if ((GameManager.Instance.IsAngryAnimal) && (RecordsCounter.Instance)) RecordsCounter.Instance.killedReward++;
                            }
                            else if (otherAnimal.GetAbility<BossAbility>() != null)
                            {
                                //босс
                                GameManager.Instance.AddMoney(3500);
                                Mission.Progress(TaskType.KillPredator);
                                Mission.Progress(TaskType.KillBoss);
                                if ((GameManager.Instance.IsAngryAnimal) && (RecordsCounter.Instance)) RecordsCounter.Instance.killedReward += 10;
                            }
                            else
                            {
                                //просто хищник
                                GameManager.Instance.AddMoney(100);
                                Mission.Progress(TaskType.KillPredator);
                                if ((GameManager.Instance.IsAngryAnimal) && (RecordsCounter.Instance)) RecordsCounter.Instance.killedReward += 1.5f;
                            }
                        }
                    }
                }
            }
        }
    }

    IEnumerator StartPoison()
    {
        // The cloud is optional; with none assigned the coroutine only waits.
        if ((PoisonCloud!=null))
        {
            PoisonCloud.SetActive(true);
        }
        yield return poisonTime;
        if ((PoisonCloud != null))
        {
            PoisonCloud.SetActive(false);
        }
    }

    /// <summary>
    /// Maps cloud fields onto this ability: baseLevel to damage, perLevelBonus to the damage bonus,
    /// regeneration to the base cooldown, perLevelRegenerationBonus to the per-level cooldown
    /// change.
    /// </summary>
    public override void ApplyCloudData(Animal.CloudAbilitiesData data)
    {
        damage = data.baseLevel;
        perLevelDamageBonus = data.perLevelBonus;
        baseCooldown = data.regeneration;
        perLevelCoolDownBonus = data.perLevelRegenerationBonus;
    }
}
