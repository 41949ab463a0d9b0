/// <summary>
/// Counts spawned pack members. MaxAllies = additionalAllies + perLevelBonus × level, e.g. 5 + 1×3
/// = 8. Cloud values are truncated to int.
/// </summary>
public class SizeOfPackAbility : Ability
{
	public int spawned;
	public int additionalAllies = 5;
	public int perLevelBonus = 1;
	public int MaxAllies
	{
		get
		{
			return additionalAllies + perLevelBonus * level;
		}
	}
	public override void ApplyCloudData(Animal.CloudAbilitiesData data)
	{
		additionalAllies = (int)data.baseLevel;
		perLevelBonus = (int)data.perLevelBonus;
	}
}
