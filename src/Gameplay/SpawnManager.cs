/*
 * Spawns pickups and agents into a level. ItemSpawnManager<T> sorts one spawn point type into
 * reserved points (with allowed IDs) and common points, and puts each requested item on a random
 * free point, which then leaves its pool. SpawnManager holds three such spawners and lists of
 * enemy, NPC and player points. OnInitialize must run before any spawn call because it builds the
 * spawners, sorts the points and pre-builds every agent. Enemies and NPCs leave an agent cache
 * when spawned and return to it when despawned.
 */
using UnityEngine;
using System.Collections.Generic;

using Game.Settings;
using Game.Attributes;

namespace Game.Gameplay
{
	public class ItemSpawnManager<T> where T : SpawnPoint, IItemSpawnPoint
	{
		// PROPERTIES: ----------------------------------------------------------------

		private GameObject Parent { get; }

		private GameplayDirector GameplayDirector { get; set; }

		public List<T> SpawnPoints => m_AllSpawnPoints;

		// FIELDS: --------------------------------------------------------------------

		private List<T> m_UsedItemSpawnPoints = 
			new List<T>(64);

		private List<T> m_AllSpawnPoints = 
			new List<T>(64);

		/// <summary>
		/// Scratch list that is refilled on each SpawnItem call instead of being allocated per
		/// request.
		/// </summary>
		private List<T> m_AvailableItemSpawnPoints = 
			new List<T>(32);

		/// <summary>
		/// Unused points with a non-empty AllowedItems, which only those IDs may take.
		/// </summary>
		private List<T> m_ReservedItemSpawnPoints = 
			new List<T>(32);

		/// <summary>
		/// Unused points with no allowed items, taken by any ID that has no reserved point left.
		/// </summary>
		private List<T> m_CommonItemSpawnPoints = 
			new List<T>(32);

		// INITIALIZATION: ------------------------------------------------------------

		public ItemSpawnManager(GameplayDirector director, GameObject parent)
		{
			this.GameplayDirector = director;
			this.Parent = parent;
		}

		// PUBLIC METHODS: ------------------------------------------------------------

		public void LoadSpawnPoints(SpawnPoint[] spawnPoints)
		{
			var count = spawnPoints.SafeLength();

			// Walks the array from the end, so the pools hold points in reverse input order. A
			// second call appends duplicates.
			for (var i = count; i --> 0; )
			{
				// Every spawner gets the whole array, and this cast keeps only points of type T.
				var spawnPoint = spawnPoints[i] as T;

				if (spawnPoint == null) continue;

				if (spawnPoint.AllowedItems.SafeLength() > 0)
				{
					m_ReservedItemSpawnPoints.Add(spawnPoint);
				}
				else
				{
					m_CommonItemSpawnPoints.Add(spawnPoint);
				}

				m_AllSpawnPoints.Add(spawnPoint);
			}
		}

		/// <summary>
		/// Reserved points that list this ID win, and common points are tried only when none match.
		/// Example: with reserved A[key] and B[key, gem] and common C, SpawnItem(key) picks A or B
		/// at random, SpawnItem(coin) takes C, and a second coin returns null.
		/// </summary>
		public Pickup SpawnItem(ItemSettings settings)
		{
			var itemID = settings.ID;

			// Check for reserved spawn points:
			m_AvailableItemSpawnPoints.Clear();
			GetReservedItemSpawnPoints(itemID, m_AvailableItemSpawnPoints);

			if (m_AvailableItemSpawnPoints.IsEmpty())
				m_AvailableItemSpawnPoints.AddRange(m_CommonItemSpawnPoints);

			// No available spawn points (maybe some, if used).
			if (m_AvailableItemSpawnPoints.IsEmpty()) return null;

			// Randomize spawn position:
			var spawnID = Random.Range(0, m_AvailableItemSpawnPoints.Count);
			var spawnPoint = m_AvailableItemSpawnPoints[spawnID];

			// This is the same test as in LoadSpawnPoints, so the point leaves the pool it came
			// from. Each point therefore takes at most one item through this method.
			if (spawnPoint.AllowedItems.SafeLength() > 0)
			{
				m_ReservedItemSpawnPoints.Remove(spawnPoint);
			}
			else
			{
				m_CommonItemSpawnPoints.Remove(spawnPoint);
			}

			// The point is consumed before spawning, so it stays used even if the spawn below
			// returns null.
			m_UsedItemSpawnPoints.Add(spawnPoint);

			// Spawn:
			return SpawnItem_Internal(itemID, spawnPoint);
		}

