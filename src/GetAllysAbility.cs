using System.Collections.Generic;

/// <summary>
/// The allies following this animal.
/// </summary>
public class GetAllysAbility : Ability
{
	public List<AllyAbility> allies = new List<AllyAbility>();
}
