/// <summary>
/// Base of the look customisations: selected is the chosen variant, -1 while none is chosen.
/// </summary>
public class CustomizeAbillity : Ability
{
    public int selected = -1;
    public int totalObjects;

    protected virtual void Set()
    {
    }
}
