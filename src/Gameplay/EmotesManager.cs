/*
 * Sends enemies to emote points. At startup it collects every EmotePoint among the director's
 * waypoints. Every m_ScanInterval seconds it shuffles them and gives each ready enemy the nearest
 * point that is ready and accepted by the enemy's emotes. It can also group the owners of nearby
 * emote points so they emote together.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Gameplay
{
	public class EmotesManager : GameplayManager
	{
		private float m_ScanTime;

		[SerializeField]
		private float m_ScanInterval = 1;

		[SerializeField]
		private float m_NeighborDistance = 3;

		List<EmotePoint> m_EmotePoints = new List<EmotePoint>(32);

		/// <summary>
		/// Owners of other emote points within m_NeighborDistance of the point's owner are appended
		/// to the caller's list, which is not cleared first. Every agent in the list except the
		/// point's owner is then handed the whole list as a group.
		/// </summary>
		public void TryCreateGroupOfNeighbours(EmotePoint point, List<Agent> neighbours)
		{
			foreach (var waypoint in GameplayDirector.Waypoints)
			{
				var emote = waypoint as EmotePoint;
				if(emote == null)
				{
					continue;
				}

				if(emote == point)
				{
					continue;
				}

				var agent = emote.Owner;

				if(agent == null)
				{
					continue;
				}

				if(point == null || point.Owner == null)
				{
					continue;
				}

				var distance = Vector3.Distance(agent.Position, point.Owner.Position);
				if(distance > m_NeighborDistance)
				{
					continue;
				}

				neighbours.Add(emote.Owner);
			}

			foreach (var agent in neighbours)
			{
				if (agent == point.Owner)
				{
					continue;
				}

				agent.Emotes.CreateGroup(neighbours);
			}
		}

		protected override void OnInitialize(GameplayDirector director)
		{
			base.OnInitialize(director);			

			foreach (var waypoint in GameplayDirector.Waypoints)
			{
				var emote = waypoint as EmotePoint;
				if (emote == null)
				{
					continue;
				}

				m_EmotePoints.Add(emote);
			}

			// The first scan waits one full interval.
			m_ScanTime = m_ScanInterval;
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();

			if(IsInitialized == false)
			{
				return;
			}

			UpdateScan();
		}

		void UpdateScan()
		{
			m_ScanTime -= Time.deltaTime;

			if(m_ScanTime > 0)
			{
				return;
			}

			m_ScanTime = m_ScanInterval;

			// The shuffle matters because GetClosestPoint keeps the first point at a tied
			// distance. Shuffling makes ties resolve randomly instead of in waypoint order.
			m_EmotePoints.Shuffle();

			var enemies = GameplayDirector.Enemies;			

			for(int i = 0; i < enemies.SafeCount(); i++)
			{
				var enemy = enemies[i];
				var emotes = enemy.Emotes;

				if(emotes.IsReady == false)
				{
					continue;
				}

				// Several enemies in one pass can be given the same point. Only the point's own
				// IsReady and the enemy's IsValid filter them.
				var best = GetClosestPoint(enemy);
				if(best == null)
				{
					continue;
				}

				emotes.EmotePoint = best;
			}
		}

		/// <summary>
		/// Returns null if no point is ready and valid.
		/// </summary>
		EmotePoint GetClosestPoint(Agent agent)
		{
			var distance = float.MaxValue;
			var index = -1;

			for(int i = 0; i < m_EmotePoints.Count; i++)
			{
				var point = m_EmotePoints[i];

				if(point.IsReady == false)
				{
					continue;
				}

				var newDistance = Vector3.Distance(point.Position, agent.Position);
				// The validity check runs only for points closer than the current best.
				if(newDistance >= distance)
				{
					continue;
				}

				if(agent.Emotes.IsValid(point) == false)
				{
					continue;
				}

				distance = newDistance;
				index = i;
			}

			return index >= 0 ? m_EmotePoints[index] : null;
		}
	}
}
