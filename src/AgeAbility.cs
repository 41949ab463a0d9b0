/// <summary>
/// The animal's age stage, chosen from ages by level; a camera rig scaled by this age follows it.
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
		CameraRigAgeScaler scaler = CameraRigAgeScaler.Instance;
		if (scaler != null && scaler.ageAbility == this)
		{
			scaler.SetScale();
		}
	}

	private void SetAge()
	{
		if (ages != null && ages.Length > 0)
		{
			currentAge = ages[UnityEngine.Mathf.Clamp(level, 0, ages.Length - 1)];
		}
	}
}
