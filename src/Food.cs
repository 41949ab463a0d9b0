/*
 * Makes an object edible and tracks how much of it has been eaten. Check finds or attaches a Food
 * on a hit object and sizes a new one from its Animal. Awake derives a size from renderer bounds
 * when none is set and keeps only non-trigger colliders. Eat advances progress by damage relative
 * to size, reports the fraction consumed, and notifies the eater once progress reaches 1.
 */
using LANRIDOR;
using System.Collections.Generic;
using UnityEngine;

public class Food : MonoBehaviour
{
    public bool infinite = false;
	public float size;
	public float progress;
	public float healthRestore = 15;
    public float satietyRestore = 15;
	public bool isSpecial = false;
	
	public bool needToDestroyParent = false;

	public List<Collider> colliders;

	/// <summary>
	/// Looks on the object, then on its parents, and only then adds a Food, so the Animal-derived
	/// values apply only to a freshly added component.
	/// </summary>
	public static Food Check(GameObject target)
	{
		if (target == null) return null;
		Food food = target.GetComponent<Food>();
		if (food == null)
		{
			food = target.GetComponentInParent<Food>();
		}
		if(food == null)
		{
			food = target.AddComponent<Food>();

			Animal animal = target.GetComponent<Animal>();

		    if (animal != null)
		    {
		        food.size = animal.size;
                if (GameManager.Instance.IsAngryAnimal)
                {
                    food.healthRestore = 10;
                }

                if (animal.GetAbility<BossAbility>() != null)
		        {
		            food.isSpecial = true;
                }
            }
        }
		return food;
	}

	void Awake()
	{
		// Size is the sum of each child renderer's bounds diagonal; for example, two renderers
		// with diagonals 2 and 3 give 5.
		if (size == 0)
		{
			var renderers = GetComponentsInChildren<Renderer>();
			foreach (var r in renderers)
			{
				size += r.bounds.size.magnitude;
			}
		}
		colliders = new List<Collider>(GetComponentsInChildren<Collider>());
		//Дебилоиды расставили треггеры
		for (int i=0;i< colliders.Count;i++)
		{
			if (colliders[i].isTrigger)
			{
				colliders.RemoveAt(i);
				// Stepping back after RemoveAt keeps the next collider, which has shifted into
				// slot i, from being skipped.
				i--;
			}
		}
	}

	/// <summary>
	/// Акулий (приближённо) метод, отдающий добычу из куска.
	/// Работает в %, то есть не важно, какого размера здоровье существа и какого размера кусок. 
	/// </summary>
	public float Eat(EatAbility target, float damage)
	{
		// Progress is read clamped to 1, so the fractions returned over a piece's life total at
		// most 1. Example: size 10, progress 0.8 and damage 5 raise progress to 1.3, and the call
		// returns 0.2.
		var was = progress < 1 ? progress : 1;
		if (progress < 1)
		{
			progress += damage / size;
			if (progress >= 1)
			{
				target.Ate(size);
                if (!infinite)
                {
                    transform.position = Vector3.down * -999999;
                    Destroy(gameObject, 1);
                    if (needToDestroyParent)
                    {
                        if (transform.parent.childCount == 1)
                        {
                            Destroy(transform.parent.gameObject, 1.1f);
                        }
                    }
                }
                else
                {
                    // An infinite source starts over at 0 and returns only what remained of the
                    // full piece.
                    progress = 0;
                    return 1 - was;
                }
			}
		}
		var now = progress < 1 ? progress : 1;
		return now - was;
	}

	public void SetTrigger(bool isTrigger)
	{
		foreach (var col in colliders)
		{
			col.isTrigger = isTrigger;
		}
	}
}
