/// <summary>
/// The animal's age stage, chosen from ages by level.
/// </summary>
public class AgeAbility : Ability
{
	[System.Serializable]
	public class Age
	{
		public float scale = 1f;
	}

	public Age[] ages;

	public Age currentAge = new Age();

	public override void AbilityAwake()
	{
		base.AbilityAwake();
		SetAge();
	}

	public override void UpdateLevel()
	{
		base.UpdateLevel();
		SetAge();
	}

	private void SetAge()
	{
		if (ages != null && ages.Length > 0)
		{
			currentAge = ages[UnityEngine.Mathf.Clamp(level, 0, ages.Length - 1)];
		}
	}
}
