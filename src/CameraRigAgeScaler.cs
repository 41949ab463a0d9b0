/*
 * Scales this rig uniformly to the scale of the linked AgeAbility's current age. Instance finds
 * the scene's copy on first use and caches it.
 */
using UnityEngine;

public class CameraRigAgeScaler : MonoBehaviour
{
    static CameraRigAgeScaler instance;
    public static CameraRigAgeScaler Instance
    {
        get { 
            // A destroyed component compares equal to null in Unity, so the search runs again
            // after the cached one is destroyed.
            if(instance == null)
                instance = GameObject.FindObjectOfType<CameraRigAgeScaler>();
			return instance;
        }
    }

    public AgeAbility ageAbility;
    public Transform objectToScale;

    void Start()
    {
        SetScale();
    }

    public void SetScale()
    {
        // Start applies this; AgeAbility calls it again whenever the age changes.
        transform.localScale = Vector3.one * ageAbility.currentAge.scale;
    }
}
