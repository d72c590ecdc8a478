/*
 * Builds the three scenes in code. Register maps the names StartScene, Vankovka and InGameScreen
 * to builder methods. Each builder creates a root object and fills it with the components and
 * named children the game code expects. It sets private serialized fields through Make.Set, then
 * calls Make.Serialize on the root so empty strings, arrays and lists stand where nulls would be,
 * as in a saved scene. The level takes components from the Effect, Money and Trap prefab
 * templates, so Prefabs.Register must run before its builder does; GameHost.Start registers
 * prefabs first. Helpers such as Spawn, ItemSpot, Interactive, Zone and Robot each create one
 * object to a fixed pattern of collider, layer and fields.
 */
using System;
using Game;
using Game.GUI;
using Game.Gameplay;
using Game.Gameplay.AI;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.Make;

namespace Host
{
	// The three scenes the code names, each the smallest object graph the code looks up (notes/jobs.md §2):
	// every component found by type, every child found by name, every serialized value a job reads.
	public static class Scenes
	{
		/// <summary>
		/// Only records the builders under their names; nothing is built until a scene of that name
		/// is loaded.
		/// </summary>
		public static void Register()
		{
			UnityEngine.SceneManagement.SceneManager.RegisterBuilder("StartScene", BuildStartScene);
			UnityEngine.SceneManagement.SceneManager.RegisterBuilder("Vankovka", BuildLevel);
			UnityEngine.SceneManagement.SceneManager.RegisterBuilder("InGameScreen", BuildInGameScreen);
		}

		#region StartScene

		public static void BuildStartScene()
		{
			// Everything except the EventSystem hangs under this root, so the final Serialize
			// reaches every game component of the scene.
			var root = Go("SceneManager", null, 0f, 0f, 0f, typeof(Game.SceneManager));

			// the loading screen template that Game.SceneManager copies (kept inactive)
			var loading = Ui("LoadingScreen", root, typeof(Canvas), typeof(LoadingScreen));
			Ui("TextTouchToStart", loading, typeof(Text));
			Ui("ImageTouchToStart", loading, typeof(Image));
			var progress = Ui("ProgressPanel", loading);
			Ui("TextProgress", progress, typeof(Text));
			Ui("ImageProgressBar", progress, typeof(Image));
			loading.SetActive(false);

			var startScene = Go("StartScene", root, 0f, 0f, 0f, typeof(StartScene));
			var frontend = Ui("Frontend", startScene, typeof(AudioSource), typeof(Canvas), typeof(Frontend));
			// StartScreen is internal to the game assembly
			Ui("StartScreen", frontend, typeof(LoadingScreen).Assembly.GetType("Game.GUI.StartScreen", true));

			var startView = Ui("StartView", frontend, typeof(StartView));
			Buttons(startView, "ButtonStart", "ButtonStore", "ButtonRateUs", "ButtonInstagram", "ButtonTwitter", "ButtonFacebook", "ButtonYouTube");

			var difficulties = Ui("DifficultySelectionView", frontend, typeof(DifficultySelectionView));
			// DifficultySelectionView also has a ButtonStart, like StartView; click picks the
			// first active one, so only one of these views should be open when ButtonStart is
			// clicked.
			Buttons(difficulties, "ButtonStart", "ButtonBack");
			foreach (EDifficulty difficulty in new[] { EDifficulty.Practice, EDifficulty.Easy, EDifficulty.Normal, EDifficulty.Hard })
			{
				// Object names come from the enum member names, for example DifficultyPractice and
				// DifficultyHard.
				var item = Ui("Difficulty" + difficulty, difficulties, typeof(Image), typeof(Toggle), typeof(DifficultyItem));
				Set(Get<DifficultyItem>(item), "m_Difficulty", difficulty);
				// The text id is 2000 plus the difficulty's integer value, giving each of the four
				// labels its own id.
				Set(Ui("TextLabel", item, typeof(LocalizedText)).GetComponent<LocalizedText>(), "m_TextID", 2000 + (int)difficulty);
				Ui("ImageHighlightPanel", item, typeof(Image));
				Ui("TextRobotsCounter", item, typeof(Text));
				Ui("TextGiftsCounter", item, typeof(Text));
			}

			Buttons(Ui("RateUsView", frontend, typeof(RateUsView)), "ButtonLater", "ButtonRateUs");
			Ui("InAppPuchasesView", frontend, typeof(InAppPuchasesView));

			// The Frontend's default view is the StartView component built above, so the StartView
			// must exist before this Set.
			Set(Get<Frontend>(frontend), "m_DefaultView", Get<StartView>(startView));

			// Created without a parent, so Serialize(root) does not reach it; the host's pointer
			// events pass EventSystem.current, which this object provides.
			Go("EventSystem", null, 0f, 0f, 0f, typeof(EventSystem));

			Serialize(root);
		}

		#endregion

		#region Vankovka

