/*
 * Spawns a random blood particle prefab at the animal's position and rotation whenever its Health
 * raises Damaged, destroying each copy after five seconds. The handler is attached in AbilityStart
 * and OnActivate and detached in OnDeactivate.
 */
using UnityEngine;


public class SplashBloodAbility:Ability {

    private Health health;

    public override void AbilityStart()
    {
        health = GetAbility<Health>();
        health.Damaged += OnDamage;
    }


    protected override void OnActivate()
    {
        base.OnActivate();
        health.Damaged += OnDamage;
    }

    protected override void OnDeactivate()
    {
        base.OnDeactivate();
        health.Damaged -= OnDamage;
    }

    public void OnDamage()
    {
        Debug.Log("Splash blood");
        GameObject go = GameObject.Instantiate(GamePrefabs.Instance.bloodParticles.RandomItem(), animal.transform.position,
            animal.transform.rotation);
        GameObject.Destroy(go,5f);
    }
}
