/*
 * Animates one battle card overriding another. Setup stores the cards and the parent for trail
 * effects, and shows the ball only in auto mode; OnStartMove then starts ProcMoveToTarget. Without
 * auto, the target is overridden and the used card deleted at once. With auto, the effect eases
 * toward the target on unscaled time, leaving trail effects as it goes. It then overrides the
 * target and triggers the disappear animation, whose finishing event deletes the used card.
 */
using Project.UI;
using Project.Utility;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Project.App.Battle {

    public sealed class BattleCardOverrideEffect : MonoBehaviour {

        public void Setup (BattleCard battleCard, BattleCard targetCard, Transform overrideTrans, bool isAuto) {
            this.battleCard = battleCard;
            this.targetCard = targetCard;
            cardImage.sprite = battleCard.CardSprite;
            this.isAuto = isAuto;
            ballObj.SetActive(isAuto);

            this.overrideTrans = overrideTrans;
        }


        private void OnStartMove () {
            StartCoroutine(ProcMoveToTarget());
        }


        private IEnumerator ProcMoveToTarget () {

            // The manual path skips all motion and animation, so the card is deleted here instead
            // of in OnFinishDisappearAnime.
            if (!isAuto) {

                if (targetCard != null) {
                    targetCard.ActivateOverride();
                }

                battleCard.Delete();

                yield break;

            }

            float elapsed = 0f;

            float followElapsed = 0f;

            var start = transform.position;

            // Unscaled time keeps the move running while the game's time scale is 0. Rate goes
            // from 0 to 1 over MoveDuration, which is 0.15 s.
            while (elapsed < MoveDuration) {
                elapsed += Time.unscaledDeltaTime;
                followElapsed += Time.unscaledDeltaTime;

                var rate = elapsed / MoveDuration;

                // The target's position is read again each frame so a moving card is followed. If
                // the card is gone, the last read position is kept.
                if (targetCard != null) {
                    targetPos = targetCard.transform.position;
                }

                transform.position = Easing.EaseOutQuad(start, targetPos, rate);

                // The counter resets after each spawn. With followEffectDuration 0.05, a trail
                // object appears about every 0.05 s.
                if(followEffectDuration < followElapsed) {
                    followElapsed = 0f;
                    InstantiateFollowEffect();
                }

                yield return null;
            }


            // Snaps exactly onto the card, since the last eased step may not land on it.
            if (targetCard != null) {
                transform.position = targetCard.transform.position;
                //引数のtargetCardを上書きする
                targetCard.ActivateOverride();
            }

            // The used card is deleted only when the animation calls OnFinishDisappearAnime.
            animator.SetTrigger("IsDisappear");
        }


        private void InstantiateFollowEffect () {
           // Trail objects are parented to overrideTrans, not to this effect, so they are not tied
           // to this object.
           var effect = Instantiate(followEffectObj, overrideTrans);
           effect.transform.position = transform.position;
        }


        /// <summary> Animationのイベントで消える時に呼ばれる関数　</summary>
        private void OnFinishDisappearAnime () {
            battleCard.Delete();
        }


        private float MoveDuration = 0.15f;

        private BattleCard battleCard;

        /// <summary> 上書きされるカード </summary>
        private BattleCard targetCard;

        [SerializeField] private Image cardImage = default;

        [SerializeField] private GameObject ballObj = default;

        [SerializeField] private GameObject followEffectObj = default;

        [SerializeField] private Animator animator = default;

        [SerializeField] private float followEffectDuration = default;

        private Vector3 targetPos;

        private bool isAuto = false;

        private Transform overrideTrans;
    }
}
