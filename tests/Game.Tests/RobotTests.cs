using System;
using System.Linq;
using Game.GUI;
using Game.Gameplay;
using Game.Gameplay.AI;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Robots on the level (host/Scenes.cs): patrol, sight, hearing, chase and catch, traps, noise, security, emotes, pursuit.
	public class RobotTests
	{
		// Easy: the one robot spawns at (0,34) facing -z and patrols to (0,44) and back.
		[Fact]
		public void RobotPatrolsSeesChasesAndCatches_BustedLifeLostRespawned()
		{
			// Easy has exactly one robot; Single throws otherwise.
			var director = Play.Round("Easy");
			var robot = director.Enemies.Single();
			int lives = director.Lives;

			// it patrols toward (0,44)
			Assert.True(Play.WaitUntil(() => robot.Position.z > 37f, 40f), "the robot does not patrol");

			// the player steps in front of it: it sees him, chases and catches him
			Teleport(robot.Position + robot.transform.forward * 8f);
			Play.Wait(0.1f);
			Assert.Contains("chasing", Play.Screen());
			Assert.True(Play.WaitUntil(() => Play.Screen().Contains("views: BustedView"), 5f), "no busted view");
			Assert.Contains("caught", Play.Screen());

			Assert.True(Play.WaitUntil(() => Play.Screen().Contains("views: RespawnView"), 5f), "no respawn view");
			// By the time the respawn view shows, one life is gone.
			Assert.Equal(lives - 1, director.Lives);

			Assert.True(Play.WaitUntil(() => !Play.Screen().Contains("RespawnView"), 5f), "not respawned");
			// The respawn puts the player back at (0,0).
			Assert.Contains("player: at (0.0, 0.0)", Play.Screen());
			Assert.Contains("hud: lives " + (lives - 1) + "/", Play.Screen());
		}

		// A robot that lost the player lays a trap where it lost him; the trap holds him until he holds the escape control.
		[Fact]
		public void RobotLaysATrapThatHoldsThePlayerUntilHeEscapes()
		{
			var director = Play.Round("Easy");
			var robot = director.Enemies.Single();
			// 8 m in front of the robot at (0,34), which faces -z, so it starts the pursuit.
			Teleport(0f, 26f);
			Play.Wait(0.3f);
			Assert.True(robot.IsPursuit);
			// the player is lost out of sight range at (0,8), then gets far away
			Teleport(0f, 8f);
			Teleport(0f, -40f);

			Trap trap = null;
			// The lambda assigns trap as it polls, so the asserts below use the trap it found.
			Assert.True(Play.WaitUntil(() => (trap = UnityEngine.Object.FindObjectOfType<Trap>()) != null, 20f), "no trap laid");
			Assert.True(Vector3.Distance(trap.Position, new Vector3(0f, 0f, 8f)) < 1f, "trap laid at " + trap.Position);

			// the robot is sent away, the player steps on the trap
			PlaceRobot(robot, new Vector3(0f, 0f, 80f), Vector3.forward);
			Teleport(trap.Position);
			Assert.Contains("HUDTrapEscape", Play.Screen());
			var caught = Play.Player.Position;
			Play.Do("move 0 1 1");
			// 0.05 m of tolerance: a held player may not drift further than that.
			Assert.True(Vector3.Distance(caught, Play.Player.Position) < 0.05f, "the trap does not hold the player");

			// Held for 3.2 s, long enough to break free; the trap then turns inactive and its
			// control goes away.
			Play.Do("hold HUDTrapEscape 3.2");
			Assert.False(trap.IsActive);
			Assert.DoesNotContain("HUDTrapEscape", Play.Screen());
			Play.Do("move 0 1 0.5");
			Assert.True(Vector3.Distance(caught, Play.Player.Position) > 0.5f, "the freed player cannot move");
		}

		// Each noise source draws a robot to it (Normal: alarm zones are off on Easy).
		[Theory]
		[InlineData("NoiseMaker")]
		[InlineData("HangingNoiseMaker")]
		[InlineData("PushableBox")]
		[InlineData("AlarmZone")]
		public void NoiseMakesARobotComeAndLook(string source)
		{
			var director = Play.Round("Normal");
			var place = GameObject.Find(source).transform.position;
			// The box makes noise only when pushed. The player starts 1.5 m south of it and walks
			// north into it.
			if (source == "PushableBox")
			{
				Teleport(place.x, place.z - 1.5f);
				Play.Do("move 0 1 0.5");
			}
			else
			{
				Teleport(place);
			}
			// the player leaves, far behind the robots
			Teleport(0f, 75f);

			// Two stages: a robot turns alert within 6 s, then one arrives within 2 m, measured on
			// the ground, within 40 s.
			Assert.True(Play.WaitUntil(() => director.Enemies.Any(robot => robot.IsAlert), 6f), "no robot heard " + source);
			Assert.True(Play.WaitUntil(() => director.Enemies.Any(robot => Flat(robot.Position - place) < 2f), 40f), "no robot came to " + source);
		}

		// The camera spots the player: alarm and robots alerted. The panel turns it off (toast) for the deactivation time.
		[Fact]
		public void CameraRaisesTheAlarm_ThePanelDisablesItForAWhile()
		{
			var director = Play.Round("Easy");
			var robot = director.Enemies.Single();
			var camera = Play.Find<SecurityCamera>();
			var alarm = camera.GetComponent<AudioSource>();

			// the panel at (-25,-16): the toast tells for how long
			Teleport(-25f, -17f);
			Play.Wait(0.5f);
			Play.Do("click ButtonInteract");
			Assert.Contains("Security disabled", Play.Screen());
			Assert.Contains("off for 120 seconds", Play.Screen());

			EnterCameraView(camera);
			Play.Wait(4f);
			Assert.False(alarm.isPlaying, "a disabled camera raised the alarm");
			Assert.False(robot.IsAlert);

			// back on after the deactivation time
			Teleport(0f, -40f);
			// One second past the deactivation time, as a margin.
			FastForward(director.GameSettings.Security.DeactivationDuration + 1f);
			EnterCameraView(camera);
			Assert.True(alarm.isPlaying, "no alarm");
			// The player leaves first, so the robot's alert can come only from the alarm, not from
			// sight.
			Teleport(0f, -40f);
			Assert.True(Play.WaitUntil(() => robot.IsAlert, 6f), "the robot did not answer the alarm");
		}

		// The panel turns the lasers at (2,14) off too (Normal: alarm zones are off on Easy), and they come back on after
		// the deactivation time.
		[Fact]
		public void ThePanelDisablesTheAlarmZoneForAWhile()
		{
			var director = Play.Round("Normal");
			var zone = GameObject.Find("AlarmZone");
			var alarm = zone.GetComponent<AudioSource>();
			Teleport(-25f, -17f);
			Play.Wait(0.5f);
			Play.Do("click ButtonInteract");
			Teleport(zone.transform.position);
			Play.Wait(0.5f);
			Assert.False(alarm.isPlaying, "disabled lasers raised the alarm");

			Teleport(0f, -40f);
			FastForward(director.GameSettings.Security.DeactivationDuration + 1f);
			Assert.True(zone.transform.Find("Lasers").gameObject.activeSelf, "the lasers stay off");
			Teleport(zone.transform.position);
			Assert.True(alarm.isPlaying, "no alarm");
		}

		// With time a calm robot walks to the emote point at (20,40) and shows its bubble there, hidden again when done.
		[Fact]
		public void RobotEmotesAtTheEmotePointWithItsBubble()
		{
			var director = Play.Round("Easy");
			var robot = director.Enemies.Single();
			var point = Play.Find<EmotePoint>().Position;
			var bubble = robot.GetComponentInChildren<EmoteHUDControl>(true).gameObject;

			// 320 s of game time at four times the speed, about 80 s of real time.
			Assert.True(FastForward(320f, () => bubble.activeInHierarchy), "no emote");
			Assert.True(Flat(robot.Position - point) < 1f, "emote away from the point, at " + robot.Position);
			Assert.True(Play.WaitUntil(() => !bubble.activeInHierarchy, 6f), "the bubble stays");
		}

		// While a robot chases: the alert frame and the pursuit music; both end when the chase does.
		[Fact]
		public void PursuitShowsTheAlertAndPlaysPursuitMusic()
		{
			var director = Play.Round("Easy");
			var robot = director.Enemies.Single();
			var frame = Play.Find<HUDAlertControl>().transform.Find("Frame").gameObject;
			var music = director.AudioManager.Music;
			Assert.False(frame.activeSelf);
			Assert.Equal("Music.Level", music.clip.name);

			Teleport(robot.Position + robot.transform.forward * 10f);
			Play.Wait(0.5f);
			Assert.True(frame.activeSelf, "no alert while chased");
			Assert.Equal("Music.Pursuit", music.clip.name);

			Teleport(0f, -40f);
			Play.Wait(3.5f);
			Assert.False(robot.IsPursuit);
			Assert.False(frame.activeSelf);
			Assert.Equal("Music.Level", music.clip.name);
		}

		#region Rules

		// Sight (AIConfig: 20 m, 45° cone, line of sight). The robot looks -z: from (-35,-2) over open ground, and from
		// (-25,-2) toward the door at (-25,-10).
		[Fact]
		public void SightNeedsRangeAngleAndAClearLine()
		{
			var director = Play.Round("Easy");
			var robot = director.Enemies.Single();
			var open = new Vector3(-35f, 0f, -2f);

			// Each case places the robot at the given eyes facing -z. 21 m straight ahead is past
			// the 20 m range. (5,-10) is about 27° off the axis. (2,-8) is about 14° off. At
			// (-25,-14) the door at (-25,-10) stands between them.
			Assert.False(Sees(robot, open, 0f, -21f), "seen beyond sight range");
			Assert.False(Sees(robot, open, 5f, -10f), "seen outside the sight angle");
			Assert.False(Sees(robot, open, 0f, 10f), "seen from behind");
			Assert.False(Sees(robot, new Vector3(-25f, 0f, -2f), 0f, -12f), "seen through the door");
			Assert.True(Sees(robot, open, 2f, -8f), "not seen within range, angle and line");
		}

		// A crouching player is aimed at low: crouched in the crouch zone at (20,-22) behind a low wall he is not seen;
		// standing behind the same wall out of the zone he is.
		[Fact]
		public void CrouchedPlayerBehindLowCoverIsNotSeen()
		{
			var director = Play.Round("Easy");
			var robot = director.Enemies.Single();
			var wall = new GameObject("LowWall");
			// The wall is 0.9 m high (centred at 0.45) and spans x 15..25 at z -22.8. It stands
			// between the player at z -22 and the robot at z -30, for both x 20 and x 24.
			wall.transform.position = new Vector3(20f, 0.45f, -22.8f);
			wall.AddComponent<BoxCollider>().size = new Vector3(10f, 0.9f, 0.2f);

			Teleport(20f, -22f);
			Assert.True(Play.Player.IsCrouching);
			Assert.False(SeesFrom(robot, new Vector3(20f, 0f, -30f)), "crouched player seen over low cover");

			Teleport(24f, -22f);
			Assert.False(Play.Player.IsCrouching);
			Assert.True(SeesFrom(robot, new Vector3(24f, 0f, -30f)), "standing player not seen over low cover");
		}

		// A player hidden in the wardrobe at (4,4) and not moving is not seen by a robot 8 m off; out of it he is.
		[Fact]
		public void HiddenPlayerIsNotSeen()
		{
			var director = Play.Round("Easy");
			var robot = director.Enemies.Single();
			// Stands in front of the wardrobe at (4,4). The robot is later placed 8 m south of
			// this spot.
			Teleport(4f, 2.4f);
			Play.Wait(0.5f);
			Play.Do("click ButtonInteract");
			Assert.True(Play.Player.IsHidden);
			Assert.False(SeesFrom(robot, new Vector3(4f, 0f, -5.6f)), "hidden player seen");

			Play.Do("click ButtonInteract");
			Assert.False(Play.Player.IsHidden);
			Assert.True(SeesFrom(robot, new Vector3(4f, 0f, -5.6f)), "player out of hiding not seen");
		}

		// Hearing (AIConfig.HearingRange 60 m): robots within range hear the noise maker at (0,-16); beyond it only
		// the nearest robot does. Both robots stand north of it facing away.
		[Theory]
		[InlineData(50f, 55f, true, true)]
		[InlineData(50f, 70f, true, false)]
		[InlineData(65f, 70f, true, false)]
		public void RobotsHearNoiseWithinRangeOrWhenNearest(float first, float second, bool firstHears, bool secondHears)
		{
			var director = Play.Round("Normal");
			// The first robot stands first metres north of the noise and the second stands second
			// metres north, 3 m aside. Row 3 puts both beyond 60 m, yet the nearer one still
			// hears.
			PlaceRobot(director.Enemies[0], new Vector3(0f, 0f, -16f + first), Vector3.forward);
			PlaceRobot(director.Enemies[1], new Vector3(3f, 0f, -16f + second), Vector3.forward);
			Teleport(0f, -16f);
			Play.Wait(0.1f);
			// A heard noise shows as a target of type Object.
			Assert.Equal(firstHears, director.Enemies[0].Targets.Target.Type == ETargetType.Object);
			Assert.Equal(secondHears, director.Enemies[1].Targets.Target.Type == ETargetType.Object);
		}

		// What a robot sees and loses is kept as facts from a shared pool; once forgotten (VisualTargetLifetime) each
		// goes back to the pool, so the pool's facts in use are as many as before.
		[Fact]
		public void ForgottenFactsGoBackToThePool()
		{
			var director = Play.Round("Easy");
			var robot = director.Enemies.Single();
			// The static private pool list is read through reflection; GetValue(null) because the
			// field is static.
			var used = (System.Collections.IList)typeof(FactsManager).GetField("m_FactUsed", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
			int before = used.Count;
			for (int i = 0; i < 3; i++)
			{
				Teleport(0f, -22f);
				Assert.True(SeesFrom(robot, new Vector3(0f, 0f, -30f)), "not seen");
				Teleport(0f, 40f);
				Play.Wait(0.1f);
			}
			Teleport(0f, -40f);
			PlaceRobot(robot, new Vector3(0f, 0f, 80f), Vector3.forward);
			// With the robot 80 m off and the player away, no new facts are made, so the count can
			// only fall back to before.
			Assert.True(FastForward(robot.AIConfig.VisualTargetLifetime + 5f, () => used.Count == before), (used.Count - before) + " facts never returned");
		}

		// AIStateMachine keeps the last valid state: idle when calm, pursuit of a player in sight, attack (the catch)
		// once he is within CatchRange.
		[Fact]
		public void StateChoice_IdleWhenCalm_PursuitInSight_AttackInCatchRange()
		{
			var director = Play.Round("Easy");
			var robot = director.Enemies.Single();
			Assert.Equal("IdleState", State(robot));

			PlaceRobot(robot, new Vector3(0f, 0f, 30f), Vector3.back);
			// One metre outside CatchRange gives pursuit; 0.5 m inside gives attack.
			Teleport(0f, 30f - robot.AIConfig.CatchRange - 1f);
			Play.Wait(0.1f);
			Assert.Equal("PursuitState", State(robot));

			Teleport(0f, 30f - robot.AIConfig.CatchRange + 0.5f);
			Play.Wait(0.1f);
			Assert.Equal("AttackState", State(robot));
			Assert.True(Play.Player.IsParalyzed);
		}

		#endregion

		#region Helpers

		private static string State(Enemy robot)
		{
			// CurrentState is a dotted name; only its last part is compared.
			return robot.GetComponent<AIStateMachine>().CurrentState.Split('.').Last();
		}

		// Lets game time pass four times faster per frame (fewer frames), until the condition holds or the time is up.
		private static bool FastForward(float seconds, Func<bool> condition = null)
		{
			// Time.timeScale is global, so the finally puts it back to 1 even when WaitUntil
			// throws. Otherwise later tests would run fast.
			Time.timeScale = 4f;
			try
			{
				// The time limit is divided by 4 to match the scale: 320 s of game time takes 80 s
				// of wait. With no condition this waits the whole time and returns false.
				return Play.WaitUntil(condition ?? (() => false), seconds / 4f, 0.5f);
			}
			finally
			{
				Time.timeScale = 1f;
			}
		}

		private static void Teleport(float x, float z)
		{
			Play.Teleport(x, z);
		}

		private static void Teleport(Vector3 position)
		{
			Play.Teleport(position.x, position.z);
		}

		private static void PlaceRobot(Enemy robot, Vector3 position, Vector3 forward)
		{
			// The agent is warped along with the transform. Moving only the transform would leave
			// the NavMeshAgent at its old spot.
			robot.NavMeshAgent.Warp(position);
			robot.SetPositionAndRotation(position, forward);
		}

		private static float Flat(Vector3 v)
		{
			return new Vector3(v.x, 0f, v.z).magnitude;
		}

		// Robot at eyes facing -z, player at (eyes.x + dx, eyes.z + dz): does the robot's sight take him as its target?
		private static bool Sees(Enemy robot, Vector3 eyes, float dx, float dz)
		{
			PlaceRobot(robot, eyes, Vector3.back);
			Teleport(eyes.x + dx, eyes.z + dz);
			Play.Wait(0.1f);
			// Asks the eyes' target, not the AI state, so only sight is tested.
			return robot.Sensors.Eyes.Target == Play.Player;
		}

		// Robot at a place facing +z, the player where he is.
		private static bool SeesFrom(Enemy robot, Vector3 place)
		{
			PlaceRobot(robot, place, Vector3.forward);
			Play.Wait(0.1f);
			return robot.Sensors.Eyes.Target == Play.Player;
		}

		// Puts the player in the camera's trigger (it follows the camera's scan) and lets it notice him.
		private static void EnterCameraView(SecurityCamera camera)
		{
			Teleport(camera.GetComponentInChildren<Trigger>().transform.position);
			Play.Wait(0.2f);
		}

		#endregion
	}
}
