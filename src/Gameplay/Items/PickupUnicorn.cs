/*
 * Runs a two-stage pickup: spawning shows the initial model, and taking starts a coroutine that
 * fires the effect, swaps to the final model on the next frame, then hides the item and stops the
 * effect one second later.
 */
using UnityEngine;
using Random = UnityEngine.Random;

namespace Game.Gameplay
{
    public class PickupUnicorn : Pickup
    {
        [SerializeField] private GameObject m_InitialModel;
        [SerializeField] private GameObject m_FinalModel;

        protected override void OnSpawned(IItemSpawnPoint spawnPoint)
        {
            base.OnSpawned(spawnPoint);

            m_InitialModel.SetActive(true);
            m_FinalModel.SetActive(false);
        }
        /// <summary>
        /// The base OnTake is not called, so the coroutine does all of the take handling.
        /// </summary>
        protected override void OnTake(Agent owner)
        {
            StartCoroutine(Take_Coroutine());
        }

        private System.Collections.IEnumerator Take_Coroutine()
        {
            ActivateEffect(this.Position);
            yield return null;

            m_InitialModel.SetActive(false);
            m_FinalModel.SetActive(true);

            yield return new WaitForSeconds(1f);

            this.SetActive(false);
            StopEffect();
        }
    }
}
