using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using System;

/// <summary>
/// Player controller that also drives the end-of-level and restart panels. Opening a panel sets
/// Time.timeScale to 0, so every button that closes one has to set it back to 1.
/// </summary>
public class Movement : MonoBehaviour {
	public float speed = 0f;
	public float run = 0f;
	public Rigidbody2D rb;
	public float jump = 0f;
	public float jumpBuild = 0f;
	public Animator animator;
	GameManager gameManager;
	bool grounded = false;
	public Transform groundCheck;
	float groundRadius = 0.2f;
	public LayerMask whatIsGround;
	public bool facingRight = true;
	bool touchingDoor = false;
	public float move = 0f;
	public bool running;
	public float crippleSpeed;
	public bool cripple;

	// Use this for initialization
	void Start () {
		// find GameManager
		GameObject gm = GameObject.FindWithTag("GameController");
		if (gm != null) {
			gameManager = gm.GetComponent<GameManager> ();
		}
		if (gameManager == null) {
			Debug.Log ("No game Controller on movement script");
		}
	}

	void Update() {
		// Button presses are read in Update because GetButtonDown is true for one frame only and
		// FixedUpdate can miss it. A jump needs the ground flag from the last physics step.
		if (grounded && CrossPlatformInputManager.GetButtonDown("Jump")) {
			animator.SetBool("Ground", false);
			rb.AddForce (new Vector2 (0, jump));
		}

		// if jump is released
		if(CrossPlatformInputManager.GetButtonUp("Jump")) {
			// Releasing jump pushes down with the same force, so a short tap gives a lower jump.
			// This runs whether or not a jump was started.
			rb.AddForce (new Vector2 (0, -jump));
		}
	}

	void Flip() {
		facingRight = !facingRight;
		Vector3 theScale = transform.localScale;
		theScale.x *= -1;
		transform.localScale = theScale;
	}

	public void touchComplete() {
		// Shows the episode summary on the last level of the episode, or when fewer scores are
		// stored than Episode - 1. Otherwise it just moves on to the next level.
		if (gameManager.Level == gameManager.EpisodeData [gameManager.Episode].LevelData.Length - 1 || gameManager.tempData.scoreData.Count < gameManager.Episode - 1) {
			// hide combo and pro info on the episodeConrim panel
			gameManager.passCheck.SetActive (false);
			gameManager.proCheck.SetActive (false);
			gameManager.comboCheck.SetActive (false);

			// show episode confirm panel
			gameManager.EpisodeConfirmPanel.SetActive(true);
			gameManager.OverlayPanel.SetActive (true);
			// A time scale of 0 freezes physics and Invoke timers until a panel button restores
			// it.
			Time.timeScale = 0.0f;

			gameManager.passText.GetComponent<Text>().text = "(" + gameManager.tempData.parScore[gameManager.Episode] + ")\nNext Episode.";
			gameManager.proText.GetComponent<Text>().text = "(" + gameManager.tempData.masterScore[gameManager.Episode] + ")\nPro";
			gameManager.comboText.GetComponent<Text>().text = "(" + gameManager.tempData.comboScore[gameManager.Episode] + ")\nCombo Challenge";

			// get info text ref
			Text infoText = GameObject.Find("InfoText").GetComponent<Text>();

			// Strictly greater, so equalling the high score is not reported as a new high.
			if (gameManager.score > gameManager.highScore) {
				infoText.text = "Previous Best: " + gameManager.highScore + "\n\n";
				infoText.text += "(New High!) Your Score: " + gameManager.score + "\n";
			} else {
				infoText.text = "Current High Score: " + gameManager.highScore + "\n\n";	
				infoText.text += "Your Score: " + gameManager.score + "\n";
			}

			infoText.text += "Combo: " + gameManager.comboScore + "\n";

			// Pass and pro both allow equality. Pro is checked only inside the pass branch, so it
			// never shows without pass.
			if (gameManager.score >= gameManager.tempData.parScore [gameManager.Episode]) {
				gameManager.passCheck.SetActive (true);

				// The last episode has no next episode to unlock.
				if (gameManager.Episode + 1 == gameManager.EpisodeData.Length) {
					infoText.text += "You unlocked all the episodes!\n";
				} else {
					GameObject.Find ("ButtonNextEpisode").GetComponent<Selectable> ().interactable = true;
				}

				if (gameManager.score >= gameManager.tempData.masterScore [gameManager.Episode]) {
					gameManager.proCheck.SetActive (true);
				}

				// report the first episode achievement
				if(gameManager.Episode == 0) {
					// Activate out of the box turtle!
					Social.ReportProgress ("ACHIEVEMENT_OUT_OF_THE_BOX_TURTLE_ID", 100.0f, (bool success) => {
						// handle success or failure
					});
				}
			} else {
				// Example: par 500 and score 420 give "Short by 80 points".
				infoText.text += "Boo, Short by " + (gameManager.tempData.parScore [gameManager.Episode] - gameManager.score) + " points.\n";
				GameObject.Find("ButtonNextEpisode").GetComponent<Selectable>().interactable = false;
			}

			// The combo target needs a strictly greater value: a target of 10 needs 11.
			if (gameManager.comboScore > gameManager.tempData.comboScore [gameManager.Episode]) {
				gameManager.comboCheck.SetActive (true);
			}

			// Saved whether or not the episode was passed.
			gameManager.SaveGameData ();
		} else {
			// not the last level of the episode, so complete the level and go on
			gameManager.LevelComplete ();

			gameManager.completeButton.SetActive (false);
			gameManager.restartButton.SetActive (true);
		}
		touchingDoor = false;
	}

