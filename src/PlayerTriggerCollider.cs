/*
 * Tracks which objects are inside this trigger and tells each registered Ability when one enters
 * or leaves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerTriggerCollider : MonoBehaviour
{
    public List<GameObject> collidedObjects;
	public List<Ability> itemCheckers;

    void OnTriggerEnter(Collider col)
    {
        // The list holds each object once, but checkers are told on every enter, repeated ones
        // included.
        if(!collidedObjects.Contains(col.gameObject))
            collidedObjects.Add(col.gameObject);

		for(int i = 0; i < itemCheckers.Count; i++)
		{
			itemCheckers[i].CheckItem(col.gameObject);
		}
    }

    void OnTriggerExit(Collider col)
    {
        // Remove does nothing if the object is not listed.
        collidedObjects.Remove(col.gameObject);

		for(int i = 0; i < itemCheckers.Count; i++)
		{
			itemCheckers[i].UncheckItem(col.gameObject);
		}
    }   
}
