/*
 * Empty component that adds no behaviour to its object.
 */
using UnityEngine;

namespace LANRIDOR
{
    public class LANRIDORMenu : MonoBehaviour
    {

    }
}
