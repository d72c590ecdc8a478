/*
 * Pooling for visual effects. The manager keeps one pool per configured prefab. GetEffect returns
 * an idle instance that the caller must position and activate. Each frame the manager walks the
 * pools and puts instances whose IsFinished is set back as idle. Those instances finish either
 * through their own lifetime countdown or through Deactivate.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Gameplay
{
	public class EffectManager : GameplayManager
	{
		[SerializeField]
		GameplayEffect[] Prefabs;

		List<EffectData> m_Effects = new List<EffectData>(8);

		/// <summary>
		/// Each pool is pre-filled when it is built, so instances exist before the first request.
		/// </summary>
		protected override void OnInitialize(GameplayDirector director)
		{
			base.OnInitialize(director);

			for (int i = 0; i < Prefabs.SafeLength(); i++)
			{
				m_Effects.Add(new EffectData(Prefabs[i], transform));
			}
		}

		protected override void OnUpdate() 
		{
			base.OnUpdate();

			for (int i = 0; i < m_Effects.Count; i++)
			{
				m_Effects[i].Update();
			}
		}

		/// <summary>
		/// Prefabs are matched by reference to the configured ones. An unknown or null prefab gives
		/// null.
		/// </summary>
		public GameplayEffect GetEffect(GameplayEffect prefab)
		{
			if(prefab == null)
			{
				return null;
			}

			for (int i = 0; i < m_Effects.Count; i++)
			{
				var data = m_Effects[i];
				if(data.Prefab == prefab)
				{
					return data.GetCachedItem();
				}
			}

			return null;
		}

		/// <summary>
		/// Cache holds idle instances and Used holds handed-out ones. An instance is in only one of
		/// the two lists at a time.
		/// </summary>
		private class EffectData
		{
			public GameplayEffect Prefab;

			Transform Parent;
			List<GameplayEffect> Cache = new List<GameplayEffect>(16);
			List<GameplayEffect> Used = new List<GameplayEffect>(16);

            public EffectData(GameplayEffect prefab, Transform parent)
            {
				Prefab = prefab;
				Parent = parent;

				PreCacheItems();
			}

			/// <summary>
			/// An empty cache is refilled with another PreCacheAmount instances. The item is then
			/// taken from the end, which avoids shifting the list.
			/// </summary>
			public GameplayEffect GetCachedItem()
			{
				if(Cache.Count == 0)
				{
					PreCacheItems();
				}

				var cacheIndex = Cache.Count - 1;
				var item = Cache[cacheIndex];
				Used.Add(item);
				Cache.RemoveAt(cacheIndex);
				return item;
			}

			public bool Contains(GameplayEffect item)
			{
				return Used.Contains(item);
			}

			public void ReturnItem(GameplayEffect item)
			{
				item.SetActive(false);
				Used.Remove(item);
				Cache.Add(item);
			}

			/// <summary>
			/// ReturnItem removes entries from Used. Walking from the end means a removal does not
			/// skip the next item.
			/// </summary>
			public void Update()
			{
				var count = Used.Count;

				while(count-- > 0)
				{
					var used = Used[count];
					if(used.IsFinished)
					{
						ReturnItem(used);
					}
				}
			}

			void PreCacheItems()
			{
				for (int i = 0; i < Prefab.PreCacheAmount; i++)
				{
					var item = GameObject.Instantiate(Prefab, Parent);
					item.Initialize();
					item.SetActive(false);
					Cache.Add(item);
				}
			}
		}
	}

	/// <summary>
	/// Poolable effect instance. It plays its child particle systems for m_Lifetime seconds and
	/// then deactivates itself, which sets IsFinished. It can be parented somewhere else for a
	/// while and is put back under its original parent on deactivation. A lifetime of 0 or less
	/// means it never expires on its own.
	/// </summary>
	public class GameplayEffect : BaseBehaviour
	{
		[SerializeField]
		float m_Lifetime = 1;

		[SerializeField]
		int m_PreCacheAmount = 10;

		float m_Duration;
		ParticleSystem[] m_Particles;
		Transform m_ParentTemporary;
		Transform m_ParentOriginal;

		public bool IsFinished { get; private set; }
		public int PreCacheAmount => m_PreCacheAmount;

		/// <summary>
		/// Must run before Activate. It records the pool parent for later restoring and caches the
		/// particle systems.
		/// </summary>
		public void Initialize()
		{
			m_ParentOriginal = transform.parent;
			m_Particles = GetComponentsInChildren<ParticleSystem>();
		}

		public void Activate(Vector3 position, Transform parent = null)
		{
			if(parent != null)
			{
				m_ParentTemporary = parent;
				transform.SetParent(parent);
			}

			transform.position = position;
			SetActive(true);
			ActivateParticles(true);
			
			m_Duration = m_Lifetime;
			// Clearing IsFinished here stops the pool from taking the instance back while it
			// plays.
			IsFinished = false;
		}

		public void Activate()
		{
			Activate(transform.position, null);
		}

		/// <summary>
		/// The original parent is restored only if a temporary one was set. That returns the
		/// instance to the pool's transform.
		/// </summary>
		public void Deactivate()
		{
			if(m_ParentTemporary != null)
			{
				m_ParentTemporary = null;
				transform.SetParent(m_ParentOriginal);
			}

			ActivateParticles(false);
			SetActive(false);
			IsFinished = true;
		}

		protected override void OnUpdate() 
		{
			base.OnUpdate();

			if(m_Lifetime <= 0)
			{
				return;
			}

			m_Duration -= Time.deltaTime;

			// Returns while time remains, zero included. With a lifetime of 1, the instance
			// deactivates on the first frame the total elapsed time goes over 1.
			if(m_Duration > 0 || m_Duration == 0)
			{
				return;
			}

			Deactivate();
		}

		void ActivateParticles(bool activate)
		{
			for (int i = 0; i < m_Particles.SafeLength(); i++)
			{
				var particleSystem = m_Particles[i];
				if(particleSystem == null)
				{
					continue;
				}

				if(activate)
				{
					particleSystem.Play();
				}
				else
				{
					particleSystem.Stop();
				}				
			}
		}
	}

	/// <summary>
	/// Lets an optional effect field be triggered at its current position without a null check.
	/// </summary>
	public static class GameplayEffectExtensions
	{
		public static void SafeActivate(this GameplayEffect effect)
		{
			if(effect == null)
			{
				return;
			}

			effect.Activate();
		}
	}

	/// <summary>
	/// Serializable pairing of an effect prefab with a transform for placing it.
	/// </summary>
	[System.Serializable]
	public class GameplayEffectData
	{
		public GameplayEffect Effect;
		public Transform Position;
	}
}
