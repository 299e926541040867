/*
 * Exercises each gameplay system in turn through the real scenes: turtle movement and jumping,
 * pickups and the multiplier, combos from landing the shell on the turtle, bumpers, keys and
 * doors, buttons and gates, ice, pegs, the eagle and its rock, the score bars, clouds, the
 * sound-source pool and achievement reporting. Input comes from CrossPlatformInputManager,
 * TouchController methods tapped by name, and contacts raised through Host. Time moves only
 * through Host.Step, so each timed effect is checked just before and just after its deadline.
 * Achievements are checked as ids in the error output captured by GameTest.
 */
using System.Linq;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

// Playing a level, a job at a time, through the example's scenes.
public class PlayTests : GameTest
{
	/// <summary>
	/// The clip on whichever source the sound manager chose most recently, used to see which sound
	/// a contact played.
	/// </summary>
	static AudioClip Playing => SoundManager.instance.availableSource.clip;

	// Moving and jumping
	[Fact]
	public void TheAxisMovesAndTurnsTheTurtleAndJumpNeedsTheGround ()
	{
		Play (1);
		Movement movement = Find ("Turtle").GetComponent<Movement> ();
		CrossPlatformInputManager.SetAxis ("Horizontal", 1f);
		Host.Step (0f);
		// Full right axis gives 4 units/s and a facing scale of 1. The animator gets Speed 4 and
		// plays at double speed.
		Assert.Equal (new Vector2 (4f, 0f), movement.rb.velocity);
		Assert.Equal (1f, movement.transform.localScale.x);
		Assert.Equal (4f, movement.animator.GetFloat ("Speed"));
		Assert.Equal (2f, movement.animator.speed);
		CrossPlatformInputManager.SetAxis ("Horizontal", -1f);
		Host.Step (0f);
		Assert.Equal (-4f, movement.rb.velocity.x);
		Assert.Equal (-1f, movement.transform.localScale.x);
		CrossPlatformInputManager.SetButtonDown ("Jump");
		Host.Step (0f);
		// On the ground, jump sets an upward 6. Releasing jump, by axis button or by touch, cuts
		// the upward speed to 0.
		Assert.Equal (6f, movement.rb.velocity.y, 3);
		CrossPlatformInputManager.SetButtonUp ("Jump");
		Host.Step (0f);
		Assert.Equal (0f, movement.rb.velocity.y, 3);
		Tap ("TouchJumpDown");
		Assert.Equal (6f, movement.rb.velocity.y, 3);
		Tap ("TouchJumpUp");
		Assert.Equal (0f, movement.rb.velocity.y, 3);

		// Lifted into the air, neither jump input has any effect.
		movement.transform.position = new Vector3 (2f, 3f, 0f);
		Host.Step (0f);
		CrossPlatformInputManager.SetButtonDown ("Jump");
		Host.Step (0f);
		Tap ("TouchJumpDown");
		Assert.Equal (0f, movement.rb.velocity.y, 3);
	}

	[Fact]
	public void TheTouchArrowsSetMoveAndADoubleTapRuns ()
	{
		Play (1);
		Movement movement = Find ("Turtle").GetComponent<Movement> ();
		Host.Step (0.4f);
		Tap ("TouchRightDown");
		Host.Step (0.02f);
		Assert.Equal (1f, movement.move);
		Assert.Equal (4f, movement.rb.velocity.x);
		Assert.False (movement.running);
		// Releasing the other arrow leaves the move unchanged. Only releasing the held direction
		// zeroes it.
		Tap ("TouchLeftUp");
		Assert.Equal (1f, movement.move);
		Tap ("TouchRightUp");
		Assert.Equal (0f, movement.move);
		// Two left presses in a row set running, and releasing ends both the move and the run.
		Tap ("TouchLeftDown");
		Tap ("TouchLeftDown");
		Assert.Equal (-1f, movement.move);
		Assert.True (movement.running);
		Tap ("TouchLeftUp");
		Assert.Equal (0f, movement.move);
		Assert.False (movement.running);
	}

