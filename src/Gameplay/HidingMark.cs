/*
 * A marker whose child named Model is shown or hidden through the Animator's State integer (1
 * show, 0 hide). Initialize must run first, and Show turns the model and Animator back on. Hide
 * only changes State; the model and Animator stay on until OnCloseAnimationFinished runs.
 */
using UnityEngine;

namespace Game.Gameplay
{
    using RPG;

    public class HidingMark : BaseBehaviour
    {
        private Animator m_Animator;

        private Transform m_Model;

        //0 - hide | 1 - show
        private int m_State = -1;

        public void Initialize()
        {
            m_Animator = GetComponent<Animator>();

            m_Model = transform.Find("Model");
            // Zero scale keeps the model invisible until the animation first shows it.
            m_Model.localScale = Vector3.zero;
        }

        public void Show()
        {
            // The -1 start lets the first call of either Show or Hide always go through.
            if (m_State == 1)
                return;

            SetModelActive(true);

            m_State = 1;
            m_Animator.SetInteger("State", m_State);
        }

        public void Hide()
        {
            if (m_State == 0)
                return;

            m_State = 0;
            m_Animator.SetInteger("State", m_State);
        }

        private void OnCloseAnimationFinished()
        {
            SetModelActive(false);
        }

        private void SetModelActive(bool isActive)
        {
            m_Model.gameObject.SetActive(isActive);
            m_Animator.enabled = isActive;
        }
    }
}
