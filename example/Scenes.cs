// What the game's two scenes and its prefabs would hold in the Unity editor, with the inspector
// values that the scripts read, registered with the engine stand-in's Host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the two scenes object by object and registers the prefab recipes with Host; Register has
/// to run before the first scene load, since Host looks up the scene builder by its index.
/// </summary>
public static class Scenes
{
	// The level designer's two switches on GameManager.
	public static bool recordLevel, testLevel;

	public static void Register ()
	{
		Host.Scene (0, Menu);
		Host.Scene (1, Game);
		// Each fruit gives two prefabs with the same tag and score, plain and in ice: Cherry and
		// IceCherry are both worth 15, and the key counts as Untagged.
		foreach (var (name, tag, value) in new [] { ("Apple", "Apple", 10), ("Cherry", "Cherry", 15), ("Bananna", "Bananna", 20), ("Key", "Untagged", 5) }) {
			Level (name, o => Pickup (o, tag, value));
			Level ("Ice" + name, o => Ice (Pickup (o, tag, value)));
		}
		foreach (string colour in new [] { "Red", "Yellow" }) {
			// Keys are worth 5 and doors 15; each carries its own name as its tag, so KeyRed is
			// tagged KeyRed.
			Level ("Key" + colour, o => Pickup (o, "Key" + colour, 5));
			Level ("Door" + colour, o => Solid<BoxCollider2D> (o, "Door" + colour).AddComponent<DestroyByScript> ().scoreValue = 15);
		}
		foreach (string colour in new [] { "Green", "Yellow" }) {
			Level ("Button" + colour, o => Trigger (o, "Button" + colour).AddComponent<ButtonController> ());
			Level ("Gate" + colour, o => Solid<BoxCollider2D> (o, "Gate" + colour).AddComponent<SpriteRenderer> ());
		}
		Level ("Door", o => Trigger (o, "Door").AddComponent<ParticleSystem> ());
		Level ("Bumper", o => Solid<CircleCollider2D> (o, "Bumper"));
		// The renderer starts on the normal sprite; PegHit is the other sprite the peg controller
		// holds.
		Level ("Peg", o => {
			PegController peg = Solid<CircleCollider2D> (o, "Untagged").AddComponent<PegController> ();
			peg.bumpSound = Clip ("bumpSound");
			peg.hitSprite = new Sprite { name = "PegHit" };
			peg.normalSprite = new Sprite { name = "Peg" };
			o.AddComponent<SpriteRenderer> ().sprite = peg.normalSprite;
		});
		// The explosions are plain prefabs, not level pieces, so they get no SaveLocation.
		foreach (string explosion in new [] { "ItemPickUpExplosion", "BlockExplosion" }) {
			Host.Prefab (explosion, o => {
				o.AddComponent<ParticleSystem> ().duration = 0.5f;
				o.AddComponent<Explode> ();
			});
		}
		Host.Prefab ("ScoreTick", o => {
			o.AddComponent<TextMesh> ();
			o.AddComponent<ScoreTickManager> ();
		});
	}

	/// <summary>
	/// The menu's score tables hold two entries each, as many as the episodes the game scene
	/// builds; the score and combo lists start empty.
	/// </summary>
	static void Menu ()
	{
		GameObject camera = Make ("Main Camera", null, 0f, 0f, "GameController");
		camera.AddComponent<Camera> ();
		menuCam aspect = camera.AddComponent<menuCam> ();
		aspect.aspectWidth = 16f;
		aspect.aspectHeight = 9f;
		PersistentData data = Make ("Persistent", null, 0f, 0f).AddComponent<PersistentData> ();
		data.scoreData = new List<int> ();
		data.comboData = new List<int> ();
		data.parScore = new List<int> { 100, 60 };
		data.masterScore = new List<int> { 180, 120 };
		data.comboScore = new List<int> { 30, 30 };
		Make ("Music", null, 0f, 0f).AddComponent<Singleton> ();
		SoundManager sound = Make ("SoundManager", null, 0f, 0f).AddComponent<SoundManager> ();
		sound.efxSource = sound.gameObject.AddComponent<AudioSource> ();
		sound.efxSource2 = sound.gameObject.AddComponent<AudioSource> ();
		sound.efxSource3 = sound.gameObject.AddComponent<AudioSource> ();
		sound.efxSource4 = sound.gameObject.AddComponent<AudioSource> ();
		Make ("Menu", null, 0f, 0f).AddComponent<MenuController> ();
	}

