/*
 * Keeps the first instance across scene loads and destroys any later duplicate.
 */
using UnityEngine;

public class Singleton : MonoBehaviour {
	public static Singleton SingletonObject;

	void Awake(){
		if (SingletonObject == null) {
			DontDestroyOnLoad (gameObject);
			SingletonObject = this;
		} else if (SingletonObject != this) {
			Destroy (gameObject);
		}
	}
}
