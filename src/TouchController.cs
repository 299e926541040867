using UnityEngine;

public class TouchController : MonoBehaviour {
	Movement movement;
	float lastClickRight = float.NegativeInfinity;
	float lastClickLeft = float.NegativeInfinity;
	public float clickInterval = 0.3f;

	// Use this for initialization
	void Start () {
		// find player object and set the movement variable
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		if (player == null) {
			Debug.Log ("TouchController cannot find player object");
		}

		movement = player.GetComponent<Movement> ();
	}

	public void TouchLeftDown() {
		// A second tap within clickInterval sets running: with 0.3 s, taps at 1.00 and 1.25
		// count.
		if (Time.time - lastClickLeft < clickInterval) {
			movement.running = true;
		}
		movement.move = -1f;

		// store the time when clicked at the end
		lastClickLeft = Time.time;
	}

	public void TouchLeftUp() {
		// Move is cleared only if it still points this way. Releasing left after pressing right
		// keeps the right move.
		if (movement.move == -1f) {
			movement.move = 0f;
			movement.running = false;
		}
	}

	public void TouchRightDown() {
		if (Time.time - lastClickRight < clickInterval) {
			movement.running = true;
		}
		movement.move = 1f;

		// store the time when clicked at the end
		lastClickRight = Time.time;
	}

	public void TouchRightUp() {
		if (movement.move == 1f) {
			movement.move = 0f;
			movement.running = false;
		}
	}

	/// <summary>
	/// The methods below forward UI button events to the player's Movement.
	/// </summary>
	public void TouchJumpDown() {
		movement.touchJumpDown();
	}

	public void TouchJumpUp() {
		movement.touchJumpUp();
	}

	public void TouchComplete() {
		movement.touchComplete ();
	}

	public void TouchRestart() {
		movement.touchRestart ();
	}

	public void TouchEpisodeRestart() {
		movement.touchEpisodeRestart ();
	}

	public void ShowRestartPanel() {
		movement.showRestartPanel ();
	}

	public void HideRestartPanel() {
		movement.hideRestartPanel ();
	}

	public void TouchRetry() {
		movement.touchRetry ();
	}

	public void TouchNextEpisode() {
		movement.touchNextEpisode ();
	}

	public void TouchQuit() {
		movement.touchQuit ();
	}
}