		// The level on a plane (x right, z ahead; the player spawns at the origin facing +z). Walk area, north:
		//   player spawn (0,0); wish spots: Teddy (0,4), Vase (-4,4), Watch (-8,4); Hammer (-12,4); Key (-16,4);
		//   Radar (-20,4), DecoyKit (-24,4) (forced); coins (12,4) (14,4) (16,4); wardrobe (4,4); exit (8,4);
		//   alarm zone (lasers, 2x2) (2,14); robot spawn (0,34) facing -z, patrolling to (0,44) and back; from Normal a
		//   second robot at (-12,34) patrolling to (-12,44), on Hard a third at (12,34) to (12,44); emote point (20,40).
		// Every other level object stands south of the spawn, off the walk (x from -25 to 30, 5 apart):
		//   z -10: door, locked chest (key), animated object, cannon, car ride, hanging object, poker table, rocket launch
		//          (blocks the watch), VIP shaft doors (key), remote switch (-> remote door at z -12), key listener;
		//   z -16: security panel, security camera (its trigger at z -13), boost machine, UFO, secret room, noise maker,
		//          hanging noise maker, pushable box;
		//   z -22: scare trap (-> scary doll, falling shelf at z -26), teleport zone (-> point at z -30), script activator
		//          (-> NPC spawn at z -26), on-demand robot trigger (-> spawn at z -28), moving platform, game zone with the
		//          dungeon (hanging body), crouch zone, hiding place (area spot), hiding box.
		public static void BuildLevel()
		{
			// GameScene sits on the root and GameplayDirector on its child; the director starts on
			// Easy, so only RobotSpawn is on until the difficulty changes.
			var scene = Go("Scene", null, 0f, 0f, 0f, typeof(GameScene));
			var gd = Go("GameplayDirector", scene, 0f, 0f, 0f, typeof(GameplayDirector));
			Set(Get<GameplayDirector>(gd), "m_InitialDifficulty", EDifficulty.Easy);

			Managers(gd);
			// Placed outside the scene root at a height of 1.6, the same height as the player
			// prefab's CameraHolder.
			var camera = Go("Main Camera", null, 0f, 1.6f, 0f, typeof(Camera));
			camera.tag = "MainCamera";

			// spawn points and waypoints
			Spawn<PlayerSpawnPoint>(gd, "PlayerSpawn", 0f, 0f, "Agent.Player");
			// The first robot spawn is parented directly to the director, so it is present at
			// every difficulty.
			Robot(gd, "RobotSpawn", 0f);
			// more robots from Normal (2) and on Hard (3): their spawn points are on or off by difficulty
			Robot(DifficultyItem(gd, "NormalAndHarder", EDifficulty.Normal, EDifficulty.Hard), "Robot2Spawn", -12f);
			Robot(DifficultyItem(gd, "HardOnly", EDifficulty.Hard, EDifficulty.Hard), "Robot3Spawn", 12f);
			var emote = Go("EmotePoint", gd, 20f, 0f, 40f, typeof(EmotePoint)).GetComponent<EmotePoint>();
			// Duration and reuse time are FloatRanges, so each chat emote lasts 3 to 5 s and waits
			// 20 to 40 s before it is reused.
			Set(emote, "m_Data", new EmoteData { EmoteID = "Emote.Chat", Duration = new FloatRange(3f, 5f), ReuseTime = new FloatRange(20f, 40f) });

			ItemSpot<ItemSpawnPoint>(gd, "SpotTeddy", 0f, 4f, "Item.Teddy");
			ItemSpot<ItemSpawnPoint>(gd, "SpotVase", -4f, 4f, "Item.Vase");
			ItemSpot<ItemSpawnPoint>(gd, "SpotWatch", -8f, 4f, "Item.Watch");
			ItemSpot<InventoryItemSpawnPoint>(gd, "SpotHammer", -12f, 4f, "InventoryItem.Hammer");
			ItemSpot<InventoryItemSpawnPoint>(gd, "SpotKey", -16f, 4f, "InventoryItem.Key");
			// Radar and DecoyKit also set m_ForceSpawn on their spots; the other spots keep the
			// default.
			Set(ItemSpot<InventoryItemSpawnPoint>(gd, "SpotRadar", -20f, 4f, "InventoryItem.Radar"), "m_ForceSpawn", true);
			Set(ItemSpot<InventoryItemSpawnPoint>(gd, "SpotDecoyKit", -24f, 4f, "InventoryItem.DecoyKit"), "m_ForceSpawn", true);
			for (int i = 0; i < 3; i++)
			{
				// Coin spots are placed at x = 12 + 2i, which gives 12, 14 and 16, and are named
				// SpotCoin1 to SpotCoin3.
				ItemSpot<InventoryItemSpawnPoint>(gd, "SpotCoin" + (i + 1), 12f + 2f * i, 4f, "InventoryItem.Coin");
			}

			// the hiding place and the exit of the walk
			var wardrobe = Interactive<HidingInteractiveObject>(gd, "Wardrobe", 4f, 4f, 5002);
			// The wardrobe's camera holder is at 1.6, the same eye height as the player's, and the
			// HidingMark with its Model child floats above the wardrobe at 2.5.
			Set(wardrobe, "m_CameraHolder", Go("CameraHolder", wardrobe.gameObject, 0f, 1.6f, 0f).transform);
			var mark = Go("HidingMark", wardrobe.gameObject, 0f, 2.5f, 0f, typeof(Animator), typeof(HidingMark));
			Go("Model", mark);
			Interactive<ExitInteractiveObject>(gd, "Exit", 8f, 4f, 5001);

			LevelObjects(gd);

			// Serialize runs after LevelObjects, so null fields on the level objects are filled as
			// well.
			Serialize(scene);
		}

