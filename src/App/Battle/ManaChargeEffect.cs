/*
 * Caches the IsPlayAnime hash in Awake. Play and Stop both set that same trigger, so either call
 * fires it once.
 */
using UnityEngine;

namespace Project.App.Battle {

    public sealed class ManaChargeEffect : MonoBehaviour {

        [SerializeField] private Animator animator = default;

        private int playAnimeHash;

        private void Awake () {
            playAnimeHash = Animator.StringToHash("IsPlayAnime");
        }

        public void Play () {
            animator.SetTrigger(playAnimeHash);
        }


        public void Stop () {
            animator.SetTrigger(playAnimeHash);
        }
    }
}
