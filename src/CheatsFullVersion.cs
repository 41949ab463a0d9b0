/*
 * Reveals money and clear-data buttons after a tap pattern that alternates between the left and
 * right quarters of the screen. Update passes taps to CheckCheatCode only while GBNHZinit allows
 * cheats and the unlock is not yet active. Ten correct taps, each within timeBetweenTap seconds of
 * the one before, complete the code.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class CheatsFullVersion : MonoBehaviour
{
	int taps;
	float lastTapTime = -1f;
	public float timeBetweenTap = 3f;
	int screenLeftEdge;
	int screenRightEdge;
	int heightScreen;
	bool isCheatsActivated;
	public GameObject AddMoneyButton;
	public GameObject ClearDataButton;

	void Awake ()
	{
		// For a 1080-pixel-wide screen, taps must land left of 270 or right of 810.
		screenLeftEdge = Screen.width / 4;
		screenRightEdge = screenLeftEdge * 3;
		heightScreen = Screen.height;

		// The unlock persists, so once activated the buttons show at once and the code stops listening.
		if (!PlayerPrefs.HasKey ("CheatsActivated")) {
			PlayerPrefs.SetInt ("CheatsActivated", 0);
		} else {
			isCheatsActivated = PlayerPrefs.GetInt ("CheatsActivated") == 1;
			if (isCheatsActivated && AddMoneyButton && ClearDataButton) {
				AddMoneyButton.SetActive (true);
				ClearDataButton.SetActive (true);
			}
		}
	}

	void Update ()
	{
		if (!isCheatsActivated && GBNHZinit.hasCheats && Input.GetMouseButtonDown (0)) {
			CheckCheatCode (Input.mousePosition, Time.realtimeSinceStartup);
		}
	}

	void CheckCheatCode (Vector3 mousePos, float curTime)
	{
		taps++;
		// The first tap stamps the time so that its own timing check passes.
		if (taps == 1) {
			lastTapTime = curTime;
		}
		// Odd-numbered taps must be on the left and even-numbered taps on the right. A tap on the
		// wrong side or too late sets the count to zero, and that tap does not start a new
		// sequence.
		if (taps % 2 == 1) {
			if (mousePos.x < screenLeftEdge
			    && curTime - lastTapTime <= timeBetweenTap) {
				lastTapTime = curTime;
			} else {
				taps = 0;
			}
		} else { 
			if (mousePos.x > screenRightEdge
			    && curTime - lastTapTime <= timeBetweenTap) {
				lastTapTime = curTime;
			} else {
				taps = 0;
			}
		}
		// Without both buttons assigned, the code grants 10000 money directly instead. Nothing is
		// saved in that case, so the pattern can be entered again.
		if (taps >= 10) {
			if (AddMoneyButton && ClearDataButton) {
				AddMoneyButton.SetActive (true);
				ClearDataButton.SetActive (true);
				isCheatsActivated = true;
				PlayerPrefs.SetInt ("CheatsActivated", 1);
				PlayerPrefs.Save ();
			} else if (LANRIDOR.GameManager.Instance) {
				LANRIDOR.GameManager.Instance.AddMoney (10000);
			}
			taps = 0;
		}
	}
}
