using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Locks its button for a time. The end time is absolute, so a hidden button unlocks as soon as it
/// is shown again after the time has passed.
/// </summary>
public class ButtonCoolDown : MonoBehaviour
{
	public Button button;

	private float unlockTime;

	private bool locked;

	public void SetTimer(float time)
	{
		if (button == null)
		{
			button = GetComponent<Button>();
		}
		button.interactable = false;
		unlockTime = Time.time + time;
		locked = true;
	}

	private void Update()
	{
		if (locked && Time.time >= unlockTime)
		{
			locked = false;
			button.interactable = true;
		}
	}
}
