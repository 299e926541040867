using UnityEngine;

public class ScoreTickManager : MonoBehaviour {
	TextMesh myMesh;
	float scroll = 0.8f;
	float alpha = 1f;
	float duration = 1.5f;
	Color color = Color.yellow;

	// Use this for initialization
	void Start () {
		// Ticks whose text contains "combo" are magenta; all others stay yellow.
		if (GetComponent<TextMesh> ().text.Contains ("combo")) {
			color = Color.magenta;
		}

		// initialise the renderer
		myMesh = GetComponent<TextMesh>();

		// save that score tick to the score tick renderer variable
		myMesh.color = color;
	}
	
	// Update is called once per frame
	void Update () {
		// move the text tick
		if(duration > 0.1f){
			float temppos = transform.position.y;
			// Rises 0.8 units per second for about 1.4 s, about 1.1 units in total.
			temppos += scroll * Time.deltaTime;
			transform.position = new Vector3(transform.position.x, temppos, -2);
			duration -= Time.deltaTime;

			//fade
			if(duration < 0.5){
				// The fade starts below 0.5 s and speeds up as duration shrinks. At duration 0.4
				// with a 0.02 s frame, alpha drops by 0.05.
				alpha -= Time.deltaTime/duration;
				color.a = alpha;
				if(Time.deltaTime != duration){
					myMesh.color = color;
				}
			}
		}
		else{
			transform.position = new Vector3(-4, 6, -2);
			Destroy (gameObject);
		}
	}
}
