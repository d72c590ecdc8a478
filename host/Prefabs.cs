using Game.Gameplay;
using Game.Gameplay.AI;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using static Host.Make;

namespace Host
{
	// The prefabs the settings name (src/Assets/Resources/Settings: Agents, Items, InventoryItems, Abilitys) and the
	// ones the level scene references (money, trap, effect). Each is an inactive template in no scene.
	public static class Prefabs
	{
		public static GameObject Effect { get; private set; }
		public static GameObject Money { get; private set; }
		public static GameObject Trap { get; private set; }

		public static void Register()
		{
			Effect = Prefab("Effect", EffectPrefab);
			Money = Prefab("Money", MoneyPrefab);
			Trap = Prefab("trap", TrapPrefab); // TrapsManager keys its cache by the prefab's name and Trap's id "trap"
			Prefab("Player", PlayerPrefab);
			Prefab("Robot", RobotPrefab);
			Prefab("NPC", NpcPrefab);
			foreach (var item in new[] { "Item.Teddy", "Item.Vase", "Item.Watch", "Coin", "Key", "Hammer", "Radar", "DecoyKit" })
			{
				Prefab(item, PickupPrefab);
			}
			Prefab("ScanObject", go => go.AddComponent<AbilityObjectScan>());
			Prefab("Decoy", go => Set(go.AddComponent<AbilityObjectDecoy>(), "m_SpawnEffect", Get<GameplayEffect>(Effect)));
		}

		private static GameObject Prefab(string name, System.Action<GameObject> build)
		{
			var go = new GameObject(name);
			go.SetActive(false);
			build(go);
			Serialize(go);
			Resources.RegisterPrefab(name, go);
			return go;
		}

		private static void EffectPrefab(GameObject go)
		{
			go.AddComponent<GameplayEffect>();
			Go("Particles", go, 0f, 0f, 0f, typeof(ParticleSystem));
		}

		private static void MoneyPrefab(GameObject go)
		{
			go.AddComponent<Money>();
			Box(go, 0.3f, 0.2f, 0.3f, true);
		}

		private static void TrapPrefab(GameObject go)
		{
			var trap = go.AddComponent<Trap>();
			go.AddComponent<AudioSource>();
			Box(go, 1f, 0.3f, 1f, true);
			Go("Model", go, 0f, 0f, 0f, typeof(Animator));
			Set(trap, "m_Sounds", new Trap.Sounds { Spawned = Clip("Trap.Spawned"), Triggered = Clip("Trap.Triggered"), Despawned = Clip("Trap.Despawned") });
		}

		// Player prefab (notes/jobs.md §2): the agent on the CharacterController's object, tag and layer Player,
		// the agent components, and the camera holder at eye height.
		private static void PlayerPrefab(GameObject go)
		{
			go.tag = "Player";
			Layer(go, "Player");
			var player = go.AddComponent<Player>();
			var controller = go.AddComponent<CharacterController>();
			controller.center = new Vector3(0f, 1f, 0f);
			controller.height = 2f;
			controller.radius = 0.25f;
			go.AddComponent<AudioSource>();
			go.AddComponent<Animator>();
			go.AddComponent<AbilityManager>();
			go.AddComponent<ComponentPlayerController>();
			go.AddComponent<ComponentSensors>();
			go.AddComponent<InteractiveObjectSensor>();
			go.AddComponent<PickupSensor>();
			Go("CameraHolder", go, 0f, 1.6f, 0f);
			var target = Go("TargetPosition", go, 0f, 1.2f, 0f);
			var targetLow = Go("TargetPositionLow", go, 0f, 0.5f, 0f);
			var itemHolder = Go("ItemHolder", go, 0.3f, 1.2f, 0.5f);
			Set(player, "m_TargetPosition", target.transform);
			Set(player, "m_TargetPositionLow", targetLow.transform);
			Set(player, "m_ItemHolder", itemHolder.transform);
			Set(player, "m_HurtSounds", Sounds("Player.Hurt"));
			Set(player, "m_MeleeSounds", Sounds("Player.Melee"));
			Set(player, "m_ParalyseEffectPrefab", Get<GameplayEffect>(Effect));
		}

		// Enemy prefab (notes/jobs.md §2): the agent with its collider, navigation, AI config, state machine,
		// sensors and emotes (with the emote bubble), tag and layer Enemy.
		private static void RobotPrefab(GameObject go)
		{
			go.tag = "Enemy";
			Layer(go, "Enemy");
			var enemy = go.AddComponent<Enemy>();
			var capsule = go.AddComponent<CapsuleCollider>();
			capsule.center = new Vector3(0f, 1f, 0f);
			capsule.radius = 0.4f;
			capsule.height = 2f;
			go.AddComponent<Rigidbody>().isKinematic = true;
			go.AddComponent<NavMeshAgent>();
			var config = go.AddComponent<AIConfig>();
			config.AlertEmoteID = "Emote.Alert";
			config.AttackEmoteID = "Emote.Attack";
			config.CharmedEmoteID = "Emote.Charmed";
			config.CharmedEffect = Get<GameplayEffect>(Effect);
			go.AddComponent<AIStateMachine>();
			go.AddComponent<ComponentSensors>();
			go.AddComponent<ComponentEmotes>();
			go.AddComponent<Animator>();
			go.AddComponent<AudioSource>();
			var eyes = Go("Eyes", go, 0f, 1.7f, 0f);
			var target = Go("TargetPosition", go, 0f, 1.2f, 0f);
			Set(enemy, "m_Eyes", eyes.transform);
			Set(enemy, "m_TargetPosition", target.transform);
			EmoteBubble(go);
		}

		private static void NpcPrefab(GameObject go)
		{
			go.AddComponent<NPC>();
			var capsule = go.AddComponent<CapsuleCollider>();
			capsule.center = new Vector3(0f, 1f, 0f);
			capsule.radius = 0.4f;
			capsule.height = 2f;
			go.AddComponent<NavMeshAgent>();
			go.AddComponent<AIScriptCommandManager>();
			go.AddComponent<Animator>();
			go.AddComponent<AudioSource>();
		}

		private static void EmoteBubble(GameObject agent)
		{
			var bubble = Go("EmoteHUD", agent, 0f, 2.5f, 0f, typeof(EmoteHUDControl), typeof(AudioSource));
			Ui("Icon", bubble, typeof(Image));
			Ui("Fill", bubble, typeof(Image));
		}

		// A pickup (wish item or inventory item): a column on layer Pickup that the player's eye-level cast hits.
		private static void PickupPrefab(GameObject go)
		{
			Layer(go, "Pickup");
			go.AddComponent<Pickup>();
			go.AddComponent<Animator>();
			Box(go, 0.5f, 2f, 0.5f);
		}
	}
}
