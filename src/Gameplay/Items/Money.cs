/*
 * Currency object that takes a pickup's place, optionally tossed upward.
 */
using UnityEngine;

namespace Game.Gameplay
{
    public class Money : BaseBehaviour
    {
        [SerializeField]
        private EPriceType m_PriceType;

        public EPriceType Price => m_PriceType;

        public Pickup Replacement { get; private set; }

        public void Place(Pickup toReplace, float verticalOffset = 0f, float force = 0f)
        {
            Replacement = toReplace;

            var position = toReplace.Position;
            position.y += verticalOffset;
            // Placed at the replaced pickup's position, raised by verticalOffset on the y axis.
            Position = position;

            if (force <= 0f)
            {
                return;
            }

            var rigidbody = GetComponent<Rigidbody>();
            if (rigidbody == null)
            {
                return;
            }

            // A random tilt of 10 to 60 degrees around x and z makes each tossed object tumble
            // differently.
            transform.rotation = Quaternion.Euler(
                Random.Range(10f, 60f),
                0f,
                Random.Range(10f, 60f)
            );

            // VelocityChange ignores mass, so force 3 adds 3 units per second of upward speed. The
            // player's collider is then excluded so the tossed object does not hit the player.
            rigidbody.AddForce(Vector3.up * force, ForceMode.VelocityChange);
            var player = toReplace.GameplayDirector.Player;
            Physics.IgnoreCollision(
                player.Collider,
                GetComponentInChildren<Collider>(),
                true
            );
        }

    }
}