	public void touchQuit() {
		// The time scale carries over a scene load, so it is restored before leaving.
		Time.timeScale = 1.0f;
		SceneManager.LoadScene(0);
	}

	public void touchRetry() {
		// reset the episode
		gameManager.RestartLevel ();
		gameManager.EpisodeConfirmPanel.SetActive(false);
		gameManager.OverlayPanel.SetActive (false);

		// show restart
		gameManager.completeButton.SetActive (false);
		gameManager.restartButton.SetActive (true);

		// restore time
		Time.timeScale = 1.0f;
	}

	public void showRestartPanel() {
		gameManager.RestartPanel.SetActive (true);
		gameManager.OverlayPanel.SetActive (true);
		Time.timeScale = 0.0f;
	}

	public void hideRestartPanel() {
		gameManager.RestartPanel.SetActive (false);
		gameManager.OverlayPanel.SetActive (false);
		Time.timeScale = 1.0f;
	}

	public void touchNextEpisode() {
		// next episode, so get the game manager ref and update the episode number
		// then load the first level
		gameManager.LevelComplete();
		GameObject.Find ("ButtonNextEpisode").GetComponent<Selectable>().interactable = false;
		gameManager.ResetEagle ();
		gameManager.EpisodeConfirmPanel.SetActive(false);
		gameManager.OverlayPanel.SetActive (false);

		// show restart
		gameManager.completeButton.SetActive (false);
		gameManager.restartButton.SetActive (true);

		// restore time
		Time.timeScale = 1.0f;
	}

	public void touchJumpDown() {
		if (grounded == true) {
			rb.AddForce (new Vector2 (0, jump));
		}
	}

	public void touchJumpUp() {
		rb.AddForce (new Vector2 (0, -jump));
	}

	public void touchRestart() {
		// when the restart button is pressed on the pause panel
		gameManager.EpisodeConfirmPanel.SetActive(false);
		gameManager.RestartLevel ();
		hideRestartPanel ();
	}

	public void touchEpisodeRestart() {
		// when the restart button is pressed on the pause panel
		gameManager.EpisodeConfirmPanel.SetActive(false);
		gameManager.OverlayPanel.SetActive (false);
		gameManager.restartButton.SetActive (true);
		gameManager.RestartEpisode ();
		hideRestartPanel ();
	}

	void FixedUpdate () {
		// check if touching the ground
		grounded = Physics2D.OverlapCircle(groundCheck.position, groundRadius, whatIsGround);
		animator.SetBool("Ground", grounded);

		Vector2 moveVec;
		// The touch buttons' move adds to the axis. While stunned, crippleSpeed replaces speed + run.
		// Only the x part of the vector is used.
		if (!cripple) {
			moveVec = new Vector2 (CrossPlatformInputManager.GetAxis ("Horizontal") + move, CrossPlatformInputManager.GetAxis ("Vertical")) * (speed + run);
		} else {
			moveVec = new Vector2 (CrossPlatformInputManager.GetAxis ("Horizontal") + move, CrossPlatformInputManager.GetAxis ("Vertical")) * (crippleSpeed);
		}

		float velocity = moveVec.x;

		// Only x is overwritten; y is kept so gravity and the jump forces still act.
		rb.velocity = new Vector2 (velocity, rb.velocity.y);

		// change animation speed depending on move direction and speed
		animator.SetFloat ("Speed", Mathf.Abs (velocity));
		// Below 1 the animation plays at normal speed. Above that it scales with speed: 6 plays
		// at 3x and 1.5 at 0.75x.
		if (Mathf.Abs (velocity) < 1.0f) {
			animator.speed = 1.0f;
		} else {
			animator.speed = Mathf.Abs(velocity / 2.0f);
		}

		// change direction relative to move speed and direction (negative and positive)
		if (velocity > 0 && !facingRight) {
			Flip();
		} else if(velocity < 0 && facingRight){
			Flip();
		}
	}

	public void TouchLeft() {
		move = -1f;
	}

	public void TouchRight() {
		move = 1f;
	}

	void OnTriggerExit2D(Collider2D other) {
		// Door triggers count only once no keys remain.
		if (other.gameObject.tag == "Door" && gameManager.remainingkeys <= 0) {
			touchingDoor = false;

			// deactivate complete button
			gameManager.completeButton.SetActive(false);
		}
	}

	/// <summary>
	/// Runs every physics step while overlapping, so the complete button stays on for as long as
	/// the player stands at the door.
	/// </summary>
	void OnTriggerStay2D(Collider2D other) {
		// player is on the door barrel, so if player pushes up, then activate results panel
		if (other.gameObject.tag == "Door" && gameManager.remainingkeys <= 0) {
			touchingDoor = true;

			// activate complete button
			gameManager.completeButton.SetActive(true);
		}
	}

	/// <summary>
	/// The stun lasts 4 s of scaled time, so a paused game delays UnCripple. A second hit schedules
	/// another UnCripple but does not cancel the first.
	/// </summary>
	public void Cripple() {
		cripple = true;
		gameManager.RockHit ();
		Invoke ("UnCripple", 4f);
	}

	private void UnCripple() {
		cripple = false;
	}
}
