/*
 * Fills a character profile panel from master data for one character ID, level and unlock flag. It
 * looks up the character, its skill and its profile rows, then sets the name and CV name text and
 * the level number. Every info row gets its title no matter what. When the character is unlocked,
 * life, skill, height and weight show real values, and each gated row gets its profile text ID, a
 * locked flag (level below that row's required level) and the required level. When it is locked,
 * every text and row gets the hidden-profile text ID instead, and all gated rows are flagged
 * locked.
 */
using UnityEngine;
using UnityEngine.UI;
using Project.Component;
using Project.Common;
using Project.Data;
using Project.Db;
using Project.Define;

namespace Project.UI
{
	public sealed class CharacterProfileView : MonoBehaviour
	{
		[SerializeField] private Text cvNameText = default;
		[SerializeField] private Text nameText = default;
		[SerializeField] private Text levelText = default;
		[SerializeField] private Text lifeText = default;

		[SerializeField] private Text skillNameText = default;
		[SerializeField] private Text skillDescriptText = default;

		[SerializeField] private CharacterProfileInfoView height = default;
		[SerializeField] private CharacterProfileInfoView bwh = default;
		[SerializeField] private CharacterProfileInfoView weight = default;
		[SerializeField] private CharacterProfileInfoView birthday = default;
		[SerializeField] private CharacterProfileInfoView hobby = default;
		[SerializeField] private CharacterProfileInfoView specialSkill = default;
		[SerializeField] private CharacterProfileInfoView like = default;
		[SerializeField] private CharacterProfileInfoView dislike = default;
		[SerializeField] private CharacterProfileInfoView secret = default;

