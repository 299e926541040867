/*
 * Removes a door or block on request. OnDestruction schedules an explosion and the object's
 * destruction for the same random delay. The explosion step then tints the burst by door colour
 * and reports the score to GameManager.
 */
using UnityEngine;

public class DestroyByScript : MonoBehaviour
{
    private GameManager gameManager;
    public int scoreValue;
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
    public void OnDestruction()
    {
        Debug.Log("Destroying");
        // A delay between 0 and 1 second, shared by both calls so that the burst and the removal
        // happen together.
        float waitTime = Random.Range(0f, 1f);
        Invoke("SpawnExplosion", waitTime);
        Destroy(gameObject, waitTime);
    }

    void SpawnExplosion()
    {
        GameObject explosion = (GameObject)Instantiate(Resources.Load("BlockExplosion"), new Vector3(transform.position.x, transform.position.y, 0f), Quaternion.identity);
        if (gameObject.tag == "DoorRed")
        {
            explosion.GetComponent<ParticleSystem>().startColor = new Color(255f, 0f, 0f, 255f);
        }
        if (gameObject.tag == "DoorYellow")
        {
            explosion.GetComponent<ParticleSystem>().startColor = new Color(255f, 255f, 0f, 255f);
        }
        gameManager.DestroyBlock(scoreValue, explosion.transform.position);
    }
}