		/// <summary>
		/// Spawns one pickup for each allowed ID on the point, without reading or changing the
		/// pools. A null point, such as one from a failed cast in SpawnManager, does nothing.
		/// </summary>
		public void SpawnDebugItems(T spawnPoint, List<Pickup> result)
		{
			if (spawnPoint == null) return;

			foreach (var itemID in spawnPoint.AllowedItems)
			{
				var item = SpawnItem_Internal(itemID, spawnPoint);
				result.AddNotNull(item);
			}
		}

		/// <summary>
		/// ForceSpawn points stay in the reserved pool, so SpawnItem can still pick them later.
		/// </summary>
		public void SpawnForcedItems(List<Pickup> pickups)
		{
			for (var i = 0; i < m_ReservedItemSpawnPoints.Count; ++ i)
			{
				var spawnPoint = m_ReservedItemSpawnPoints[i];
				if (!spawnPoint.ForceSpawn) continue;

				foreach (var itemID in spawnPoint.AllowedItems)
				{
					pickups.AddNotNull(SpawnItem_Internal(itemID, spawnPoint));
				}
			}
		}

		// PRIVATE METHODS: -----------------------------------------------------------

		/// <summary>
		/// Gets the spawn points with reserved items inside.
		/// </summary>
		/// <returns><c>true</c>, if reserved item exist, <c>false</c> otherwise.</returns>
		/// <param name="itemID">Item identifier.</param>
		/// <param name="spawnpoints">Spawnpoints.</param>
		private bool GetReservedItemSpawnPoints (string itemID, List<T> spawnpoints)
		{
			for (int i = 0; i < m_ReservedItemSpawnPoints.SafeCount(); ++i) 
			{
				var spawnPoint = m_ReservedItemSpawnPoints [i];

				if (spawnPoint.AllowedItems.SafeLength() == 0)
					continue;

				var spawnItemsCount = spawnPoint.AllowedItems.SafeLength();

				for (var j = 0; j < spawnItemsCount; j++) 
				{
					if (spawnPoint.AllowedItems[j] == itemID) 
					{
						spawnpoints.Add(spawnPoint);
						// Stopping at the first match adds a point once even if its list repeats
						// the ID.
						break;
					}
				}
			}

			return spawnpoints.Count > 0;
		}

		/// <summary>
		/// Looks the settings up again by ID and returns null when they or their prefab are
		/// missing. The instance stays inactive until SpawnItem_Internal has parented it.
		/// </summary>
		private Pickup CreateItem(string itemID)
		{	
			// Look up in settings:
			var settings = SettingsManager.GetSettings<ItemSettings>(itemID);
			if (settings == null) return null;
			if (settings.Prefab == null) return null;

			// Setting item:
			var item = Object.Instantiate(settings.Prefab);
			item.SetActive(false);
			item.Initialize(settings);

			return item;
		}

		/// <summary>
		/// Parents the pickup (keeping its world position), activates it, lets it place itself at
		/// the point, then toggles the point's objects and orients it. Deactivation runs first, so
		/// an object in both lists ends active.
		/// </summary>
		private Pickup SpawnItem_Internal(string itemID, T spawnPoint)
		{
			var item = CreateItem(itemID);
			if (item == null) return null;

			item.transform.SetParent(Parent.transform, true);
			item.SetActive(true);

			item.Spawn(spawnPoint, this.GameplayDirector);

			for (int i = 0; i < spawnPoint.ToDeactivate.SafeLength(); i++) 
			{
				var toDeactivate = spawnPoint.ToDeactivate[i];
				if (toDeactivate == null) continue;

				toDeactivate.SetActive(false);
			}

			for (int i = 0; i < spawnPoint.ToActivate.SafeLength(); i++) 
			{
				var toActivate = spawnPoint.ToActivate[i];
				if (toActivate == null) continue;

				toActivate.SetActive(true);
			}

			// Setting item:
			if (spawnPoint.IgnoreForwardRotation == false)
			{
				item.transform.forward = spawnPoint.Forward;
			}
			if (spawnPoint.SyncRotation)
			{
				item.transform.rotation = spawnPoint.transform.rotation;
			}

			return item;
		}
	}

	/// <summary>
	/// Enemies and NPCs are instantiated once at setup and then moved between m_AgentCache and the
	/// spawned lists rather than created per spawn.
	/// </summary>
	public class SpawnManager : GameplayManager
	{
		// FIELDS: --------------------------------------------------------------------

