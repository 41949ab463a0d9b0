/// <summary>
/// An animal driven by its own abilities.
/// </summary>
public class Bot : Animal
{
}
