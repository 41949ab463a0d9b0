/*
 * Centres a map camera over the player when it is enabled. Each frame it then clamps the camera's
 * x and z into the box between limitA and limitB, inset by half the orthographic size.
 */
using UnityEngine;

public class MapCamPositionLimit : MonoBehaviour
{
	public Transform limitA;
	public Transform limitB;
	public Transform player;

	Camera cam;
	float x;
	float z;

	Transform camTransform;

	void OnEnable()
	{
		if(camTransform == null) 
			camTransform = transform;
		
		camTransform.position = new Vector3(player.position.x, camTransform.position.y, player.position.z);
	}

	void Start()
	{
		cam = GetComponent<Camera>();
	}

	void Update()
	{
		// limitA must hold the smaller coordinates. For example, limits at x 0 and 100 with size
		// 10 keep x between 5 and 95.
		x = Mathf.Clamp(camTransform.position.x, limitA.position.x + cam.orthographicSize * 0.5f, limitB.position.x - cam.orthographicSize * 0.5f);
		z = Mathf.Clamp(camTransform.position.z, limitA.position.z + cam.orthographicSize * 0.5f, limitB.position.z - cam.orthographicSize * 0.5f);

		camTransform.position = new Vector3(x, camTransform.position.y, z);
	}
}
