/*
 * Tutorial dialog for strategy cards: ApplyDialogID adds consecutive description texts, and
 * AttachCardImage fills one image per master strategy card from a sprite atlas.
 */
namespace Project.UI
{
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.U2D;
    using Framework;
    using Project.Common;
    using Project.Data;
    using Project.Db;

    public sealed class StrategyCardTutorialDialog : TutorialDialog
    {
        [SerializeField]
        private Image[] cardImageList = default;
        [SerializeField]
        private Text[] cardDescriptTextList = default;

        public override void ApplyDialogID(MasterDialogConst.ROW id)
        {
            base.ApplyDialogID(id);

            for (int i = 0; i < cardDescriptTextList.Length; i++)
            {
                // Text rows are read in sequence from NormalChapter_StrategyCardInfo05, so text i
                // uses that row plus i.
                TextManager.I.AttachText(cardDescriptTextList[i],
                    DataManager.I.MasterActionSelectText.Get(MasterActionSelectTextConst.ROW.NormalChapter_StrategyCardInfo05 + i),
                    TextManager.FontType.Common
                );
            }
        }

        public void AttachCardImage(SpriteAtlas atlas, int bossCharaId)
        {
            var list = DataManager.I.MasterChapterStrategyCard.GetAll();
            // Images are indexed in master card order, one image per card.
            for(int i = 0; i < list.Count; i++)
            {
                var param = list[i];
                var image = cardImageList[i];
                // For character cards, RID is a format string, and the boss character ID is
                // substituted into it to name the sprite.
                if (param.IsCharacterCard)
                {
                    image.sprite = atlas.GetSprite(string.Format(param.RID, bossCharaId));
                    continue;
                }
                image.sprite = atlas.GetSprite(param.RID);
            }
        }
    }
}
