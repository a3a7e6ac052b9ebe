/*
 * Shared lifecycle for dialogs. Input stays off, because interactable is false and the touch block
 * is up, until OnFinishOpen enables it. Close switches input off, runs the OnClose hook, hides the
 * guide footer, raises the touch block and fires the "IsClose" animator trigger. OnFinishClose
 * then runs the OnClosed hook and the caller's callback, and destroys the GameObject. Subclasses
 * supply GuideID and check interactable in their own Update.
 */
using Framework;
using Project.Common;
using Project.Db;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI
{
    public abstract class BaseDialog : MonoBehaviour
    {
        [SerializeField]
        protected Text messageText = default;
        [SerializeField]
        protected Text[] buttonTextList = default;
        [SerializeField]
        private GameObject touchBlock = default;
        [SerializeField]
        private Animator animator = default;
        [SerializeField]
        private GuideView guideView = default;
        
        /// <summary>
        /// Subclasses return early from input handling while this is false; it starts false so keys
        /// are ignored during the open animation.
        /// </summary>
        protected bool interactable = default;

        private Action onClosed = default;

        protected virtual MasterGuideFooterConst.ROW GuideID => default;

        public virtual void ApplyDialogID(MasterDialogConst.ROW id)
        {
        }

        /// <summary>
        /// Only one callback is kept, so calling Close a second time replaces the earlier one.
        /// </summary>
        public void Close(Action onClosed = default)
        {
            this.onClosed = onClosed;
            interactable = false;

            OnClose();
            
            CloseGuideView();

            touchBlock.SetActive(true);
            animator.SetTrigger("IsClose");
        }

        /// <summary>
        /// Each open re-initializes the guide with this dialog's GuideID, so a reopened guide shows
        /// the right footer.
        /// </summary>
        public void OpenGuideView()
        {
            if (guideView == null)
            {
                return;
            }
            guideView.Init();
            guideView.ApplyParam(GuideID);
            guideView.Open();
        }

        public void CloseGuideView()
        {
            if (guideView == null)
            {
                return;
            }
            guideView.Close();
        }

        public void OnChangeInputInterface()
        {
            if (guideView == null)
            {
                return;
            }
            guideView.OnChangeInputInterface();
        }

        protected virtual void OnClose()
        {
        }

        protected virtual void OnClosed()
        {
        }

        private void OnFinishOpen()
        {
            interactable = true;
            touchBlock.SetActive(false);
        }

        private void OnFinishClose()
        {
            // The subclass cleanup runs before the caller's callback, and both run before Destroy,
            // so children can still be moved out or read.
            OnClosed();

            onClosed?.Invoke();

            Destroy(gameObject);
        }
    }
}