		private ItemSpawnManager<ItemSpawnPoint> m_ItemSpawner = default;
		private ItemSpawnManager<InventoryItemSpawnPoint> m_InventoryItemSpawner = default;
		private ItemSpawnManager<BoosterSpawnPoint> m_BoosterSpawner = default;

		private List<PlayerSpawnPoint> m_PlayerSpawnPoints = 
			new List<PlayerSpawnPoint>(2);

		private List<AgentSpawnPoint> m_EnemySpawnPoints = 
			new List<AgentSpawnPoint>(8);

		private List<AgentSpawnPoint> m_NPCSpawnPoints = 
			new List<AgentSpawnPoint>(8);

		/// <summary>
		/// Agents built but not spawned, found by settings ID. GetCachedAgent takes one out, and
		/// DespawnEnemies and DespawnNPC put them back.
		/// </summary>
		private List<Agent> m_AgentCache = 
			new List<Agent>(8);

		private List<Enemy> m_SpawnedEnemies =
			new List<Enemy>(8);
		
		private List<NPC> m_SpawnedNPCs =
			new List<NPC>(8);

		// PROPERTIES: ----------------------------------------------------------------

		public Player Player { get; private set; }

		public List<Enemy> SpawnedEnemies => m_SpawnedEnemies;

		// PUBLIC METHODS: ------------------------------------------------------------

		public Player SpawnPlayer()
		{
			this.Player.Spawn(GetPlayerSpawnPoint());
			Messages.Send(MessageID.Player.Spawned, this, this.Player);

			return this.Player;
		}

		public void SpawnEnemies()
		{
			foreach (var spawnPoint in m_EnemySpawnPoints)
			{
				var enemySpawn = spawnPoint as EnemySpawnPoint;
				// Patrol enemas should spawn throw ai blackboard:
				if (enemySpawn.IsOnDemand == true) continue;

				// A cached agent with this ID must exist, and InitializeAgents built one per enemy
				// point.
				var enemy = GetCachedAgent(enemySpawn.AgentID) as Enemy;
				RegisterPatrolWaypoints(enemy, enemySpawn);

				enemy.Spawn(enemySpawn);
				SpawnedEnemies.Add(enemy);
				Messages.Send(MessageID.Enemy.Spawned, this, enemy);

			}
		}

		/// <summary>
		/// The point must be an EnemySpawnPoint so that its waypoints can be read.
		/// </summary>
		public void SpawnEnemy(AgentSpawnPoint spawnPoint)
		{
			var enemy = GetCachedAgent(spawnPoint.AgentID) as Enemy;
			RegisterPatrolWaypoints(enemy, spawnPoint as EnemySpawnPoint);

			enemy.Spawn(spawnPoint);
			SpawnedEnemies.Add(enemy);
			Messages.Send(MessageID.Enemy.Spawned, this, enemy);
		}

		/// <summary>
		/// The point is chosen again, so a changed attempt number can move the player to another
		/// point.
		/// </summary>
		public void RespawnPlayer()
		{
			this.Player.Respawn(GetPlayerSpawnPoint());
			Messages.Send(MessageID.Player.Respawned, this, this.Player);
		}

		/// <summary>
		/// Each enemy respawns at the point stored on it, and the list is left unchanged.
		/// </summary>
		public void RespawnEnemies()
		{
			for (var i = 0; i < SpawnedEnemies.Count; ++i)
			{
				var enemy = SpawnedEnemies[i];

				enemy.Respawn(enemy.SpawnPoint);
				Messages.Send(MessageID.Enemy.Spawned, this, enemy);
			}
		}

		public void DespawnEnemies()
		{
			// Walks backward so that RemoveAt never shifts an index still to be visited.
			var i = SpawnedEnemies.Count;

			while (i-- > 0)
			{
				var enemy = SpawnedEnemies[i];
				UnregisterPatrolWaypoints(enemy);

				SpawnedEnemies.RemoveAt(i);
				m_AgentCache.Add(enemy);

				Messages.Send(MessageID.Enemy.Despawned, this, enemy);
			}
		}

		/// <summary>
		/// InventoryItemSettings go to the inventory spawner and any other non-null settings to the
		/// wish item spawner. Boosters are not reached from here.
		/// </summary>
		public Pickup SpawnItem(ItemSettings settings)
		{
			// Look up in settings:
			if (settings is InventoryItemSettings) 
			{
				return m_InventoryItemSpawner.SpawnItem(settings);
			}

			if (settings != null)
			{
				return m_ItemSpawner.SpawnItem(settings);
			}

			return null;
		}

