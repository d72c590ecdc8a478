using System.Linq;
using Game.Gameplay;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Jobs 4-8: moving, looking and crouching; interacting; taking wished and inventory items; hiding.
	public class PlayerTests
	{
		/// <summary>
		/// Faces the point and taps pickup, then gives the game 0.3 s to act on the tap before the
		/// caller reads the screen or the player.
		/// </summary>
		private static void Take(float x, float z)
		{
			Play.Face(x, z);
			Play.Do("click ButtonPickup");
			Play.Wait(0.3f);
		}

		/// <summary>
		/// Looks the object up by name and faces its position, so the tap on the interaction button
		/// reaches that object and not another one.
		/// </summary>
		private static void Interact(string name)
		{
			var item = Play.Find<InteractiveObject>(name);
			Play.Face(item.Position.x, item.Position.z);
			Play.Do("click ButtonInteract");
			Play.Wait(0.3f);
		}

		private static string Buttons()
		{
			// First throws when no line starts with "buttons:", so a screen without the buttons
			// line fails the test instead of passing a Contains check by accident.
			return Play.Screen().Split('\n').First(line => line.StartsWith("buttons:"));
		}

		// Job 4
		[Fact]
		public void MovesLooksAndCrouchesInACrouchZone()
		{
			Play.Round();
			Play.Do("move 0 1 0.5");
			Assert.True(Play.Player.Position.z > 0.5f, "the player did not walk ahead");

			Play.Do("look 10 0");
			// After turning right, the yaw must lie in (1°, 179°), which gives the facing a +x
			// part. The second walk then has to raise x above 0.3.
			float yaw = Play.Player.transform.rotation.eulerAngles.y;
			Assert.InRange(yaw, 1f, 179f);
			Play.Do("move 0 1 0.5");
			Assert.True(Play.Player.Position.x > 0.3f, "walking ahead did not follow the new facing");

			// (20,-22) lies in the crouch zone and (20,-30) does not. The 0.2 s wait lets the
			// screen catch up after each teleport.
			Play.Teleport(20f, -22f);
			Play.Wait(0.2f);
			Assert.Contains("crouching", Play.Screen());
			Play.Teleport(20f, -30f);
			Play.Wait(0.2f);
			Assert.DoesNotContain("crouching", Play.Screen());
		}

		// Job 5: each object changes as the player would see it after a tap on the interaction button.
		[Theory]
		[InlineData("Door")]
		[InlineData("AnimatedObject")]
		[InlineData("Cannon")]
		[InlineData("CarRide")]
		[InlineData("HangingObject")]
		[InlineData("PokerTable")]
		[InlineData("RemoteSwitch")]
		public void InteractingChangesTheObject(string name)
		{
			Play.Round();
			var item = Play.Find<InteractiveObject>(name);
			Play.Face(item.Position.x, item.Position.z);
			// Checked before the tap, so a missing button fails here and not later as a wrong
			// object state.
			Assert.Contains("ButtonInteract", Buttons());
			Play.Do("click ButtonInteract");
			Play.Wait(0.3f);
			switch (name)
			{
				case "Door":
					Assert.True(Play.Find<OpenableInteractiveObject>(name).IsOpen);
					break;
				case "AnimatedObject":
				case "Cannon":
					// These two objects show the interaction only through their Animator's
					// "interaction" bool.
					Assert.True(item.GetComponent<Animator>().GetBool("interaction"));
					break;
				case "CarRide":
					Play.Do("click ButtonInteract"); // the first tap arms the ride, the second sits in
					Assert.Same(item.transform.Find("CameraHolder"), Camera.main.transform.parent);
					Play.Wait(5.5f); // the ride ends: the camera returns and the player walks again
					Assert.NotSame(item.transform.Find("CameraHolder"), Camera.main.transform.parent);
					// Measured after the ride, so the walk is counted from where the ride left the
					// player.
					float z = Play.Player.Position.z;
					Play.Do("move 0 -1 0.5");
					Assert.True(Play.Player.Position.z < z - 0.3f, "the player cannot walk after the ride");
					break;
				case "HangingObject":
					Assert.False(item.GetComponent<Rigidbody>().isKinematic);
					break;
				case "PokerTable":
					Assert.Contains("coins 1", Play.Screen());
					break;
				case "RemoteSwitch":
					// The switch changes a different object, "RemoteDoor", not itself.
					Assert.True(Play.Find<OpenableInteractiveObject>("RemoteDoor").IsOpen);
					break;
			}
		}

		// Job 5: the locked chest and the VIP doors refuse until the key is taken; taking it lights the key listener.
		[Fact]
		public void KeyOpensLockedObjects()
		{
			Play.Round();
			var chest = Play.Find<OpenableInteractiveObject>("LockedChest");
			var vip = Play.Find<InteractiveObject>("VIPShaftDoors").GetComponent<Animator>();
			Interact("LockedChest");
			Assert.False(chest.IsOpen);
			Assert.Contains("Text \"Key\"", Play.Screen());
			Interact("VIPShaftDoors");
			Assert.True(vip.GetBool("refuse"));
			Assert.False(vip.GetBool("open"));

			// The key lies at (-16,4), as in TakesCoinsAndKeys.
			Take(-16f, 4f);
			Assert.True(Play.Find<InteractiveObject>("KeyListener").transform.Find("Light").gameObject.activeSelf);
			Interact("LockedChest");
			Assert.True(chest.IsOpen);
			Interact("VIPShaftDoors");
			Assert.True(vip.GetBool("open"));
		}

		// Job 6: the teddy is taken (prompt, counter, money, toast); the watch needs the hammer and is blocked by the
		// rocket, whose launch gives it to the player.
		[Fact]
		public void TakesWishedItems()
		{
			Play.Round();
			Play.Face(0f, 4f);
			Assert.Contains("TextName \"Teddy bear\"", Play.Screen());
			Play.Do("click ButtonPickup");
			Play.Wait(0.3f);
			string screen = Play.Screen();
			Assert.Contains("wishes 1 / 2", screen);
			Assert.Contains("Text \"Teddy bear\", TextDescription \"Wish fulfilled\"", screen);
			// The money for the fulfilled wish must appear within 0.5 m of where the teddy was.
			Assert.Contains(Object.FindObjectsOfType<Money>(), money => Vector3.Distance(money.transform.position, new Vector3(0f, 0f, 4f)) < 0.5f);

			// The first try at the watch fails without the hammer: the count stays 1 / 2 and the
			// prompt names the hammer. After the hammer is taken from (-12,4), the rocket still
			// blocks the watch until the launch.
			Take(-8f, 4f);
			Assert.Contains("wishes 1 / 2", Play.Screen());
			Assert.Contains("Text \"Hammer\"", Play.Screen());
			Take(-12f, 4f);
			Take(-8f, 4f);
			Assert.Contains("wishes 1 / 2", Play.Screen());
			Interact("RocketLaunch");
			Play.Wait(8f); // the countdown, the launch and the flight
			Assert.Contains("wishes 2 / 2", Play.Screen());
		}

		// Job 7
		[Fact]
		public void TakesCoinsAndKeys()
		{
			Play.Round();
			Take(12f, 4f);
			Assert.Contains("coins 1", Play.Screen());
			Take(14f, 4f);
			Assert.Contains("coins 2", Play.Screen());
			Take(-16f, 4f);
			Assert.True(Play.Player.HasInventoryItem("InventoryItem.Key"));
			Assert.Contains("Text \"Key\"", Play.Screen());
		}

		// Job 8: the wardrobe, the area spot (which holds him still) and the carry-box each hide the player and let him out again.
		[Fact]
		public void HidesInFurnitureAreaSpotAndBox()
		{
			Play.Round();
			Interact("Wardrobe");
			Assert.True(Play.Player.IsHidden, "not hidden in the wardrobe");
			Play.Do("click ButtonInteract");
			Play.Wait(0.3f);
			Assert.False(Play.Player.IsHidden);

			Play.Teleport(25f, -22f);
			Assert.Contains("ButtonHide", Buttons());
			Play.Do("click ButtonHide");
			Assert.True(Play.Player.IsHidden, "not hidden in the area spot");
			Play.Do("move 0 1 1");
			// Precision 2: z must still be -22 to two decimals, so the area spot holds him still.
			Assert.Equal(-22f, Play.Player.Position.z, 2);
			Play.Do("click ButtonHide");
			Assert.False(Play.Player.IsHidden);

			var box = Play.Find<HidingBox>();
			// The box stands at z -23.2. Walking 0.5 back must carry it past -23.5.
			Play.Teleport(30f, -23.2f);
			Play.Do("click ButtonHide");
			Assert.True(Play.Player.IsHidden, "not hidden under the box");
			Play.Do("move 0 -1 0.5");
			Assert.True(box.transform.position.z < -23.5f, "the box did not move with the player");
		}

		// Job 8: a robot does not see a still player under the box in front of it, and does once he leaves it.
		[Fact]
		public void HiddenPlayerIsNotSeen()
		{
			Play.Round();
			Play.Teleport(30f, -23.2f);
			Play.Do("click ButtonHide");
			var robot = Play.Director.Enemies[0];
			// The robot keeps moving, so the player is put 4 m in front of it every 0.2 s for 2 s.
			for (int i = 0; i < 10; i++)
			{
				var front = robot.Position + robot.Forward * 4f;
				Play.Teleport(front.x, front.z);
				Play.Wait(0.2f);
			}
			Assert.True(Play.Player.IsHidden);
			Assert.DoesNotContain("chasing", Play.Screen());

			Play.Do("click ButtonHide");
			for (int i = 0; i < 10; i++)
			{
				var front = robot.Position + robot.Forward * 4f;
				Play.Teleport(front.x, front.z);
				Play.Wait(0.2f);
			}
			Assert.Contains("chasing", Play.Screen());
		}
	}
}
