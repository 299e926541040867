/*
 * Scrolls a cloud left by a speed drawn once in Start from cloudSpeed ± randomizeRange, and wraps
 * it to x = 18 once it has passed x = -4.
 */
using UnityEngine;

public class CloudController : MonoBehaviour
{
    private float cloudX;
    public float cloudSpeed;
    public float randomizeRange;
    private float cloudMovement;
    private void Start()
    {
        cloudX = transform.position.x;
        cloudMovement = UnityEngine.Random.Range(cloudSpeed - randomizeRange, cloudSpeed + randomizeRange);
    }
    void FixedUpdate ()
    {
        if (transform.position.x < -4)
        {
            cloudX = 18;
        }
        cloudX -= cloudMovement;
        transform.position = new Vector3(cloudX, transform.position.y, transform.position.z);
	}
}
