/*
 * Gives an animal a delayed melee strike. Act checks and spends endurance, starts a random attack
 * animation, holds back movement and records the start time. Update then fires ActAttack once
 * attackDelay seconds have passed. ActAttack damages animals of another side found in the trigger.
 * For the player, a hit where ApplyDamage reports true also credits missions, records and healing
 * by the victim's kind. Each hit then shows the victim's health on a bar for three seconds, using
 * one coroutine that restarts on each hit. UpdateLevel and ApplyCloudData supply per-level damage
 * and animation time.
 */
using System.Collections;
using UnityEngine;

public class AttackAbility : ActiveAbility {

    /// <summary>
    /// Each hit applies damage * damageMultiplier; for example 10 * 1.5 gives 15.
    /// </summary>
    public float damage = 10, damageMultiplier = 1;
    public float[] perLevelDamage;
    public float attackDelay = 0.2f, animationDuration = 0.3f;
    public PlayerTriggerCollider trigger;
    public bool singeAnimalPerAttack = true;
    public StatBar enemyHealthBar;

    // Чтобы не обращаться чаще по компонентам
    private MoveAbility moveAbility;
    private Endurance endurance;
    [HideInInspector]
    public Coroutine showEnemiesHealthCoroutine;

    // Время до которого выполнилось начало атаки. Значение <0 означает его отсутствие
	private float attackStartTimer = -1;

	/// <summary>
	/// UpdateLevel reads this for the player by level, and it has 11 entries, so the level must
	/// stay within 0..10.
	/// </summary>
	private float[] perLevelDelay = { 0.345f, 0.085f, 0.265f, 0.265f, 0.34f, 0.34f, 0.34f, 0.34f, 0.34f, 0.34f, 0.34f };
    

    public System.Action Attack;



    public float enduranceCost = 5;



    public override void AbilityAwake() {
        base.AbilityAwake();
        AddActivator(this);
    }

    public override void AbilityStart()
    {
        base.AbilityStart();

        moveAbility = GetAbility<MoveAbility>();
        endurance = GetAbility<Endurance>();
        healthAbility = GetAbility<Health>();
        if (playerAbility && !inMenu)
        {
            enemyHealthBar.gameObject.SetActive(false);
        }
    }

    protected override void Update() {
        base.Update();

        if (inMenu)
            return;

        // Начало атаки
        if (attackStartTimer >= 0 && attackStartTimer + attackDelay <= Time.time) {
            ActAttack();

            attackStartTimer = -1;
        }

        // Keeps the bar hidden whenever no display coroutine is stored.
        if (playerAbility && showEnemiesHealthCoroutine == null)
        {
            enemyHealthBar.gameObject.SetActive(false);
        }

    }


    /// <summary>
    /// Проверяет есть ли необходимое кол-во выносливости для атаки
    /// </summary>
    /// <returns>true - если выносливости хватает или её нет</returns>
    private bool CheckEndurance() {
        // An animal without Endurance can always attack.
        if (endurance != null) {
            if (endurance.Value >= enduranceCost)
                return true;
            else {
                return false;
            }
        }
        else
            return true;
    }


    public override void Act() {
        if (!CheckEndurance())
            return;
        base.Act();

        // Фиксируем начало времени отсчёта для начала атаки. Когда оно наступит, то сработает Attack().
        attackStartTimer = Time.time;

        // The integer Random.Range(0, 3) yields 0, 1 or 2, so attackType is 0, 0.5 or 1.
        animal.animator.SetFloat("attackType", Random.Range(0, 3) * 0.5f);
        animal.animator.SetTrigger("attack");

        // This lengthens the movement delay for the animation, and repeated attacks add up.
        moveAbility.delay += animationDuration;

        // Потратим часть выносливости
        if (endurance != null) {
            // The endurance check runs before base.Act, so a failed check starts nothing.
            endurance.Change(-enduranceCost);
        }
    }

	Health healthAbility;

