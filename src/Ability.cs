/*
 * Base class for the pieces of an animal's behaviour. The owning Animal calls AbilityAwake,
 * AbilityStart and UpdateLevel in that order, and may later call Act, ApplyCloudData or
 * AnimalOnCollisionEnter. Activity is counted by deactivators: the ability is active only while
 * the list is empty. OnDeactivate and OnActivate fire only on the transitions between empty and
 * not empty.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A part of an animal's behaviour. It is active while nothing holds it off; the owning Animal
/// wakes, starts and levels it.
/// </summary>
public class Ability : MonoBehaviour
{
	public int level;

	public float refreshTime = 0.5f;

	public Animal animal;

	/// <summary>
	/// With deactivators A and B, removing A leaves the ability inactive; only removing B as well
	/// calls OnActivate.
	/// </summary>
	private List<object> deactivators = new List<object>();

	public bool active
	{
		get { return deactivators.Count == 0; }
	}

	public bool playerAbility
	{
		get { return animal is Player; }
	}

	public bool inMenu
	{
		get { return LANRIDOR.GameManager.Instance == null; }
	}

	public void AddDeactivator(object deactivator)
	{
		// A repeated deactivator is ignored, so one caller cannot hold the ability off twice.
		if (deactivators.Contains(deactivator))
		{
			return;
		}
		deactivators.Add(deactivator);
		if (deactivators.Count == 1)
		{
			OnDeactivate();
		}
	}

	public void RemoveDeactivator(object deactivator)
	{
		if (deactivators.Remove(deactivator) && deactivators.Count == 0)
		{
			OnActivate();
		}
	}

	/// <summary>
	/// Delegates to the owning animal; gives null when no animal was found.
	/// </summary>
	public T GetAbility<T>() where T : class
	{
		return animal != null ? animal.GetAbility<T>() : null;
	}

	public List<T> GetAbilities<T>() where T : class
	{
		return animal != null ? animal.GetAbilities<T>() : new List<T>();
	}

	/// <summary>
	/// Fills animal from the parents when it was not set, so abilities on child objects still find
	/// their owner.
	/// </summary>
	public virtual void AbilityAwake()
	{
		if (animal == null)
		{
			animal = GetComponentInParent<Animal>();
		}
	}

	public virtual void AbilityStart()
	{
	}

	public virtual void Act()
	{
	}

	public virtual void UpdateLevel()
	{
	}

	public virtual bool CheckItem(GameObject item)
	{
		return false;
	}

	public virtual void UncheckItem(GameObject item)
	{
	}

	public virtual void ApplyCloudData(Animal.CloudAbilitiesData data)
	{
	}

	public virtual void AnimalOnCollisionEnter(Collision col)
	{
	}

	protected virtual void OnActivate()
	{
	}

	protected virtual void OnDeactivate()
	{
	}

	protected virtual void OnDestroy()
	{
	}
}