	/// <summary>
	/// Host.Load destroys each object that is not kept before this runs, so every object here is
	/// new on each load of scene 1.
	/// </summary>
	static void Game ()
	{
		GameObject camera = Make ("Main Camera", null, 0f, 0f, "GameController");
		GameManager game = camera.AddComponent<GameManager> ();
		game.myCam = camera.AddComponent<Camera> ();
		game.recordLevel = recordLevel;
		game.testLevel = testLevel;
		// Every public AudioClip field of GameManager gets a clip named after the field, so a new
		// clip field needs no line here.
		foreach (FieldInfo field in typeof (GameManager).GetFields ().Where (f => f.FieldType == typeof (AudioClip))) {
			field.SetValue (game, Clip (field.Name));
		}
		game.scoretick = (GameObject)Resources.Load ("ScoreTick");
		// Episode 1 has two levels and episode 2 one; each reads Levels/<name>.txt beside the
		// program, and a missing file throws while the scene is built.
		game.EpisodeData = new [] { Episode ("Episode1Level1", "Episode1Level2"), Episode ("Episode2Level1") };

		GameObject canvas = Ui ("Canvas", null);
		foreach (string display in new [] { "ScoreDisplay", "MultiplierDisplay", "PointMessage", "LevelInfo" }) {
			Ui (display, canvas).AddComponent<Text> ();
		}
		Ui ("LevelText", Ui ("LevelDisplay", canvas)).AddComponent<Text> ();
		game.restartButton = Ui ("RestartButton", canvas);
		game.completeButton = Ui ("CompleteButton", canvas);
		game.completeButton.SetActive (false);
		game.scoreBarPass = Ui ("ScoreBarPass", canvas);
		game.scoreBarPro = Ui ("ScoreBarPro", canvas);
		game.ProBarAnim = game.scoreBarPro.AddComponent<Animator> ();
		game.scoreBarCombo = Ui ("ScoreBarCombo", canvas);
		game.HeadAnim = Ui ("Head", canvas).AddComponent<Animator> ();
		GameObject panel = game.EpisodeConfirmPanel = Ui ("EpisodeConfirmPanel", canvas);
		Ui ("InfoText", panel).AddComponent<Text> ();
		Ui ("ButtonNextEpisode", panel).AddComponent<Selectable> ();
		game.passCheck = Ui ("PassCheck", panel);
		game.proCheck = Ui ("ProCheck", panel);
		game.comboCheck = Ui ("ComboCheck", panel);
		(game.passText = Ui ("PassText", panel)).AddComponent<Text> ();
		(game.proText = Ui ("ProText", panel)).AddComponent<Text> ();
		(game.comboText = Ui ("ComboText", panel)).AddComponent<Text> ();
		game.RestartPanel = Ui ("RestartPanel", canvas);
		game.OverlayPanel = Ui ("OverlayPanel", canvas);
		// Hidden before Host wakes the new objects; texts under these panels are not printed until
		// a panel is activated, since Print finds only active objects.
		foreach (GameObject hidden in new [] { panel, game.RestartPanel, game.OverlayPanel }) {
			hidden.SetActive (false);
		}
		Make ("Controls", null, 0f, 0f).AddComponent<TouchController> ();

		// The turtle starts at (2, 0.5) with the default circle radius 0.5, so its lowest point is
		// the ground's top edge at y = 0.
		GameObject turtle = Solid<CircleCollider2D> (Make ("Turtle", null, 2f, 0.5f), "Player");
		Movement movement = turtle.AddComponent<Movement> ();
		movement.rb = turtle.AddComponent<Rigidbody2D> ();
		movement.animator = turtle.AddComponent<Animator> ();
		movement.groundCheck = Make ("GroundCheck", turtle, 0f, -0.5f).transform;
		// 1 << 8 = 256 selects only layer 8, the ground's layer below. The ground check sits at
		// world (2, 0): against the 40 by 1 box centred at (7, -0.5), the overlap test gets dx =
		// max(5 - 20, 0) = 0 and dy = max(0.5 - 0.5, 0) = 0, so it hits at any radius.
		movement.whatIsGround = 1 << 8;
		movement.speed = 3f;
		movement.run = 1f;
		movement.jump = 300f;
		movement.crippleSpeed = 1f;
		game.player = turtle.transform;
		GameObject ground = Solid<BoxCollider2D> (Make ("Ground", null, 7f, -0.5f), "Ground");
		ground.layer = 8;
		ground.GetComponent<BoxCollider2D> ().size = new Vector2 (40f, 1f);
		GameObject shell = Solid<CircleCollider2D> (Make ("Shell", null, 2f, 3f), "Untagged");
		BallController ball = shell.AddComponent<BallController> ();
		ball.rb = shell.AddComponent<Rigidbody2D> ();
		ball.maxSpeed = 10f;

		GameObject rock = Solid<CircleCollider2D> (Make ("Rock", null, -4f, 6f), "Rock");
		rock.AddComponent<RockController> ();
		rock.AddComponent<Rigidbody2D> ();
		rock.AddComponent<SpriteRenderer> ();
		rock.AddComponent<ParticleSystem> ();
		// The eagle is a trigger box tagged Eagle, starting at (-8, 5), 4 left of the rock at (-4,
		// 6); its controller is given the rock, the turtle and its own object.
		GameObject eagle = Trigger (Make ("Eagle", null, -8f, 5f), "Eagle");
		EagleController eagleController = game.eagleController = eagle.AddComponent<EagleController> ();
		(eagleController.rb = eagle.AddComponent<Rigidbody2D> ()).isKinematic = true;
		eagleController.EagleRig = Make ("EagleRig", eagle, 0f, -0.3f);
		eagleController.EagleRig.AddComponent<Animator> ();
		eagleController.Rock = rock;
		eagleController.Eagle = eagle;
		eagleController.Turtle = turtle;
		eagleController.speed = 0.1f;
		eagleController.offsetX = 0.5f;
		eagleController.offsetY = -1f;
		eagleController.LeftBoundary = 0f;
		eagleController.RightBoundary = 14f;
		CloudController cloud = Make ("Cloud", null, 10f, 8f).AddComponent<CloudController> ();
		cloud.cloudSpeed = 0.02f;
		cloud.randomizeRange = 0.01f;
	}

