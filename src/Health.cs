using UnityEngine;

/// <summary>
/// Hit points. Death is raised by the blow that brings them to zero; Resurrect refills them and
/// restarts the abilities the death stopped.
/// </summary>
public class Health : StatAbility
{
	public event System.Action Death;

	public event System.Action Damaged;

	/// <summary>
	/// Returns true only when this call killed. Without canKill at least 1 is left (or what little
	/// was there).
	/// </summary>
	public bool ApplyDamage(float damage, bool hit, bool canKill)
	{
		if (Value <= 0f)
		{
			return false;
		}
		float newValue = Value - damage;
		if (!canKill)
		{
			newValue = Mathf.Max(newValue, Mathf.Min(Value, 1f));
		}
		Value = newValue;
		if (hit && Damaged != null)
		{
			Damaged();
		}
		if (Value <= 0f)
		{
			if (Death != null)
			{
				Death();
			}
			return true;
		}
		return false;
	}

	public void Regen(float regen)
	{
		if (Value > 0f)
		{
			Value += regen;
		}
	}

	public void SetMaxHealth()
	{
		Value = maxValue;
	}

	public void Resurrect()
	{
		Value = maxValue;
		foreach (Ability ability in GetAbilities<Ability>())
		{
			ability.RemoveDeactivator(animal);
		}
	}
}
