/*
 * Shows the unit cards unlocked for a character after a result, using a fixed set of card slots
 * placed in the scene. ApplyParam fills the slots from the list in order, hides any slots left
 * over, and writes a title built from the character's localized name. The cursor position and the
 * OK handler are exposed for the caller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Project.Common;
using UnityEngine.UI;
using Project.Component;
using System.Linq;
using Project.Data;
using Project.Db;

namespace Project.UI
{
    public sealed class ResultUnitUnlockView : BaseAnimationView<(int characterID, List<UnitData> cardList)>
    {
        #region Field Inspector
        [SerializeField]
        private Text titleText = null;

        [SerializeField]
        private SimpleUnitCard cardPrefab = null;

        [SerializeField]
        private List<SimpleUnitCard> cardList = null;

        [SerializeField]
        private MoveableCursor cursor = null;

        [SerializeField]
        private Button okButton = null;
        #endregion Field Inspector

        /** カーソルの位置 */
        public int CurrentCursorIdx => cursor.CurrentIdx;
        /** 報酬データ */
        public RewardData RewardData { get; private set; } = null;
        
        /** 初期化処理 */
        protected override void OnInit()
        {
            // The prefab stays hidden; the cards that are shown are the slots in cardList.
            cardPrefab.gameObject.SetActive(false);
        }

        // @override
        public override void ApplyParam((int characterID, List<UnitData> cardList) param)
        {
            // An empty list returns before any slot or the title is touched, so they keep whatever
            // they showed before.
            if (param.cardList.Count <= 0)
            {
                return;
            }
            
            // Iterates over the slot count; slots beyond param.cardList are hidden.
            for (int ii = 0; ii < cardList.Count; ii++)
            {
                var card = cardList[ii];
                if (ii >= param.cardList.Count)
                {
                    card.gameObject.SetActive(false);
                    continue;
                }
                var unit = param.cardList[ii];
                card.ApplyParam(unit);
                card.AttachCardImage(AssetLoader.I.GetSprite(unit.CardImageRID));
                
                card.gameObject.SetActive(true);
                // Each shown card starts unselected.
                card.SetSelectState(false);
            }

            MasterCharacter.Data masterCharacter = DataManager.I.MasterCharacter.Get(param.characterID);
            string characterName = DataManager.I.MasterText.Get(masterCharacter.NameTextID);
            // The character's name fills the localized card-release text.
            TextManager.I.AttachText(titleText, DataManager.I.MasterResultText.Get(MasterResultTextConst.ROW.CardRelease), characterName, TextManager.FontType.Common);
        }

        public void OnClickOK(Action action)
        {
            // Each call adds another listener.
            okButton.onClick.AddListener(() => action?.Invoke());
        }

        private void OnPlaySlideSE()
        {
            SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMoveOnCard2));
        }
    }
}
