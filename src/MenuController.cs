/*
 * On start, when Data.dat exists in the persistent data folder, reads a ScoreData from it and puts
 * its score and combo lists on the shared PersistentData object; PlayEpisode stores the chosen
 * episode there, then loads scene 1.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// read the scores that GameManager.SaveGameData wrote
		if (File.Exists (Application.persistentDataPath + "/Data.dat")) {
			BinaryFormatter bf = new BinaryFormatter ();
			FileStream file = File.Open (Application.persistentDataPath + "/Data.dat", FileMode.Open);
			ScoreData data = (ScoreData)bf.Deserialize (file);
			file.Close ();

			PersistentData.PersistentObject.scoreData = data.Score;
			PersistentData.PersistentObject.comboData = data.ComboPoints;
		}
	}

	public void PlayEpisode (int episode) {
		// GameManager reads the episode 1-based
		PersistentData.PersistentObject.episodeToPlay = episode;
		SceneManager.LoadScene (1);
	}
}
