/*
 * Spawns a world-space health bar canvas as a child of the animal. Each Act, it turns the canvas
 * to face the same way as the main camera and eases the fill toward current health divided by max
 * health.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBarAbility : PassiveAbility
{
	private Canvas healthBarCanvas;

	private Image barFill;

	private Health health;

	public override void AbilityStart()
	{
		base.AbilityStart();
		health = GetAbility<Health>();
		healthBarCanvas = Object.Instantiate(GamePrefabs.Instance.canvasHealthBar, transform.position, transform.rotation, transform);
		healthBarCanvas.worldCamera = Camera.main;
		barFill = healthBarCanvas.transform.GetChild(0).GetChild(0).GetComponentInChildren<Image>();
	}

	public override void Act()
	{
		healthBarCanvas.transform.LookAt(transform.position + healthBarCanvas.worldCamera.transform.rotation * Vector3.forward, healthBarCanvas.worldCamera.transform.rotation * Vector3.up);
		// The blend factor is refreshTime × 4; a refreshTime of 0.1 closes 40% of the gap per Act,
		// and a value of 1 or more jumps straight to the target.
		barFill.fillAmount = Mathf.Lerp(barFill.fillAmount, health.Value / health.maxValue, refreshTime * 4f);
	}
}
