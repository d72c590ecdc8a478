using System.Linq;
using Game.Gameplay;
using Game.Gameplay.AI;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The level's extras (host/Scenes.cs, rows z = -16 and z = -22 and the walk's item spots): scare traps, teleport,
	// secrets, the boost machine, abilities, scripted NPCs, on-demand robots, game zones, the moving platform.
	public class LevelExtrasTests
	{
		// Job 17: the scare trap sets off its scary objects: the doll plays its scare and sound, the shelf is flung;
		// the doll calms down after its duration, and the trap goes off once only.
		[Fact]
		public void ScareTrapSetsOffTheScaryObjects()
		{
			Play.Round();
			var doll = Play.Find<AnimatedScaryObject>("ScaryDoll");
			var shelf = Play.Find<PhysicalScaryObject>("FallingShelf");
			Assert.False(doll.GetComponent<Animator>().GetBool("activate"));

			// Stepping into the trap at (-25, -22) sets it off in the same frame.
			Play.Teleport(-25f, -22f);
			Assert.True(doll.GetComponent<AudioSource>().isPlaying, "the doll's scare sound does not play");
			Assert.True(doll.GetComponent<Animator>().GetBool("activate"));
			Play.Wait(0.2f);
			// The shelf stands at (-28, 0, -26); more than 1 m from there after 0.2 s counts as
			// flung.
			Assert.True(Vector3.Distance(shelf.Position, new Vector3(-28f, 0f, -26f)) > 1f, "the shelf was not flung");

			Play.Wait(3.5f);
			Assert.False(doll.GetComponent<Animator>().GetBool("activate"));
			// Stepping out to z -17 first makes the return a fresh entry into the trap.
			Play.Teleport(-25f, -17f);
			Play.Teleport(-25f, -22f);
			Assert.False(doll.GetComponent<Animator>().GetBool("activate"), "the finished trap went off again");
		}

		// Job 18: walking into the teleport zone puts the player at the teleport point.
		[Fact]
		public void TeleportZoneMovesThePlayerToItsPoint()
		{
			Play.Round();
			Play.Teleport(-15f, -20.5f);
			// Walks south for 0.2 s from z -20.5 into the zone; the teleport point is at (-15, 0,
			// -30).
			Play.Do("move 0 -1 0.2");
			Assert.True(Vector3.Distance(Play.Player.Position, new Vector3(-15f, 0f, -30f)) < 1f, Play.Screen());
		}

		// Job 19: the secret room and the UFO are found, each with its toast, and the success view counts both.
		[Fact]
		public void SecretsAreFoundAndCountedOnTheSuccessView()
		{
			// Practice has no robots and needs one wish, so the single pickup below opens the
			// exit.
			Play.Round("Practice");
			Play.Teleport(-5f, -16f);
			Assert.Contains("Text \"Secret found!\"", Play.Screen());
			// The toast is gone within 3.5 s.
			Play.Wait(3.5f);
			Assert.DoesNotContain("Secret found!", Play.Screen());

			Interact(-10f, -16f);
			Play.Wait(0.2f);
			Assert.Contains("Text \"Secret found!\"", Play.Screen());

			Take(0f);
			Interact(8f, 4f);
			Play.Wait(0.5f);
			string screen = Play.Screen();
			Assert.Contains("GameSuccessView", screen);
			// Both secrets, the room and the UFO, are counted.
			Assert.Contains("TextCounter \"2 / 2\"", screen);
		}

		// Job 20: the boost machine's offer, paid with two of three coins or by an ad, gives +25% speed for 60 s
		// with its HUD timer; the player walks faster.
		[Theory]
		[InlineData("ButtonPay", "coins 1")]
		[InlineData("ButtonPlayAd", "coins 3")]
		public void BoostMachineGivesASpeedBoost(string button, string coinsLeft)
		{
			Play.Round("Practice");
			// Three coins at x 12, 14 and 16 on the pickup row.
			Take(12f);
			Take(14f);
			Take(16f);
			float before = Walk();

			Interact(-15f, -16f);
			string offer = Play.Screen();
			Assert.Contains("views: OfferView", offer);
			Assert.Contains("TextTitle \"Boost machine\"", offer);
			Assert.Equal(5003, Play.Find<LocalizedText>("TextTitle").TextID);
			Assert.Contains("TextDescription \"SPEED +25%\"", offer);
			Assert.Contains("TextPrice \"2\"", offer);
			Play.Do("click " + button);
			Play.Wait(1.5f);

			string screen = Play.Screen();
			Assert.DoesNotContain("OfferView", screen);
			Assert.Contains(coinsLeft, screen);
			// About 1.5 s into the 60 s boost, the timer reads 59.
			Assert.Contains("TextTime \"59\"", screen);
			// MovementSpeed holds the bonus, not the speed: 0.25 is the +25%, and 0 means no
			// boost.
			Assert.Equal(0.25f, Play.Player.Attributes.MovementSpeed.Value, 3);
			Assert.Equal(before * 1.25f, Walk(), 1);
		}

		// Job 20's refusal: with one coin the pay button cannot be pressed; cancelling leaves no boost and the coin;
		// a second offer, with two coins, is paid.
		[Fact]
		public void BoostMachineRefusesWithTooFewCoins()
		{
			Play.Round("Practice");
			Take(12f);
			Interact(-15f, -16f);
			// A button that cannot be pressed is left out of the "buttons:" line; the click below
			// must change nothing.
			Assert.DoesNotContain("ButtonPay", Play.Screen().Split('\n').First(line => line.StartsWith("buttons:")));
			Play.Do("click ButtonPay");
			Assert.Contains("views: OfferView", Play.Screen());
			Play.Do("click ButtonCancel");
			Play.Wait(0.5f);

			string screen = Play.Screen();
			Assert.DoesNotContain("OfferView", screen);
			Assert.Contains("coins 1", screen);
			Assert.DoesNotContain("TextTime", screen);
			Assert.Equal(0f, Play.Player.Attributes.MovementSpeed.Value);

			// offered again with enough coins, it takes two and gives the boost
			Take(14f);
			Interact(-15f, -16f);
			Play.Do("click ButtonPay");
			Play.Wait(1.5f);
			Assert.Contains("coins 0", Play.Screen());
			Assert.Equal(0.25f, Play.Player.Attributes.MovementSpeed.Value, 3);
		}

		// Job 21: the radar unlocks the scan button; the scan shows the robot 24 m away on the radar until it ends.
		[Fact]
		public void RadarUnlocksTheScanThatShowsRobots()
		{
			Play.Round("Easy");
			Assert.DoesNotContain("ButtonAbility", Play.Screen());
			// The radar lies at x -20 on the pickup row.
			Take(-20f);
			Assert.Contains("ButtonAbility", Play.Screen());

			// From (0, 10) the robot at (0, 34) is 34 - 10 = 24 m away.
			Play.Teleport(0f, 10f);
			Play.Do("click ButtonAbility");
			Play.Wait(1.5f);
			Assert.Contains("TextDistance \"24 m\"", Play.Screen());
			// The scan is over 6.5 s after the click.
			Play.Wait(5f);
			Assert.DoesNotContain("TextDistance", Play.Screen());
		}

		// Job 21: a robot found again (as the scan reports it) while its marker fades out at the scan's end stays shown.
		[Fact]
		public void RadarKeepsARobotFoundAgainWhileItsMarkerFades()
		{
			Play.Round("Easy");
			Take(-20f);
			Play.Teleport(0f, 10f);
			Play.Do("click ButtonAbility");
			Play.Wait(5.2f);
			// The contact arrives 5.2 s after the click, once the scan has ended and the first
			// robot's marker is fading.
			Messages.Send(MessageID.Radar.Contact, null, Play.Director.Enemies[0]);
			Play.Wait(1.5f);
			Assert.Contains("TextDistance", Play.Screen());
		}

		// Job 21: the decoy kit unlocks the decoy; it charms the robot, which leaves the player in plain view alone
		// until the charm ends, then chases him.
		[Fact]
		public void DecoyCharmsTheRobotUntilItEnds()
		{
			Play.Round("Easy");
			Take(-24f);
			// Six metres in front of the robot at (0, 34), in plain view.
			Play.Teleport(0f, 28f);
			Play.Do("click ButtonAbility");
			Play.Wait(2f);
			var robot = Play.Director.Enemies[0];
			// CurrentState is the full type name as a string.
			Assert.Equal(typeof(CharmedState).FullName, robot.GetComponent<AIStateMachine>().CurrentState);
			Assert.True(robot.Blackboard.IsCharmed);
			// Eight seconds after the click the charmed robot has still not chased.
			Play.Wait(6f);
			Assert.DoesNotContain("chasing", Play.Screen());

			// Fourteen seconds after the click the charm has ended.
			Play.Wait(6f);
			Assert.False(robot.Blackboard.IsCharmed, "the charm did not end");
			Assert.NotEqual(typeof(CharmedState).FullName, robot.GetComponent<AIStateMachine>().CurrentState);
		}

		// Job 23: the script activator spawns the NPC, which walks to its target (walk animation on, then off), waits 2 s
		// there and despawns.
		[Fact]
		public void ScriptActivatorSpawnsAnNpcThatRunsItsScript()
		{
			Play.Round("Practice");
			Assert.Empty(Object.FindObjectsOfType<NPC>());
			Play.Teleport(-5f, -22f);
			Play.Wait(0.2f);
			var npc = Assert.Single(Object.FindObjectsOfType<NPC>());
			Assert.True(npc.Animator.GetBool("Walk"), "the NPC does not walk");

			// 3.6 m at 1.5 m/s: there in about 2.1 s, then 2 s of waiting
			Play.Wait(2.4f);
			// Checked 2.4 s after the spawn: within 0.5 m of the target and waiting.
			Assert.True(Vector3.Distance(npc.Position, new Vector3(-8f, 0f, -28f)) <= 0.5f, "the NPC did not walk to its target");
			Assert.False(npc.Animator.GetBool("Walk"), "the waiting NPC still walks");
			// Still there 3.4 s after the spawn, gone by 4.8 s.
			Play.Wait(1f);
			Assert.Single(Object.FindObjectsOfType<NPC>());
			Play.Wait(1.4f);
			Assert.Empty(Object.FindObjectsOfType<NPC>());
		}

		// Job 23: the on-demand trigger spawns its robot.
		[Fact]
		public void OnDemandTriggerSpawnsARobot()
		{
			Play.Round("Practice");
			Assert.DoesNotContain("robot:", Play.Screen());
			Play.Teleport(0f, -22f);
			Play.Wait(0.2f);
			// Only the start of the robot's line is checked: x 0 and a z from -20 to -29.
			Assert.Contains("robot: at (0.0, -2", Play.Screen());
		}

		// Job 25: the game zone shows the dungeon while the player is inside it, and its hanging body sways.
		[Fact]
		public void GameZoneSwitchesTheDungeonWithThePlayer()
		{
			Play.Round("Practice");
			// true includes the inactive body, which is off while the player is outside the zone.
			var body = Play.Find<GameZone>().GetComponentInChildren<HangingBody>(true).gameObject;
			Assert.False(body.activeInHierarchy);

			Play.Teleport(15f, -22f);
			Play.Wait(0.2f);
			Assert.True(body.activeInHierarchy, "the dungeon did not switch on");
			// State 1 is the sway the body plays while shown.
			Assert.Equal(1, body.GetComponent<Animator>().GetInteger("state"));

			Play.Teleport(15f, -10f);
			Play.Wait(0.2f);
			Assert.False(body.activeInHierarchy, "the dungeon did not switch off");
		}

		// Job 25: the moving platform carries the player standing on it, and lets go when he walks off.
		[Fact]
		public void MovingPlatformCarriesThePlayer()
		{
			Play.Round("Practice");
			Play.Teleport(10f, -22f);
			var platform = Play.Find<AttachTransformZone>("MovingPlatform");
			// Moved by hand 3 m east, so the carried player goes from x 10 to x 13.
			platform.transform.position += new Vector3(3f, 0f, 0f); // the platform's ride
			Play.Wait(0.2f);
			Assert.Contains("player: at (13.0, -22.0)", Play.Screen());

			Play.Do("move 0 1 1.5");
			// Walking north for 1.5 s takes him off the platform, which lets go of him.
			Assert.Null(Play.Player.transform.parent);
		}

		private static void Take(float x)
		{
			// z 2.6 is the row in front of the level's items.
			Play.Teleport(x, 2.6f);
			Play.Wait(0.2f);
			Play.Do("click ButtonPickup");
			Play.Wait(0.2f);
		}

		// Stands 1.5 m in front of (south of) the object at (x, z), facing it, and presses the interact button.
		private static void Interact(float x, float z)
		{
			Play.Teleport(x, z - 1.5f);
			Play.Wait(0.2f);
			Play.Do("click ButtonInteract");
			Play.Wait(0.2f);
		}

		// How far the player walks sideways in 0.5 s (from a free spot east of the spawn).
		private static float Walk()
		{
			Play.Teleport(30f, 10f);
			Play.Do("move 1 0 0.5");
			// Starts at x 30, so the distance walked is the gain in x.
			return Play.Player.Position.x - 30f;
		}
	}
}
