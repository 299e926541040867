/*
 * Handles an ice shell that shatters when a collision ends. Start gives four fragment cubes random
 * masses. The first collision exit detaches the shell from its parent and enables the parent's
 * animator unless the parent is tagged "Key". It also hides the shell's own sprite and collider,
 * shows the cubes, schedules each to vanish, turns off the point effector after half a second,
 * destroys the shell after 6 seconds and plays a glass sound.
 */
using UnityEngine;

public class IceBlockController : MonoBehaviour
{
		public GameObject Cube1;
		public GameObject Cube2;
		public GameObject Cube3;
		public GameObject Cube4;
		public GameObject PointEffector;
	
		void Start ()
		{
				Cube1.GetComponent<Rigidbody2D> ().mass = UnityEngine.Random.Range (0.1f, 2.0f);
				Cube2.GetComponent<Rigidbody2D> ().mass = UnityEngine.Random.Range (0.1f, 2.0f);
				Cube3.GetComponent<Rigidbody2D> ().mass = UnityEngine.Random.Range (0.1f, 2.0f);
				Cube4.GetComponent<Rigidbody2D> ().mass = UnityEngine.Random.Range (0.1f, 2.0f);
		}

		void OnCollisionExit2D (Collision2D coll)
		{
				// After the first exit, parent is null, so later exits skip this step but repeat
				// the cube, timer and sound steps.
				if (transform.parent != null && transform.parent.tag != "Key") {
						transform.parent.GetComponent<Animator> ().enabled = true;
				}
				transform.parent = null;
				gameObject.GetComponent<BoxCollider2D> ().enabled = false;
				gameObject.GetComponent<SpriteRenderer> ().enabled = false;
				Cube1.SetActive (true);
				// Each cube disappears at a random time between 1.5 and 5 seconds, before MeltIce
				// runs at 6.
				Invoke ("DeactivateCube1", UnityEngine.Random.Range (1.5f, 5f));
				Cube2.SetActive (true);
				Invoke ("DeactivateCube2", UnityEngine.Random.Range (1.5f, 5f));
				Cube3.SetActive (true);
				Invoke ("DeactivateCube3", UnityEngine.Random.Range (1.5f, 5f));
				Cube4.SetActive (true);
				Invoke ("DeactivateCube4", UnityEngine.Random.Range (1.5f, 5f));
				Invoke ("DeactivatePoint", 0.5f);
				Invoke ("MeltIce", 6f);
				SoundManager.instance.RandomizeSfx(GameManager.instance.glassBreak1, GameManager.instance.glassBreak2);
		}

		void DeactivatePoint ()
		{
				PointEffector.SetActive (false);
		}

		void MeltIce ()
		{
				Destroy (gameObject);
		}
	
		void Deactivate (GameObject toDeactivate)
		{
				toDeactivate.SetActive (false);
		}
	
		void DeactivateCube1 ()
		{
				Cube1.SetActive (false);
		}

		void DeactivateCube2 ()
		{
				Cube2.SetActive (false);
		}

		void DeactivateCube3 ()
		{
				Cube3.SetActive (false);
		}

		void DeactivateCube4 ()
		{
				Cube4.SetActive (false);
		}
}
