using UnityEngine;

/// <summary>
/// A page of the shop. OnOpen runs each time the panel is shown.
/// </summary>
public class ShopPanel : MonoBehaviour
{
    protected bool initialized;

    public virtual void Initialize()
    {
        initialized = true;
    }

    public virtual void OnOpen()
    {
    }

    void OnEnable()
    {
        OnOpen();
    }
}