		private static void Managers(GameObject gd)
		{
			var managers = Go("Managers", gd);
			Go("SpawnManager", managers, 0f, 0f, 0f, typeof(SpawnManager));
			Go("WaypointsManager", managers, 0f, 0f, 0f, typeof(WaypointsManager));
			Go("EmotesManager", managers, 0f, 0f, 0f, typeof(EmotesManager));

			var audio = Go("AudioManager", managers, 0f, 0f, 0f, typeof(AudioManager)).GetComponent<AudioManager>();
			// Each child AudioSource is stored in the field "m_" plus the child's name, for
			// example Music into m_Music. Renaming either side makes Set throw
			// MissingFieldException.
			foreach (var source in new[] { "Music", "Interactives", "Effects", "BackgroundShaft" })
			{
				Set(audio, "m_" + source, Go(source, audio.gameObject, 0f, 0f, 0f, typeof(AudioSource)).GetComponent<AudioSource>());
			}
			audio.Music.clip = Clip("Music.Level");
			audio.Music.loop = true;
			Set(audio, "m_PursuitMusic", Clip("Music.Pursuit"));

			// These three managers take components from prefab templates that are in no scene. If
			// Prefabs.Register has not run, Prefabs.Money, Prefabs.Effect or Prefabs.Trap is null
			// and Get throws.
			Set(Go("MoneyManager", managers, 0f, 0f, 0f, typeof(MoneyManager)).GetComponent<MoneyManager>(), "m_Prefab", Get<Money>(Prefabs.Money));
			// EffectManager's field is named Prefabs, without the m_ prefix the other managers
			// use.
			Set(Go("EffectManager", managers, 0f, 0f, 0f, typeof(EffectManager)).GetComponent<EffectManager>(), "Prefabs", new[] { Get<GameplayEffect>(Prefabs.Effect) });
			Set(Go("TrapsManager", managers, 0f, 0f, 0f, typeof(TrapsManager)).GetComponent<TrapsManager>(), "m_Prefabs", new[] { Get<Trap>(Prefabs.Trap) });
		}

