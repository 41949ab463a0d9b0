/// <summary>
/// Customisation that swaps materials.
/// </summary>
public class CustomizeMaterialAbility : CustomizeAbillity
{
}
