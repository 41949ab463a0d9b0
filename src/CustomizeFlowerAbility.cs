/*
 * Gives a flower a material chosen by weighted chance from materials, and copies that entry's
 * satiety and health values into its Food. AbilityAwake gathers the renderers, including inactive
 * ones, and the Food under parentTransform, then applies a choice straight away. Set calls
 * AbilityAwake first if it runs before the renderers are known.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class CustomizeFlowerAbility : CustomizeAbillity
{
    public Transform parentTransform;
    public MaterialProbability[] materials;
    public Food flowerFood;

    Renderer[] renderers;

    public override void AbilityAwake()
    {
        base.AbilityAwake();

        if (parentTransform != null)
        {
            flowerFood = parentTransform.GetComponentInChildren<Food>();
            renderers = parentTransform.GetComponentsInChildren<Renderer>(true);

            totalObjects = materials.Length;
            SetPubl();
        }
    }

    protected override void Set()
    {
        if(renderers == null)
            AbilityAwake();

        var len = materials.Length;

        int attempt = 0;

        if (len > 0 
            && renderers.Length > 0)
        {
            if(len == 1)
                selected = 0;
            else
            {
                // Each entry's range works as a lower threshold. The entry with the highest
                // threshold not above the draw wins. With thresholds 0.2, 0.5 and 0.8, a draw of
                // 0.6 picks the 0.5 entry. An entry with threshold 0 can never win this
                // comparison.
                do
                {
                    // Draws a value from 0 to 1.
                    float val = Random.Range(0f, 1000f) * 0.001f;
                    float range = 0;

                    for (int i = 0; i < len; i++)
                    {
                        if( val >= materials[i].range && 
                            materials[i].range > range)
                        {
                            range = materials[i].range;
                            selected = i;
                        }
                    }

                    // When no threshold is reached, selected keeps its earlier value. While that
                    // value is negative the draw repeats, and from the third attempt it falls back
                    // to entry 0.
                    if(++attempt >= 3 && selected < 0)
                        selected = 0;

                } while (selected < 0);
            }

            var material = materials[selected].material;
            // Assigning sharedMaterial sets the asset itself rather than creating a per-renderer
            // copy.
            foreach (var renderer in renderers)
                renderer.sharedMaterial = material;

            if(flowerFood)
            {
                flowerFood.satietyRestore = materials[selected].satiety;
                flowerFood.healthRestore = materials[selected].health;
            }
        }
    }

    public void SetPubl()
    {
        Set();
    }
}
