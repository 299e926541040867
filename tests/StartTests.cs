/*
 * Checks how an episode starts from the menu, through the GameTest helpers: the first level's
 * layout and labels, and the saved best score read back after the scenes are reloaded.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void PlayingAnEpisodeSpawnsItsFirstLevel ()
	{
		Play (1);
		Assert.Equal ("Episode 1  Level 1", Text ("LevelText"));
		Assert.Equal ("Episode 1  Level 1 of 2", Text ("LevelInfo"));
		Assert.Equal (new Vector3 (2f, 0.5f, 0f), Find ("Turtle").transform.position);
		string[] spawned = Find ("GeneratedLevel").transform.Cast<Transform> ().Select (t => t.name).ToArray ();
		Assert.Equal (new [] { "Key(Clone)", "Door(Clone)", "Apple(Clone)", "Cherry(Clone)", "Bananna(Clone)", "Peg(Clone)", "Bumper(Clone)" }, spawned);
		Assert.False (Find ("Door").GetComponent<ParticleSystem> ().emission.enabled);
		// The level banner is still shown at 0.9 s and gone by 1.1 s.
		Host.Step (0.9f);
		Assert.NotNull (Find ("LevelDisplay"));
		Host.Step (0.2f);
		Assert.Null (Find ("LevelDisplay"));
	}

	[Fact]
	public void TheMenuReadsTheSavedScores ()
	{
		Play (1);
		Game.score = 120;
		Game.comboScore = 30;
		Game.SaveGameData ();
		// Reloads scene 0 over the same persistentDataPath, so the menu has to load the scores
		// just saved from disk.
		Start ();
		Assert.Equal (new List<int> { 120 }, PersistentData.PersistentObject.scoreData);
		Assert.Equal (new List<int> { 30 }, PersistentData.PersistentObject.comboData);
		Play (1);
		Assert.Equal (120, Game.highScore);
	}
}