	// Collecting
	[Fact]
	public void TheShellCollectsAPickupAtTheMultiplier ()
	{
		Play (1);
		Touch ("Shell", "Apple");
		Touch ("Shell", "Cherry");
		Host.Step (0f);
		Assert.Equal ("40", Text ("ScoreDisplay"));
		Assert.Equal ("x3", Text ("MultiplierDisplay"));
		Assert.False (Find ("Apple"));
		Assert.False (Find ("Cherry"));
		// The newest TextMesh is the score tick for the cherry's points at x2, shown in yellow.
		TextMesh tick = Object.FindObjectsOfType<TextMesh> ().Last ();
		Assert.Equal ("+30", tick.text);
		Assert.Equal (Color.yellow, tick.color);
		GameObject explosion = Find ("ItemPickUpExplosion");
		// After 1.3 s the tick has risen above y = 5 and begun to fade. By 1.6 s both the tick and
		// the pickup explosion are destroyed.
		Host.Step (1.3f);
		Assert.True (tick.transform.position.y > 5f);
		Assert.True (tick.color.a < 1f);
		Assert.True (explosion);
		Host.Step (0.3f);
		Assert.False (tick);
		Assert.False (explosion);
	}

	[Fact]
	public void TheLastFruitPaysTheFruitBonusForThreeSeconds ()
	{
		Play (1);
		Touch ("Shell", "Apple");
		Touch ("Shell", "Cherry");
		Touch ("Shell", "Key");
		Assert.Equal (string.Empty, Text ("PointMessage"));
		Touch ("Shell", "Bananna");
		// The key's 15 is its 5 at the x3 the two fruits built. The last fruit adds 80 plus the 25
		// fruit bonus, whose message clears after three seconds.
		Assert.Equal (10 + 30 + 15 + 80 + 25, Game.score);
		Assert.Equal ("Fruit Cleared +25 Points!", Text ("PointMessage"));
		Host.Step (3.1f);
		Assert.Equal (string.Empty, Text ("PointMessage"));
	}

	[Fact]
	public void TheTurtleAndTheRockCollectNothing ()
	{
		Play (1);
		Touch ("Turtle", "Apple");
		Touch ("Rock", "Apple");
		Assert.Equal (0, Game.score);
		Assert.True (Find ("Apple"));
	}

	// Juggling
	[Fact]
	public void LandingOnTheTurtleAfterTwoPickupsPaysACombo ()
	{
		Play (1);
		Touch ("Shell", "Apple");
		Touch ("Shell", "Cherry");
		// Two pickups since the last landing make the turtle landing pay a combo of 20, shown as a
		// magenta tick. A single pickup before the next landing pays no combo.
		Touch ("Shell", "Turtle");
		Assert.Equal (40 + 20, Game.score);
		Assert.Equal (20, Game.comboScore);
		Host.Step (0f);
		Assert.Equal (Color.magenta, Object.FindObjectsOfType<TextMesh> ().Single (t => t.text == "combo +20").color);
		Touch ("Shell", "Key");
		Touch ("Shell", "Turtle");
		Assert.Equal (60 + 15, Game.score);
		Assert.Equal (20, Game.comboScore);
	}

	[Fact]
	public void TheGroundResetsTheMultiplierWithTheLossSoundAboveTwo ()
	{
		Play (1);
		Touch ("Shell", "Apple");
		// Losing x2 is silent. Losing x3, after two more pickups, plays the multiplier-loss clip,
		// and the display is empty at x1.
		Touch ("Shell", "Ground");
		Assert.Equal (string.Empty, Text ("MultiplierDisplay"));
		Assert.NotSame (Game.multiplierLoss, Playing);
		Touch ("Shell", "Cherry");
		Touch ("Shell", "Bananna");
		Touch ("Shell", "Ground");
		Assert.Equal (1, Game.multiplier);
		Assert.Same (Game.multiplierLoss, Playing);
	}

