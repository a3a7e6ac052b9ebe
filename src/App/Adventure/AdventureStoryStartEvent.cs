/*
 * Plays a story-start animation and ties a blur amount to its progress. Once the in-animation is
 * marked done, it waits loopDuration seconds and fires the IsOut trigger. IsFinish becomes true
 * when the out-animation is marked done.
 */
using UnityEngine;

namespace Project.App.Adventure
{
    public sealed class AdventureStoryStartEvent : MonoBehaviour
    {
        [SerializeField] private Animator animator;
        [SerializeField] private float loopDuration = 0.5f;
        [SerializeField] private BlurEffect blurEffect;

        public bool IsFinish { get; private set; }

        private bool isFinishInAnime;
        private float elapsed;

        public void SetBlurEffect(BlurEffect effect)
        {
            blurEffect = effect;
        }

        public void Init()
        {
            IsFinish = false;
            isFinishInAnime = false;
            elapsed = 0;
        }

        private void Update()
        {
            UpdateBlur();

            // The countdown starts only after OnFinishInAnime. Clearing the flag below makes the
            // trigger fire once.
            if (!isFinishInAnime) return;

            elapsed += Time.deltaTime;
            if (elapsed < loopDuration) return;

            animator.SetTrigger("IsOut");
            isFinishInAnime = false;
        }

        private void UpdateBlur()
        {
            if (blurEffect == null) return;

            var info = animator.GetCurrentAnimatorStateInfo(0);

            // Blur rises with normalizedTime in an In-tagged state and falls in any other; for
            // example, 0.25 gives 0.25 in In and 0.75 elsewhere.
            if (info.tagHash == Animator.StringToHash("In"))
            {
                blurEffect.Blur = info.normalizedTime;
            }
            else
            {
                blurEffect.Blur = 1.0f - info.normalizedTime;
            }
        }

        private void OnFinishInAnime()
        {
            isFinishInAnime = true;
        }

        private void OnFinishOutAnime()
        {
            IsFinish = true;
        }
    }
}