	private void ActAttack()
	{
		if (Attack != null)
			Attack();

		// The strike uses the trigger's contents at fire time, not at Act time, so targets that
		// leave during attackDelay are missed.
		foreach (GameObject trg in trigger.collidedObjects)
		{
			if (trg != null)
			{
				Animal animalComponent = trg.GetComponent<Animal>();
				if (animalComponent != null && animal.side != animalComponent.side)
				{
					Health healthComponent = animalComponent.GetAbility<Health>();
					if (healthComponent != null)
					{
						// A dead animal takes no blow, so it does not use up a single-target attack.
						if (healthComponent.Value <= 0f)
							continue;
						if (healthComponent.ApplyDamage(damage * damageMultiplier, true, true))
						{
							if (playerAbility)
							{
                                if (LANRIDOR.GameManager.Instance.IsAngryAnimal)
                                    if (RecordsCounter.Instance)
                                        RecordsCounter.Instance.killedAnimals++;

                                // An animal without AgressiveAbility counts as peaceful before any
                                // other check. The Neutral and Boss branches are reached only for
                                // animals that have AgressiveAbility.
                                if (animalComponent.GetAbility<AgressiveAbility>() == null)
                                {
                                    if (LANRIDOR.GameManager.Instance.IsAngryAnimal)
                                        if (RecordsCounter.Instance)
                                            RecordsCounter.Instance.killedReward += 50.0f;

                                    Mission.Progress(TaskType.KillPeacefulAnimal, 1);
									// The attacker heals 30% of its own maximum; for example,
									// maxValue 100 restores 30.
									if (healthAbility)
										healthAbility.Regen(healthAbility.maxValue * 0.3f);
								}
                                else if (animalComponent.GetAbility<NeutralAbility>() != null)
                                {
                                    if (LANRIDOR.GameManager.Instance.IsAngryAnimal)
                                        if (RecordsCounter.Instance)
                                            RecordsCounter.Instance.killedReward += 1;
                                }
                                else if (animalComponent.GetAbility<BossAbility>() != null)
                                {
                                    Mission.Progress(TaskType.KillPredator, 1);
                                    Mission.Progress(TaskType.KillBoss, 1);
                                    if (LANRIDOR.GameManager.Instance.IsAngryAnimal)
                                        if (RecordsCounter.Instance)
                                            RecordsCounter.Instance.killedReward += 3500.0f;
                                }
								else
                                {
                                    Mission.Progress(TaskType.KillPredator, 1);
                                    if (LANRIDOR.GameManager.Instance.IsAngryAnimal)
                                        if (RecordsCounter.Instance)
                                            RecordsCounter.Instance.killedReward += 100.0f;
                                }

							}
						}

						// This runs for every living target with Health, whether or not
						// ApplyDamage reported true, but not in IsAngryAnimal mode.
						if (playerAbility && !LANRIDOR.GameManager.Instance.IsAngryAnimal)
                            ShowEnemyHealth(healthComponent.Value / healthComponent.maxValue);
						// With singeAnimalPerAttack set, only the first living enemy with Health
						// takes the blow.
						if (singeAnimalPerAttack)
							break;
					}
					else
						Debug.Log("There is no Health on " + animalComponent.name + ". Make sure everything is fine.");
				}

			}
		}
	}

    public void ShowEnemyHealth(float value)
    {
        enemyHealthBar.fillAmount = value;
        // Stopping the running coroutine first gives each hit a fresh three seconds of display.
        if (showEnemiesHealthCoroutine != null)
        {
            StopCoroutine(showEnemiesHealthCoroutine);
        }
        showEnemiesHealthCoroutine = StartCoroutine(ShowEnemiesHealthCoroutine());
    }


    private IEnumerator ShowEnemiesHealthCoroutine()
    {
        enemyHealthBar.gameObject.SetActive(true);
        float time = Time.time + 3;
        while (time > Time.time)
        {
            // Yielding 0 waits one frame before the time is checked again.
            yield return 0;
        }
        enemyHealthBar.gameObject.SetActive(false);
    }

    public override void UpdateLevel() {
        base.UpdateLevel();

        if (playerAbility) {
            // perLevelDamage must have at least level + 1 entries.
            damage = perLevelDamage[level];
            animationDuration = perLevelDelay[level];
        }
    }

    public override void ApplyCloudData(Animal.CloudAbilitiesData data)
    {
        // Damage rises in a straight line: baseLevel 10 and perLevelBonus 2 give 10, 12, 14 and so
        // on, over the array's existing length. damage itself only picks this up on the next
        // player UpdateLevel.
        for(int i = 0; i < perLevelDamage.Length; i++)
        {
            perLevelDamage[i] = data.baseLevel + data.perLevelBonus * i;
        }
    }
}