	[Fact]
	public void ABumperPushesTheShellWhoseSpeedIsHeld ()
	{
		Play (1);
		GameObject shell = Find ("Shell");
		Rigidbody2D body = shell.GetComponent<Rigidbody2D> ();
		// Placed clear of the ground, the bumper sets velocity (0, 1). A set velocity of (9, 12),
		// length 15, is cut next frame to length 10 in the same direction: (6, 8).
		shell.transform.position = new Vector3 (10f, 3f, 0f);
		Touch ("Shell", "Bumper");
		Assert.Equal (new Vector2 (0f, 1f), body.velocity);
		body.velocity = new Vector2 (9f, 12f);
		Host.Step (0f);
		Assert.Equal (6f, body.velocity.x, 3);
		Assert.Equal (8f, body.velocity.y, 3);
	}

	// Keys and doors
	[Fact]
	public void TheLastKeyOpensTheDoorWhereTheTurtleMayComplete ()
	{
		Play (1);
		// Before the key is taken the door gives no complete button. After it, the door emits
		// particles and the button shows only while the turtle stays in the door.
		Touch ("Turtle", "Door", Phase.Stay);
		Assert.False (Game.completeButton.activeSelf);
		Touch ("Shell", "Key");
		Assert.True (Find ("Door").GetComponent<ParticleSystem> ().emission.enabled);
		Touch ("Turtle", "Door", Phase.Stay);
		Assert.True (Game.completeButton.activeSelf);
		Touch ("Turtle", "Door", Phase.Exit);
		Assert.False (Game.completeButton.activeSelf);
	}

	[Fact]
	public void AColouredKeyBlowsUpItsDoorsWithinASecond ()
	{
		Play (1);
		// Level 2 holds coloured keys, so taking the plain key does not open its door.
		Tap ("TouchComplete");
		Host.Step (0f);
		Touch ("Shell", "Key");
		Assert.False (Find ("Door").GetComponent<ParticleSystem> ().emission.enabled);
		Touch ("Shell", "KeyRed");
		int score = Game.score;
		// Within a second the red key removes every red door but not the yellow ones, and pays 30
		// points.
		Host.Step (1.02f);
		Assert.Empty (GameObject.FindGameObjectsWithTag ("DoorRed"));
		Assert.Single (GameObject.FindGameObjectsWithTag ("DoorYellow"));
		Assert.Equal (score + 30, Game.score);
		Assert.All (Object.FindObjectsOfType<ParticleSystem> ().Where (p => p.name == "BlockExplosion(Clone)"), p => Assert.Equal (new Color (255f, 0f, 0f, 255f), p.startColor));
		Touch ("Shell", "KeyYellow");
		Host.Step (1.02f);
		Assert.Empty (GameObject.FindGameObjectsWithTag ("DoorYellow"));
	}

	// Buttons and gates
	[Fact]
	public void AButtonOpensItsOwnGatesWhileTheShellIsOnIt ()
	{
		Play (2);
		// Episode 2's green button hides and disables only green gates, and plays the gate sound.
		// Leaving the button restores them.
		GameObject green = Find ("GateGreen"), yellow = Find ("GateYellow");
		Touch ("Shell", "ButtonGreen");
		Assert.False (green.GetComponent<SpriteRenderer> ().enabled || green.GetComponent<BoxCollider2D> ().enabled);
		Assert.True (yellow.GetComponent<SpriteRenderer> ().enabled);
		Assert.Same (Game.gateSound, Playing);
		Touch ("Shell", "ButtonGreen", Phase.Exit);
		Assert.True (green.GetComponent<SpriteRenderer> ().enabled && green.GetComponent<BoxCollider2D> ().enabled);
		Touch ("Shell", "ButtonYellow");
		Assert.False (yellow.GetComponent<SpriteRenderer> ().enabled || yellow.GetComponent<BoxCollider2D> ().enabled);
		Assert.True (green.GetComponent<SpriteRenderer> ().enabled);
	}

