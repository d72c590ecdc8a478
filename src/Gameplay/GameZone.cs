/*
 * Shows or hides this zone's child objects depending on whether the director's player stands
 * inside a world-space box. Initialize stores the director, fixes the box once from the zone's
 * Position plus the serialized centre offset, and hides the children. Each update then compares
 * containment with IsActive and toggles the children only when the result changes. Reset hides
 * them again, and children listed in m_Ignored are never touched.
 */
using UnityEngine;

namespace Game.Gameplay
{
    public class GameZone : BaseBehaviour, IGameplayObject
    {
        public bool IsActive { get; private set; }
        
        [SerializeField] private Bounds m_Bounds;
        /// <summary>
        /// Children in this array keep whatever active state they already have, because
        /// SetChildrenState skips them.
        /// </summary>
        [SerializeField] private Transform[] m_Ignored;


        private GameplayDirector GameplayDirector { get; set; }

        private Bounds Bounds { get; set; }


        bool IGameplayObject.IsInitialized => GameplayDirector != null;
        GameplayDirector IGameplayObject.GameplayDirector => GameplayDirector;


        void IGameplayObject.Deinitialize()
        {

        }

        void IGameplayObject.Initialize(GameplayDirector director)
        {
            GameplayDirector = director;
            // The box is computed only here, so moving the zone later does not move it, while the
            // gizmo, which reads transform.position, does follow. For example, Position (10,0,0)
            // with centre (0,1,0) gives a box centred at (10,1,0).
            Bounds = new Bounds(Position + m_Bounds.center, m_Bounds.size);

            SetChildrenState(false);
        }

        void IGameplayObject.Reset()
        {
            SetChildrenState(false);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            // The director is null until Initialize has run, so updates before then do nothing.
            if (GameplayDirector == null) return;

            Player player = GameplayDirector.Player;
            if (player == null) return;

            bool targetActiveState = Bounds.Contains(player.Position);
            // Returning when nothing changed keeps SetActive from being called on every child
            // every frame.
            if (targetActiveState == IsActive) return;

            SetChildrenState(targetActiveState);
        }


        private void SetChildrenState(bool isActive)
        {
            foreach (Transform child in transform)
            {
                if (m_Ignored.Contains(child)) continue;
                child.gameObject.SetActive(isActive);
            }

            // IsActive is written after the loop, so the next update compares against the state
            // just applied.
            IsActive = isActive;
        }


        private void OnDrawGizmos()
        {
            Color gizmosColor = Gizmos.color;
            Gizmos.color = Color.magenta;
            Gizmos.DrawWireCube(transform.position + m_Bounds.center, m_Bounds.size);

            // The previous gizmo colour is restored so that other gizmos drawn afterwards are not
            // tinted magenta.
            Gizmos.color = gizmosColor;
        }
    }
}
