using UnityEngine;

/// <summary>
/// Moves the animal by moveDirection (x turns, z goes forward, y goes up) each tick, through its
/// CharacterController, its Rigidbody or the bare transform. A delay pauses it, e.g. during an attack;
/// a paused or deactivated move also stops a Rigidbody's velocity.
/// </summary>
public class MoveAbility : PassiveAbility
{
	public Vector3 moveDirection;

	public float moveSpeed = 5f;

	public float rotateSpeed = 120f;

	public float speedMultiplyer = 1f;

	public float delay;

	public override void Act()
	{
		base.Act();
		if (delay > 0f)
		{
			delay = Mathf.Max(0f, delay - refreshTime);
			Stop();
			return;
		}
		Move();
	}

	protected virtual void Move()
	{
		animal.transform.eulerAngles += Vector3.up * moveDirection.x * rotateSpeed * refreshTime;
		Vector3 velocity = animal.transform.forward * moveDirection.z * moveSpeed * speedMultiplyer;
		MoveBy(velocity);
		if (animal.animator != null)
		{
			animal.animator.SetFloat("speed", moveDirection.z * speedMultiplyer);
		}
	}

	protected override void OnDeactivate()
	{
		base.OnDeactivate();
		Stop();
	}

	private void Stop()
	{
		if (animal.cc == null && animal.rb != null)
		{
			animal.rb.velocity = Vector3.zero;
		}
		if (animal.animator != null)
		{
			animal.animator.SetFloat("speed", 0f);
		}
	}

	protected void MoveBy(Vector3 velocity)
	{
		if (animal.cc != null)
		{
			animal.cc.Move(velocity * refreshTime);
		}
		else if (animal.rb != null)
		{
			animal.rb.velocity = velocity;
		}
		else
		{
			animal.transform.position += velocity * refreshTime;
		}
	}
}
