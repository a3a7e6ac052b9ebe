/*
 * Shows a character sprite together with its shadow and any number of half-black overlay copies,
 * all drawn from one character resource. ApplyParam sets the same sprite on every image.
 * SetActiveCharaBlackHalfImage switches only the overlays on or off.
 */
using Framework;
using Project.Common;
using Project.Db;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI
{
    public sealed class ShadowCharacter : MonoBehaviour
    {
        [SerializeField]
        private Image charaImage = default;
        [SerializeField]
        private Image shadowImage = default;
        [SerializeField]
        private Image[] charaBlackHalfImageList = default;

        /// <summary>
        /// The overlays start hidden; ApplyParam never changes whether they are shown.
        /// </summary>
        private void Awake()
        {
            SetActiveCharaBlackHalfImage(false);
        }

        public void ApplyParam(int param)
        {
            var data = SingletonMonoBehaviour<DataManager>.I.MasterCharacterResource.Get(param);
            // An id with no resource entry hides the character and its shadow instead of showing a
            // stale sprite; the overlays keep their old sprite and visibility.
            if (data == null)
            {
                charaImage.gameObject.SetActive(false);
                shadowImage.gameObject.SetActive(false);
                return;
            }

            charaImage.gameObject.SetActive(true);
            shadowImage.gameObject.SetActive(true);

            // The same sprite is shared, so the shadow and overlays always match the character's
            // outline.
            var sprite = SingletonMonoBehaviour<AssetLoader>.I.GetSprite(data.CharacterImageRID);
            charaImage.sprite = sprite;
            shadowImage.sprite = sprite;
            foreach (var charaBlackHalfImage in charaBlackHalfImageList)
            {
                charaBlackHalfImage.sprite = sprite;
            }
        }

        public void SetActiveCharaBlackHalfImage(bool isActive)
        {
            foreach (var charaBlackHalfImage in charaBlackHalfImageList)
            {
                charaBlackHalfImage.gameObject.SetActive(isActive);
            }
        }
    }
}
