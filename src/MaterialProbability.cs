using System;
using UnityEngine;

/// <summary>
/// A weighted material choice with the food values it gives.
/// </summary>
[Serializable]
public class MaterialProbability
{
    public float range;
    public Material material;
    public float satiety;
    public float health;
}