	// Ice and pegs
	[Fact]
	public void TheShellLeavingIceBreaksItIntoCubes ()
	{
		Play (1);
		Tap ("TouchComplete");
		Host.Step (0f);
		// Level 2's IceApple has exactly one child, its ice block.
		GameObject apple = Find ("IceApple"), ice = apple.transform.Cast<Transform> ().Single ().gameObject;
		IceBlockController block = ice.GetComponent<IceBlockController> ();
		GameObject[] cubes = { block.Cube1, block.Cube2, block.Cube3, block.Cube4 };
		// The shell leaving the ice hides it, unparents it and wakes the apple's animator, with
		// one of the two glass sounds.
		Host.Contact (Find ("Shell"), ice, Phase.Exit);
		Assert.False (ice.GetComponent<SpriteRenderer> ().enabled || ice.GetComponent<BoxCollider2D> ().enabled);
		Assert.Null (ice.transform.parent);
		Assert.True (apple.GetComponent<Animator> ().enabled);
		Assert.Contains (Playing, new [] { Game.glassBreak1, Game.glassBreak2 });
		// The point effector is active at 0.4 s and off by 0.6 s. The cubes then show until about
		// 5 s, and the ice object is gone by 6 s.
		Host.Step (0.4f);
		Assert.True (block.PointEffector.activeSelf);
		Host.Step (0.2f);
		Assert.False (block.PointEffector.activeSelf);
		Assert.All (cubes, cube => Assert.True (cube.activeSelf));
		Host.Step (4.5f);
		Assert.All (cubes, cube => Assert.False (cube.activeSelf));
		Assert.True (ice);
		Host.Step (1f);
		Assert.False (ice);

		GameObject key = Find ("IceKey");
		// Breaking the key's ice leaves the key's animator disabled.
		Host.Contact (Find ("Shell"), key.transform.Cast<Transform> ().Single ().gameObject, Phase.Exit);
		Assert.False (key.GetComponent<Animator> ().enabled);

		GameObject loose = Find ("IceCherry").transform.Cast<Transform> ().Single ().gameObject;
		// Ice with no parent still breaks when the shell leaves it.
		loose.transform.SetParent (null);
		Host.Contact (Find ("Shell"), loose, Phase.Exit);
		Assert.False (loose.GetComponent<SpriteRenderer> ().enabled);
	}

	[Fact]
	public void APegFlashesItsHitSpriteWithTheBump ()
	{
		Play (1);
		PegController peg = Find ("Peg").GetComponent<PegController> ();
		SpriteRenderer sprite = peg.GetComponent<SpriteRenderer> ();
		Touch ("Shell", "Peg");
		// The hit sprite and bump sound come at once, and the normal sprite is back within 0.12 s.
		Assert.Same (peg.hitSprite, sprite.sprite);
		Assert.Same (peg.bumpSound, Playing);
		Host.Step (0.12f);
		Assert.Same (peg.normalSprite, sprite.sprite);
	}

	// The eagle and its rock: the time when the next eagle appears, or -1 after 26 s.
	static float AwaitEagle ()
	{
		// Relies on each Host.Step moving Time.time forward. Otherwise the 26-second limit would
		// never be reached.
		for (float start = Time.time; Time.time - start < 26f; Host.Step (0f)) {
			if (Find ("Eagle")) {
				return Time.time;
			}
		}
		return -1f;
	}