	static GameObject Make (string name, GameObject parent, float x, float y, string tag = "Untagged")
	{
		// Position is set after parenting, so x and y are relative to the parent.
		GameObject o = new GameObject (name) { tag = tag };
		o.transform.SetParent (parent?.transform);
		o.transform.localPosition = new Vector3 (x, y, 0f);
		return o;
	}

	// UI objects have a RectTransform in place of their Transform.
	static GameObject Ui (string name, GameObject parent)
	{
		GameObject o = new GameObject (name);
		o.AddComponent<RectTransform> ().SetParent (parent?.transform);
		return o;
	}

	static GameObject Trigger (GameObject o, string tag)
	{
		// Every trigger here is a box; GetComponent<Collider2D> finds the box just added, since
		// the objects passed in have no collider before.
		Solid<BoxCollider2D> (o, tag).GetComponent<Collider2D> ().isTrigger = true;
		return o;
	}

	static GameObject Solid<T> (GameObject o, string tag) where T : Collider2D, new()
	{
		o.tag = tag;
		o.AddComponent<T> ();
		return o;
	}

	// Every level prefab records where the level designer places it.
	static void Level (string name, Action<GameObject> recipe) => Host.Prefab (name, o => {
		// The recipe runs first, so SaveLocation is the last component and its Awake and OnEnable
		// follow the others' when Host wakes a clone.
		recipe (o);
		o.AddComponent<SaveLocation> ();
	});

	static GameObject Pickup (GameObject o, string tag, int value)
	{
		Trigger (o, tag).AddComponent<DestroyByContact> ().scoreValue = value;
		o.AddComponent<Animator> ();
		return o;
	}

	// The pickup waits, still, in a block of ice that breaks into four cubes.
	static void Ice (GameObject pickup)
	{
		pickup.GetComponent<Animator> ().enabled = false;
		GameObject ice = Solid<BoxCollider2D> (Make ("Ice", pickup, 0f, 0f), "Untagged");
		ice.AddComponent<SpriteRenderer> ();
		IceBlockController block = ice.AddComponent<IceBlockController> ();
		// Cube i sits at (i % 2 * 0.5 - 0.25, i / 2 * 0.5 - 0.25) with integer division: Cube1
		// (-0.25, -0.25), Cube2 (0.25, -0.25), Cube3 (-0.25, 0.25), Cube4 (0.25, 0.25), a 2 by 2
		// grid about the block's centre.
		GameObject[] cubes = Enumerable.Range (0, 4).Select (i => Make ("Cube" + (i + 1), ice, i % 2 * 0.5f - 0.25f, i / 2 * 0.5f - 0.25f)).ToArray ();
		foreach (GameObject cube in cubes) {
			cube.AddComponent<Rigidbody2D> ();
			// While inactive, GameObject.Find, the overlap test and Host's frames pass the cubes
			// over; SetActive(true) later wakes them.
			cube.SetActive (false);
		}
		(block.Cube1, block.Cube2, block.Cube3, block.Cube4) = (cubes [0], cubes [1], cubes [2], cubes [3]);
		block.PointEffector = Make ("PointEffector", ice, 0f, 0f);
	}

	/// <summary>
	/// AudioSource counts a played clip as playing for its length, here 0.5 seconds of real time.
	/// </summary>
	static AudioClip Clip (string name) => new AudioClip { name = name, length = 0.5f };

	static EpisodeSet Episode (params string[] levels) => new EpisodeSet { LevelData = levels.Select (level => new TextAsset (File.ReadAllText (Path.Combine (AppContext.BaseDirectory, "Levels", level + ".txt")))).ToArray () };
}
