using UnityEngine;

/// <summary>
/// Flies the eagle across the screen carrying a rock, drops it near the turtle, and resets itself
/// when reactivated.
/// </summary>
public class EagleController : MonoBehaviour {
	public float speed;
	public GameObject Rock;
	public GameObject EagleRig;
	public GameObject Eagle;
	public GameObject Turtle;
	public Rigidbody2D rb;
	public float offsetX;
	public float offsetY;
	private bool facingRight = true;
	private bool rockDropped;
	private float XDropVelocity = 2f;
	public float LeftBoundary;
	public float RightBoundary;
	public GameManager gameManager;



	// Use this for initialization
	void Start () {
		//SET REFERENCE TO GAMEMANAGER
		gameManager = GameObject.FindWithTag ("GameController").GetComponent<GameManager> ();
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		//MOVE EAGLE
		transform.position = new Vector3(transform.position.x + speed, transform.position.y,0f);
		//WHILE ROCK NOT DROPPED
		if (!rockDropped) {
			//MOVE THE ROCK WITH THE EAGLE BEFORE DROPPED
			Rock.transform.position = new Vector3 (transform.position.x + offsetX, transform.position.y + Mathf.Abs (transform.position.y - EagleRig.transform.position.y) + offsetY, 0);
			//IF THE EAGLE IS APPROACHING THE CORRECT POSITION TO TRIGGER THE ROCK DROP (NEAR TURTLE) AND IF THE ROCK IS WITHIN THE BOUNDS OF THE FORBIDDENFOREST, DROP THE ROCK
			if (Mathf.Abs(transform.position.x - Turtle.transform.position.x) <2f){
				// The drop needs both the turtle within 2 units and the rock between the
				// boundaries; otherwise the rock is carried past.
				if (Rock.transform.position.x > LeftBoundary & Rock.transform.position.x < RightBoundary ) {
					drop ();
				}
			}
		}
		//IF EAGLE FLIES OUT OF RANGE
		if ((facingRight && transform.position.x > 18f) || (!facingRight && transform.position.x < -4f) || transform.position.y<-3f) {
			DisableEagle ();
		}
	}
	/// <summary>
	/// Reactivating the eagle object reseeds its start side and height instead of spawning a new
	/// one.
	/// </summary>
	void OnEnable()
	{EagleStart ();}
	//DEACTIVATE THE EAGLE OBJECT INSTEAD OF CALLING DESTROY
	public void DisableEagle()
	{
		//RESET THE ROCK TO THE START POSITION
		if (!rockDropped) {
			ResetRock ();
		}
		//FIND EAGLE RIG AND SET ANIMATION SPEED TO 0
		rb.isKinematic = true;
		EagleRig.GetComponent<Animator>().StartPlayback();
		Eagle.SetActive (false);
	}
	//RESETS THE ROCK TO THE START
	public void ResetRock()
	{
		// A rock not yet dropped is parked off screen and hidden so it isn't left floating.
		Rock.transform.position = new Vector3(-4f,6f,0);
		Rock.SetActive(false);
	}
	//INITIALIZE THE EAGLE
	void EagleStart()
	{
		//SET ROCK DROPPED TO FALSE
		rockDropped = false;
		//ACTIVATE THE ROCK
		Rock.SetActive (true);
		Rock.GetComponent<Rigidbody2D> ().isKinematic = true;
		//RANDOMIZE EAGLE START POINT
		int randomStart = Random.Range (1, 3);
		float eagleHeight = Random.Range (3.5f, 7.1f);
		if (randomStart == 1) {
			transform.position = new Vector3 (-8, eagleHeight, 0f);
			// Flip only when the current facing is wrong, since Flip toggles and would otherwise
			// reverse a correct heading.
			if (!facingRight) {
				Flip ();
			}
		} else {
			transform.position = new Vector3 (21, eagleHeight, 0f);
			if (facingRight) {
				Flip ();
			}
		}
	}
	void drop()
	{
		rockDropped = true;
		Rock.GetComponent<Rigidbody2D> ().velocity = new Vector2 (XDropVelocity, 0);
		Rock.GetComponent<Rigidbody2D> ().isKinematic = false;
		Rock.GetComponent<CircleCollider2D> ().enabled = true;
	}
	public void EagleHit()
	{
		//IF ROCK HAS NOT BEEN DROPPED
		if (!rockDropped) {
			ResetRock ();
		}
		// Turning physics on lets the hit eagle fall until it drops below -3 and is disabled.
		rb.isKinematic = false;
		EagleRig.GetComponent<Animator> ().Stop ();
		SoundManager.instance.PlaySingleWithPitch(GameManager.instance.eagleSound,1.1f);
		GameManager.instance.EagleScore ();
		// Both achievements step by one per hit; the callback result is ignored.
		GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement ("ACHIEVEMENT_ID_EAGLE_LOVER", 1, (bool success) => { return; });
		GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement ("ACHIEVEMENT_ID_EAGLE_KILLING_SPREE", 1, (bool success) => { return; });
	}

	void Flip()
	{
		//Change xOffset
		offsetX *= -1;
		//Change X velocity of rock drop
		XDropVelocity *= -1;
		//Change x axis speed
		speed *= -1;
		facingRight = !facingRight;
		Vector3 thisScale = transform.localScale;
		thisScale.x *= -1;
		transform.localScale = thisScale;
    }

}
