using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test starts from nothing: the example's scenes and prefabs, its own persistentDataPath,
// and scene 0, as the example starts.
public abstract class GameTest : IDisposable
{
	protected readonly StringWriter Log = new StringWriter ();

	protected GameTest ()
	{
		Console.SetError (Log);
		Scenes.recordLevel = Scenes.testLevel = false;
		Application.persistentDataPath = Directory.CreateTempSubdirectory ().FullName;
		Start ();
	}

	public void Dispose () => Directory.Delete (Application.persistentDataPath, true);

	protected static void Start ()
	{
		Host.Reset ();
		Scenes.Register ();
		SceneManager.LoadScene (0);
		Host.Step (0f);
	}

	protected static GameManager Game => GameManager.instance;

	protected static GameObject Find (string name) => GameObject.Find (name) ?? GameObject.Find (name + "(Clone)");

	protected static string Text (string name) => Find (name).GetComponent<Text> ().text;

	protected static void Play (int episode)
	{
		Find ("Menu").GetComponent<MenuController> ().PlayEpisode (episode);
		Host.Step (0f);
	}

	protected static void Touch (string a, string b, Phase phase = Phase.Enter) => Host.Contact (Find (a), Find (b), phase);

	// Every pickup of episode 1's first level in one juggle, then the combo: 185 points, 40 of combo.
	protected static void ClearLevelOne ()
	{
		foreach (string pickup in new [] { "Apple", "Cherry", "Bananna", "Key", "Turtle" }) {
			Touch ("Shell", pickup);
		}
	}

	protected static void Tap (string button) => typeof (TouchController).GetMethod (button).Invoke (Find ("Controls").GetComponent<TouchController> (), null);
}
