/*
 * Animated interactive object that runs a launch sequence once its interaction finishes: countdown
 * clips, a launch voice line and an explosion. It then triggers the animation of the pickup
 * matching its blocking item and hands that pickup to the player. The coroutine is started from
 * OnInteractionFinished, so it runs only when the object is set to finish after activation.
 */
using System.Collections;
using UnityEngine;

namespace Game.Gameplay
{
    public class RocketLaunchControl : AnimatedInteractiveObject
    {
        [SerializeField] private Sounds m_CountdownSounds = null;
        [SerializeField] private AudioClip m_LaunchVoice = null;
        [SerializeField] private AudioClip m_Explosion = null;

        protected override void OnInteractionFinished(Agent agent)
        {
            base.OnInteractionFinished(agent);
            StartCoroutine(StartLaunch_Coroutine());
        }

        private IEnumerator StartLaunch_Coroutine()
        {
            Pickup pickup = GetPickup();
            AudioSource source = GameplayDirector.AudioManager.Interactives;
            float timePerSound = 0.25f;
            // Plays the clips from last to first, waiting for each clip's length plus 0.25 s; with
            // three clips, index 2 plays first and index 0 plays last.
            for (int tick = m_CountdownSounds.Clips.Length; tick-- > 0;)
            {
                AudioClip clip = m_CountdownSounds.Clips[tick];
                source.PlayOneShot(clip);
                yield return new WaitForSeconds(clip.length + timePerSound);
            }

            source.PlayOneShot(m_LaunchVoice);
            yield return new WaitForSeconds(m_LaunchVoice.length);
            source.PlayOneShot(m_Explosion);

            Animator animator = pickup.GetComponent<Animator>();
            animator.SetBool("activate", true);
            yield return new WaitForSeconds(6.8f);
            GameplayDirector.Player.TakeItem(pickup);
        }

        /// <summary>
        /// Returns the first director pickup whose settings ID equals this object's blocking item,
        /// or null when none matches.
        /// </summary>
        private Pickup GetPickup()
        {
            foreach (Pickup pickup in GameplayDirector.Pickups)
            {
                if(BlockingItem == pickup.Settings.ID)
                {
                    return pickup;
                }
            }

            return null;
        }

    }
}
