/*
 * Plays the item-use icon animation at a position set by SetIconPos, local to the icon's parent.
 * It keeps IsPlaying true until animator layer 0 is in a state tagged "Finish".
 */
using System.Collections;
using Project.App.Common;
using UnityEngine;

namespace Project.App.Punishment
{
    public sealed class PunishmentUseItemIconEvent : MonoBehaviour, IEvent
    {
        [SerializeField]
        private GameObject iconObj = default;

        [SerializeField]
        private Animator animator = default;

        public bool IsPlaying { get; private set; } = false;

        public GameObject RootObject => gameObject;

        public void Play()
        {
            StartCoroutine(ProcAnimation());
        }

        public void SetIconPos(Vector2 pos)
        {
            iconObj.transform.localPosition = pos;
        }

        private IEnumerator ProcAnimation()
        {
            IsPlaying = true;

            animator.SetTrigger("isEntry");

            // Waiting one frame lets the animator act on the trigger before the tag is checked.
            // Without it, a Finish-tagged state left from an earlier play would end the loop at
            // once.
            yield return null;

            while (true)
            {
                if (animator.GetCurrentAnimatorStateInfo(0).tagHash == Animator.StringToHash("Finish"))
                {
                    break;
                }

                yield return null;
            }

            IsPlaying = false;
        }
    }
}
