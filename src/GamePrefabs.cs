using UnityEngine;

/// <summary>
/// Prefabs and scene points the abilities share.
/// </summary>
public class GamePrefabs : MonoBehaviour
{
	private static GamePrefabs instance;

	public static GamePrefabs Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<GamePrefabs>();
			}
			return instance;
		}
	}

	public Canvas canvasHealthBar;

	public Transform[] carPoints;

	public GameObject[] bloodParticles;

	public GameObject childGrowUpParticles;
}
