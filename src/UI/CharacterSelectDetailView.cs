/*
 * Fills the detail panel for one character from a status record and an unlock flag. Master
 * character and skill data are looked up by ID. Locked characters get hidden-text placeholders for
 * profile, rank and skill, a half-black shadow, and a message showing how many more clears unlock
 * them. Per-character and per-rank objects are toggled by index, and each ApplyParam replays the
 * character fade-in. The BlackOut methods switch the overlay objects on or off independently, and
 * OnInit clears them all.
 */
using Framework;
using Project.Common;
using Project.Data;
using Project.Db;
using Project.Define;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI
{
    /// <summary>
    /// キャラ選択画面 キャラの詳細 View
    /// </summary>
    public sealed class CharacterSelectDetailView : BaseAnimationView<(CharacterStatusCacheData data, bool unlock)>
    {
        [SerializeField]
        private Text levelText;

        [SerializeField]
        private Text nameText;

        [SerializeField]
        private Text profileText;

        [SerializeField]
        private Text skillNameText;

        [SerializeField]
        private Text skillDescriptText;

        [SerializeField]
        private Text recommendPlayerRankTextTitle;

        [SerializeField]
        private Text recommendPlayerRankText;

        [SerializeField]
        private Text unlockConditionText;

        [SerializeField]
        private ShadowCharacter shadowChara;

        /// <summary>
        /// クリアランクの描画
        /// </summary>
        [SerializeField]
        private GameObject clearRankObj;

        /// <summary>
        /// ランク毎にフィルタをかける
        /// </summary>
        [SerializeField]
        private GameObject[] rankObject;

        /// <summary>
        /// キャラ毎に描画される情報を変える
        /// </summary>
        [SerializeField]
        private GameObject[] charaObj;

        [SerializeField]
        private GameObject unlockConditionObj;

        [SerializeField]
        private Animator characterFadeInAnimator;

        [SerializeField]
        private GameObject profileBgBlackOutObj;

        [SerializeField]
        private GameObject profileBlackOutObj;

        [SerializeField]
        private GameObject rankBlackOutObj;

        protected override void OnInit()
        {
            // Starts with every overlay hidden. The character shadow is left to ApplyParam.
            BlackOutRank(false);
            BlackOutProfileBg(false);
            BlackOutProfile(false);
        }

        /// <summary>
        /// キャラクターの情報をView上で操作
        /// </summary>
        public override void ApplyParam((CharacterStatusCacheData data, bool unlock) param)
        {
            Data.MasterCharacter.Data masterCharacterData =
                DataManager.I.MasterCharacter.Get(param.data.CharacterID);

            Data.MasterSkill.Data masterSkillData 
                = DataManager.I.MasterSkill.Get(masterCharacterData.SkillID);

            // レベルテキストを更新
            TextManager.I.AttachText(levelText, $"Lv{param.data.Level}",
                TextManager.FontType.Common);

            // キャラ名表記を更新
            TextManager.I.AttachText(nameText, masterCharacterData.NameTextID,
                TextManager.FontType.Common);

            // プロフィールを更新
            TextManager.I.AttachText(
                profileText, 
                param.unlock 
                    ? masterCharacterData.ProfileTextID 
                    : DataManager.I.MasterCharacterSelectText.Get(MasterCharacterSelectTextConst.ROW.HiddenProfile),
                TextManager.FontType.Common);

            // 推奨ランクを更新
            this.recommendPlayerRankText.text
                = param.unlock
                    ? masterCharacterData.RecommendPlayerRank.ToString("D2")
                    : DataManager.I.MasterText.Get(DataManager.I.MasterCharacterSelectText.Get(MasterCharacterSelectTextConst.ROW.HiddenRank));

            // The title field is optional, so a view without one is still set up.
            if (recommendPlayerRankTextTitle != null)
            {
                TextManager.I.AttachText(recommendPlayerRankTextTitle,
                    DataManager.I.MasterCharacterSelectText.Get(MasterCharacterSelectTextConst.ROW.RecommendPlayerRank),
                    TextManager.FontType.Common);
            }

            shadowChara.ApplyParam(param.data.CharacterID);

            // The half-black image shows exactly when the character is locked.
            shadowChara.SetActiveCharaBlackHalfImage(!param.unlock);

            unlockConditionObj.SetActive(!param.unlock);

            if (!param.unlock)
            {
                // Remaining clears to unlock. If 5 clears are required and 3 are done, 2 is
                // inserted into the message's format placeholder.
                int unlockCondition
                    = masterCharacterData.UnlockClearCharacterNum
                    - DataManager.I.Cache.System.ClearCharacterNum;

                TextManager.I.AttachText(
                    unlockConditionText, 
                    $"{DataManager.I.MasterText.Get(DataManager.I.MasterCharacterSelectText.Get(MasterCharacterSelectTextConst.ROW.UnlockConditionTitle))}" 
                    + "\n" 
                    + $"{string.Format(DataManager.I.MasterText.Get(DataManager.I.MasterCharacterSelectText.Get(MasterCharacterSelectTextConst.ROW.UnlockConditionMessage)), unlockCondition)}",
                    TextManager.FontType.Common);
            }

            // キャラオブジェクトの表示の切り替え
            for (var i = 0; i < charaObj.Length; i++)
            {
                // Character IDs map to array slots starting at 1. ID 3 shows only charaObj[2], and
                // an ID above the array length shows none.
                charaObj[i].SetActive(i + 1 == param.data.CharacterID);
            }

            // ランクオブジェクトの表示の切り替え
            clearRankObj.SetActive(param.data.ClearRank != GameConfig.ClearRank.None);

            for (var i = 0; i < rankObject.Length; i++)
            {
                // The rank enum's integer value minus 1 picks the slot. If ClearRank casts to 2,
                // only rankObject[1] is shown.
                rankObject[i].SetActive((int)param.data.ClearRank - 1 == i);
            }

            // スキル名表記を更新
            TextManager.I.AttachText(
                skillNameText,
                param.unlock
                    ? masterSkillData.NameTextID
                    : DataManager.I.MasterCharacterSelectText.Get(MasterCharacterSelectTextConst.ROW.HiddenProfile),
                TextManager.FontType.Common);

            // スキル詳細文表記を更新
            TextManager.I.AttachText(
                skillDescriptText,
                param.unlock
                    ? masterSkillData.DescriptTextID
                    : DataManager.I.MasterCharacterSelectText.Get(MasterCharacterSelectTextConst.ROW.HiddenProfile),
                TextManager.FontType.Common);

            // Runs on every ApplyParam, so switching characters replays the fade.
            PlayFadeInCharacter();
        }

        /// <summary>
        /// 黒くします
        /// </summary>
        public void BlackOutAll(bool isBlackOut)
        {
            // Covers rank, profile background and profile only; the character image is darkened
            // separately by BlackOutCharacter.
            BlackOutRank(isBlackOut);
            BlackOutProfileBg(isBlackOut);
            BlackOutProfile(isBlackOut);
        }

        public void BlackOutRank(bool isBlackOut)
        {
            rankBlackOutObj.SetActive(isBlackOut);
        }

        public void BlackOutProfileBg(bool isBlackOut)
        {
            profileBgBlackOutObj.SetActive(isBlackOut);
        }

        public void BlackOutProfile(bool isBlackOut)
        {
            profileBlackOutObj.SetActive(isBlackOut);
        }

        // キャラをブラックアウトさせる
        public void BlackOutCharacter(bool isBlackOut)
        {
            shadowChara.SetActiveCharaBlackHalfImage(isBlackOut);
        }

        /// <summary>
        /// フェードインを再生
        /// </summary>
        private void PlayFadeInCharacter()
        {
            // Playing layer 0 from normalized time 0 restarts the clip from its beginning, even
            // while it is already playing.
            characterFadeInAnimator.Play("fade_in", 0, 0.0f);
        }
    }
}
