/*
 * Pickup behaviour for keys and fruit. When anything other than a player, block or rock enters its
 * trigger, the pickup applies its tag's effect. A main key is counted on GameManager, and a
 * coloured key triggers every door of its colour. It then adds its score, spawns a tinted particle
 * burst and removes itself.
 */
using UnityEngine;

public class DestroyByContact : MonoBehaviour
{
    public int scoreValue;
    private GameManager gameManager;
    private DestroyByScript destroyByScript;
    private bool fruit;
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
    //DESTROY ANY GATES AND UPDATE SCORE WHEN KEYS ARE PICKED UP
    void OnTriggerEnter2D(Collider2D other)
    {
        //Ignore player, blocks and rocks
        if ((other.gameObject.tag == "Player") || (other.gameObject.tag == "Block") || (other.gameObject.tag == "Rock"))
        {
            return;
        }
        // Reset on every pickup so that the flag passed to AddScore reflects only this object's
        // tag.
        fruit = false;
        // Default tint for tags not matched below; each tag branch overwrites it.
        Color colorSet = new Color(255f, 255f, 255f, 255f);
        //MAIN LEVEL KEYS
        if (gameObject.tag == "Key")
        {
            gameManager.GotKey();
            // Orange: red 1, green 150/255 (about 0.59), blue 0.
            colorSet = new Color(1f, 150f / 255f, 0f, 1f);
        }
        //SUB LEVEL KEYS
        if (gameObject.tag == "KeyRed")
        {
            // Each door is removed through DestroyByScript.OnDestruction, which gives it its own
            // random delay, so the doors vanish one after another rather than all at once.
            var doors = GameObject.FindGameObjectsWithTag("DoorRed");
            for (int i = 0; i < doors.Length; i++)
            {
                destroyByScript = doors[i].GetComponent<DestroyByScript>();
                destroyByScript.OnDestruction();
            }
	            colorSet = new Color(255f, 0f, 0f, 255f);
        }
        if (gameObject.tag == "KeyYellow")
        {
            var doors = GameObject.FindGameObjectsWithTag("DoorYellow");
            for (int i = 0; i < doors.Length; i++)
            {
                destroyByScript = doors[i].GetComponent<DestroyByScript>();
                destroyByScript.OnDestruction();
            }
	            colorSet = new Color(255f, 255f, 0f, 255f);
        }

        //FRUIT COLORS
        if (gameObject.tag == "Cherry")
        {
            colorSet = new Color(255f, 0f, 0f, 255f);
            fruit = true;
        }
        if (gameObject.tag == "Apple")
        {
            colorSet = new Color(255f, 0f, 0f, 255f);
            fruit = true;
        }
        if (gameObject.tag == "Bananna")
        {
            colorSet = new Color(255f, 255f, 0f, 255f);
            fruit = true;
        }
        //ADD SCORE
        gameManager.AddScore(scoreValue, transform.position, fruit);
        //INSTANTIATE PICKUP EXPLOSION EFFECT
        GameObject explosion = (GameObject)Instantiate(Resources.Load("ItemPickUpExplosion"), new Vector3(transform.position.x, transform.position.y, 0f), Quaternion.identity);
        // Only the start colour of the spawned burst is set; the loaded resource is instantiated
        // as is.
        explosion.GetComponent<ParticleSystem>().startColor = colorSet;
        //DESTROY PICKUP
        Destroy(gameObject);
    }
}
