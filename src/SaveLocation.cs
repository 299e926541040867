using UnityEngine;

public class SaveLocation : MonoBehaviour {
	GameManager gameManager;

	// Use this for initialization
	void Start () {
		// find GameManager
		GameObject gm = GameObject.FindWithTag("GameController");
		if (gm != null) {
			gameManager = gm.GetComponent<GameManager> ();
		}
		if (gameManager == null) {
			Debug.Log ("No game Controller");
			return;
		}

		// only save location if the game manager has this turned on
		if (!gameManager.recordLevel) {
			return;
		}

		// get the name of the object and clear clone from the string
		// Instantiated objects get the suffix "(Clone)". It is stripped so the name matches the
		// prefab name.
		string prefabName = gameObject.name.Replace("(Clone)", string.Empty).Trim();

		// get the current x and y position
		string x = "" + gameObject.transform.position.x;
		string y = "" + gameObject.transform.position.y;

		string rotZ = "" + gameObject.transform.rotation.eulerAngles.z;

		// write to the file if the setting to do so is selected
		gameManager.WriteObjectToFile (prefabName, x +" "+ y + " " + rotZ);
	}
}