		// One of each level object whose job notes/jobs.md §1 E-G lists, south of the spawn.
		private static void LevelObjects(GameObject gd)
		{
			// One effect template component is shared by the poker table, the key listener and the
			// other users below.
			var effect = Get<GameplayEffect>(Prefabs.Effect);

			// row z = -10: interactive objects
			var door = Interactive<OpenableInteractiveObject>(gd, "Door", -25f, -10f, 5000);
			Set(door, "m_IsResetable", true);
			var chest = Interactive<OpenableInteractiveObject>(gd, "LockedChest", -20f, -10f, 5000);
			// The chest gets its OffMeshLink here, before m_ControlOffMeshLink is set to true.
			chest.gameObject.AddComponent<OffMeshLink>();
			Set(chest, "m_ActivationItemID", "InventoryItem.Key");
			Set(chest, "m_ControlOffMeshLink", true);
			Set(Interactive<AnimatedInteractiveObject>(gd, "AnimatedObject", -15f, -10f), "m_Duration", 2f);
			var cannon = Interactive<CannonInteractiveObject>(gd, "Cannon", -10f, -10f);
			var car = Interactive<CarRideInteractiveObject>(gd, "CarRide", -5f, -10f);
			Set(car, "m_CameraHolder", Go("CameraHolder", car.gameObject, 0f, 1.2f, 0f).transform);
			Set(car, "m_Duration", 5f);
			var hanging = Interactive<HangingInteractiveObject>(gd, "HangingObject", 0f, -10f);
			hanging.gameObject.AddComponent<Rigidbody>().isKinematic = true;
			var poker = Interactive<PokerTableInteractiveObject>(gd, "PokerTable", 5f, -10f);
			Set(poker, "m_RewardItemID", "InventoryItem.Coin");
			Set(poker, "m_Effect", effect);
			Set(poker, "m_EffectPosition", Go("EffectPosition", poker.gameObject, 0f, 1f, 0f).transform);
			Set(poker, "m_FinishAfterActivation", true);
			var rocket = Interactive<RocketLaunchControl>(gd, "RocketLaunch", 10f, -10f, 5007);
			Set(rocket, "m_BlockingItem", "Item.Watch");
			Set(rocket, "m_FinishAfterActivation", true);
			// The countdown clips are listed in the order 3, 2, 1.
			Set(rocket, "m_CountdownSounds", Sounds("Rocket.3", "Rocket.2", "Rocket.1"));
			Set(rocket, "m_LaunchVoice", Clip("Rocket.Launch"));
			Set(rocket, "m_Explosion", Clip("Rocket.Explosion"));
			var vip = Interactive<VIPShaftDoorsInteractiObject>(gd, "VIPShaftDoors", 15f, -10f, 5000);
			Set(vip, "m_ActivationItemID", "InventoryItem.Key");
			// The remote door stands 2 units behind its switch, at z -12, and is flagged as
			// remotely controlled; the switch below lists it in m_RemotelyControlledItems.
			var remoteDoor = Interactive<OpenableInteractiveObject>(gd, "RemoteDoor", 20f, -12f, 5000);
			Set(remoteDoor, "m_IsRemotelyControledItem", true);
			var remoteSwitch = Interactive<InteractiveObject>(gd, "RemoteSwitch", 20f, -10f);
			Set(remoteSwitch, "m_RemotelyControlledItems", new InteractiveObject[] { remoteDoor });
			var listener = Interactive<PickupListenerInteractiveObject>(gd, "KeyListener", 25f, -10f);
			Set(listener, "m_ActivationItemID", "InventoryItem.Key");
			var light = Go("Light", listener.gameObject, 0f, 2f, 0f);
			// The light is created inactive and given to the listener through m_ObjectsToActivate.
			light.SetActive(false);
			Set(listener, "m_ObjectsToActivate", new[] { light });
			Set(listener, "m_ActivationEffect", new GameplayEffectData { Effect = effect });

			// row z = -16: security, machines, secrets, noise makers, alarm zone
			Interactive<SecurityControlInteractiveObject>(gd, "SecurityPanel", -25f, -16f, 5004);
			// The security camera is mounted 3 units up; its sensors and trigger hang under a
			// Rotator child.
			var securityCamera = Go("SecurityCamera", gd, -20f, 3f, -16f, typeof(AudioSource), typeof(SecurityCamera));
			Get<AudioSource>(securityCamera).clip = Clip("Camera.Alarm");
			var rotator = Go("Rotator", securityCamera);
			Set(Get<SecurityCamera>(securityCamera), "m_Rotator", rotator.transform);
			Set(Get<SecurityCamera>(securityCamera), "m_SensorActive", Go("SensorActive", rotator));
			Set(Get<SecurityCamera>(securityCamera), "m_SensorPassive", Go("SensorPassive", rotator));
			// The local offset (0, -3, 3) under the rotator at the camera's position puts the
			// trigger at world (-20, 0, -13). Box centres it at half its height, so the trigger
			// spans y 0 to 2.
			var cameraTrigger = Go("Trigger", rotator, 0f, -3f, 3f);
			Box(cameraTrigger, 3f, 2f, 4f, true);
			cameraTrigger.AddComponent<Trigger>();
			var boost = Interactive<BoostMachineInteractiveObject>(gd, "BoostMachine", -15f, -16f, 5003);
			Set(boost, "BoosterID", "Booster.Speed");
			Set(boost, "m_RequiredItemID", "InventoryItem.Coin");
			// Two coins are required, and three coin spots exist on the walk, so the machine can
			// be paid in one run.
			Set(boost, "m_ItemsRequired", 2);
			Set(boost, "m_Effect", Go("Glow", boost.gameObject, 0f, 2f, 0f));
			var ufo = Interactive<InteractiveObject>(gd, "UFO", -10f, -16f);
			Set(ufo, "m_FinishAfterActivation", true);
			Set(ufo.gameObject.AddComponent<UFOObject>(), "m_Sound", Clip("UFO"));
			Zone<SecretRoomTrigger>(gd, "SecretRoom", -5f, -16f);
			// The noise makers use 1 × 1 trigger zones instead of the default 2 × 2.
			var noise = Zone<NoiseMakingItem>(gd, "NoiseMaker", 0f, -16f, 1f);
			noise.gameObject.AddComponent<AudioSource>();
			Set(noise, "m_Sounds", Sounds("Noise.Bell"));
			var hangingNoise = Zone<HangingNoiseMakingItem>(gd, "HangingNoiseMaker", 5f, -16f, 1f);
			hangingNoise.gameObject.AddComponent<Rigidbody>().isKinematic = true;
			hangingNoise.gameObject.AddComponent<AudioSource>();
			Set(hangingNoise, "m_Sounds", Sounds("Noise.Crash"));
			// Unlike the kinematic bodies elsewhere, the pushable box has a non-kinematic
			// Rigidbody on a solid 1 × 1 × 1 box.
			var pushable = Go("PushableBox", gd, 10f, 0f, -16f, typeof(AudioSource), typeof(PushableItem));
			Box(pushable, 1f, 1f, 1f);
			pushable.AddComponent<Rigidbody>();
			Set(Get<PushableItem>(pushable), "m_Sound", Clip("Push"));
			// This zone stands on the walk at (2, 14), between the spawn and the robots at z 34,
			// not in the rows south of the spawn.
			var alarm = Zone<AttractiveZone>(gd, "AlarmZone", 2f, 14f);
			alarm.gameObject.AddComponent<AudioSource>();
			Set(alarm, "m_Sounds", Sounds("Alarm"));
			Set(alarm, "m_CanBeDisabled", true);
			Set(alarm, "m_Duration", 10f);
			Set(alarm, "m_SensorActive", Go("Lasers", alarm.gameObject));

			// row z = -22: scare trap, teleport, scripted NPC, on-demand robot, zones, hiding spots
			var scary = Go("ScaryDoll", gd, -22f, 0f, -26f, typeof(Animator), typeof(AudioSource), typeof(AnimatedScaryObject));
			Set(Get<AnimatedScaryObject>(scary), "m_Duration", new FloatRange(2f, 3f));
			Set(Get<AnimatedScaryObject>(scary), "m_Sounds", new ScaryObject.Sounds { m_ActivationSound = Clip("Scary.Doll") });
			var physical = Go("FallingShelf", gd, -28f, 0f, -26f, typeof(PhysicalScaryObject));
			physical.AddComponent<Rigidbody>().isKinematic = true;
			// The ForcePoint sits 1 up and 1 forward of the shelf's origin on its kinematic body.
			Go("ForcePoint", physical, 0f, 1f, 1f, typeof(ForcePoint));
			var scare = Zone<ScareTrap>(gd, "ScareTrap", -25f, -22f);
			scare.gameObject.AddComponent<AudioSource>();
			Set(scare, "m_Sounds", Sounds("Scare"));
			Set(scare, "m_FinishAfterActivation", true);
			// Both scary objects go in as a ScaryObject array, so the trap's list holds the
			// animated and the physical kind together.
			Set(scare, "m_ObjectsToActivation", new ScaryObject[] { Get<AnimatedScaryObject>(scary), Get<PhysicalScaryObject>(physical) });
			var teleport = Zone<TeleportZone>(gd, "TeleportZone", -15f, -22f);
			teleport.gameObject.AddComponent<AudioSource>();
			// The single teleport destination is parented to the director at (-15, -30), 8 units
			// south of the zone.
			Set(teleport, "m_Destinations", new[] { Go("TeleportPoint", gd, -15f, 0f, -30f, typeof(TeleportPoint)).GetComponent<TeleportPoint>() });
			Set(teleport, "m_ActivatedSound", Clip("Teleport"));

			var npcSpawn = Spawn<NPCSpawnPoint>(gd, "NPCSpawn", -5f, -26f, "Agent.NPC");
			var npcTarget = Go("NPCTarget", gd, -8f, 0f, -28f);
			// The NPC script has three commands in order: go to NPCTarget at speed 1.5 with
			// Duration -1, idle for 2, then despawn.
			Set(npcSpawn, "m_ScriptData", new AIScriptDataList { Data = new[] {
				new AIScriptCommandData { Type = ECommandType.GoTo, Destination = npcTarget.transform, Speed = 1.5f, Duration = -1f },
				new AIScriptCommandData { Type = ECommandType.Idle, Duration = 2f },
				new AIScriptCommandData { Type = ECommandType.Despawn } } });
			var activator = Zone<ScriptActivator>(gd, "ScriptActivator", -5f, -22f);
			Set(activator, "m_SpawnPoints", new[] { npcSpawn });
			// m_MaxActivations is 1, and the activator lists only the one NPC spawn.
			Set(activator, "m_MaxActivations", 1);

			var onDemand = Spawn<EnemySpawnPoint>(gd, "OnDemandRobotSpawn", 0f, -28f, "Agent.Robot");
			// The spawn is flagged on demand; the RobotTrigger zone 6 units north refers to it
			// through m_SpawnPoint.
			Set(onDemand, "m_IsOnDemand", true);
			Set(Zone<TriggerAgentSpawn>(gd, "RobotTrigger", 0f, -22f), "m_SpawnPoint", onDemand);

			Zone<AttachTransformZone>(gd, "MovingPlatform", 10f, -22f);
			// the dungeon is culled by its game zone: inactive until the player is inside the zone's bounds
			var zone = Go("GameZone", gd, 15f, 0f, -22f, typeof(GameZone));
			// The bounds are 6 × 4 × 6 around a zero centre, which gives extents of 3, 2 and 3.
			Set(Get<GameZone>(zone), "m_Bounds", new Bounds(Vector3.zero, new Vector3(6f, 4f, 6f)));
			var dungeon = Zone<DungeonAnimatedZone>(zone, "DungeonZone", 0f, 0f, 4f);
			var body = Go("HangingBody", dungeon.gameObject, 0f, 2f, 0f, typeof(Animator), typeof(HangingBody));
			Box(body, 0.5f, 1f, 0.5f, true);
			// The dungeon is deactivated only after its children are built; Serialize still
			// reaches it because Make.Serialize includes inactive children.
			dungeon.gameObject.SetActive(false);
			Zone<CrouchZone>(gd, "CrouchZone", 20f, -22f);

			var place = Zone<HidingPlace>(gd, "HidingPlace", 25f, -22f);
			// The hiding place carries the tag HidingPlace in addition to its component.
			place.gameObject.tag = "HidingPlace";
			Set(place, "m_CameraHolder", Go("CameraHolder", place.gameObject, 0f, 1f, 0f).transform);
			var box = Go("HidingBox", gd, 30f, 0f, -22f, typeof(Animator));
			Box(box, 1f, 1f, 1f);
			// Two BoxColliders: a solid 1-unit cube spanning y 0 to 1, and a 2-unit trigger
			// spanning y 0 to 2, both standing on the origin.
			Box(box, 2f, 2f, 2f, true);
			var hidingBox = box.AddComponent<HidingBox>();
			Set(hidingBox, "m_CameraHolder", Go("CameraHolder", box, 0f, 0.8f, 0f).transform);
			Set(hidingBox, "m_UsingState", Go("UsingState", box));
			Set(hidingBox, "m_PlacedState", Go("PlacedState", box));
			Set(hidingBox, "m_Sound", Clip("Box"));
		}

