/*
 * Adds Animator-driven open and close transitions to BaseView, plus start and finish callbacks.
 * Open and Close with an Action store the callback before running the base open or close. The
 * OnStart and OnFinish overrides invoke whichever callback was stored last.
 */
using Framework;
using System;
using System.Collections;
using UnityEngine;

namespace Project.UI
{
    public abstract class BaseAnimationView<TParam> : BaseView<TParam>
    {
        [SerializeField] protected PlatformButtonIcon[] platformIcon = default;
        [SerializeField] protected Animator animator = default;

        private Action onStart = default;
        private Action onFinish = default;

        public void Open(Action onStart)
        {
            OnOpened(onStart);
            base.Open();
        }

        public void Close(Action onFinish)
        {
            OnClosed(onFinish);
            base.Close();
        }
        
        protected override void OnStart()
        {
            onStart?.Invoke();
        }

        protected override void OnFinish()
        {
            onFinish?.Invoke();
        }

        protected override IEnumerator ProcOpenAnim()
        {
            // Plays the "open" state and waits a frame so the Animator has switched. It then polls
            // every frame until the current layer-0 state no longer has the "Open" tag, so the
            // open state must carry that tag in the controller.
            animator.Play("open");
            yield return new WaitForEndOfFrame();
            while (true)
            {
                if (animator.GetCurrentAnimatorStateInfo(0).tagHash != Animator.StringToHash("Open")) 
                {
                    break;
                }
                yield return new WaitForEndOfFrame();
            }
        }

        protected override IEnumerator ProcCloseAnim()
        {
            // Same wait as opening, but keyed on the "close" state and the "Close" tag.
            animator.Play("close");
            yield return new WaitForEndOfFrame();
            while (true)
            {
                if (animator.GetCurrentAnimatorStateInfo(0).tagHash != Animator.StringToHash("Close"))
                {
                    break;
                }
                yield return new WaitForEndOfFrame();
            }
        }

        public void OnOpened(Action action)
        {
            // Replaces any earlier callback instead of adding to it.
            onStart = action;
        }

        public void OnClosed(Action action)
        {
            onFinish = action;
        }

        public virtual void OnChangeInputInterface()
        {
            foreach (var icon in platformIcon) { icon.SwitchIcon(); }
        }
    }
}
