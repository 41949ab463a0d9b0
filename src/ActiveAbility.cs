using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An ability that acts when triggered. Its button is shown only while something activates it and
/// it is active.
/// </summary>
public class ActiveAbility : Ability
{
	public ButtonCoolDown buttonCoolDown;

	private List<object> activators = new List<object>();

	public void AddActivator(object activator)
	{
		if (!activators.Contains(activator))
		{
			activators.Add(activator);
		}
	}

	public void RemoveActivator(object activator)
	{
		activators.Remove(activator);
	}

	protected virtual void Update()
	{
		if (buttonCoolDown != null)
		{
			bool bound = activators.Count > 0 && active;
			if (buttonCoolDown.gameObject.activeSelf != bound)
			{
				buttonCoolDown.gameObject.SetActive(bound);
			}
		}
	}
}