		/// <summary>
		/// Wraps children in a DifficultyControlledItem with the given minimum and maximum
		/// difficulty.
		/// </summary>
		private static GameObject DifficultyItem(GameObject parent, string name, EDifficulty min, EDifficulty max)
		{
			var item = Go(name, parent, 0f, 0f, 0f, typeof(DifficultyControlledItem));
			Set(Get<DifficultyControlledItem>(item), "m_MinDifficulty", min);
			Set(Get<DifficultyControlledItem>(item), "m_MaxDifficulty", max);
			return item;
		}

		// A robot spawn at (x,34) facing -z that patrols between (x,44) and (x,34).
		private static void Robot(GameObject parent, string name, float x)
		{
			// Waypoint A lies 10 units ahead of the spawn along -z and B is the spawn spot itself.
			// Both are parented like the spawn, so a difficulty wrapper controls them too.
			var spawn = Spawn<EnemySpawnPoint>(parent, name, x, 34f, "Agent.Robot");
			spawn.transform.forward = Vector3.back;
			Set(spawn, "m_PatrolWaypoints", new[] {
				Go(name + "PatrolA", parent, x, 0f, 44f, typeof(PatrolWaypoint)).GetComponent<PatrolWaypoint>(),
				Go(name + "PatrolB", parent, x, 0f, 34f, typeof(PatrolWaypoint)).GetComponent<PatrolWaypoint>() });
		}

