/*
 * Drives a character's animations through one interface that works with either an Animator or a
 * legacy Animation found under this object. Awake prefers the Animator when both exist. With an
 * Animator, SetBool and SetTrigger pass straight through. Without one, the name selects a
 * CharacterAction. Its clip is cross-faded at once or queued, and its events are broadcast.
 * currentAction records the action whose clip is playing, and Update keeps it in step in legacy
 * mode.
 */
using UnityEngine;

[System.Serializable]
public class CharacterAction
{
	public string name;
	public string animationName;
	public float speed = 1;
	public bool interrupt;
	public bool mustEnd;
	public float blendTime;
	public AnimationEvent[] events;

    /// <summary>
    /// Broadcasts each event's function name to the event's object and its children, all at once.
    /// ApplyAction runs PlayAnimation before this, which fills any missing object with the
    /// Animation's own GameObject.
    /// </summary>
    public void Act()
    {
        foreach (var e in events)
            e.go.BroadcastMessage(e.functionName);
    }

	[System.Serializable]
	public class AnimationEvent
	{
		public GameObject go;
		public string functionName;
		public float delay;
	}
}

public class AnimationsHelper : MonoBehaviour {

	public Animator animator;
	public Animation animation;

	public GameObject target;
	public CharacterAction[] actions;

	public CharacterAction currentAction;
	
	/// <summary>
	/// target is the object that carries whichever animation component was found; it stays unset if
	/// there is neither.
	/// </summary>
	void Awake()
	{
		animator = GetComponentInChildren<Animator>();
		animation = GetComponentInChildren<Animation>();

		if(animator != null)
			target = animator.gameObject;
		else if(animation != null)
			target = animation.gameObject;
	}

	void Update()
	{
		// Legacy mode only: once the current clip stops, currentAction is resynced to the action
		// whose clip now plays, or to the Animation's default clip when none plays. currentAction
		// must already be set.
		if(animator == null)
		{
			if(animation.IsPlaying(currentAction.animationName))
				return;
			else
			{
				foreach(var action in actions)
				{
					if(animation.IsPlaying(action.animationName) || (!animation.isPlaying && action.animationName == animation.clip.name))
					{
						currentAction = action;
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// In legacy mode the value is ignored and the name is played as an action, so SetBool(x,
	/// false) also starts x.
	/// </summary>
	public void SetBool(string _name, bool value)
	{
		if(animator != null)
			animator.SetBool(_name, value);
		else
		{
			ApplyAction(_name);
		}
	}

	public void SetTrigger(string _name)
	{
		if(animator != null)
		{
			animator.SetTrigger(_name);
		}
		else
		{
			ApplyAction(_name);
		}
	}

	/// <summary>
	/// Only the first action with a matching name is used; with no match nothing happens.
	/// currentAction changes only when the clip started at once, but the events fire either way.
	/// </summary>
	void ApplyAction(string _name)
	{
		for(int i = 0; i < actions.Length; i++)
		{
			if(actions[i].name == _name)
			{
				if(PlayAnimation(actions[i]))
					currentAction = actions[i];

				actions[i].Act();
				
				break;
			}
		}
	}

	/// <summary>
	/// Needs currentAction set, since its mustEnd is read here.
	/// </summary>
	bool PlayAnimation(CharacterAction action)
	{
		foreach(var item in action.events)
		{
			if(item.go == null)
				item.go = animation.gameObject;
		}
		// The new clip cuts in only if it may interrupt and the current action need not finish.
		// Otherwise it is queued behind the current clip, false is returned, and its speed setting
		// is not applied.
		if(action.interrupt && !currentAction.mustEnd)
		{
			animation[action.animationName].speed = action.speed;
			animation.CrossFade(action.animationName, action.blendTime);
		} 
		else 
		{
			animation.CrossFadeQueued(action.animationName, action.blendTime);
			return false;
		}

		return true;
	}
}
