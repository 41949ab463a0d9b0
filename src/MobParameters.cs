using System;

/// <summary>
/// Stat ranges of one mob type.
/// </summary>
[Serializable]
public class MobParameters
{
    public MobType type;
    public float minHealth, maxHealth;
    public float minAttack, maxAttack;
    public float minSpeed, maxSpeed;
    public float minAttackSpeed, maxAttackSpeed;
}