		private static T Spawn<T>(GameObject parent, string name, float x, float z, string agentID) where T : AgentSpawnPoint
		{
			// The point is a bare object on the ground; m_AgentID names the agent to spawn, such
			// as Agent.Robot.
			var spawn = Go(name, parent, x, 0f, z).AddComponent<T>();
			Set(spawn, "m_AgentID", agentID);
			return spawn;
		}

		// A spawn point reserved for one item (so every item has its own place).
		private static T ItemSpot<T>(GameObject parent, string name, float x, float z, string itemID) where T : SpawnPoint
		{
			var spot = Go(name, parent, x, 0f, z).AddComponent<T>();
			// The allowed-items list always has exactly one id.
			Set(spot, "m_AllowedItems", new[] { itemID });
			return spot;
		}

		// An interactive object: its collider stands at eye height on layer Interaction.
		private static T Interactive<T>(GameObject parent, string name, float x, float z, int nameTextID = 0) where T : InteractiveObject
		{
			// AudioSource and Animator are added before T, so they already exist when T is added.
			var go = Go(name, parent, x, 0f, z, typeof(AudioSource), typeof(Animator));
			Layer(go, "Interaction");
			// The 1 × 2 × 1 box spans y 0 to 2 on layer Interaction.
			Box(go, 1f, 2f, 1f);
			var interactive = go.AddComponent<T>();
			// Objects built without a text id get 0.
			Set(interactive, "m_ItemNameTextID", nameTextID);
			return interactive;
		}

		// A trigger zone the player walks into.
		private static T Zone<T>(GameObject parent, string name, float x, float z, float size = 2f) where T : Component
		{
			var go = Go(name, parent, x, 0f, z);
			// Every zone is a 2-unit-tall trigger box, size × size wide, standing on its origin.
			Box(go, size, 2f, size, true);
			return go.AddComponent<T>();
		}

		#endregion

		#region InGameScreen

