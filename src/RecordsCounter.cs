/*
 * Adds up the player's travelled distance each frame and sends it, together with the kill and ally
 * counts, to the UI. Start resets the distance, kill and ally counts and needs Player.Instance to
 * exist.
 */
using UnityEngine;

public class RecordsCounter : MonoBehaviour {

	static RecordsCounter instance;
	public static RecordsCounter Instance {
		get { 
			if (instance == null)
				instance = GameObject.FindObjectOfType<RecordsCounter> ();
			return instance;
		}
	}

	public float meters;
	public int killedAnimals;
	public float killedReward;
	public int allies;
	public int spawnedAnimals;

	Vector3 prevPlayerPos;
	// Use this for initialization
	void Start () {
		meters = 0;
		killedAnimals = 0;
		allies = 0;
		prevPlayerPos = Player.Instance.transform.position;
	}

	// Update is called once per frame
	void Update () {

		// Adds the straight-line distance since the last frame, vertical movement included.
		var currentDistance = Vector3.Distance(Player.Instance.transform.position, prevPlayerPos);
		meters += currentDistance;
		prevPlayerPos = Player.Instance.transform.position;
		// Meters are truncated for display, so 12.9 shows as 12.
		UIController.Instance.UpdateRecords((int)meters, killedAnimals, allies);
	}
}
