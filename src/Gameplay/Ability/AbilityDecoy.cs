/*
 * Places a decoy object in front of its owner. A short sphere cast finds an obstacle, and the spot
 * is moved onto the navmesh. Without an obstacle, the target is 2 units ahead. The decoy object is
 * created once in the constructor and reused for every activation.
 */
using Game.Gameplay.AI;
using Game.Settings;

namespace Game.Gameplay
{
	using UnityEngine;

	public class AbilityDecoy : Ability
	{
		AbilityObjectDecoy m_AbilityObject;
		readonly int m_LayerMask;
		/// <summary>
		/// This buffer receives the sphere cast hits without allocating. Any hits past its 64 slots
		/// are not reported.
		/// </summary>
		RaycastHit[] m_Hits = new RaycastHit[64];

		public AbilityDecoy(AbilitySettings settings, Agent owner) : base(settings, owner)
		{
			m_AbilityObject = Object.Instantiate(settings.Prefab) as AbilityObjectDecoy;
			m_AbilityObject.Initialize(owner, this);
			m_LayerMask = LayerMask.GetMask(
				"Default",
				"Interaction");
		}

		public override EAbility Type => EAbility.Decoy;

		/// <summary>
		/// The position is computed again here because CanActivate only tested it. Only a valid
		/// spot moves, faces and shows the decoy.
		/// </summary>
		protected override void OnActivate()
		{
			base.OnActivate();

			var position = Vector3.zero;
			if(GetPlacePosition(out position) == false)
			{				
				return;
			}

			m_AbilityObject.Position = position;
			m_AbilityObject.transform.forward = Owner.Forward;
			m_AbilityObject.Activate();			
		}

		protected override void OnDeactivate()
		{
			base.OnDeactivate();
			m_AbilityObject.Deactivate();
		}

		/// <summary>
		/// Activation is refused unless a placement position can be found. This makes the Activate
		/// call in Ability fail before the cooldown starts.
		/// </summary>
		protected override bool CanActivate()
		{
			if (base.CanActivate() == false)
			{
				return false;
			}

			var position = Vector3.zero;

			return GetPlacePosition(out position);
		}

		/// <summary>
		/// The cast starts at the owner and runs along its forward direction for up to 3 units,
		/// with radius 0.1. It hits the Default and Interaction layers and ignores triggers. The
		/// chosen point is then handed to NavMeshUtils, which gives the final position and the
		/// success result.
		/// </summary>
		bool GetPlacePosition(out Vector3 position)
		{
			var ownerPosition = Owner.Position;
			var defaultPosition = ownerPosition + Owner.Forward.normalized * 2;

			var hitCount = Physics.SphereCastNonAlloc(ownerPosition, 0.1f, Owner.Forward, m_Hits, 3, m_LayerMask, QueryTriggerInteraction.Ignore);

			if(hitCount == 0)
			{
				return NavMeshUtils.GetSafeNavmeshPosition(Owner.Position, defaultPosition, -1, out position, 2);
			}

			var hitInfo = RayCastUtils.GetFirstHitInfo(m_Hits, hitCount);
			return NavMeshUtils.GetSafeNavmeshPosition(Owner.Position, hitInfo.point, -1, out position, 3);
		}
	}
}
