/*
 * Caches the IsPlayAnime hash in Awake, so Play and Stop work only after Awake; they set that
 * animator bool to true and false.
 */
using UnityEngine;

namespace Project.App.Battle {
    public sealed class SkillGaugeMaxEffect : MonoBehaviour {

        [SerializeField] private Animator animator = default;

        private int playAnimeHash;

        private void Awake () {
            playAnimeHash = Animator.StringToHash("IsPlayAnime");
        }

        public void Play () {
            animator.SetBool(playAnimeHash, true);
        }


        public void Stop () {
            animator.SetBool(playAnimeHash, false);
        }
    }
}
