/// <summary>
/// An ability the Animal acts every refreshTime seconds while it is active.
/// </summary>
public class PassiveAbility : Ability
{
	internal float actTimer;
}