	[Fact]
	public void TheEagleDropsItsRockNearTheTurtleAndTheRockCripples ()
	{
		Play (2);
		float first = AwaitEagle ();
		// The first eagle arrives between 15 and 25.1 s, entering at x = −8 or 21.
		Assert.InRange (first, 15f, 25.1f);
		GameObject eagle = Find ("Eagle"), rock = Find ("Rock"), turtle = Find ("Turtle");
		Assert.Contains (eagle.transform.position.x, new [] { -8f, 21f });
		// Waits until the rock turns non-kinematic, the moment it is released.
		while (rock.GetComponent<Rigidbody2D> ().isKinematic) {
			Host.Step (0f);
		}
		// At release the eagle is within 2 units of the turtle, and the rock lands between x = 0
		// and 14.
		Assert.InRange (eagle.transform.position.x - turtle.transform.position.x, -2f, 2f);
		Assert.InRange (rock.transform.position.x, 0f, 14f);
		Host.Step (6f);
		Assert.False (eagle.activeSelf);

		Touch ("Shell", "Key");
		// The key raised the multiplier. The falling rock hitting the turtle resets it to 1 and
		// shows Crippled.
		Touch ("Rock", "Turtle");
		Assert.Equal ("Crippled!", Text ("PointMessage"));
		Assert.Equal (1, Game.multiplier);
		CrossPlatformInputManager.SetAxis ("Horizontal", 1f);
		// For about three seconds the crippled turtle moves at 1 instead of 4, while the rock
		// fades, stops colliding and emits particles.
		Host.Step (3.02f);
		Assert.Equal (1f, turtle.GetComponent<Rigidbody2D> ().velocity.x);
		Assert.False (rock.GetComponent<CircleCollider2D> ().enabled);
		Assert.Equal (0f, rock.GetComponent<SpriteRenderer> ().color.a);
		Assert.True (rock.GetComponent<ParticleSystem> ().isPlaying);
		// By about 4 s the message clears and full speed returns. By about 5.1 s the rock is back
		// at (−4, 6).
		Host.Step (1f);
		Assert.Equal (string.Empty, Text ("PointMessage"));
		Assert.Equal (4f, turtle.GetComponent<Rigidbody2D> ().velocity.x);
		Host.Step (1.1f);
		Assert.Equal (new Vector3 (-4f, 6f, 0f), rock.transform.position);

		// A second eagle follows 15 to 25 s after the first, and then none appears within 26 s.
		Assert.InRange (AwaitEagle () - first, 15f, 25f);
		Host.Step (6f);
		Assert.Equal (-1f, AwaitEagle ());
	}

	[Fact]
	public void ARockOnTheGroundCripplesNobody ()
	{
		Play (1);
		Touch ("Rock", "Ground");
		Touch ("Rock", "Turtle");
		// A rock that has reached the ground no longer cripples the turtle.
		Assert.Equal (string.Empty, Text ("PointMessage"));
		Assert.False (Find ("Turtle").GetComponent<Movement> ().cripple);
	}

	// Hunting the eagle
	[Fact]
	public void TheShellHuntsTheFlyingEagleOnce ()
	{
		Play (2);
		AwaitEagle ();
		Touch ("Shell", "Key");
		Touch ("Shell", "Eagle");
		// At x2 the eagle pays 60 after the key's 5, and drops as a non-kinematic body. Two pickup
		// explosions exist: the key's and the eagle's.
		Assert.Equal (5 + 60, Game.score);
		Assert.Equal ("Eagle Hunter!", Text ("PointMessage"));
		Assert.False (Find ("Eagle").GetComponent<Rigidbody2D> ().isKinematic);
		Assert.Equal (2, Object.FindObjectsOfType<GameObject> ().Count (o => o.name == "ItemPickUpExplosion(Clone)"));
		// A second hit scores nothing, and the landing that follows reports both eagle
		// achievements.
		Touch ("Shell", "Eagle");
		Assert.Equal (65, Game.score);
		Touch ("Shell", "Turtle");
		Assert.Contains ("ACHIEVEMENT_ID_EAGLE_LOVER", Log.ToString ());
		Assert.Contains ("ACHIEVEMENT_ID_EAGLE_EATER", Log.ToString ());
	}

	// The score bars: par 100, master 180 and a combo target of 30 in episode 1
	[Fact]
	public void TheScoreBarsFillTowardsParMasterAndTheComboTarget ()
	{
		Play (1);
		Transform pass = Game.scoreBarPass.transform, pro = Game.scoreBarPro.transform, combo = Game.scoreBarCombo.transform;
		Touch ("Shell", "Apple");
		Touch ("Shell", "Cherry");
		Touch ("Shell", "Turtle");
		// Pass shows 60/100 = 0.6. The pro bar stays hidden until par, and combo shows 20/30.
		Assert.Equal (0.6f, pass.localScale.x, 3);
		Assert.True (Game.ProBarAnim.GetBool ("isHidden"));
		Assert.Equal (20f / 30f, combo.localScale.x, 3);
		Assert.False (Game.HeadAnim.GetBool ("head_trigger"));
		Touch ("Shell", "Bananna");
		// At 145 par is met, so pass is full, the unlock sound plays and the pro bar shows (145 −
		// 100) / (180 − 100) = 45/80.
		Assert.Equal (145, Game.score);
		Assert.Equal (1f, pass.localScale.x);
		Assert.False (Game.ProBarAnim.GetBool ("isHidden"));
		Assert.Equal (45f / 80f, pro.localScale.x, 3);
		Assert.Same (Game.unlockSound, Playing);
		Assert.True (Game.HeadAnim.GetBool ("head_trigger"));
		Touch ("Shell", "Key");
		Assert.Same (Game.point, Playing);
		Touch ("Shell", "Turtle");
		// The second combo lifts the score to 185, past master, filling the pro bar with the pro
		// sound. The combo of 40 fills its bar.
		Assert.Equal (185, Game.score);
		Assert.Equal (1f, pro.localScale.x);
		Assert.Same (Game.proSound, Playing);
		Assert.Equal (1f, combo.localScale.x);
	}