		public static void BuildInGameScreen()
		{
			// The root has only a RectTransform; the Canvas is on the Frontend child.
			var screen = Ui("Screen", null);
			var frontend = Ui("Frontend", screen, typeof(AudioSource), typeof(Canvas), typeof(Frontend));
			var hud = Ui("InGameScreen", frontend, typeof(InGameScreen));

			Buttons(Ui("HUDPause", hud, typeof(HUDPauseControl)), "ButtonPause");

			var wishes = Ui("HUDWishCounter", hud, typeof(TweenSequence), typeof(HUDWishCounterControl));
			Ui("TextCurrent", wishes, typeof(Text));
			Ui("TextMax", wishes, typeof(Text));
			// The exit icon starts inactive, unlike its sibling texts.
			Ui("IconExit", wishes, typeof(Image)).SetActive(false);
			Ui("ImageHint", wishes, typeof(Image), typeof(TweenTransforms));

			var lives = Ui("HUDLives", hud, typeof(HUDLivesControl));
			// Builds Life1 to Life4, so the host's hud line shows lives out of 4.
			for (int i = 1; i <= 4; i++)
			{
				var life = Ui("Life" + i, lives, typeof(HUDLifeItem));
				Ui("ImageFilled", life, typeof(Image));
				Ui("ImageEmpty", life, typeof(Image));
			}

			var alert = Ui("HUDAlert", hud, typeof(HUDAlertControl));
			Ui("ImageAlert", alert, typeof(Image));
			Ui("Frame", alert);

			var abilities = Ui("HUDAbilities", hud, typeof(HUDAbilitiesControl));
			var ability = Ui("HUDAbility", abilities, typeof(HUDAbilityControl));
			Buttons(ability, "ButtonAbility");
			Ui("Image", ability, typeof(Image));
			Ui("ImageFill", ability, typeof(Image));
			Set(Get<HUDAbilityControl>(ability), "m_TweenCooldownEnd", Ui("TweenCooldownEnd", ability, typeof(TweenSequence)).GetComponent<TweenSequence>());
			Set(Get<HUDAbilityControl>(ability), "m_TweenCanNotUse", Ui("TweenCanNotUse", ability, typeof(TweenSequence)).GetComponent<TweenSequence>());
			// The single HUDAbility is kept inactive after its children and tweens are attached.
			ability.SetActive(false);

			var radar = Ui("HUDRadar", hud, typeof(HUDRadar));
			var radarItem = Ui("HUDRadarItem", radar, typeof(TweenTransforms), typeof(HUDRadarItem));
			Ui("TextDistance", radarItem, typeof(Text));
			Set(Get<HUDRadarItem>(radarItem), "m_TweenStart", Get<TweenTransforms>(radarItem));
			// Start and end use the same TweenTransforms, and the end is a one-element array.
			Set(Get<HUDRadarItem>(radarItem), "m_TweenEnd", new[] { Get<TweenTransforms>(radarItem) });
			radarItem.SetActive(false);

			var boosts = Ui("HUDBoosts", hud, typeof(HUDBoostsControl));
			var boostItem = Ui("HUDBoostItem", Ui("Frame", boosts), typeof(TweenTransforms), typeof(HUDBoostItemControl));
			Ui("Image", boostItem, typeof(Image));
			Ui("TextTime", boostItem, typeof(Text));
			Set(Get<HUDBoostItemControl>(boostItem), "m_TweenShow", Get<TweenTransforms>(boostItem));
			// Show and hide use the same TweenTransforms; the boost item then starts inactive.
			Set(Get<HUDBoostItemControl>(boostItem), "m_TweenHide", Get<TweenTransforms>(boostItem));
			boostItem.SetActive(false);

			// The host's Hud method finds the coin counter by this exact name and reads its first
			// child Text, which is TextCoins.
			var coins = Ui("HUDCoinCounter", hud, typeof(HUDItemCounter));
			Set(Get<HUDItemCounter>(coins), "m_ItemID", "InventoryItem.Coin");
			Ui("Image", coins, typeof(Image));
			Ui("TextCoins", coins, typeof(Text));

			var interaction = Ui("HUDInteraction", hud, typeof(HUDInteractionControl));
			Buttons(interaction, "ButtonInteract");
			// Interaction and pickup each get their own HUDItemInfo and HUDHint, so those child
			// names appear twice in the screen.
			ItemInfo(interaction);
			Hint(interaction);

			var pickup = Ui("HUDPickup", hud, typeof(HUDPickupControl));
			Buttons(pickup, "ButtonPickup");
			ItemInfo(pickup);
			Hint(pickup);
			Set(Get<HUDPickupControl>(pickup), "m_InventoryItemSound", Clip("Pickup.Inventory"));
			Set(Get<HUDPickupControl>(pickup), "m_WishItemSound", Clip("Pickup.Wish"));

			var hide = Ui("HUDHide", hud, typeof(HUDHideControl));
			Buttons(hide, "ButtonHide");
			Ui("ImageHide", hide, typeof(Image));
			Ui("ImageUnhide", hide, typeof(Image));

			var crosshair = Ui("HUDCrosshair", hud, typeof(HUDCrosshairControl));
			Ui("ImageBasic", crosshair, typeof(Image));
			Ui("ImageInteraction", crosshair, typeof(Image));

			Ui("TextMessage", Ui("HUDMessage", hud, typeof(HUDMessageControl)), typeof(Text));
			var drop = Ui("HUDDrop", hud, typeof(HUDDropControl));
			Buttons(drop, "ButtonDrop");
			drop.SetActive(false); // shown when an item is taken (InGameScreen.OnItemTaken)
			Buttons(Ui("HUDAttack", hud, typeof(HUDAttackControl)), "ButtonAttack");
			Ui("Progress", Ui("HUDTrapEscape", hud, typeof(HUDTrapEscapeControl)), typeof(Image));

			var crouch = Ui("HUDCrouch", hud, typeof(HUDCrouchControl));
			Buttons(crouch, "ButtonCrouch");
			Ui("ImageCrouch", crouch, typeof(Image));
			Ui("ImageStand", crouch, typeof(Image));

			var quickInfo = Ui("HUDQuickInfo", hud, typeof(HUDQuickInfo));
			Ui("Text", quickInfo, typeof(Text));
			Ui("TextDescription", quickInfo, typeof(Text));
			Ui("Sequence", quickInfo, typeof(TweenSequence));

			// The views are added after all HUD controls, under the same Frontend.
			Views(frontend);

			Serialize(screen);
		}

		// HUDItemInfo: name, description and icon; its "InfoShow" / hide sequences fade its CanvasGroup in and out.
		private static void ItemInfo(GameObject parent)
		{
			// Because of this CanvasGroup, the host's IsVisible hides the info's texts whenever
			// the group's alpha is at or below 0.
			var info = Ui("HUDItemInfo", parent, typeof(CanvasGroup), typeof(HUDItemInfo));
			var fadeIn = info.AddComponent<TweenAlpha>();
			fadeIn.from = 0f;
			fadeIn.to = 1f;
			fadeIn.duration = 0.2f;
			// The fade-out sets only its duration; from and to keep whatever values TweenAlpha
			// starts with.
			var fadeOut = info.AddComponent<TweenAlpha>();
			fadeOut.duration = 0.2f;
			Ui("TextName", Ui("Name", info), typeof(Text));
			Ui("TextDescription", Ui("Description", info), typeof(Text));
			Ui("Image", info, typeof(Image));
			var show = Ui("InfoShow", info, typeof(TweenSequence)).GetComponent<TweenSequence>();
			// Each sequence name matches its child's name, InfoShow or InfoHide, and each sequence
			// holds one tween.
			show.sequenceName = "InfoShow";
			show.tweens = new TweenBase[] { fadeIn };
			var hide = Ui("InfoHide", info, typeof(TweenSequence)).GetComponent<TweenSequence>();
			hide.sequenceName = "InfoHide";
			hide.tweens = new TweenBase[] { fadeOut };
		}

