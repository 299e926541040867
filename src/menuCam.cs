using UnityEngine;

public class menuCam : MonoBehaviour {
	public float aspectHeight;
	public float aspectWidth;

	// Use this for initialization
	void Start () {
		CameraSetup ();
	}
	
	void CameraSetup()
	{
		// setup main camera
		GameObject cam = GameObject.FindGameObjectWithTag("GameController");
		Camera mainCam = cam.GetComponent<Camera>();

		// set the ratio of the camera
		mainCam.aspect = (aspectWidth/aspectHeight);
	}
}
