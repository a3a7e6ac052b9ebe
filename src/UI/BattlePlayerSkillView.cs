/*
 * Shows the player's skill charge as a gauge, a percentage and a character portrait, switching to
 * a max state at full charge. ApplyChargeRate drives the whole display from one rate in the range
 * 0 to 1, and SetCharacterFaceSprite must be called first so it has portraits to pick from.
 * LateUpdate adds the quaker's offset to the position saved in Awake, so the view shakes in place.
 */
using System;
using Framework;
using Project.App.Battle;
using Project.Component;
using Project.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI
{
    public sealed class BattlePlayerSkillView : MonoBehaviour
    {
        [SerializeField] private Image characterImage;
        [SerializeField] private ImageNum chargeRateNum;
        [SerializeField] private GameObject percentMaxObj;
        [SerializeField] private Image gaugeImage;
        [SerializeField] private Image effectGaugeImage;
        [SerializeField] private SkillGaugeMaxEffect gaugeMaxEffect;
        [SerializeField] private Button SkillQuakeButton;
        [SerializeField] private Image SkillButtonImage;
        [SerializeField] private Button skillButton;
        [SerializeField] private GameObject gaugeChargeEffect;
        [SerializeField] private Quaker quaker;
        [SerializeField] private float quakeDuration = 0.5f;
        [SerializeField] private float quakeMagnitude = 1f;
        [SerializeField] private GameObject[] blackOutObj;
        [SerializeField] private Image[] blackOutImage;

        /// <summary>
        /// Resting local position; LateUpdate rebuilds the position from it every frame, so any
        /// other move of this transform is overwritten.
        /// </summary>
        private Vector3 viewLocalPos;
        private Sprite characterNormalSprite;
        private Sprite characterSkillMaxSprite;

        private void Awake()
        {
            viewLocalPos = transform.localPosition;
            gaugeChargeEffect.SetActive(false);
            BlackOut(false);
        }

        private void LateUpdate()
        {
            transform.localPosition = viewLocalPos + quaker.QuakeVal;
        }

        public void QuakeButton()
        {
            quaker.Quake(quakeMagnitude, quakeDuration, null);
        }

        public void ApplyChargeRate(float rate)
        {
            // charge率の表示
            int chargeRatePercent = (int)(rate * 100f);
            // The cast truncates, so a rate of 0.999 shows 99 and only a rate of 1 or more reaches
            // the max display.
            chargeRateNum.SetNum(chargeRatePercent);

            gaugeImage.fillAmount = rate;

            // ゲージ最大時の表示切替
            if (rate < 1f)
            {
                gaugeMaxEffect.Stop();
                // Below 1 the skill button image stops receiving pointer hits; at 1 or more it
                // receives them again and the max marker replaces the percent number.
                SkillButtonImage.raycastTarget = false;
                effectGaugeImage.gameObject.SetActive(false);
                percentMaxObj.SetActive(false);
                chargeRateNum.gameObject.SetActive(true);
            }
            else
            {
                gaugeMaxEffect.Play();
                SkillButtonImage.raycastTarget = true;
                effectGaugeImage.gameObject.SetActive(true);
                percentMaxObj.SetActive(true);
                chargeRateNum.gameObject.SetActive(false);
            }

            // キャラ画像の表示
            characterImage.sprite = rate < 1f ? characterNormalSprite : characterSkillMaxSprite;
        }

        public void SetCharacterFaceSprite(Sprite normal, Sprite skillMax)
        {
            characterNormalSprite = normal;
            characterSkillMaxSprite = skillMax;
        }

        public void PlayChargeEffect()
        {
            // Each call clones the template next to it and activates the clone, so several charge
            // effects can overlap while the template, hidden in Awake, stays inactive.
            Instantiate(gaugeChargeEffect, gaugeChargeEffect.transform.parent).SetActive(true);
        }

        public void BlackOut(bool isBlackOut)
        {
            foreach (var obj in blackOutObj)
            {
                obj.SetActive(isBlackOut);
            }

            var color = isBlackOut ? Color.gray : Color.white;
            foreach (var image in blackOutImage)
            {
                image.color = color;
            }
        }

        public void OnClickButton(System.Action action)
        {
            // The same action is added to both buttons, and each further call adds more listeners.
            skillButton.onClick.AddListener(() => { action?.Invoke(); });
            SkillQuakeButton.onClick.AddListener(() => { action?.Invoke(); });
        }
    }
}
