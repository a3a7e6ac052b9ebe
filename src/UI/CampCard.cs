/*
 * Displays a camp card whose name and description come from the master camp card entry for the
 * integer ID given to ApplyParam. Every frame it enlarges itself and shows its frame while the
 * inherited IsSelect flag is true.
 */
using Framework;
using Project.Common;
using Project.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI
{
    public sealed class CampCard : BaseCard<int>
    {
        [SerializeField] private GameObject selectFrameObj = null;
        [SerializeField] private Text nameText = null;
        [SerializeField] private Text descriptText = null;
        [SerializeField] private GameObject blackOut = null;

        private readonly Vector3 DefaultScale = new Vector3(1.15f, 1.15f, 1.0f);
        private readonly Vector3 SelectStateScale = new Vector3(1.3f, 1.3f, 1.0f);

        /// <summary>
        /// Scale switches at once, with no easing.
        /// </summary>
        private void Update()
        {
            transform.localScale = IsSelect ? SelectStateScale : DefaultScale;
            selectFrameObj.SetActive(IsSelect);
        }

        public override void ApplyParam(int param)
        {
            // ID is stored first, and the lookup and text both use it.
            ID = param;
            MasterCampCard.Data masterCampCard = SingletonMonoBehaviour<DataManager>.I.MasterCampCard.Get(ID);
            SingletonMonoBehaviour<TextManager>.I.AttachText(nameText, masterCampCard.NameTextID, TextManager.FontType.Common);
            SingletonMonoBehaviour<TextManager>.I.AttachText(descriptText, masterCampCard.DescriptTextID, TextManager.FontType.Common);
        }

        public void SetBlackOut(bool isBlackOut)
        {
            blackOut.SetActive(isBlackOut);
        }
    }
}
