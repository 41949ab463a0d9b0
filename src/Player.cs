using System.Collections.Generic;
using LANRIDOR;
using UnityEngine;

/// <summary>
/// The animal the player controls: on the Ally side, steered by the Horizontal and Vertical axes;
/// a touch drag on the ControlsPanel turns it too; its death loses the level.
/// </summary>
public class Player : Animal
{
	private static Player instance;

	public static Player Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<Player>();
			}
			return instance;
		}
	}

	private List<MoveAbility> moves;

	protected override void Awake()
	{
		side = Side.Ally;
		base.Awake();
	}

	protected override void Start()
	{
		base.Start();
		moves = GetAbilities<MoveAbility>();
		Health health = GetAbility<Health>();
		if (health != null)
		{
			health.Death += OnDeath;
		}
	}

	private void OnDeath()
	{
		if (GameManager.Instance != null)
		{
			GameManager.Instance.Lose();
		}
	}

	protected override void Update()
	{
		if (moves != null)
		{
			// x turns and z goes forward; y is left to whoever sets it.
			ControlsPanel controls = ControlsPanel.Instance;
			foreach (MoveAbility move in moves)
			{
				move.moveDirection.x = Input.GetAxis("Horizontal");
				if (controls != null && controls.active)
				{
					move.moveDirection.x += controls.currentVector.x;
				}
				move.moveDirection.z = Input.GetAxis("Vertical");
			}
		}
		base.Update();
	}
}
