/*
 * Sends a fixed event string through LANRIDORFlurry for each button tap, and skips it when there
 * is no instance.
 */
using UnityEngine;

public class GameSceneFlurryEvents : MonoBehaviour
{
	public void MoreGamesButtonClick()
	{
		if (LANRIDORFlurry.Instance)
			LANRIDORFlurry.Instance.pSetEventStr("Tap More Games PW");
	}

	public void ReviewButtonClick()
	{
		if (LANRIDORFlurry.Instance)
			LANRIDORFlurry.Instance.pSetEventStr("Tap Review App PW");
	}
}
