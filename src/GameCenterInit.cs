/*
 * Component whose Awake does nothing, so adding it has no effect.
 */
using UnityEngine;

public class GameCenterInit : MonoBehaviour
{

    void Awake()
    {
        
    }


}
