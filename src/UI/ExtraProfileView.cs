/*
 * Fills a profile for one character ID with the shadow character image, the localized name from
 * master data, and a profile panel fed with the cached level and unlock state; EnterProfile
 * replays the fade-in animations.
 */
using Framework;
using Project.Common;
using Project.Db;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI
{
    /// <summary>
    /// エピローグ画面のキャラクタープロフィールビュー
    /// </summary>
    public sealed class ExtraProfileView : BaseAnimationView<int>
    {
        [SerializeField] private ShadowCharacter     character;
        [SerializeField] private Text                nameText;
        [SerializeField] private CharacterProfileView profileView;

        [SerializeField] private Animator characterFadeInAnimator;
        [SerializeField] private Animator profileFadeInAnimator;

        public override void ApplyParam(int param)
        {
            character.ApplyParam(param);

            SingletonMonoBehaviour<TextManager>.I.AttachText(nameText, SingletonMonoBehaviour<DataManager>.I.MasterCharacter.Get(param).NameTextID, TextManager.FontType.Common);

            var systemCacheData             = SingletonMonoBehaviour<DataManager>.I.Cache.System;
            // Level and unlock state both come from the system cache, so the panel reflects saved
            // progress rather than master data.
            var characterStatusCahceData = SingletonMonoBehaviour<DataManager>.I.Cache.System.GetCharacterStatusCacheData(param);
            profileView.ApplyParam(param, characterStatusCahceData.Level, systemCacheData.IsUnlockCharacter(param));
        }

        /// <summary>
        /// キャラクター演出
        /// </summary>
        public void EnterProfile()
        {
            // Playing on layer 0 at normalized time 0 restarts the clip from its first frame, even
            // if it has already played.
            characterFadeInAnimator.Play("fade_in", 0, 0f);
            profileFadeInAnimator.Play("fade_in", 0, 0f);
        }
    }
}
