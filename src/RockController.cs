/*
 * Runs a falling rock through a cycle. Its first hit on the ground or the player sets
 * rockOnGround, and a player hit also calls Movement.Cripple. Three seconds later the rock hides,
 * turns kinematic and plays particles, and two seconds after that it reappears at a fixed spot.
 */
using UnityEngine;

public class RockController : MonoBehaviour {
	SpriteRenderer spriteRenderer;
	Rigidbody2D rigidBody2D;
	ParticleSystem particaleSystem;
	CircleCollider2D collider2d;
	Movement movement;

	public bool rockOnGround;
	
	// Use this for initialization
	void Start () {
		spriteRenderer = GetComponent<SpriteRenderer>();
		rigidBody2D = GetComponent<Rigidbody2D>();
		particaleSystem= GetComponent<ParticleSystem>();
		collider2d = GetComponent<CircleCollider2D>();
		rockOnGround = false;
		movement = GameObject.FindGameObjectWithTag ("Player").GetComponent<Movement>();
	}

	void OnCollisionEnter2D(Collision2D other) {
		Debug.Log ("Collision");
		// rockOnGround blocks further hits from scheduling more TurnOffCollider calls until
		// ResetRock clears it.
		if(other.gameObject.tag == "Ground" && !rockOnGround) {
			Debug.Log ("Rock on the ground");
			rockOnGround = true;
			Invoke ("TurnOffCollider", 3f);
		}
		if (other.gameObject.tag == "Player" && !rockOnGround) {
			rockOnGround = true;
			Debug.Log ("Turtle Smash!");
			movement.Cripple ();
			Invoke ("TurnOffCollider", 3f);
		}
	}

	void TurnOffCollider() {
		collider2d.enabled = false;
		// An alpha of 0 hides the sprite while the particles play.
		spriteRenderer.color = new Color (255, 255, 255, 0);
		rigidBody2D.isKinematic = true;
		particaleSystem.Play ();
		Invoke ("ResetRock", 2f);
	}

	void ResetRock() {
		collider2d.enabled = true;
		spriteRenderer.color = new Color (255, 255, 255, 255);
		transform.position = new Vector3 (-4.0f, 6.0f, 0.0f);
		rockOnGround = false;
	}
}
