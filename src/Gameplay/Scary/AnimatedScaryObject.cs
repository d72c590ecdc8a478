/*
 * Drives a scary object through an Animator: activation sets the "activate" bool to true and
 * deactivation sets it to false. The Animator is fetched from the same GameObject in OnInitialize,
 * so initialization must run before either call.
 */
using UnityEngine;

namespace Game.Gameplay
{
    /// <summary>
    /// Strasidelny objekt pouzivajici animator pro spusteni animace
    /// </summary>
    public class AnimatedScaryObject : ScaryObject
    {
        protected Animator m_Animator;

        protected override void OnActivate()
        {
            base.OnActivate();
            m_Animator.SetBool("activate", true);
        }
        protected override void OnDeactivate()
        {
            m_Animator.SetBool("activate", false);
            base.OnDeactivate();
        }
        protected override void OnInitialize()
        {
            base.OnInitialize();
            m_Animator = GetComponent<Animator>();
        }
    }
}
