using UnityEngine;

/// <summary>
/// Moving that also rises or sinks by moveDirection.y.
/// </summary>
public class FlyAbility : MoveAbility
{
	protected override void Move()
	{
		base.Move();
		Vector3 rise = Vector3.up * moveDirection.y * moveSpeed * speedMultiplyer;
		if (animal.cc == null && animal.rb != null)
		{
			animal.rb.velocity += rise;
		}
		else
		{
			MoveBy(rise);
		}
	}
}
