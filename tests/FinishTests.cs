/*
 * Drives play from level completion to the episode summary through the game's own scenes. Each
 * test plays an episode with the GameTest helpers, scores through simulated contacts, and taps
 * TouchController buttons by name to complete levels, open the summary or pause panel, retry,
 * restart, quit or move on. Assertions read UI text, panel and check states, Time.timeScale, the
 * saved Data.dat and the persistent score lists. Episode 1 has two levels, so two completions
 * reach its summary. The level-designer tests set Scenes flags before Play, and the GameTest
 * constructor clears those flags again for the next test.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

// Finishing levels and episodes, the panels, saving, quitting and the level designer.
public class FinishTests : GameTest
{
	/// <summary>
	/// Whether the summary's next-episode button can be pressed: false after the short run here,
	/// true after the passing one.
	/// </summary>
	static bool Interactable => Find ("ButtonNextEpisode").GetComponent<Selectable> ().interactable;

	/// <summary>
	/// Taps the complete button, then runs one frame so that the next level or the summary is in
	/// place before the caller asserts.
	/// </summary>
	static void Complete ()
	{
		Tap ("TouchComplete");
		Host.Step (0f);
	}

	[Fact]
	public void CompletingALevelSpawnsTheNextWithTheScoreKept ()
	{
		Play (1);
		Touch ("Shell", "Key");
		Touch ("Turtle", "Door", Phase.Stay);
		// The key is worth 5 at the starting x1. With it gone, the turtle standing in the door can
		// complete. The 5 carries into level 2, the multiplier is back at 1, and the spawned
		// layout has IceKey and no Apple.
		Complete ();
		Assert.Equal ("Episode 1  Level 2", Text ("LevelText"));
		Assert.Equal (5, Game.score);
		Assert.Equal (1, Game.multiplier);
		Assert.False (Game.completeButton.activeSelf);
		Assert.True (Game.restartButton.activeSelf);
		Assert.True (Find ("IceKey"));
		Assert.False (Find ("Apple"));
	}

	// The summary: par 100, master 180 and a combo target of 30 in episode 1
	[Fact]
	public void ShortOfParTheSummaryPausesAndSavesTheScore ()
	{
		Play (1);
		// The first Complete leaves level 1 unscored. Level 2's key gives 5, so the summary reads
		// short by 100 − 5 = 95 and time is paused at 0.
		Complete ();
		Touch ("Shell", "Key");
		Complete ();
		Assert.True (Game.EpisodeConfirmPanel.activeSelf && Game.OverlayPanel.activeSelf);
		Assert.Equal (0f, Time.timeScale);
		Assert.Equal ("(100)\nNext Episode.", Text ("PassText"));
		Assert.Equal ("(180)\nPro", Text ("ProText"));
		Assert.Equal ("(30)\nCombo Challenge", Text ("ComboText"));
		Assert.Equal ("Previous Best: 0\n\n(New High!) Your Score: 5\nCombo: 0\nBoo, Short by 95 points.\n", Text ("InfoText"));
		Assert.False (Interactable);
		Assert.False (Game.passCheck.activeSelf || Game.proCheck.activeSelf || Game.comboCheck.activeSelf);
		// Finishing the episode writes Data.dat under this test's persistentDataPath and records 5
		// as episode 1's score.
		Assert.True (File.Exists (Application.persistentDataPath + "/Data.dat"));
		Assert.Equal (new List<int> { 5 }, Game.tempData.scoreData);
	}

	[Fact]
	public void APassingRunChecksParMasterAndCombo ()
	{
		Play (1);
		// ClearLevelOne gives 185 with a combo of 40, meeting par 100, master 180 and combo 30. So
		// all three checks light, the button unlocks and the achievement id appears in the
		// captured error output.
		ClearLevelOne ();
		Complete ();
		Complete ();
		Assert.Equal ("Previous Best: 0\n\n(New High!) Your Score: 185\nCombo: 40\n", Text ("InfoText"));
		Assert.True (Game.passCheck.activeSelf && Game.proCheck.activeSelf && Game.comboCheck.activeSelf);
		Assert.True (Interactable);
		Assert.Contains ("ACHIEVEMENT_OUT_OF_THE_BOX_TURTLE_ID", Log.ToString ());
	}

	[Fact]
	public void TheLastEpisodeUnlocksNoNextOne ()
	{
		Play (2);
		Touch ("Shell", "Key");
		Touch ("Shell", "Apple");
		Touch ("Shell", "Turtle");
		// Episode 2 ends after one Complete. Key 5, apple 10 at x2 and a 20 combo make 70. That
		// passes its par but not its master or combo target, and the summary adds the all-episodes
		// line.
		Complete ();
		Assert.Equal ("Previous Best: 0\n\n(New High!) Your Score: 70\nCombo: 20\nYou unlocked all the episodes!\n", Text ("InfoText"));
		Assert.True (Game.passCheck.activeSelf);
		Assert.False (Game.proCheck.activeSelf || Game.comboCheck.activeSelf);
		// With no later episode to open, the tap still loads a fresh level holding a key, with the
		// score back at 0.
		Tap ("TouchNextEpisode");
		Host.Step (0f);
		Assert.True (Find ("Key"));
		Assert.Equal (0, Game.score);
	}

	// The summary's buttons and the pause panel
	[Fact]
	public void NextEpisodeFollowsParMetByThisRunOrTheBest ()
	{
		Play (1);
		Complete ();
		// A 0-point run misses par and no best exists yet, so next episode replays episode 1 and
		// unpauses time.
		Complete ();
		Tap ("TouchNextEpisode");
		Host.Step (0f);
		Assert.Equal ("Episode 1  Level 1", Text ("LevelText"));
		Assert.False (Game.EpisodeConfirmPanel.activeSelf || Game.OverlayPanel.activeSelf);
		Assert.Equal (1f, Time.timeScale);

		ClearLevelOne ();
		Complete ();
		Complete ();
		// The restart zeroes the score, but the saved 185 keeps par met, so the following 0-point
		// run still moves on to episode 2.
		Tap ("TouchEpisodeRestart");
		Host.Step (0f);
		Assert.Equal ("Episode 1  Level 1", Text ("LevelText"));
		Assert.Equal (0, Game.score);
		Complete ();
		Complete ();
		Tap ("TouchNextEpisode");
		Host.Step (0f);
		Assert.Equal ("Episode 2  Level 1", Text ("LevelText"));
		Assert.Equal (0, Game.score);
	}

	[Fact]
	public void RetryReplaysTheLastLevelFromItsStartingScore ()
	{
		Play (1);
		Touch ("Shell", "Key");
		Touch ("Shell", "Apple");
		Touch ("Shell", "Turtle");
		// Level 1 pays key 5, apple 10 at x2 and a 20 combo: 45 points and 20 of combo. Retry
		// restores both when it replays level 2, and restarting the episode zeroes the combo.
		Complete ();
		Touch ("Shell", "Key");
		Complete ();
		Tap ("TouchRetry");
		Host.Step (0f);
		Assert.Equal ("Episode 1  Level 2", Text ("LevelText"));
		Assert.Equal (45, Game.score);
		Assert.Equal (20, Game.comboScore);
		Assert.True (Find ("Key"));
		Assert.False (Game.EpisodeConfirmPanel.activeSelf || Game.OverlayPanel.activeSelf);
		Assert.Equal (1f, Time.timeScale);
		Tap ("TouchEpisodeRestart");
		Host.Step (0f);
		Assert.Equal (0, Game.comboScore);
	}

	[Fact]
	public void ThePausePanelPausesAndItsButtonsReplay ()
	{
		Play (1);
		Touch ("Shell", "Key");
		Complete ();
		Touch ("Shell", "Key");
		// The pause panel stops time and hiding it restores 1. Its restart tap replays level 2
		// from the 5 carried in, dropping the key taken on the level.
		Tap ("ShowRestartPanel");
		Assert.True (Game.RestartPanel.activeSelf && Game.OverlayPanel.activeSelf);
		Assert.Equal (0f, Time.timeScale);
		Tap ("HideRestartPanel");
		Assert.False (Game.RestartPanel.activeSelf || Game.OverlayPanel.activeSelf);
		Assert.Equal (1f, Time.timeScale);
		Tap ("ShowRestartPanel");
		Tap ("TouchRestart");
		Host.Step (0f);
		Assert.Equal (5, Game.score);
		Assert.True (Find ("Key"));
		Assert.Equal (1f, Time.timeScale);
		Touch ("Shell", "Key");
		// Releasing the cross-platform Restart button also replays the level, so the second key's
		// points are dropped again.
		CrossPlatformInputManager.SetButtonUp ("Restart");
		Host.Step (0f);
		Assert.Equal (5, Game.score);
		Tap ("TouchEpisodeRestart");
		Host.Step (0f);
		Assert.Equal ("Episode 1  Level 1", Text ("LevelText"));
		Assert.Equal (0, Game.score);
	}

	// Quitting and coming back
	[Fact]
	public void QuittingKeepsOneOfEachKeptObjectAndComesBackWithTheBest ()
	{
		Play (1);
		ClearLevelOne ();
		Complete ();
		Complete ();
		// Kept to show that coming back builds a new GameManager rather than reusing this one.
		GameManager first = Game;
		Tap ("TouchQuit");
		Host.Step (0f);
		Assert.Equal (1f, Time.timeScale);
		Assert.True (Find ("Menu"));
		// Going back to the menu must leave exactly one of each object that survives scene loads.
		Assert.Single (Object.FindObjectsOfType<PersistentData> ());
		Assert.Single (Object.FindObjectsOfType<Singleton> ());
		Assert.Single (Object.FindObjectsOfType<SoundManager> ());
		Play (1);
		Assert.NotSame (first, Game);
		Assert.Equal (185, Game.highScore);
		// The best of 185 is read back from the save. A 0-point run then shows Current High Score
		// with no New High, and the saved list stays at 185.
		Complete ();
		Complete ();
		Assert.Equal ("Current High Score: 185\n\nYour Score: 0\nCombo: 0\nBoo, Short by 100 points.\n", Text ("InfoText"));
		Assert.Equal (new List<int> { 185 }, Game.tempData.scoreData);
	}

	// The level designer
	[Fact]
	public void RecordingWritesEachPlacedPrefabToTheLevelFile ()
	{
		const string levelFile = @"c:\users\devuser\desktop\leveldata.txt";
		// Seeded with content so the next assertion can show that starting a recorded play removes
		// the file.
		File.WriteAllText (levelFile, "old");
		Scenes.recordLevel = true;
		Play (1);
		Assert.False (File.Exists (levelFile));
		// In either designer mode no generated level is spawned, so only placed prefabs are in
		// play.
		Assert.False (Find ("GeneratedLevel"));
		Object.Instantiate (Resources.Load ("Apple"), new Vector3 (3f, 4f, 0f), Quaternion.Euler (0f, 0f, 90f));
		Host.Step (0f);
		// After a frame each placed prefab is appended as a new line of name, x, y and z rotation:
		// here the apple at (3, 4) turned 90 degrees.
		Assert.Equal ("\r\nApple 3 4 90", File.ReadAllText (levelFile));
		File.Delete (levelFile);
	}

	[Fact]
	public void TestingPlaysWhatIsPlaced ()
	{
		Scenes.testLevel = true;
		Play (1);
		Assert.False (Find ("GeneratedLevel"));
		Object.Instantiate (Resources.Load ("Apple"), new Vector3 (3f, 4f, 0f), Quaternion.identity);
		Host.Step (0f);
		Touch ("Shell", "Ground");
		Touch ("Shell", "Apple");
		// The placed apple is collected like a spawned one and scores its 10.
		Assert.Equal (10, Game.score);
	}
}
