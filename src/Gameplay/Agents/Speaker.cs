/*
 * Wraps an AudioSource so that each non-null clip is played on it as a one-shot after whatever was
 * playing is stopped; null clips are ignored.
 */
using UnityEngine;

namespace Game.Gameplay
{
    public class Speaker
    {
        //-----------------------------------------------------------------
        #region Fields
        //-----------------------------------------------------------------

        private AudioSource m_Source;

        #endregion

        //-----------------------------------------------------------------
        #region Public Methods
        //-----------------------------------------------------------------

        public Speaker(AudioSource source)
        {
            // The source is not checked here; Agent builds a Speaker only when it found one.
            m_Source = source;
        }

        public void Speak(AudioClip clip)
        {
            if (clip == null)
            {
                return;
            }
            // One line at a time: a new line cuts the previous one.
            m_Source.Stop();
            m_Source.PlayOneShot(clip);
        }

        #endregion
    }
}