		private static void Hint(GameObject parent)
		{
			var hint = Ui("HUDHint", parent, typeof(Animator), typeof(HUDHintControl));
			Ui("TextHeader", hint, typeof(Text));
			var item = Ui("HUDHintItem", hint, typeof(HUDHintItem));
			Ui("Icon", item, typeof(Image));
			Ui("Text", item, typeof(Text));
		}

		private static void Views(GameObject frontend)
		{
			var start = Ui("GameplayStartView", frontend, typeof(CanvasGroup), typeof(TweenAlpha), typeof(GameplayStartView));
			// The start view fades over 0.5 s through its own CanvasGroup and TweenAlpha.
			Get<TweenAlpha>(start).duration = 0.5f;
			Set(Ui("TextStart", start, typeof(LocalizedText)).GetComponent<LocalizedText>(), "m_TextID", 3000);

			var busted = Ui("BustedView", frontend, typeof(TweenSequence), typeof(BustedView));
			Ui("Text", Ui("Frame", busted), typeof(Text));
			// The busted sounds play at delays of 0, 0.5 and 1 s.
			Set(Get<BustedView>(busted), "m_OpenSound", new BustedView.SoundInfo { Clip = Clip("Busted.Open") });
			Set(Get<BustedView>(busted), "m_BustedSound", new BustedView.SoundInfo { Clip = Clip("Busted"), Delay = 0.5f });
			Set(Get<BustedView>(busted), "m_CloseSound", new BustedView.SoundInfo { Clip = Clip("Busted.Close"), Delay = 1f });

			Ui("Text", Ui("RespawnView", frontend, typeof(RespawnView)), typeof(Text));
			// GameOverView and GameSuccessView both have a button named Button; click takes the
			// first active one.
			Buttons(Ui("GameOverView", frontend, typeof(GameOverView)), "Button");

			var success = Ui("GameSuccessView", frontend, typeof(GameSuccessView));
			var trophies = Ui("Trophies", success);
			// Builds Trophy1 to Trophy3, each with an on image and an off image.
			for (int i = 1; i <= 3; i++)
			{
				var trophy = Ui("Trophy" + i, trophies, typeof(SimpleToggleItem));
				Ui("ImageOn", trophy, typeof(Image));
				Ui("ImageOff", trophy, typeof(Image));
			}
			Ui("TextCounter", success, typeof(Text));
			Ui("TextPlayTime", success, typeof(Text));
			Ui("TextDifficulty", success, typeof(Text));
			Buttons(success, "Button");

			var options = Ui("OptionsView", frontend, typeof(OptionsView));
			Buttons(options, "ButtonResume", "ButtonExitGame", "ButtonMusicDown", "ButtonMusicUp", "ButtonSensitivityDown", "ButtonSensitivityUp");
			Ui("TextMusicVolume", options, typeof(Text));
			Ui("TextSensitivity", options, typeof(Text));
			Buttons(Ui("ExitGameView", frontend, typeof(ExitGameView)), "ButtonBack", "ButtonExit");

			var pause = Ui("PauseView", frontend, typeof(PauseView));
			Buttons(pause, "ButtonClose");
			// The wish list and the inventory each hold a single item template inside a
			// GridLayoutGroup.
			var wishList = Ui("Grid", Ui("HUDWishList", pause, typeof(HUDWishListControl)), typeof(GridLayoutGroup));
			var wishItem = Ui("WishListItem", wishList, typeof(Image), typeof(Button), typeof(WishListItemControl));
			Ui("Image", wishItem, typeof(Image));
			Ui("ImageCheckBox", wishItem, typeof(Image));
			var tick = Ui("Tick", wishItem, typeof(SimpleToggleItem));
			Ui("ImageOn", tick, typeof(Image));
			Ui("ImageOff", tick, typeof(Image));
			var inventory = Ui("Inventory", pause, typeof(InventoryControl));
			var inventoryItem = Ui("InventoryItem", Ui("Grid", inventory, typeof(GridLayoutGroup)), typeof(Image), typeof(Button), typeof(InventoryItemControl));
			Ui("Image", inventoryItem, typeof(Image));
			Ui("TextName", inventoryItem, typeof(Text));
			Ui("TextDetailName", Ui("DetailName", inventory), typeof(Text));
			Ui("TextDetailDescription", Ui("DetailDescription", inventory), typeof(Text));
			Set(Ui("TextEmpty", inventory, typeof(LocalizedText)).GetComponent<LocalizedText>(), "m_TextID", 40001);

			var offer = Ui("OfferView", frontend, typeof(OfferView));
			// ButtonPlayAd carries its Image and Button itself, while ButtonPay sits under the
			// HUDBuyButton object ButtonBuy.
			Ui("ImageDisabled", Ui("ButtonPlayAd", offer, typeof(Image), typeof(Button)), typeof(Image));
			var buy = Ui("ButtonBuy", offer, typeof(HUDBuyButton));
			Ui("ImageDisabled", Ui("ButtonPay", buy, typeof(Image), typeof(Button)), typeof(Image));
			Ui("Image", buy, typeof(Image));
			Ui("TextPrice", buy, typeof(Text));
			Buttons(offer, "ButtonCancel");
			Ui("ImageBoost", offer, typeof(Image));
			Ui("TextDescription", offer, typeof(Text));
			Ui("TextTitle", offer, typeof(LocalizedText));

			// views are saved closed; Frontend opens them
			foreach (var view in frontend.GetComponentsInChildren<View>(true))
			{
				view.gameObject.SetActive(false);
			}
		}

		#endregion
	}
}