		public void SpawnDebugItems(SpawnPoint spawnPoint, List<Pickup> result)
		{
			// Each cast gives null for other types, so only the spawner matching the point's type
			// spawns anything.
			m_ItemSpawner.SpawnDebugItems(spawnPoint as ItemSpawnPoint, result);
			m_InventoryItemSpawner.SpawnDebugItems(spawnPoint as InventoryItemSpawnPoint, result);
			m_BoosterSpawner.SpawnDebugItems(spawnPoint as BoosterSpawnPoint, result);
		}

		public void SpawnForcedItems(List<Pickup> pickups)
		{
			m_ItemSpawner.SpawnForcedItems(pickups);
			m_InventoryItemSpawner.SpawnForcedItems(pickups);
		}

		public void SpawnNPC(NPCSpawnPoint spawnPoint)
		{
			var npc = GetCachedAgent(spawnPoint.AgentID) as NPC;

			npc.Spawn(spawnPoint);
			m_SpawnedNPCs.Add(npc);
		}

		public void DespawnNPC(NPC npc)
		{
			npc.Despawn();
			m_SpawnedNPCs.Remove(npc);
			m_AgentCache.Add(npc);
		}

		/// <summary>
		/// Collects each distinct item ID needed by interactive objects and wishlist items and
		/// spawns one inventory pickup per ID. Example: a door needing key and a wish needing key
		/// and gem give [key, gem], which means two spawns.
		/// </summary>
		public void SpawnInventoryItems(List<Pickup> inventoryItems)
		{
			var requiredItems = new List<string>(64);

			// Get all items from doors, and chests:
			foreach (var interactiveObject in this.GameplayDirector.InteractiveObjects)
			{
				if (interactiveObject.ActivationItemID.IsNullOrEmpty()) continue;
				requiredItems.AddUnique(interactiveObject.ActivationItemID);
			}

			// Get all items from the wishlist:
			foreach (var wish in this.GameplayDirector.Wishlist)
			{
				foreach (var itemID in wish.Item.RequiredItems)
				{
					requiredItems.AddUnique(itemID);
				}
			}

			foreach (var itemID in requiredItems)
			{
				var settings = SettingsManager.GetSettings<ItemSettings>(itemID);
				var item = m_InventoryItemSpawner.SpawnItem(settings);

				if (item == null) continue;
				inventoryItems.AddNotNull(item);
			}

			// Coins come last, so required items claim common points before coins take the rest.
			SpawnCoins(inventoryItems);
		}

		// MonoBehaviour METHODS: -----------------------------------------------------

		protected override void OnInitialize(GameplayDirector director)
		{
			// Spawners must exist before LoadSpawnPoints fills them, and agents can only be built
			// once the point lists are loaded.
			base.OnInitialize(director);

			m_ItemSpawner = new ItemSpawnManager<ItemSpawnPoint>(this.GameplayDirector, new GameObject("WishItems"));
			m_InventoryItemSpawner = new ItemSpawnManager<InventoryItemSpawnPoint>(this.GameplayDirector, new GameObject("InventoryItems"));
			m_BoosterSpawner = new ItemSpawnManager<BoosterSpawnPoint>(this.GameplayDirector, new GameObject("Boosters"));

			LoadSpawnPoints(this.GameplayDirector.SpawnPoints);

			// Passing true builds one agent per point even when points share an agent ID.
			InitializeAgents(m_EnemySpawnPoints, new GameObject("Enemies"), true);
			InitializeAgents(m_NPCSpawnPoints, new GameObject("NPCs"), true);
			InitializePlayer();
		}

		// PRIVATE METHODS: -----------------------------------------------------------

		private void LoadSpawnPoints(SpawnPoint[] spawnPoints)
		{
			m_ItemSpawner.LoadSpawnPoints(spawnPoints);
			m_InventoryItemSpawner.LoadSpawnPoints(spawnPoints);
			m_BoosterSpawner.LoadSpawnPoints(spawnPoints);

			foreach (var spawnPoint in spawnPoints)
			{
				// Wish item points are skipped. Every other point goes into the first list whose
				// cast succeeds, or into none.
				if (spawnPoint is ItemSpawnPoint) continue;

				if (m_EnemySpawnPoints.AddNotNull(spawnPoint as EnemySpawnPoint)) continue;
				if (m_PlayerSpawnPoints.AddNotNull(spawnPoint as PlayerSpawnPoint)) continue;
				if (m_NPCSpawnPoints.AddNotNull(spawnPoint as NPCSpawnPoint)) continue;
			}
		}

