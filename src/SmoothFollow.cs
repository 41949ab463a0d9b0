/*
 * Moves this object toward a target in FixedUpdate. When a sphere cast hits a wall between
 * wallClipStartPos and the target, the goal is pulled in along that line. With damping, position
 * and rotation ease toward the goal. The rotation blends from wallClipStartPos's orientation to
 * the target's by how far along that line the object sits, and the same fraction drives a
 * transparency curve on the cached materials. Without damping it hands the target to transform.Set
 * instead.
 */
using System.Collections.Generic;
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
    #region Variables
    [SerializeField]
    public Transform target;
    [SerializeField]
    public float positionDamping;
    [SerializeField]
    public float rotationDamping;

    public bool useDamping = true;
    public float sphereCastRadius = 0.3f;

	[Header("WallClip")]
    public bool useWallClip;
    public LayerMask wallClipMask;
    public Transform wallClipStartPos;
    public Renderer[] transparentRenderers;
    public AnimationCurve transparencyByDistanceCurve;

	public List<Material> materials;

    #endregion

    /// <summary>
    /// Rebuilds the material cache each time the component is enabled.
    /// </summary>
    private void OnEnable()
    {
        UpdateMaterials();
    }

    void FixedUpdate()
    {
        if (!target)
        {
            Debug.LogError("There is no target!");
            return;
        }

        Vector3 wantedPosition = target.position;

        if (useWallClip)
        {
            wantedPosition = WallClipPosition();
        }

        if (useDamping)
        {
            // In FixedUpdate, deltaTime is the fixed step. A damping of 5 with a 0.02 s step
            // closes 10% of the gap each step.
            wantedPosition = Vector3.Lerp(transform.position, wantedPosition, Time.deltaTime * positionDamping);
            transform.position = wantedPosition;

            // The fraction is 0 at the start point and 1 at the target's distance. With 4 m
            // between them and the object 2 m from the start, it is 0.5. wallClipStartPos is
            // needed here even when wall clipping is off.
            float distance = (transform.position - wallClipStartPos.position).magnitude / (wallClipStartPos.position - target.position).magnitude;
            SetTransparency(transparencyByDistanceCurve.Evaluate(distance));

            Quaternion wantedRotation = Quaternion.Lerp(wallClipStartPos.rotation, target.rotation, distance);
            transform.rotation = Quaternion.Lerp(transform.rotation, wantedRotation, Time.deltaTime * rotationDamping);
        }
        else
        {
            transform.Set(target);
        }
    }

    Vector3 WallClipPosition()
    {
        RaycastHit hit;
        Vector3 direction = target.position - wallClipStartPos.position;
        Vector3 directionNormalized = direction.normalized;
        // The ray starts one radius behind the start point, so walls touching it are still
        // detected.
        Ray ray = new Ray(wallClipStartPos.position - directionNormalized * sphereCastRadius, direction);

        if (Physics.SphereCast(ray, sphereCastRadius, out hit, direction.magnitude + sphereCastRadius, wallClipMask, QueryTriggerInteraction.Ignore))
        {
            // The goal stops six radii short of the hit distance. With a radius of 0.3 and a hit
            // at 3, it sits 1.2 from the start.
            return wallClipStartPos.position + directionNormalized * (hit.distance - sphereCastRadius * 6);
        }

        return target.position;
    }

    public void UpdateMaterials()
    {
        materials = new List<Material>();
        foreach (var r in transparentRenderers)
        {
            // Renderer.materials returns this renderer's own instances, so the alpha changes
            // affect no other objects.
            materials.AddRange(r.materials);
        }
    }
    
    private void SetTransparency(float transparency)
    {
        foreach (var material in materials)
        {
            Color color = material.color;
            color.a = transparency;
            material.color = color;
        }
    }
}
