using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The parent of ChildAbility offspring: keeps their saved count and timer bar, and ends them all.
/// </summary>
public class MakeChildAbility : Ability
{
	public int childsCount;

	public Image childsTimerBar;

	public override void AbilityStart()
	{
		base.AbilityStart();
		childsCount = PlayerPrefs.GetInt("childsCount");
	}

	/// <summary>
	/// Every child of this parent dies and is removed; each counts itself off in its OnDestroy.
	/// </summary>
	public void AllDie()
	{
		foreach (ChildAbility child in FindObjectsOfType<ChildAbility>())
		{
			if (child.parent != this)
			{
				continue;
			}
			Health health = child.GetAbility<Health>();
			if (health != null)
			{
				health.ApplyDamage(float.PositiveInfinity, false, true);
			}
			GameObject body = child.animal != null ? child.animal.gameObject : child.gameObject;
			body.SetActive(false);
			Destroy(body);
		}
	}

	public void Restart()
	{
		childsCount = 0;
		PlayerPrefs.SetInt("childsCount", childsCount);
	}
}
