/*
 * Card for a shop slot, filled from a tuple of unit data, product data and the player's money.
 * ApplyParam sets the cost, then the product state: price, sold-out, sale and price color. It then
 * keeps the product data for callers. SetSelectState adds a frame and an optional icon on top of
 * the base selection. SlideIn plays an entry animation, and IsPlayingAnime stays true until the
 * animator reaches an Idle-tagged state.
 */
using Framework;
using Project.Common;
using Project.Db;
using Project.Utility;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI
{
    /// <summary>
	/// ショップ用のカードUI
	/// </summary>
	public sealed class ShopCard : BaseUnitCard<(Data.UnitData, Data.ShopProductData, int)>
    {
        [SerializeField]
        private Animator animator = default;

        [SerializeField]
        private Image soldOutCardImage = default;
        [SerializeField]
        private GameObject selectFrameObj = default;
        [SerializeField]
        private GameObject selectIconObj = default;
        [SerializeField]
        private GameObject priceObj = default;
        [SerializeField]
        private Text priceText = default;
        [SerializeField]
        private GameObject soldOutObj = default;
        [SerializeField]
        private GameObject saleObj = default;

        public Data.ShopProductData ProductData { get; private set; }

        public Text PriceText { get { return priceText; } }
        public bool IsPlayingAnime { get; private set; }

        private void Awake()
        {
            SetSelectState(false);
        }

        public override void AttachCardImage(Sprite sprite)
        {
            base.AttachCardImage(sprite);

            soldOutCardImage.sprite = sprite;
        }

        /// <summary>
        /// Cost comes from the tuple's unit data, but the level shown comes from the product's own
        /// UnitData in ApplyProductData.
        /// </summary>
        public override void ApplyParam((Data.UnitData, Data.ShopProductData, int) param)
        {
            ApplyCost(param.Item1.Cost);
            ApplyProductData(param.Item2, param.Item3);

            ProductData = param.Item2;
        }

        /// <summary>
        /// Can be called again on its own, for example with a new money value, to refresh the price
        /// color without redoing the cost.
        /// </summary>
        public void ApplyProductData(Data.ShopProductData data, int money)
        {
            ApplyLevel(data.UnitData.Level);
            
            priceText.text = data.Price.ToString();
            soldOutObj.SetActive(data.IsSoldOut);
            priceObj.SetActive(!data.IsSoldOut);
            // The sale marker shows only on an item that is not sold out, even if IsSale is true.
            saleObj.SetActive(!data.IsSoldOut && data.IsSale);

            // Later checks override earlier ones, so affordability beats sale. For example, price
            // 300 on sale with money 200 gives red, and the same item with money 300 gives yellow.
            var priceColor = Color.white;
            if (data.IsSale)
            {
                priceColor = Color.yellow;
            }
            if (money < data.Price)
            {
                priceColor = Color.red;
            }
            priceText.color = priceColor;
        }

        public override void SetSelectState(bool isSelect)
        {
            base.SetSelectState(isSelect);
            
            selectFrameObj.SetActive(isSelect);
            // The icon is optional and may be left unassigned; the frame is not.
            if (selectIconObj == null)
            {
                return;
            }
            selectIconObj.SetActive(isSelect);
        }

        public void Hide()
        {
            animator.SetTrigger("IsHide");
        }

        public void SlideIn()
        {
            StartCoroutine(ProcSlideIn());
        }

        private IEnumerator ProcSlideIn()
        {
            IsPlayingAnime = true;

            animator.SetTrigger("IsSlideIn");

            SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(
                SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMoveOnCard1));

            // Waits one frame before polling, so the Idle check does not see the state from before
            // the trigger was applied.
            yield return null;
            while (true)
            {
                // Only layer 0 is checked; the animation counts as done once an Idle-tagged state
                // is reached and no transition is running.
                if (animator.GetCurrentAnimatorStateInfo(0).tagHash == Animator.StringToHash("Idle") && !animator.IsInTransition(0))
                {
                    break;
                }
                yield return null;
            }

            IsPlayingAnime = false;
        }
    }
}
