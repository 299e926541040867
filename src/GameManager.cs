/*
 * Runs a level-based game as a scene singleton. It builds each level by parsing a text asset into
 * spawned prefabs and tracks score, a per-pickup multiplier and shell combos. It drives progress
 * bars against the episode's par, master and combo targets read from a PersistentData object, and
 * saves best scores to a binary file. Awake finds the UI and reads the menu's data. Start, which
 * Unity calls and which LevelComplete, RestartLevel and RestartEpisode call again, spawns the
 * current level. Level objects report back through AddScore, Combo, DestroyBlock, GotKey, RockHit
 * and EagleScore, while Update times the eagle spawns.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;
using System;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Each episode is an ordered list of level text assets, indexed by Level.
/// </summary>
[Serializable]
public class EpisodeSet
{
		/// <summary>
		/// SpawnLevel parses the chosen asset's text, and LevelComplete treats the last index as
		/// the episode's final level.
		/// </summary>
		public TextAsset[] LevelData;
}

public class GameManager : MonoBehaviour
{
		//vars
		public static GameManager instance = null;
		[HideInInspector] public Text scoreText;
		[HideInInspector] public Text multiplierText;
		public GameObject scoretick;
		public Camera myCam;
		public int score;
		int scoreSnapshot;
		public int comboScore;
		int comboSnapshot;
		Text scoreDisplay;
		public int highScore;
		[HideInInspector] public float levelStartDelay = 1f;
		/// <summary>
		/// SpawnLevel counts the keys and GotKey decrements the count; reaching exactly 0 turns on
		/// the door's particle emission.
		/// </summary>
		public int remainingkeys;
		[HideInInspector] Text levelText;
		[HideInInspector] GameObject levelImage;
		/// <summary>
		/// Used as a zero-based index into EpisodeData. When menu data exists, Awake sets it to
		/// episodeToPlay - 1, and the labels show Episode + 1.
		/// </summary>
		public int Episode = 1;
		public int Level;
		public AudioClip point;
		public AudioClip destroySound1;
		public AudioClip destroySound2;
		public AudioClip destroySound3;
		public AudioClip multiplierLoss;
		public AudioClip nextLevel;
		public AudioClip gateSound;
		public AudioClip comboSound;
		public AudioClip eagleSound;
		public AudioClip rockHitSound;
		public AudioClip unlockSound;
		public AudioClip proSound;
		public AudioClip glassBreak1;
		public AudioClip glassBreak2;
		/// <summary>
		/// shellCombo counts AddScore calls since the last Combo or RockHit, and Combo pays 10
		/// points per count; shellComboPoints sums the multiplied points over the same span.
		/// </summary>
		[HideInInspector] public int shellCombo;
		[HideInInspector] public int shellComboPoints;
		
		public GameObject restartButton;
		public GameObject completeButton;
		Text levelInfo;
		public GameObject EpisodeConfirmPanel;
		public GameObject RestartPanel;
		public GameObject OverlayPanel;
		
		GameObject Door;
		/// <summary>
		/// Fruit left in the level; when AddScore brings it to exactly 0, a 25-point bonus is
		/// added.
		/// </summary>
		int fruitTotal;
		Text pointMessage;
		
		string filePath = @"c:\users\devuser\desktop\leveldata.txt";

		public bool recordLevel;
		public bool testLevel;
		public GameObject Eagle;
		/// <summary>
		/// Eagles still to appear this level, taken from the level data's "Eagle" entry.
		/// </summary>
		int eagleCount;
		public bool eagleHit;
		float eagleSpawnMin = 15f;
		float eagleSpawnMax = 25f;
		float eagleSpawnTime;
		/// <summary>
		/// Seconds since the level spawned or since the last eagle appeared; Update compares it
		/// with eagleSpawnTime.
		/// </summary>
		float time;
		public EagleController eagleController;
		/// <summary>
		/// These flags keep the unlock and pro cues from repeating; ResetStars presets them when
		/// the score already exceeds a threshold.
		/// </summary>
		bool playedUnlockSound;
		bool playedProSound;
		public bool eagleCombo;

		public GameObject passCheck;
		public GameObject proCheck;
		public GameObject comboCheck;
		public GameObject passText;
		public GameObject proText;
		public GameObject comboText;
		public GameObject scoreBarPass;
		public GameObject scoreBarPro;
		public GameObject scoreBarCombo;
		public Animator ProBarAnim;
    public Animator HeadAnim;
		/// <summary>
		/// ResetStars replaces these defaults with the episode's par and master scores, and
		/// UpdateScore scales the bars against them.
		/// </summary>
		int localUnlockScore = 100;
		int localProScore = 200;
		
		public EpisodeSet[] EpisodeData;

		[HideInInspector] Transform GeneratedLevel;

		[HideInInspector] public Transform player;
		/// <summary>
		/// Starts at 1 on each spawn, rises by one after every AddScore and drops back to 1 on
		/// RockHit.
		/// </summary>
		[HideInInspector] public int multiplier;
		public PersistentData tempData;
		
		void Awake ()
		{
				if (instance == null) {
						instance = this;
				} else if (instance != this) {
						Destroy (gameObject);
				}

				// Recording mode deletes the old file so WriteObjectToFile starts a fresh one.
				if (recordLevel == true) {
						DeleteLevelFile ();
				}
				//get components

				Eagle = GameObject.Find ("Eagle");
				// The eagle is found while it is still active, because GameObject.Find skips
				// inactive objects, and then stays hidden until ActivateEagle.
				Eagle.SetActive (false);
		
				levelImage = GameObject.Find ("LevelDisplay");
				levelText = GameObject.Find ("LevelText").GetComponent<Text> ();
				levelInfo = GameObject.Find ("LevelInfo").GetComponent<Text> ();
				scoreText = GameObject.Find ("ScoreDisplay").GetComponent<Text> ();
				multiplierText = GameObject.Find ("MultiplierDisplay").GetComponent<Text> ();
				pointMessage = GameObject.Find ("PointMessage").GetComponent<Text> ();
				pointMessage.text = string.Empty;
		
		
		
				//setup game
				LevelDisplay ();
				GameObject persistentData = GameObject.Find ("Persistent");
				if (persistentData != null) {
						tempData = persistentData.GetComponent<PersistentData> ();
						// The menu's episode number is one-based, so episodeToPlay 2 gives index
						// 1.
						Episode = tempData.episodeToPlay - 1;
						// A stored best is read only when the list already has an entry for this
						// episode; otherwise highScore keeps its previous value.
						if (tempData.scoreData.Count > Episode) {
								highScore = tempData.scoreData [Episode];
								Debug.Log ("high score " + highScore);
						}
						ResetStars ();
						Level = 0;
				} else {
						Debug.Log ("Didn't find data from menu, going to load level defined in game manager.");
				}
		
		
		
		
		}
		
		void LevelDisplay ()
		{
				levelImage.SetActive (true);
				// Invoke calls the method by name, after 1 second by default.
				Invoke ("HideLevelImage", levelStartDelay);
		}
		
		public void LevelComplete ()
		{
				ClearGeneratedLevel ();
				// This snapshot, which includes the finished level's points, is what RestartLevel
				// rolls back to.
				scoreSnapshot = score;
				comboSnapshot = comboScore;
				SoundManager.instance.PlaySingle (nextLevel);
				// On the last level, the best score is saved first, then the episode advances only
				// if there is a next episode and par is met by this run or by the stored best.
				if (Level == EpisodeData [Episode].LevelData.Length - 1) {
						// SaveGameData runs before the score is zeroed, so it records this run's
						// episode total.
						SaveGameData ();
						// Example: with par 500, a run of 450 and a stored best of 520, the
						// episode advances; with a best of 480, Episode stays and the same episode
						// replays from level 0.
						if (Episode + 1 < EpisodeData.Length && (score >= tempData.parScore [Episode] || tempData.scoreData [Episode] >= tempData.parScore [Episode])) {
								Episode++;
						}
						Level = 0;
						score = 0;
						comboScore = 0;
						comboSnapshot = 0;
						scoreSnapshot = 0;
						ResetStars ();
				} else {
						Level++;
				}
		
				shellCombo = 0;
				shellComboPoints = 0;
				// Start is called directly to rerun level setup, which covers labels, spawning and
				// the score display.
				Start ();
		}
		
		public void ClearGeneratedLevel ()
		{
				// Destroy is deferred to the end of the frame, so the children and the root are
				// all still present while this loop runs.
				foreach (Transform child in GeneratedLevel.transform) {
						Destroy (child.gameObject);
				}
				Destroy (GeneratedLevel.gameObject);
		}
		
		public void RestartLevel ()
		{
				// A restart rolls the score and combo back to their values at the start of the
				// level, which LevelComplete records.
				score = scoreSnapshot;
				comboScore = comboSnapshot;
				shellCombo = 0;
				shellComboPoints = 0;
				eagleCombo = false;
				eagleCount = 0;
				completeButton.SetActive (false);
				// Start below calls UpdateScore, which overwrites this text with the bare number.
				scoreText.text = "Score: " + scoreSnapshot;
				ResetEagle ();
				ResetStars ();
				ClearGeneratedLevel ();
				Start ();
		}
		
		/// <summary>
		/// Loads the episode's par and master thresholds and presets the cue flags. Example: par
		/// 100 and score 150 set playedUnlockSound to true, so the carried-in score does not replay
		/// the cue. The comparison is strict, so a score equal to par leaves the flag false, and
		/// UpdateScore's &gt;= check then plays the cue.
		/// </summary>
		void ResetStars ()
		{
				
				localUnlockScore = tempData.parScore [Episode];
				localProScore = tempData.masterScore [Episode];
				
				if (score > localUnlockScore) {
						
						playedUnlockSound = true;
				} else {
						
						playedUnlockSound = false;
				}
				if (score > localProScore) {
						
						playedProSound = true;
				} else {
						
						playedProSound = false;
				}
		}

		public void RestartEpisode ()
		{
				Level = 0;
				// The snapshots are zeroed before RestartLevel so that score and combo restart
				// from 0.
				scoreSnapshot = 0;
				comboSnapshot = 0;
				comboScore = 0;
				RestartLevel ();
				ResetStars ();
		}
		
		//Initialize level
		void Start ()
		{
				//place level
				CameraSetup ();
				// Record and test modes set only the camera and skip the labels, spawning and
				// score display.
				if (recordLevel || testLevel) {
						return;
				}
				levelText.text = "Episode " + (Episode + 1) + "  Level " + (Level + 1);
				levelInfo.text = levelText.text + " of " + EpisodeData [Episode].LevelData.Length;
				LevelDisplay ();
				SpawnLevel (Level);
				UpdateScore ();
		
		}
		
		//Hides black image used between levels.
		void HideLevelImage ()
		{
				
				levelImage.SetActive (false);
				
		}
		
		//Update is called every frame.
		void Update ()
		{
				if (Input.GetButtonUp ("Restart")) {
						RestartLevel ();
				}
				time += Time.deltaTime;
				// Eagles appear only while eagleCount > 0; time keeps growing once the count
				// reaches zero.
				if (time >= eagleSpawnTime && eagleCount > 0) {
						ActivateEagle ();
				}
			
		}

		/// <summary>
		/// Points are multiplied before the multiplier rises. Example: a value of 10 at multiplier
		/// 3 shows "+30" and adds 30, then the multiplier becomes 4 and the display reads "x4". The
		/// fruit flag counts the pickup against fruitTotal.
		/// </summary>
		public void AddScore (int newScoreValue, Vector3 scorePos, bool fruit)
		{
				GameObject scoreTick = Instantiate (scoretick, scorePos, Quaternion.identity) as GameObject;
				TextMesh scoreMesh = scoreTick.GetComponent<TextMesh> ();
				scoreMesh.text = "+" + newScoreValue * multiplier;
				score += newScoreValue * multiplier;
		
				SoundManager.instance.gotPoint (point, multiplier);
				shellComboPoints += newScoreValue * multiplier;
				multiplier++;
				shellCombo++;
				multiplierText.text = "x" + multiplier;
		
				if (fruit) {
						fruitTotal--;
						if (fruitTotal == 0) {
								// The 25-point bonus is not multiplied and shows no floating text.
								score += 25;
								pointMessageDisplay ("Fruit Cleared +25 Points!", 3f);
								PlayGamesPlatform.Instance.IncrementAchievement ("ACHIEVEMENT_ID_FRUIT_SALAD", 1, (bool success) => {});
						}
				}
				// Multiplier 11 is reached after 10 AddScore calls with no RockHit, and 15 after
				// 14; the 0 report at 11 registers the next achievement's progress.
				if (multiplier == 11) {
						Social.ReportProgress ("ACHIEVEMENT_ID_AVID", 100.0f, (bool success) => {});
						Social.ReportProgress ("ACHIEVEMENT_ID_SOCIAL", 0.00f, (bool success) => {});
				}
		
				if (multiplier == 15) {
						Social.ReportProgress ("ACHIEVEMENT_ID_SOCIAL", 100.0f, (bool success) => {});
				}
		
				UpdateScore ();
		
		}
		
		public void EagleScore ()
		{
				// eagleHit lets the message show once per eagle; ActivateEagle clears it.
				if (eagleHit == true) {
						return;
				}
				eagleHit = true;
				pointMessageDisplay ("Eagle Hunter!", 3f);
		}
		
		public void ResetEagle ()
		{
				eagleController.DisableEagle ();
				eagleController.ResetRock ();
		}

		/// <summary>
		/// The parameter time hides the field of the same name; the message is cleared after that
		/// many seconds.
		/// </summary>
		void pointMessageDisplay (string message, float time)
		{
				pointMessage.text = message;
				Invoke ("ClearPointMessage", time);
		}
		
		void ClearPointMessage ()
		{
				pointMessage.text = string.Empty;
		}
		
	
		/// <summary>
		/// Pays 10 points per counted pickup into both score and comboScore. Example: 4 pickups
		/// give "combo +40". The tiers are cumulative, so a count of 8 runs all three blocks in one
		/// call. Both counters reset at the end.
		/// </summary>
		public void Combo (Vector3 scorePos)
		{
				GameObject comboTick = Instantiate (scoretick, scorePos, Quaternion.identity) as GameObject;
				TextMesh scoreMesh = comboTick.GetComponent<TextMesh> ();
				scoreMesh.text = "combo +" + shellCombo * 10;
				SoundManager.instance.PlaySingle (comboSound);
				score += shellCombo * 10;

				comboScore += shellCombo * 10;
				if (shellCombo >= 3) {
						Social.ReportProgress ("ACHIEVEMENT_ID_COMBO_3", 100.0f, (bool success) => {});
						Social.ReportProgress ("ACHIEVEMENT_ID_COMBO_4", 0.00f, (bool success) => {});
				}
				if (shellCombo >= 5) {
						Social.ReportProgress ("ACHIEVEMENT_ID_COMBO_4", 100.0f, (bool success) => {});
						Social.ReportProgress ("ACHIEVEMENT_ID_COMBO_5", 0.00f, (bool success) => {});
				}
				if (shellCombo >= 8) {
						Social.ReportProgress ("ACHIEVEMENT_ID_COMBO_5", 100.0f, (bool success) => {});
				}
				// eagleCombo is public and cleared by RestartLevel; when it is set at combo time,
				// one more achievement is reported.
				if (eagleCombo == true) {
						Debug.Log ("EAGLE COMBO");
						Social.ReportProgress ("ACHIEVEMENT_ID_EAGLE_EATER", 100.0f, (bool success) => {});
				}
				shellComboPoints = 0;
				shellCombo = 0;
				UpdateScore ();
		}
	
		/// <summary>
		/// Block points are not multiplied and leave the multiplier and shellCombo unchanged.
		/// </summary>
		public void DestroyBlock (int newScoreValue, Vector3 scorePos)
		{
				GameObject scoreTick = Instantiate (scoretick, scorePos, Quaternion.identity) as GameObject;
				TextMesh scoreMesh = scoreTick.GetComponent<TextMesh> ();
				scoreMesh.text = "+" + newScoreValue;
				score += newScoreValue;
				SoundManager.instance.RandomizeSfx (destroySound1, destroySound2, destroySound3);
		
				UpdateScore ();
		
		}

		/// <summary>
		/// Example with unlock 100, pro 200 and score 150: the pass bar is full and the pro bar
		/// scales to (150-100)/(200-100) = 0.5. The combo bar is comboScore divided by the
		/// episode's combo target, capped at 1.
		/// </summary>
		void UpdateScore ()
		{	
				scoreText.text = string.Empty + score;
				//progress bar
				if (score < localUnlockScore) {
						scoreBarPass.GetComponent<RectTransform> ().transform.localScale = new Vector3 ((float)score / localUnlockScore, 1, 1);
						ProBarAnim.SetBool ("isHidden", true);

				}
				if (score >= localUnlockScore) {
						scoreBarPass.GetComponent<RectTransform> ().transform.localScale = new Vector3 (1, 1, 1);
						if (score < localProScore) {
								ProBarAnim.SetBool ("isHidden", false);
								scoreBarPro.GetComponent<RectTransform> ().transform.localScale = new Vector3 (((float)score - localUnlockScore) / (localProScore - localUnlockScore), 1, 1);

						} else {
								scoreBarPro.GetComponent<RectTransform> ().transform.localScale = new Vector3 (1, 1, 1);
						}
						// The unlock cue and head animation fire once until ResetStars clears the
						// flag.
						if (playedUnlockSound == false) {
								SoundManager.instance.PlaySingleWithPitch (unlockSound, 1.5f);
								playedUnlockSound = true;
								HeadAnim.SetTrigger("head_trigger");
						}

				}

				if (score >= localProScore && playedProSound == false) {
						SoundManager.instance.PlaySingleWithPitch (proSound, 1.2f);
						playedProSound = true;
						HeadAnim.SetTrigger("head_trigger");
				}
				if (comboScore <= tempData.comboScore[Episode]) {
						scoreBarCombo.GetComponent<RectTransform> ().transform.localScale = new Vector3 ((float)comboScore / tempData.comboScore[Episode], 1, 1);
						Debug.Log (comboScore + " " + tempData.comboScore [Episode]);
				} else {
						scoreBarCombo.GetComponent<RectTransform> ().transform.localScale = new Vector3 (1, 1, 1);
				}
		}

		void ActivateEagle ()
		{
				Eagle.SetActive (true);
				eagleHit = false;
				eagleCount--;
				time = 0f;
				// The next eagle appears between 15 and 25 seconds later.
				eagleSpawnTime = UnityEngine.Random.Range (eagleSpawnMin, eagleSpawnMax);
				SoundManager.instance.PlaySingle (eagleSound);
		}
	 
		public void RockHit ()
		{
				SoundManager.instance.PlaySingle (multiplierLoss);
				SoundManager.instance.PlaySingle (rockHitSound);
				pointMessageDisplay ("Crippled!", 4f);
				// A rock hit drops any pending shell combo and resets the multiplier shown.
				multiplier = 1;
				shellCombo = 0;
				shellComboPoints = 0;
				multiplierText.text = string.Empty;
		}

		public void GotKey ()
		{
				remainingkeys--;
				if (remainingkeys == 0) {
						// Door is the one set by the most recent SpawnLevel.
						ParticleSystem Portal = Door.GetComponent<ParticleSystem> ();
						var em = Portal.emission;
						em.enabled = true;
				}
		}

		// level designer
		public void WriteObjectToFile (string Name, string objectPos)
		{
				// Only the text before the first space is kept, so "Key (1)" is written as "Key",
				// followed by the position string on a new line.
				string[] splitString = Name.Split (char.Parse (" "));
				File.AppendAllText (filePath, "\r\n" + splitString [0] + " " + objectPos);
		}
		void DeleteLevelFile ()
		{
				File.Delete (filePath);
		}
		
		/// <summary>
		/// Resets the per-level counters, then reads whitespace-separated tokens four at a time:
		/// name, x, y and rotation in degrees. Every entry uses four tokens. "Turtle" moves the
		/// player to x,y, "Eagle" reads its second token as the eagle count, and any other name is
		/// loaded from Resources and parented under a new GeneratedLevel root.
		/// </summary>
		public void SpawnLevel (int level)
		{
				GeneratedLevel = new GameObject ("GeneratedLevel").transform;
				string levelData = EpisodeData [Episode].LevelData [level].ToString ();
				string[] splitString = levelData.Split (' ', '\n');
				remainingkeys = 0;
				fruitTotal = 0;
				multiplier = 1;
				eagleCount = 0;
				time = 0f;
				// Example: "Key 1.5 -2 90" spawns Key at (1.5, -2), rotated 90 degrees.
				for (int i = 0; i < splitString.Length; i += 4) {
						if (splitString [i] == "Turtle") {
								player.position = new Vector3 (float.Parse (splitString [i + 1]), float.Parse (splitString [i + 2]), 0f);
						} else if (splitString [i] == "Eagle") {
								eagleCount = Int32.Parse (splitString [i + 1]);
								eagleSpawnTime = UnityEngine.Random.Range (eagleSpawnMin, eagleSpawnMax);
						} else {
								float spawnX = float.Parse (splitString [i + 1]);
								float spawnY = float.Parse (splitString [i + 2]);
								float spawnR = float.Parse (splitString [i + 3]);
						
								GameObject Clone = Instantiate (Resources.Load (splitString [i]), new Vector3 (spawnX, spawnY, 0f), Quaternion.Euler (0, 0, spawnR)) as GameObject;
								Clone.transform.SetParent (GeneratedLevel);
								// The "Key" tag is also what IceBlockController checks on its
								// parent.
								if (splitString [i] == "Key" || splitString [i] == "IceKey") {
										Clone.tag = "Key";
										remainingkeys++;
								}
								// Ice-wrapped fruit counts toward fruitTotal without the animator
								// change.
								if (splitString [i] == "IceCherry" || splitString [i] == "IceApple" || splitString [i] == "IceBananna") {
										fruitTotal++;
								}
								if (splitString [i] == "Cherry") {
										Animator anim = Clone.GetComponent<Animator> ();
										// Adds 0.05 to 0.5 to the animator speed, so identical
										// fruit animate out of step.
										anim.speed += UnityEngine.Random.Range (0.05f, 0.5f);
										fruitTotal++;
								}
								if (splitString [i] == "Bananna") {
										Animator anim = Clone.GetComponent<Animator> ();
										anim.speed += UnityEngine.Random.Range (0.05f, 0.5f);
										fruitTotal++;
								}
								if (splitString [i] == "Apple") {
										Animator anim = Clone.GetComponent<Animator> ();
										anim.speed += UnityEngine.Random.Range (0.05f, 0.5f);
										fruitTotal++;
								}
								if (splitString [i] == "Door") {
										Door = Clone;
										ParticleSystem Portal = Clone.GetComponent<ParticleSystem> ();
										var em = Portal.emission;
										// Emission stays off until GotKey sees the last key.
										em.enabled = false;
								}
						}
				}
		
				multiplierText.text = string.Empty;

		}
		
		void CameraSetup ()
		{
				// Finds the camera by the "GameController" tag and forces a 16:9 aspect.
				GameObject cameraGo = GameObject.FindGameObjectWithTag ("GameController");
				var camera = cameraGo.GetComponent<Camera> ();
				camera.aspect = 16f / 9f;
		}
		
		public void SaveGameData ()
		{
		// Keeps the best score and best combo per episode. An Add puts the value at index Count,
		// which matches Episode when every earlier episode already has an entry.
		if (tempData.scoreData.Count == 0) {
				tempData.scoreData.Add (score);
			} else if (tempData.scoreData.Count < Episode + 1) {
				tempData.scoreData.Add (score);
			} else if (score > tempData.scoreData [Episode]) {
				tempData.scoreData [Episode] = score;
		}
		if (tempData.comboData.Count == 0) {
				tempData.comboData.Add (comboScore);
			} else if (tempData.comboData.Count < Episode + 1) {
				tempData.comboData.Add (comboScore);
			} else if (comboScore > tempData.comboData [Episode]) {
				tempData.comboData [Episode] = comboScore;
		}
		
		BinaryFormatter bf = new BinaryFormatter ();
		// Writes both lists into Data.dat under persistentDataPath with BinaryFormatter, replacing
		// any earlier file.
		FileStream file = File.Create (Application.persistentDataPath + "/Data.dat");
		ScoreData data = new ScoreData ();
		data.Score = tempData.scoreData;
		data.ComboPoints = tempData.comboData;
		
		bf.Serialize (file, data);
		file.Close ();
		
		}

}
