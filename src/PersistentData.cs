/*
 * Keeps one instance alive across scene loads to hold the chosen episode, per-episode scores and
 * thresholds; Awake destroys any later copy.
 */
using System.Collections.Generic;
using UnityEngine;

public class PersistentData : MonoBehaviour {
	
	public int episodeToPlay;
	public List<int> scoreData;
	public List<int> comboData;

	public static PersistentData PersistentObject;

	public List<int> parScore;
	public List<int> masterScore;
	public List<int> comboScore;

	void Awake(){
		if (PersistentObject == null) {
			DontDestroyOnLoad (gameObject);
			PersistentObject = this;
		} else if (PersistentObject != this) {
			Destroy (gameObject);
		}
	}
}