	// The clouds
	[Fact]
	public void ACloudDriftsLeftAndComesBackAtEighteen ()
	{
		Play (1);
		Transform cloud = Find ("Cloud").transform;
		float x = cloud.position.x;
		Host.Step (0f);
		// One frame's drift, between 0.01 and 0.03 leftward.
		float speed = x - cloud.position.x;
		Assert.InRange (speed, 0.01f, 0.03f);
		cloud.position = new Vector3 (-4.01f, 8f, 0f);
		Host.Step (0f);
		// Once a cloud is past x = −4 it is placed at 18 and drifts one step further left in that
		// same frame.
		Assert.Equal (18f - speed, cloud.position.x, 3);
	}

	// Sound
	[Fact]
	public void EachSoundTakesTheFirstFreeSourceOrTheLastOneChosen ()
	{
		Play (1);
		SoundManager sound = SoundManager.instance;
		// The first sound takes the first source at pitch 0.8. gotPoint with 2 uses the second at
		// pitch 1, and RandomizeSfx uses the third with a pitch of 0.95 to 1.05.
		sound.PlaySingle (Game.nextLevel);
		Assert.Same (sound.efxSource, sound.availableSource);
		Assert.Equal (0.8f, sound.efxSource.pitch);
		sound.gotPoint (Game.point, 2);
		Assert.Equal (1f, sound.efxSource2.pitch, 3);
		sound.RandomizeSfx (Game.glassBreak1, Game.glassBreak2);
		Assert.InRange (sound.efxSource3.pitch, 0.95f, 1.05f);
		Assert.Contains (sound.efxSource3.clip, new [] { Game.glassBreak1, Game.glassBreak2 });
		sound.PlaySingleWithPitch (Game.proSound, 1.2f);
		// With all four sources busy, the next sound reuses the fourth, the last one chosen.
		sound.PlaySingle (Game.comboSound);
		Assert.Same (sound.efxSource4, sound.availableSource);
		Assert.Same (Game.comboSound, sound.efxSource4.clip);
		Host.Step (0.6f);
		// After 0.6 s the first source is free again and is taken first.
		sound.PlaySingle (Game.gateSound);
		Assert.Same (sound.efxSource, sound.availableSource);
	}

	// Achievements
	[Fact]
	public void FruitSaladMultipliersAndCombosReachTheStandIns ()
	{
		Play (1);
		ClearLevelOne ();
		Assert.Contains ("ACHIEVEMENT_ID_FRUIT_SALAD", Log.ToString ());
		// One full clear reports COMBO_3 at 100 but not COMBO_4.
		Assert.Contains ("ACHIEVEMENT_ID_COMBO_3 100", Log.ToString ());
		Assert.DoesNotContain ("ACHIEVEMENT_ID_COMBO_4 100", Log.ToString ());
		for (int i = 0; i < 10; i++) {
			// Ten more scoring calls with no pickup report the AVID and SOCIAL ids at 100.
			Game.AddScore (1, new Vector3 (), false);
		}
		Assert.Contains ("ACHIEVEMENT_ID_AVID 100", Log.ToString ());
		Assert.Contains ("ACHIEVEMENT_ID_SOCIAL 100", Log.ToString ());
		Touch ("Shell", "Turtle");
		Assert.Contains ("ACHIEVEMENT_ID_COMBO_5 100", Log.ToString ());
	}
}
