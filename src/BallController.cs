/*
 * Caps a 2D rigidbody ball's speed every physics step and reacts to contacts. Hitting ground
 * resets the multiplier and combo state held on GameManager. Hitting a player-tagged object pays
 * out any shell combo, and bumpers kick the ball. Entering an eagle trigger scores and hands the
 * hit to EagleController.
 */
using UnityEngine;

public class BallController : MonoBehaviour
{

    public float maxSpeed;
    public Rigidbody2D rb;
    public GameManager gameManager;
    public EagleController eagleController;
    public GameObject Eagle;
    // Use this for initialization
    void Start()
    {
        GameObject gameControllerObject = GameObject.FindWithTag("GameController");
        if (gameControllerObject != null)
        {
            gameManager = gameControllerObject.GetComponent<GameManager>();
        }
        if (gameManager == null)
        {
            Debug.Log("No game Controller");
        }
    }

    void FixedUpdate()
    {
        //Limit speed
        if (rb.velocity.magnitude > maxSpeed)
        {
            // Keeps the direction but scales the length down to maxSpeed; for example, velocity
            // (6, 8) with maxSpeed 5 becomes (3, 4).
            rb.velocity = rb.velocity.normalized * maxSpeed;
        }
    }
    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "Ground")
        {
			if (gameManager.multiplier != 1)
			{
				// Multiplier 1 has nothing to reset; at 2 the reset is silent, and any other
				// value, such as 3, plays the loss sound first.
				if (gameManager.multiplier != 2)
				{SoundManager.instance.PlaySingle (gameManager.multiplierLoss);}
			    gameManager.multiplier = 1;
			    gameManager.shellCombo = 0;
			    gameManager.shellComboPoints = 0;
			    gameManager.multiplierText.text = string.Empty;
			    gameManager.eagleCombo = false;
			}
		}
        if (other.gameObject.tag == "Player")
        {
			// A combo is only awarded for two or more shells, but the counters are cleared either
			// way.
			if (gameManager.shellCombo>1)
            {
                gameManager.Combo(transform.position);
            }
            gameManager.shellCombo = 0;
            gameManager.shellComboPoints = 0;
        }
        if (other.gameObject.tag == "Bumper")
        {
            // Adds a unit impulse along the first contact's normal.
            rb.AddForce(other.contacts[0].normal* 1,ForceMode2D.Impulse);
        }
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Eagle")
        {
			//If eagle is hit while already dead
			if (gameManager.eagleHit) {return;}
			//EAGLE COMBO
            gameManager.AddScore(30, transform.position,false);
            gameManager.eagleCombo = true;
            eagleController = GameObject.Find("Eagle").GetComponent<EagleController>();
            Instantiate(Resources.Load("ItemPickUpExplosion"), transform.position, Quaternion.identity);
            eagleController.EagleHit();
        }
    }
}