		/// <summary>
		/// charaId needs rows in MasterCharacter and MasterCharacterProfile, because the looked-up
		/// character and profile are used directly without checks. The character's SkillID must
		/// also exist in MasterSkill.
		/// </summary>
		public void ApplyParam(int charaId, int level, bool isUnlock)
		{
			var character = DataManager.I.MasterCharacter.Get(charaId);
			var skill = DataManager.I.MasterSkill.Get(character.SkillID);
			var profile = DataManager.I.MasterCharacterProfile.Get(charaId);

			//名前、CV名
			var tm = TextManager.I;
			var mt = DataManager.I.MasterText;
			tm.AttachText(nameText, mt.Get(character.NameTextID), TextManager.FontType.Common);
			// Name and CV name are written before the unlock check, so both show even for a locked
			// character.
			tm.AttachText(cvNameText, mt.Get(profile.CVNameTextID), TextManager.FontType.Common);

			//必要な解放度
			//hasBWH        :  2
			//hasBirthDay   :  2
			//hasHobby      :  3
			//hasSpecialSkill:  3
			//hasLike       :  4
			//hasDislike    :  4
			//hasSecret     :  5
			int needBWHLevel = 2;
			int needBirthdayLevel = 2;
			int needHobbyLevel = 3;
			int needSpecialSkillLevel = 3;
			int needLikeLevel = 4;
			int needDisLikeLevel = 4;
			// Required levels for the gated rows. Height and weight have no threshold and are
			// passed level 1 in both branches.
			int needSecretLevel = 5;
			//中身の項目ごとの可視化処理

			//レベル
			if (levelText != null) { levelText.text = level.ToString(); }

			//項目のタイトル
			var mct = DataManager.I.MasterCommonText;
			// Titles are set outside the unlock branch, so the row labels are visible in both
			// states.
			height.ApplyTitle(mct.Get(MasterCommonTextConst.ROW.ProfileHeight));
			bwh.ApplyTitle(mct.Get(MasterCommonTextConst.ROW.ProfileBWH));
			weight.ApplyTitle(mct.Get(MasterCommonTextConst.ROW.ProfileWeight));
			birthday.ApplyTitle(mct.Get(MasterCommonTextConst.ROW.ProfileBirthDay));
			hobby.ApplyTitle(mct.Get(MasterCommonTextConst.ROW.ProfileHobby));
			specialSkill.ApplyTitle(mct.Get(MasterCommonTextConst.ROW.ProfileSpecialSkill));
			like.ApplyTitle(mct.Get(MasterCommonTextConst.ROW.ProfileLike));
			dislike.ApplyTitle(mct.Get(MasterCommonTextConst.ROW.ProfileDislike));
			secret.ApplyTitle(mct.Get(MasterCommonTextConst.ROW.ProfileSecret));

			//解放されているならパラメータ適用
			if (isUnlock)
			{
				//体力
				if (lifeText != null) { lifeText.text = DataManager.I.MasterCharacterBaseLife.GetLife(charaId, level).ToString(); }

				//スキル
				tm.AttachText(skillNameText, mt.Get(skill.NameTextID), TextManager.FontType.Common);
				// Skill name and description use the character's SkillID and appear only in the
				// unlocked branch.
				tm.AttachText(skillDescriptText, mt.Get(skill.DescriptTextID), TextManager.FontType.Common);

				//身長、体重
				//level関係なく誰でも活性
				height.ApplyParam(profile.HeightTextID, false, 1);
				// Height and weight always get the not-locked flag, so they show their real text
				// at any level.
				weight.ApplyParam(profile.WeightTextID, false, 1);

				//BWH, 誕生日
				//要求レベルに達していない時はロック中のIDを使う
				bwh.ApplyParam(profile.BWHTextID, (level < needBWHLevel), needBWHLevel);
				// The locked flag is level < required level. For example, level 3 gives 3 < 2 =
				// false for BWH and birthday, so their real text shows. Like (needs 4) and secret
				// (needs 5) stay locked.
				birthday.ApplyParam(profile.BirthdayTextID, (level < needBirthdayLevel), needBirthdayLevel);

				//趣味、特技
				hobby.ApplyParam(profile.HobbyTextID, (level < needHobbyLevel), needHobbyLevel);
				specialSkill.ApplyParam(profile.SpecialSkillTextID, (level < needSpecialSkillLevel), needSpecialSkillLevel);

				//好き嫌い
				like.ApplyParam(profile.LikeTextID, (level < needLikeLevel), needLikeLevel);
				dislike.ApplyParam(profile.DislikeTextID, (level < needDisLikeLevel), needDisLikeLevel);

				//秘密
				secret.ApplyParam(profile.SecretTextID, (level < needSecretLevel), needSecretLevel);
			}
			else//未解放ならハテナ文字を入れる
			{
				//体力
				int hiddenTextId = DataManager.I.MasterCharacterSelectText.Get(MasterCharacterSelectTextConst.ROW.HiddenProfile);
				// The hidden text ID comes from MasterCharacterSelectText and is resolved through
				// MasterText. Life is assigned directly, while the skill texts go through
				// TextManager.
				if (lifeText != null) { lifeText.text = mt.Get(hiddenTextId); }

				//スキル
				tm.AttachText(skillNameText, mt.Get(hiddenTextId), TextManager.FontType.Common);
				tm.AttachText(skillDescriptText, mt.Get(hiddenTextId), TextManager.FontType.Common);

				//身長、体重
				//全員ハテナ
				height.ApplyParam(hiddenTextId, false, 1);
				// Same not-locked flag and level 1 as the unlocked branch. Only the text ID
				// differs, so height and weight appear as hidden values rather than locked ones.
				weight.ApplyParam(hiddenTextId, false, 1);

				//BWH, 誕生日
				//必要レベル2ならまだハテナ
				bwh.ApplyParam(hiddenTextId, true, needBWHLevel);
				// Gated rows are flagged locked here without comparing the level. Each still gets
				// its threshold, so it shows the level needed.
				birthday.ApplyParam(hiddenTextId, true, needBirthdayLevel);

				//趣味、特技
				//必要レベル3ならまだハテナ
				hobby.ApplyParam(hiddenTextId, true, needHobbyLevel);
				specialSkill.ApplyParam(hiddenTextId, true, needSpecialSkillLevel);

				//好き嫌い
				//必要レベル4ならまだハテナ
				like.ApplyParam(hiddenTextId, true, needLikeLevel);
				dislike.ApplyParam(hiddenTextId, true, needDisLikeLevel);

				//秘密
				//必要レベル5ならまだハテナ
				secret.ApplyParam(hiddenTextId, true, needSecretLevel);
			}
		}
	}
} //Project.UI
