/*
 * Turns a score into a game phase and a fill fraction within that phase, using the phase borders
 * and maximum in PunishmentData. ApplyScore sets the phase sprite and the fill, triggers hearts
 * for completed phases and reports phase changes. PlayChangeScore animates between two scores, and
 * the add image previews a pending gain.
 */
namespace Project.UI
{
    using System;
    using System.Collections;
    using UnityEngine;
    using UnityEngine.UI;
    using Framework;
    using Project.Data;

    public sealed class PunishmentGauge : BaseUI<PunishmentData>
    {
        [SerializeField]
        private Image addGaugeImage = default;
        [SerializeField]
        private Image gaugeImage = default;
        [SerializeField]
        private Sprite[] gaugeSpriteList = default;
        [SerializeField]
        private float scoreChangeAnimeDuration = 0.5f;
        [SerializeField]
        private Animator[] heartIconAnimetor = default;

        /// <summary>
        /// Phase drawn last; it starts at 1, so a first score in phase 1 raises no change event.
        /// </summary>
        private int currentGamePhase = 1;
        private Action onChangeHeart;

        private void Awake()
        {
            ResetAddScoreImage();
            foreach (var iconAnimetor in heartIconAnimetor)
            {
                iconAnimetor.keepAnimatorControllerStateOnDisable = true;
            }
        }

        public override void ApplyParam(PunishmentData param)
        {
            ApplyScore(param.Score, param);
        }
        public void PlayChangeScore(int before, int after, PunishmentData data)
        {
            StartCoroutine(ProcChangeScoreAnime(before, after, data));
        }
        public void ApplyAddScoreImage(int addScore, PunishmentData data)
        {
            var gaugeData = GetGaugeData(data.Score + addScore, data);
            // If the previewed score reaches a later phase, the preview fills the whole current
            // bar.
            float addFillAmount = data.GamePhase == gaugeData.gamePhase ? gaugeData.gpRate : 1.0f;

            addGaugeImage.fillAmount = addFillAmount;
            addGaugeImage.gameObject.SetActive(true);
        }
        public void ResetAddScoreImage()
        {
            addGaugeImage.fillAmount = 0.0f;
            addGaugeImage.gameObject.SetActive(false);
        }

        private IEnumerator ProcChangeScoreAnime(int before, int after, PunishmentData data)
        {
            float elapsed = 0;
            while (elapsed < scoreChangeAnimeDuration)
            {
                elapsed += Time.unscaledDeltaTime;
                // Unscaled time keeps the animation running whatever the time scale is, and the
                // final ApplyScore after the loop makes the end value exact.
                ApplyScore((int)Mathf.Lerp(before, after, elapsed / scoreChangeAnimeDuration), data);
                yield return null;
            }
            ApplyScore(after, data);
        }
        private void ApplyScore(int score, PunishmentData data)
        {
            var gaugeData = GetGaugeData(score, data);
            gaugeImage.sprite = gaugeSpriteList[gaugeData.gamePhase - 1];
            gaugeImage.fillAmount = gaugeData.gpRate;

            for (int i = 0; i < heartIconAnimetor.Length; ++i)
            {
                // Hearts whose index is below the phase minus 1 are triggered on every call, so
                // phase 3 triggers hearts 0 and 1.
                if (gaugeData.gamePhase - 1 > i)
                {
                    heartIconAnimetor[i].SetTrigger("IsEntry");
                }
            }

            if (currentGamePhase != gaugeData.gamePhase)
            {
                onChangeHeart?.Invoke();
            }
            currentGamePhase = gaugeData.gamePhase;
        }
        private (int gamePhase, float gpRate) GetGaugeData(int score, PunishmentData data)
        {
            int gamePhase = data.GetGamePhase(score);

            float gpRate = 0.0f;
            // At or above ScoreMax the bar is full and the phase is one past what GetGamePhase
            // returned.
            if(data.ScoreMax <= score)
            {
                gpRate = 1.0f;
                gamePhase++;
            }
            else
            {
                // Otherwise the fraction runs from the current phase's border to the next border,
                // or to ScoreMax in the last phase; with borders {0,100,250}, max 400 and score
                // 175 in phase 2, it is (175-100)/(250-100) = 0.5.
                int max = data.ScoreMax;
                if (gamePhase < data.GamePhaseBorder.Length)
                {
                    max = data.GamePhaseBorder[gamePhase];
                }

                int prevScore = data.GamePhaseBorder[gamePhase - 1];

                gpRate = (float)(score - prevScore) / (float)(max - prevScore);
            }

            return (gamePhase, gpRate);
        }

        public void OnChangeHeart(Action action)
        {
            onChangeHeart = action;
        }
    }
}
