/*
 * Drives one battle card's on-screen life as a state machine. Coroutines slide the card onto the
 * deck top and then into its hand slot. Each frame, Update eases it toward that slot and refreshes
 * its cost icons and frames. Pointer handlers turn clicks and drags into use or override callbacks
 * registered by the owner. CurrentState decides almost every step, and the use, discard and
 * override effect methods hide the card visuals and pass the card to a spawned effect. The owner
 * must call ApplyParam and SetManaManager before the first Update, set the slot with
 * SetHandCardPosAndAngle, and select the card before it accepts input.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Framework;
using Project.App.Battle;
using Project.Common;
using Project.Component;
using Project.Db;
using Project.Utility;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Project.UI
{
    public sealed class BattleCard : BaseUI<BattleUnitData>, IPointerClickHandler, IPointerEnterHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        /// <summary>
        /// Start offset of cardRoot, 500 units to the right; EnterToDeckTop slides the card from
        /// here to zero.
        /// </summary>
        private readonly Vector3 EnterToDeckTopInitPos = new Vector3(500, 0, 0);

        /// <summary>
        /// Hand-card scales and the lift used while selected. Update eases toward SelectStateScale
        /// and toward handCardPos raised 80 units when isSelect is true.
        /// </summary>
        private readonly Vector3 DefaultScale = new Vector3(0.55f, 0.55f, 1.0f);
        private readonly Vector3 SelectStateScale = new Vector3(0.65f, 0.65f, 1.0f);
        private readonly Vector3 SelectStatePosOffset = new Vector3(0, 80f, 0);

        /// <summary>
        /// Length in unscaled seconds of both the deck-top and the hand-card entry animations.
        /// </summary>
        private float MoveDuration = 0.15f;

        /// <summary>
        /// Shake strength and time passed to quaker when an override activates.
        /// </summary>
        [SerializeField] private float quakeDuration = 0.5f;
        [SerializeField] private float quakeMagnitude = 1f;

        /// <summary>
        /// Its alpha keeps the whole card invisible until EnterToDeckTop fades it in.
        /// </summary>
        [SerializeField] private CanvasGroup canvasGroup = null;
        [SerializeField] private Quaker quaker = null;
        /// <summary>
        /// root takes the shake offset in LateUpdate. cardRoot holds the card visuals, which slide
        /// in at entry and are hidden when an effect takes over. transform itself carries the hand
        /// position, angle and scale.
        /// </summary>
        [SerializeField] private Transform root = null;
        [SerializeField] private Transform cardRoot = null;
        /// <summary>
        /// Every image whose raycastTarget the Interactable setter switches.
        /// </summary>
        [SerializeField] private Image[] raycastTargetList = null;
        [SerializeField] private Image cardImage = null;
        /// <summary>
        /// Normal and curse pairs of cost and mana displays; ApplyCost keeps exactly one pair
        /// active.
        /// </summary>
        [SerializeField] private CostIcon costIcon = null;
        [SerializeField] private CostIcon costIconCurse = null;
        [SerializeField] private ManaIconGroup manaIcon = null;
        [SerializeField] private ManaIconGroup manaIconCurse = null;
        [SerializeField] private Text levelText = null;
        [SerializeField] private GameObject selectFrameObj = null;
        [SerializeField] private GameObject disableFrameObj = null;
        [SerializeField] private GameObject overrideHighlightFrameObj = null;
        [SerializeField] private GameObject overrideFrameObj = null;
        [SerializeField] private GameObject handCardAddPowerEffectObj = null;
        [SerializeField] private BattleCardCollider cardCollider = null;
        /// <summary>
        /// Prefabs spawned as children of this card for the entry, use, discard and override
        /// effects.
        /// </summary>
        [SerializeField] private BattleCardEnterEffect enterEffectPrefab = null;
        [SerializeField] private BattleCardUseEffect useEffectPrefab = null;
        [SerializeField] private BattleCardUseEffect useGoldEffectPrefab = null;
        [SerializeField] private BattleCardUseEffect useBrownEffectPrefab = null;
        [SerializeField] private BattleCardUseEffect discardEffectPrefab = null;
        [SerializeField] private BattleCardUseEffect discardDarkEffectPrefab = null;
        [SerializeField] private BattleCardOverrideEffect overrideEffectPrefab = null;
        [SerializeField] private Transform tutorialArrowRoot = null;
        [SerializeField] private Image blackOutCardImage = null;
        [SerializeField] private GameObject blackOutSelectFrameObj = null;

        /// <summary>
        /// Source of current mana for the disabled frame; assigned through SetManaManager.
        /// </summary>
        private ManaManager manaManager = null;
        /// <summary>
        /// angle mirrors the z rotation last written by SetAngle, so each Lerp can start from it.
        /// targetAngle is what the rotation eases toward while dragging.
        /// </summary>
        private float targetAngle = 0;
        private float angle = 0;

        /// <summary>
        /// Resting slot in the hand, assigned by SetHandCardPosAndAngle and used as the target by
        /// both EnterToHandCard and Update.
        /// </summary>
        private Vector3 handCardPos = Vector3.zero;
        private float handCardAngle = 0;

        private bool isSelect = false;
        private bool isTargetOverride = false;

        /// <summary>
        /// Cost last drawn by ApplyCost. UpdateCost compares it with the data each frame and
        /// redraws only when it changes.
        /// </summary>
        private int cost = -1;

        /// <summary>
        /// Single handlers set by the On* registration methods; registering again replaces the
        /// previous handler.
        /// </summary>
        private Action onHoverMouseCursor = null;
        private Action<BattleCard> onUseCard = null;
        private Action<BattleCard> onActivateAutoOverride = null;
        private Action<BattleCard, BattleCard> onActivateManualOverride = null;

        public int Idx { get; set; } = -1;
        public BattleUnitData BattleUnitData { get; private set; } = null;

        public Transform TutorialArrowRoot
        {
            get { return tutorialArrowRoot; }
        }
        public Vector3 DefaultPos
        {
            get { return handCardPos; }
        }
        public State CurrentState { get; private set; } = State.None;
        /// <summary>
        /// Write-only: turns pointer hits on or off for every image in raycastTargetList at once.
        /// </summary>
        public bool Interactable
        {
            set
            {
                foreach (Image image in raycastTargetList)
                {
                    image.raycastTarget = value;
                }
            }
        }

        public Sprite CardSprite
        {
            get { return cardImage.sprite; }
        }

        /// <summary>
        /// The card starts invisible, unselected, without frames or the power effect, and ignoring
        /// pointer hits, so nothing shows or reacts before the entry coroutines run.
        /// </summary>
        private void Awake()
        {
            canvasGroup.alpha = 0;
            SetSelectState(false);
            SetDisableState(false);
            overrideHighlightFrameObj.SetActive(false);
            overrideFrameObj.SetActive(false);
            handCardAddPowerEffectObj.SetActive(false);
            Interactable = false;
            BlackOut(false);
        }

        /// <summary>
        /// Stores the data and redraws the cost, level and override frame. Calling it again, as
        /// ActivateOverride does, refreshes them from the same object.
        /// </summary>
        public override void ApplyParam(BattleUnitData param)
        {
            BattleUnitData = param;
            ApplyCost(BattleUnitData);

            levelText.text = param.Level.ToString();
            overrideFrameObj.SetActive(param.IsOverride);
        }

        /// <summary>
        /// Shows the curse pair when the current cost is above the default cost, and the normal
        /// pair otherwise. For example, DefaultCost 3 with Cost 5 shows the curse icons reading 5,
        /// while Cost 2 or 3 shows the normal icons.
        /// </summary>
        private void ApplyCost(BattleUnitData param)
        {
            if (param.DefaultCost < param.Cost)
            {
                costIconCurse.gameObject.SetActive(true);
                costIconCurse.ApplyCost(param.Cost);
                manaIconCurse.gameObject.SetActive(true);
                manaIconCurse.ApplyMana(param.Cost);
                costIcon.gameObject.SetActive(false);
                manaIcon.gameObject.SetActive(false);
            }
            else
            {
                costIcon.gameObject.SetActive(true);
                costIcon.ApplyCost(param.Cost);
                manaIcon.gameObject.SetActive(true);
                manaIcon.ApplyMana(param.Cost);
                costIconCurse.gameObject.SetActive(false);
                manaIconCurse.gameObject.SetActive(false);
            }
            this.cost = param.Cost;
        }

        /// <summary>
        /// The black-out image gets the same sprite, so the dimmed card matches the visible one.
        /// </summary>
        public void AttachCardImage(Sprite sprite)
        {
            cardImage.sprite = sprite;
            blackOutCardImage.sprite = sprite;
        }

        /// <summary>
        /// Position, angle and scale ease toward their targets instead of jumping. Unscaled time
        /// keeps the motion going when Time.timeScale is zero. With a factor of 16 and a 60 fps
        /// frame of about 0.0167 s, each frame covers roughly 27 percent of the remaining gap.
        /// </summary>
        private void Update()
        {
            switch (CurrentState)
            {
            case State.WaitHandCard:
                // A selected card rises by SelectStatePosOffset, straightens to angle 0 and grows
                // to the larger scale.
                transform.localPosition = Vector3.Slerp(transform.localPosition, handCardPos + (isSelect ? SelectStatePosOffset : Vector3.zero), Time.unscaledDeltaTime * 16f);
                SetAngle(Mathf.Lerp(angle, isSelect ? 0 : handCardAngle, Time.unscaledDeltaTime * 16f));
                transform.localScale = Vector3.Slerp(transform.localScale, isSelect ? SelectStateScale : DefaultScale, Time.unscaledDeltaTime * 16f);
                break;
            // OnDrag controls position in this state; only rotation and scale ease here.
            case State.Dragging:
                SetAngle(Mathf.Lerp(angle, targetAngle, Time.unscaledDeltaTime * 16f));
                transform.localScale = Vector3.Slerp(transform.localScale, DefaultScale, Time.unscaledDeltaTime * 16f);
                break;
            }
            // These run every frame in all states, so cost, frames and the power effect follow
            // changes made elsewhere.
            UpdateCost();
            UpdateCardFrame();
            UpdateHandCardAddPowerEffect();
        }

        /// <summary>
        /// Runs after Update, so the shake offset on root is added on top of this frame's movement
        /// of transform and the two writes do not clash.
        /// </summary>
        private void LateUpdate()
        {
            root.transform.localPosition = quaker.QuakeVal;
        }

        /// <summary>
        /// Does nothing until data is assigned, and redraws the icons only when BattleUnitData.Cost
        /// differs from the last drawn cost.
        /// </summary>
        private void UpdateCost()
        {
            if (BattleUnitData == null)
            {
                return;
            }

            if (cost == BattleUnitData.Cost)
            {
                return;
            }
            
            ApplyCost(BattleUnitData);
        }

        /// <summary>
        /// Entering or waiting on the deck top, use, override and delete clear all frames. Entering
        /// the hand shows only the disabled frame. All other states, including None, also show the
        /// override highlight and select frames. Those branches read manaManager and
        /// BattleUnitData, so both must be set before the first Update. Example: Mana 2 with Cost 3
        /// shows the disabled frame.
        /// </summary>
        private void UpdateCardFrame()
        {
            switch (CurrentState)
            {
            case State.EnterDeckTop:
            case State.WaitDeckTop:
            case State.Use:
            case State.Override:
            case State.Delete:
                SetDisableState(false);
                overrideHighlightFrameObj.SetActive(false);
                selectFrameObj.SetActive(false);
                break;
            case State.EnterHandCard:
                SetDisableState(manaManager.Mana < BattleUnitData.Cost);
                overrideHighlightFrameObj.SetActive(false);
                selectFrameObj.SetActive(false);
                break;
            default:
                SetDisableState(manaManager.Mana < BattleUnitData.Cost);
                overrideHighlightFrameObj.SetActive(isTargetOverride);
                selectFrameObj.SetActive(isSelect);
                break;
            }
        }

        private void UpdateHandCardAddPowerEffect()
        {
            if (BattleUnitData == null)
            {
                return;
            }
            // The hand power effect is shown only for units with the hand card power ability.
            if (BattleUnitData.OtherAbilityID != (int)MasterOtherAbilityConst.ABILITY_ID.HandCardAddPower)
            {
                return;
            }
            // Past the ability check, the effect is visible only in None, WaitHandCard and
            // Dragging, the states that fall to default.
            switch (CurrentState)
            {
            case State.EnterDeckTop:
            case State.WaitDeckTop:
            case State.EnterHandCard:
            case State.Use:
            case State.Override:
            case State.Delete:
                handCardAddPowerEffectObj.SetActive(false);
                break;
            default:
                handCardAddPowerEffectObj.SetActive(true);
                break;
            }
        }

        /// <summary>
        /// Coroutine. Stops any shake, then slides cardRoot from EnterToDeckTopInitPos to zero
        /// while alpha follows the same rate, and finally sets WaitDeckTop. Example: after 0.075 s
        /// of the 0.15 s move, rate is 0.5 and alpha is 0.5.
        /// </summary>
        public IEnumerator EnterToDeckTop()
        {
            quaker.Stop();
            CurrentState = State.EnterDeckTop;
            float elapsed = 0.0f;
            cardRoot.transform.localPosition = EnterToDeckTopInitPos;
            canvasGroup.alpha = 0.0f;
            while (elapsed < MoveDuration)
            {
                elapsed += Time.unscaledDeltaTime;
                float rate = elapsed / MoveDuration;
                cardRoot.transform.localPosition = Easing.EaseOutQuad(EnterToDeckTopInitPos, Vector3.zero, rate);
                canvasGroup.alpha = rate;
                yield return null;
            }
            // The last frame can carry elapsed past MoveDuration, so the end values are set
            // explicitly after the loop.
            cardRoot.transform.localPosition = Vector3.zero;
            canvasGroup.alpha = 1.0f;
            CurrentState = State.WaitDeckTop;
        }

        /// <summary>
        /// Coroutine that moves the card from its current transform to its hand slot, hand angle
        /// and default scale over MoveDuration. Only then does it set WaitHandCard and enable
        /// pointer hits, so clicks and drags are ignored during the move. Call
        /// SetHandCardPosAndAngle first, because the target slot is read throughout the move.
        /// </summary>
        public IEnumerator EnterToHandCard(bool isPlayEffect)
        {
            CurrentState = State.EnterHandCard;
            float elapsed = 0.0f;
            Vector3 startPos = transform.localPosition;
            float startAngle = angle;
            Vector3 startScale = transform.localScale;
            while (elapsed < MoveDuration)
            {
                elapsed += Time.unscaledDeltaTime;
                float rate = elapsed / MoveDuration;
                Vector3 newPos = Easing.EaseOutQuad(startPos, handCardPos, rate);
                float newAngle = Mathf.Lerp(startAngle, handCardAngle, rate);
                Vector3 newScale = Easing.EaseOutQuad(startScale, DefaultScale, rate);
                transform.localPosition = newPos;
                SetAngle(newAngle);
                transform.localScale = newScale;
                yield return new WaitForEndOfFrame();
            }
            transform.localPosition = handCardPos;
            SetAngle(handCardAngle);
            transform.localScale = DefaultScale;
            CurrentState = State.WaitHandCard;
            Interactable = true;

            // The entry effect is spawned as a child, so it follows the card.
            if (isPlayEffect)
            {
                Instantiate(enterEffectPrefab.gameObject, transform);
            }
        }

        /// <summary>
        /// Switches to Use, which stops hand positioning, input and the frames. It then spawns the
        /// chosen effect as a child, hides the card visuals and passes this card to the effect.
        /// Setting Use is also what stops OnEndDrag from sending the card back to the hand when
        /// this runs inside the use callback.
        /// </summary>
        public void PlayUseEffect(UseEffectType effectType)
        {
            CurrentState = State.Use;
            GameObject effectObj = null;
            switch (effectType)
            {
            case UseEffectType.Gold:
                effectObj = Instantiate(useGoldEffectPrefab.gameObject, transform);
                break;
            case UseEffectType.Brown:
                effectObj = Instantiate(useBrownEffectPrefab.gameObject, transform);
                break;
            default:
                effectObj = Instantiate(useEffectPrefab.gameObject, transform);
                break;
            }

            BattleCardUseEffect effect = effectObj.GetComponent<BattleCardUseEffect>();
            cardRoot.gameObject.SetActive(false);
            SetSelectState(false);
            effect.SetBattleCard(this);
        }

        /// <summary>
        /// Same sequence as PlayUseEffect, using the discard effects: Dark picks the dark prefab
        /// and any other value picks the normal one.
        /// </summary>
        public void PlayDiscardEffect(DiscartdEffectType effectType)
        {
            CurrentState = State.Use;
            GameObject effectObj = null;
            if (effectType == DiscartdEffectType.Dark)
            {
                effectObj = Instantiate(discardDarkEffectPrefab.gameObject, transform);
            }
            else
            {
                effectObj = Instantiate(discardEffectPrefab.gameObject, transform);
            }

            print("カード破棄：" + effectType);
            
            BattleCardUseEffect effect = effectObj.GetComponent<BattleCardUseEffect>();
            cardRoot.gameObject.SetActive(false);
            SetSelectState(false);
            effect.SetBattleCard(this);
        }

        /// <summary>
        /// Also enters Use and hides the card. It then gives the override effect this card, the
        /// target card, the target transform and whether the override was automatic.
        /// </summary>
        public void PlayOverrideEffect(BattleCard targetCard, Transform overrideTrans, bool isAuto)
        {
            CurrentState = State.Use;
            // SE
            SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.BattleOverrideStart));
            BattleCardOverrideEffect effect = Instantiate(overrideEffectPrefab.gameObject, transform).GetComponent<BattleCardOverrideEffect>();
            cardRoot.gameObject.SetActive(false);
            SetSelectState(false);
            effect.Setup(this, targetCard, overrideTrans, isAuto);
        }

        /// <summary>
        /// Only records the slot; Update and EnterToHandCard move the card there.
        /// </summary>
        public void SetHandCardPosAndAngle(Vector3 pos, float angle)
        {
            handCardPos = pos;
            handCardAngle = angle;
        }

        /// <summary>
        /// Delete clears the frames and stops hand motion through Update; the object itself is left
        /// in place here.
        /// </summary>
        public void Delete()
        {
            CurrentState = State.Delete;
        }

        /// <summary>
        /// Re-applies the stored data to refresh cost, level and frame, forces the override frame
        /// on, shakes root through quaker, and plays the combine and after sounds in the same call.
        /// </summary>
        public void ActivateOverride()
        {
            ApplyParam(BattleUnitData);
            overrideFrameObj.SetActive(true);
            SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.BattleOverrideCombine));
            quaker.Quake(quakeMagnitude, quakeDuration, null);
            SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.BattleOverrideAfter));
        }

        public void SetManaManager(ManaManager manager)
        {
            manaManager = manager;
        }

        /// <summary>
        /// Descriptions may show only while the card rests in the hand, not while it is dragged or
        /// animating.
        /// </summary>
        public bool IsEnabledDiscriptView()
        {
            return CurrentState == State.WaitHandCard;
        }

        /// <summary>
        /// Only stores the flag. Update reads it to lift, scale and frame the card, and both clicks
        /// and drags require it.
        /// </summary>
        public void SetSelectState(bool isSelect)
        {
            this.isSelect = isSelect;
        }

        public void SetTargetOverride(bool isTarget)
        {
            this.isTargetOverride = isTarget;
        }

        /// <summary>
        /// True while the card can be acted on from the hand, including during a drag.
        /// </summary>
        public bool IsAvailable()
        {
            return CurrentState == State.WaitHandCard || CurrentState == State.Dragging;
        }

        public void BlackOut(bool isBlackOut)
        {
            blackOutCardImage.gameObject.SetActive(isBlackOut);
            blackOutSelectFrameObj.SetActive(isBlackOut);
        }

        private void SetDisableState(bool isDisable)
        {
            disableFrameObj.SetActive(isDisable);
        }

        /// <summary>
        /// Keeps angle in step with the rotation, so later Lerp calls start from the current value.
        /// </summary>
        private void SetAngle(float angle)
        {
            this.angle = angle;
            transform.localEulerAngles = new Vector3(0, 0, angle);
        }

        /// <summary>
        /// Acts only on a card that is already selected and resting in the hand. A right click asks
        /// for an automatic override and a left click asks to use the card; other buttons do
        /// nothing.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (CurrentState != State.WaitHandCard)
            {
                return;
            }
            if (!isSelect)
            {
                return;
            }
            if (eventData.button == PointerEventData.InputButton.Right)
            {
                onActivateAutoOverride?.Invoke(this);
                return;
            }
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                onUseCard?.Invoke(this);
                return;
            }
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (CurrentState != State.WaitHandCard)
            {
                return;
            }
            onHoverMouseCursor?.Invoke();
        }

        /// <summary>
        /// A drag starts only with the left button, on a selected card resting in the hand.
        /// </summary>
        public void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            if (CurrentState != State.WaitHandCard)
            {
                return;
            }
            if (!isSelect)
            {
                return;
            }
            CurrentState = State.Dragging;
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            if (CurrentState != State.Dragging)
            {
                return;
            }
            // Places the card at Camera.main's world conversion of the pointer's screen position
            // on each drag event.
            Vector3 worldPos = Camera.main.ScreenToWorldPoint(eventData.position);
            transform.position = worldPos;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            if (CurrentState != State.Dragging)
            {
                return;
            }
            // Dropping on the summon area uses the card. This takes precedence over dropping on
            // another card, which requests a manual override with that card as the target.
            if (cardCollider.IsTouchSummonArea)
            {
                onUseCard?.Invoke(this);
            }
            else if (cardCollider.TouchCard != null)
            {
                onActivateManualOverride?.Invoke(this, cardCollider.TouchCard);
            }
            // If a callback already switched to Use through an effect method, the card stays
            // there. Otherwise it returns to WaitHandCard, so Update slides it back to its slot.
            if (CurrentState == State.Use)
            {
                return;
            }
            CurrentState = State.WaitHandCard;
        }

        public void OnHoverMouseCursor(Action action)
        {
            this.onHoverMouseCursor = action;
        }

        public void OnUseCard(Action<BattleCard> action)
        {
            onUseCard = action;
        }

        public void OnActivateAutoOverride(Action<BattleCard> action)
        {
            onActivateAutoOverride = action;
        }

        public void OnActivateManualOverride(Action<BattleCard, BattleCard> action)
        {
            onActivateManualOverride = action;
        }

        /// <summary>
        /// Lifecycle stages. CurrentState decides movement, frames and which input is accepted.
        /// </summary>
        public enum State
        {
            None,
            EnterDeckTop,
            WaitDeckTop,
            EnterHandCard,
            WaitHandCard,
            Dragging,
            Use,
            Override,
            Delete,
        }

        public enum UseEffectType
        {
            Normal,
            Gold,
            Brown,
        }

        public enum DiscartdEffectType
        {
            Normal,
            Dark,
        }
    }
}