		/// <summary>
		/// Returns the enemy point farthest from the player, or null when there are none. Ties go
		/// to the later point because equal distances are not skipped.
		/// </summary>
		private AgentSpawnPoint GetFarthestSpawnPointFromPlayer()
		{
			var maxDst = float.MinValue;
			AgentSpawnPoint result = null;

			foreach (var enemySpawn in m_EnemySpawnPoints)
			{
				var dst = Vector3.Distance(enemySpawn.Position, this.Player.Position);
				if (dst < maxDst) continue;

				maxDst = dst;
				result = enemySpawn;
			}

			return result;
		}

		private void InitializePlayer()
		{
			// The first player point's agent ID decides the player prefab, so at least one player
			// point is expected.
			var playerSpawn = m_PlayerSpawnPoints.GetFirstOrDefault();
			var playerSettings = SettingsManager.GetSettings<AgentSettings>(playerSpawn.AgentID);

			this.Player = Object.Instantiate(playerSettings.Prefab, null, true) as Player;
			this.Player.Initialize(this.GameplayDirector, playerSettings);
		}

		/// <summary>
		/// Null points and empty IDs are skipped. Example: points guard, guard and dog give three
		/// agents when allowDuplicates is true, but two when it is false, because an ID already
		/// cached is skipped.
		/// </summary>
		private void InitializeAgents(List<AgentSpawnPoint> spawnPoints, GameObject parent, bool allowDuplicates = true)
		{
			for (var i = 0; i < spawnPoints.SafeCount(); ++i)
			{
				var spawnPoint = spawnPoints[i];
				
				if (spawnPoint == null) continue;

				var agentID = spawnPoint.AgentID;
				if (agentID.IsNullOrEmpty()) continue;
				if (m_AgentCache.Exists(obj => obj.Settings.ID == agentID) == true && allowDuplicates == false) continue;
				
				var settings = SettingsManager.GetSettings<AgentSettings>(agentID);

				var agent = Object.Instantiate(settings.Prefab, parent.transform, true);
				agent.name = $"{agent.ToString()} + {i}";
				agent.Initialize(GameplayDirector, settings);

				m_AgentCache.Add(agent);
			}
		}

		private void RegisterPatrolWaypoints(Enemy enemy, EnemySpawnPoint spawnPoint)
		{
			var waypoints = spawnPoint.PatrolWaypoints;

			for (var i = 0; i < waypoints.SafeLength(); ++i)
			{
				waypoints[i].RegisterOwner(enemy);
			}
		}

		private void UnregisterPatrolWaypoints(Enemy enemy)
		{
			var waypoints = (enemy.SpawnPoint as EnemySpawnPoint).PatrolWaypoints;

			for (var i = 0; i < waypoints.SafeLength(); ++i)
			{
				waypoints[i].UnregisterOwner(enemy);
			}
		}

		private PlayerSpawnPoint GetPlayerSpawnPoint()
		{
			// Takes the first point whose Attempt range holds the director's attempt, or else the
			// first point. Example: with ranges 0–1 and 2–5, attempt 3 picks the second.
			var result = m_PlayerSpawnPoints.Find(obj => obj.Attempt.IsInRange(this.GameplayDirector.Attempt));

			if (result == null)
			{
				result = m_PlayerSpawnPoints.GetFirstOrDefault();
			}

			return result;
		}

		private void SpawnCoins(List<Pickup> pickups)
		{
			var coinData = SettingsManager.Instance.GameSettings.Coins;
			var coinItemSettings = SettingsManager.GetSettings<InventoryItemSettings>(coinData.CoinID);
			
			// Each coin uses one inventory spawn point. Once none are free, SpawnItem returns null
			// and nothing is added, so fewer coins may appear.
			for (var i = 0; i < coinData.MaxConinsToSpawn; ++i)
			{
				var item = m_InventoryItemSpawner.SpawnItem(coinItemSettings);
				pickups.AddNotNull(item);
			}
		}

		/// <summary>
		/// Takes a cached agent with the given ID out of the cache.
		/// </summary>
		/// <param name="agentID">Agent ID.</param>
		private Agent GetCachedAgent (string agentID)
		{
			// The index stays -1 when no cached agent has this ID, and the indexer below then
			// throws. Otherwise the first match is removed and returned.
			var agentIndex = -1;

			for (var i = 0; i < m_AgentCache.Count; ++i) 
			{
				var currentAgent = m_AgentCache [i];

				if (currentAgent.Settings.ID == agentID) 
				{
					agentIndex = i;
					break;
				}
			}

			var agent = m_AgentCache[agentIndex];
			m_AgentCache.RemoveAt(agentIndex);

			return agent;
		}
	}
}
