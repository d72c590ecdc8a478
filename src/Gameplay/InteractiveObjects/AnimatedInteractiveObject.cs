/*
 * An interactive object that sets the Animator's "interaction" bool when used. When m_Duration is
 * positive, it counts that many seconds down in OnUpdate, then clears the bool, stops the looping
 * sound and calls OnDeactivated for subclasses. The Animator comes from this object or, failing
 * that, its children. Every parameter helper does nothing, or returns false or 0, when no Animator
 * is found.
 */
using UnityEngine;

namespace Game.Gameplay
{
    using RPG;

    public class AnimatedInteractiveObject : InteractiveObject
    {
        private int m_AnimParamID = Animator.StringToHash("interaction");

        private Animator m_Animator;

        #region INSPECTOR_FIELDS

        [Header("Animated Interactive Object")]
        [SerializeField] private float m_Duration;

        [SerializeField] private AudioClip m_RunningSound;

        #endregion

        /// <summary>
        /// Seconds left in the running countdown, with float.MinValue meaning none is running. It
        /// starts at 0, so with a positive duration the first initialized update runs the finish
        /// branch once, calling OnDeactivated, before any interaction.
        /// </summary>
        private float m_FinishTime;

        /// <summary>
        /// Hook called when a timed run ends; the base does nothing.
        /// </summary>
        protected virtual void OnDeactivated()
        {
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_Animator = GetComponent<Animator>();

            m_Animator = m_Animator != null
                ? m_Animator
                : GetComponentInChildren<Animator>();
        }

        protected override void OnInteraction(Agent agent)
        {
            base.OnInteraction(agent);
            SetAnimParam(m_AnimParamID, true);

            // With no duration the bool stays set and the sound never starts.
            if (m_Duration <= 0)
                return;

            // Each interaction restarts the count. For example, a duration of 3 finishes after
            // about 3 seconds of updates.
            m_FinishTime = m_Duration;

            if (m_RunningSound == null)
                return;

            Audio.clip = m_RunningSound;
            Audio.loop = true;
            Audio.Play();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (m_IsInitialized == false)
                return;

            if ((m_Duration <= 0))
                return;

            // MinValue marks a finished run, so only one OnDeactivated call happens per run.
            if (Mathf.Approximately(m_FinishTime, float.MinValue))
                return;

            m_FinishTime -= Time.deltaTime;

            if (m_FinishTime > 0)
                return;

            // Set before OnDeactivated so a subclass that interacts again from there starts a
            // fresh count.
            m_FinishTime = float.MinValue;
            Audio.Stop();
            SetAnimParam(m_AnimParamID, false);
            OnDeactivated();
        }

        protected void SetAnimParam(string param, bool value)
        {
            if (m_Animator == null)
                return;

            m_Animator.SetBool(param, value);
        }

        protected void SetAnimParam(int param, bool value)
        {
            if (m_Animator == null)
                return;

            m_Animator.SetBool(param, value);
        }

        protected void SetAnimParam(string param, int value)
        {
            if (m_Animator == null)
                return;

            m_Animator.SetInteger(param, value);
        }

        protected void SetAnimParam(string param, float value)
        {
            if (m_Animator == null)
                return;

            m_Animator.SetFloat(param, value);
        }

        protected bool GetBoolAnimParam(string param)
        {
            if (m_Animator == null)
                return false;

            return m_Animator.GetBool(param);
        }

        protected int GetIntAnimParam(string param)
        {
            if (m_Animator == null)
                return 0;

            return m_Animator.GetInteger(param);
        }

        protected float GetFloatAnimParam(string param)
        {
            if (m_Animator == null)
                return 0;

            return m_Animator.GetFloat(param);
        }
    }
}
