/*
 * Shows a unit's details as a panel with two independent fades. PlayIn waits disappearDuration and
 * then fades the inner canvas group in over fadeDuration. SwitchVisible toggles the whole view
 * between alpha 0 and 1 at a fixed rate. Each fade keeps its own coroutine handle, so restarting
 * one stops only its previous run. All timing uses unscaled time, so a time scale of zero does not
 * stall these fades.
 */
using UnityEngine;
using System.Collections;

namespace Project.UI {
    /// <summary>
    /// ユニットの説明View
    /// </summary>
    public sealed class BattleUnitDesciptView : MonoBehaviour {
        /// <summary>
        /// 詳細
        /// </summary>
        [SerializeField]
        private NewUnitDetailView detailView;

        /// <summary>
        /// ローカル座標のY
        /// </summary>
        [SerializeField]
        private float localPosY;

        /// <summary>
        /// キャンバスグループ
        /// </summary>
        [SerializeField]
        private CanvasGroup canvasGroup;

        /// <summary>
        /// View全体のキャンバスグループ
        /// </summary>
        [SerializeField]
        private CanvasGroup viewCanvasGroup;

        /// <summary>
        /// 出現までの時間
        /// </summary>
        [SerializeField]
        private float disappearDuration;

        /// <summary>
        /// フェードインする時間
        /// </summary>
        [SerializeField]
        private float fadeDuration;

        /// <summary>
        /// アニメーションのコルーチン
        /// </summary>
        private Coroutine animeCoroutine;

        /// <summary>
        /// ビューアニメーションのコルーチン
        /// </summary>
        private Coroutine viewAnimeCoroutine;

        /// <summary>
        /// 表示されているか
        /// </summary>
        private bool isVisibleDescript;

        /// <summary>
        /// 初期化
        /// </summary>
        public void Awake() {
            // The view starts fully transparent; because the flag starts false, the first
            // SwitchVisible fades it in.
            viewCanvasGroup.alpha = 0;
        }

        public void SetUnitData(App.Battle.BattleUnitData data) {
            detailView.ApplyUnitData(data, false);
        }

        /// <summary>
        /// ローカル座標のXをセットする
        /// </summary>
        public void SetLocalPosX(float x) {
            // X comes from the caller, Y from the serialized localPosY, and z is forced to 0.
            var localPos = transform.localPosition;
            localPos.x = x;
            localPos.y = localPosY;
            localPos.z = 0.0f;
            transform.localPosition = localPos;
        }

        /// <summary>
        /// 出現時の挙動を再生
        /// </summary>
        public void PlayIn() {
            // Stopping the running coroutine first keeps two entrance fades from writing alpha at
            // the same time.
            if (animeCoroutine != null) {
                StopCoroutine(animeCoroutine);
            }
            animeCoroutine = StartCoroutine(ProcInAnime(canvasGroup));
        }

        /// <summary>
        /// 表示を切り替える
        /// </summary>
        public void SwitchVisible() {
            // Each call flips the flag, so the calls alternate between fading in and fading out.
            isVisibleDescript = !isVisibleDescript;

            if (viewAnimeCoroutine != null) {
                StopCoroutine(viewAnimeCoroutine);
            }
            // The target is alpha 1 when visible and 0 when hidden.
            viewAnimeCoroutine = StartCoroutine(ProcViewCanvas(isVisibleDescript ? 1 : 0));
        }

        /// <summary>
        /// 登場演出
        /// </summary>
        private IEnumerator ProcInAnime(CanvasGroup canvas) {
            //初期化
            canvas.alpha = 0;

            //待機
            var elapsed = 0.0f;
            // This delay phase keeps the panel at alpha 0 until disappearDuration seconds have
            // passed.
            while (elapsed < disappearDuration) {
                elapsed += Time.unscaledDeltaTime;
                yield return null;
            }

            //フェードイン
            elapsed = 0;
            while (elapsed < fadeDuration) {
                elapsed += Time.unscaledDeltaTime;
                // For example, with fadeDuration 0.5 and elapsed 0.25 the alpha is 0.5. Lerp
                // clamps t, so overshooting on the last frame yields 1.
                canvas.alpha = Mathf.Lerp(0, 1, elapsed / fadeDuration);
                yield return null;
            }
            // The loop can exit before it writes 1, and a fadeDuration of 0 skips the loop
            // entirely, so the alpha is set to full here.
            canvas.alpha = 1.0f;
        }

        private IEnumerator ProcViewCanvas(float to) {
            var from = viewCanvasGroup.alpha;
            while (true) {
                // The direction is chosen once from the starting alpha. At 8 units per second a
                // full fade takes about 0.125 seconds.
                if (from < to) {
                    viewCanvasGroup.alpha = Mathf.Clamp01(viewCanvasGroup.alpha + Time.unscaledDeltaTime * 8.0f);
                } else {
                    viewCanvasGroup.alpha = Mathf.Clamp01(viewCanvasGroup.alpha - Time.unscaledDeltaTime * 8.0f);
                }

                // The loop ends once the alpha reaches either end of the 0 to 1 range.
                if (viewCanvasGroup.alpha <= 0 || 1 <= viewCanvasGroup.alpha) {
                    break;
                }

                yield return null;
            }
            // The alpha is snapped to the exact target after the loop.
            viewCanvasGroup.alpha = to;
        }
    }
}
