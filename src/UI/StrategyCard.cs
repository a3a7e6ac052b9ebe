/*
 * Strategy card whose name and description come from the chapter strategy master. ApplyID can also
 * put a character's name into the description. The card moves through three states.
 * EnterToHandCard animates it from a start position into its hand slot while fading in, then sets
 * WaitHandCard. From then on, Update eases it toward any slot set by SetMovePosAndAngle. All
 * motion uses unscaled time, so it still runs when the time scale is changed.
 */
using Framework;
using Project.Common;
using Project.Data;
using Project.Db;
using Project.Utility;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI
{
    /// <summary>
    /// ストラテジーを表すカードUI
    /// </summary>
	public sealed class StrategyCard : BaseCard<int>
    {
		/// <summary>
		/// None until EnterToHandCard first runs, then EnterHandCard during the entry animation and
		/// WaitHandCard after it.
		/// </summary>
		public enum State
        {
            None,
            EnterHandCard,
            WaitHandCard,
        }

        [SerializeField]
        private Vector3 defaultScale = new Vector3(0.65f, 0.65f, 1);
        [SerializeField]
        private GameObject selectFrameObj = default;
        [SerializeField]
        private Text nameText = default;
        [SerializeField]
        private Text descriptText = default;
        [SerializeField]
        private Image[] raycastTargetList = default;
        [SerializeField]
        private GameObject blackOutObject = default;

        private Vector3 handCardPos = default;
        private float handCardAngle = default;

        private bool isMove;
        public State CurrentState { get; private set; }

        /// <summary>
        /// Write-only: toggles raycast hits on the listed images, so a non-interactable card cannot
        /// be clicked but stays visible.
        /// </summary>
        public bool Interactable
        {
            set
            {
                foreach (var image in raycastTargetList)
                {
                    image.raycastTarget = value;
                }
            }
        }

        private void Awake()
        {
            Interactable = true;
        }

        public override void ApplyParam(int param)
        {
            ID = param;
            var cardData = SingletonMonoBehaviour<DataManager>.I.MasterChapterStrategyCard.Get(ID);
            SingletonMonoBehaviour<TextManager>.I.AttachText(nameText, cardData.NameTextID, TextManager.FontType.Common);
            SingletonMonoBehaviour<TextManager>.I.AttachText(descriptText, cardData.DescriptTextID, TextManager.FontType.Common);
        }

        /// <summary>
        /// The description set by ApplyParam is overwritten with a version formatted with the
        /// character's name.
        /// </summary>
        public void ApplyID(int cardId, int charaId)
        {
            ApplyParam(cardId);

            var chapterCharacterData = SingletonMonoBehaviour<DataManager>.I.MasterCharacter.Get(charaId);
            var chapterStrategyData = SingletonMonoBehaviour<DataManager>.I.MasterChapterStrategyCard.Get(ID);
            var charaName = SingletonMonoBehaviour<DataManager>.I.MasterText.Get(chapterCharacterData.NameTextID);
            SingletonMonoBehaviour<TextManager>.I.AttachText(descriptText, chapterStrategyData.DescriptTextID, charaName, TextManager.FontType.Common);
        }

        private void Update()
        {
            // The frame follows IsSelect every frame, even before the card starts moving.
            selectFrameObj.SetActive(IsSelect);
            
            // Easing only runs once a target was set and the entry animation has finished, so it
            // never competes with EnterToHandCard.
            if (!isMove)
            {
                return;
            }
            if (CurrentState != State.WaitHandCard)
            {
                return;
            }
            // Moves 16 times the frame time of the remaining distance each frame: at 60 fps that
            // is about 0.27, so the card approaches the target without a fixed end time.
            transform.localPosition = Vector3.Lerp(transform.localPosition, handCardPos, Time.unscaledDeltaTime * 16f);
            SetAngle(Mathf.Lerp(angle, handCardAngle, Time.unscaledDeltaTime * 16f));
        }

        public void SetMovePosAndAngle(Vector3 pos, float angle)
		{
            handCardPos = pos;
            handCardAngle = angle;
            isMove = true;
        }

        /// <summary>
        /// Snaps to the target at once; isMove stays set so later targets still ease.
        /// </summary>
        public void SetPosAndAngle(Vector3 pos, float angle)
		{
            SetMovePosAndAngle(pos, angle);
            transform.localPosition = handCardPos;
            SetAngle(handCardAngle);
            isMove = true;
        }

        /// <summary>
        /// 手札(のようなもの)に入っていく演出
        /// </summary>
        public IEnumerator EnterToHandCard(Vector3 entryStartPos)
        {
            CurrentState = State.EnterHandCard;

            var elapsed = 0.0f;
            var startPos = entryStartPos;
            var startAngle = angle;
            var startScale = new Vector3(0.15f, 0.15f, 1f);
            // The fade-in takes half of this time, 0.175 seconds, so the card is fully opaque
            // while still moving.
            const float MoveDuration = 0.35f;

            StartCoroutine(ProcFadeInToHandCard(MoveDuration * 0.5f));

            // Position and scale ease out quadratically from 0.15 to defaultScale, while the angle
            // moves linearly. On the last frame rate may pass 1, which the snap afterward
            // corrects.
            while (elapsed < MoveDuration)
            {
                elapsed += Time.unscaledDeltaTime;
                var rate = elapsed / MoveDuration;

                var pos = Easing.EaseOutQuad(startPos, handCardPos, rate);
                var angle = Mathf.Lerp(startAngle, handCardAngle, rate);
                var scale = Easing.EaseOutQuad(startScale, defaultScale, rate);

                transform.localPosition = pos;
                SetAngle(angle);
                transform.localScale = scale;

                yield return new WaitForEndOfFrame();
            }
            // The final snap puts the card exactly on its target whatever the frame timing was.
            transform.localPosition = handCardPos;
            SetAngle(handCardAngle);
            transform.localScale = defaultScale;

            CurrentState = State.WaitHandCard;
        }

        private IEnumerator ProcFadeInToHandCard(float duration)
        {
            var elapsed = 0.0f;

            // Alpha starts at zero so the card does not flash at full opacity on its first frame.
            canvasGroup.alpha = 0;

            while (elapsed < duration)
            {
                elapsed += Time.unscaledDeltaTime;
                var rate = elapsed / duration;

                canvasGroup.alpha = Mathf.Lerp(0f, 1f, rate);

                yield return new WaitForEndOfFrame();
            }

            canvasGroup.alpha = 1;
        }

        /// <summary>
        /// 黒塗りオブジェクトのアクティブ状態を変更するメソッド
        /// </summary>
        public void SetActiveBlackOutObject(bool isBlackOut)
        {
            blackOutObject.SetActive(isBlackOut);
        }
    }
}
