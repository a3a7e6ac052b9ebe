/*
 * A gallery scene for each character's album entries. A header cursor chooses the character, and
 * each chosen entry opens as a still, as a portrait, or as a punishment flow. OnPreLoad picks the
 * starting character: this is the first master character, or the one named by a cached
 * ExtraCommonID, whose cache is then cleared. OnPreLoad also preloads sounds and that character's
 * images. OnSetup connects input callbacks to the views, OnApply pushes the starting data into the
 * views, and OnStart enables album selection. Every preview or close first sets the input state to
 * None, runs a fade-out and fade-in, and only then sets the next state.
 */
namespace Project.Scene
{
    using Framework;
    using Project.App.Extra;
    using Project.Common;
    using Project.Data;
    using static Project.Data.LocalCacheData;
    using Project.Db;
    using Project.UI;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// The lifecycle overrides share three fields: characterList, initCharaId and initId.
    /// </summary>
    public sealed class ExtraAlbumScene : MainScene
    {
        /// <summary>
        /// These view and controller references are serialized fields set in the Unity inspector.
        /// OnAwake calls Init on every view.
        /// </summary>
        [SerializeField] private ExtraHeaderView headerView = null;
        [SerializeField] private ExtraAlbumView albumView = null;
        [SerializeField] private ExtraStillView stillView = null;
        [SerializeField] private ExtraCharacterPortraitView portraitView = null;
        [SerializeField] private ExtraAlbumScaleAndDisplayControllUIView extraAlbumScaleAndDisplayControllUIView = null;
        [SerializeField] private GuideView guideView = null;
        /// <summary>
        /// Each flow in this scene sets the controller's State to None before it starts, and sets
        /// StillSelect, StillView or PortraitView when it ends.
        /// </summary>
        [SerializeField] private ExtraAlbumInputController input = null;

        public override BaseScene.SceneID ID => BaseScene.SceneID.ExtraAlbum;
        public ExtraHeaderView HeaderView => this.headerView;
        public ExtraAlbumView AlbumView => this.albumView;
        public ExtraAlbumScaleAndDisplayControllUIView ExtraAlbumScaleAndDisplayControllUIView => this.extraAlbumScaleAndDisplayControllUIView;
        public ExtraStillView StillView => this.stillView;
        public ExtraCharacterPortraitView PortraitView => this.portraitView;

        protected override void OnAwake()
        {
            this.headerView.Init();
            this.albumView.Init();
            this.stillView.Init();
            this.portraitView.Init();
            this.guideView.Init();
            this.extraAlbumScaleAndDisplayControllUIView.Init();
            
            // The still and portrait views start hidden. PreviewStill and PreviewPortrait open
            // them, and CloseStill and ClosePortrait hide them again.
            this.stillView.gameObject.SetActive(false);
            this.portraitView.gameObject.SetActive(false);

            // Input stays at None until OnStart switches it to StillSelect.
            this.input.ChangeState(ExtraAlbumInputController.State.None);
        }

        public override IEnumerator OnPreLoad()
        {
            // Indexing [0] requires the character master to contain at least one entry.
            this.characterList = SingletonMonoBehaviour<DataManager>.I.MasterCharacter.GetAll();
            this.initCharaId = this.characterList[0].ID;
            // シーン遷移前のイベントからシーン遷移した場合、キャッシュしてるイベントIDから対象キャラを決める
            var extraCommonID = SingletonMonoBehaviour<DataManager>.I.Cache.Local.ExtraCommonID;
            // An ExtraCommonID above zero means an album ID was cached before this scene was
            // entered. That entry's character and album ID override the defaults.
            if (extraCommonID > 0)
            {
                var extraData = SingletonMonoBehaviour<DataManager>.I.MasterExtraAlbum.Get(extraCommonID);
                this.initCharaId = extraData.CharacterID;
                this.initId = extraData.ID;
                // The cache is cleared once it has been read, so a later entry into this scene
                // starts from the first character again.
                SingletonMonoBehaviour<DataManager>.I.Cache.Local.ClearExtraCache();
            }

            // The BGM and sound effects loaded here are the ones OnStart and the input callbacks
            // play.
            SingletonMonoBehaviour<AssetLoader>.I.LoadAsset(SingletonMonoBehaviour<DataManager>.I.MasterSoundSceneBgm.Get(MasterSoundSceneBgmConst.ROW.ExtraBgmRID));
            SingletonMonoBehaviour<AssetLoader>.I.LoadAsset(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
            SingletonMonoBehaviour<AssetLoader>.I.LoadAsset(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMove1));
            SingletonMonoBehaviour<AssetLoader>.I.LoadAsset(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.Cancel));
            SingletonMonoBehaviour<AssetLoader>.I.LoadAsset(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.ExtraChangePrincess));

            // Only the starting character's images are awaited here. Other characters are loaded
            // by ChangeCharacter when the header cursor moves.
            yield return StartCoroutine(LoadCharacterResource(this.initCharaId));
        }

        protected override void OnSetup()
        {
            this.input.Setup();
            this.input.OnBack(() =>
            {
                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.Cancel));

                SingletonMonoBehaviour<SceneManager>.I.TransitionScene(BaseScene.SceneID.Extra, 0.5f, 0.5f);
            });

            // The decide sound plays before the lock check, so selecting a locked album still
            // sounds but opens nothing.
            this.input.OnSelectedAlbum(id =>
            {
                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));

                //ロック中のアルバムはプレビューしない
                if(!SingletonMonoBehaviour<DataManager>.I.Cache.System.Extra.IsUnlockedAlbum(id))
                {
                    return;
                }

                var data = SingletonMonoBehaviour<DataManager>.I.MasterExtraAlbum.Get(id);
                // Five types preview as stills, two types hand off to the ExtraPunishment game
                // flow, and AdvPortrait opens the portrait view. Any other AlbumType matches no
                // case and does nothing beyond the sound.
                switch (data.AlbumType)
                {
                    case MasterExtraAlbum.AlbumType.AdvStill:
                    case MasterExtraAlbum.AlbumType.SkillCutin:
                    case MasterExtraAlbum.AlbumType.MiddleDamageCutin:
                    case MasterExtraAlbum.AlbumType.LargeDamageCutin:
                    case MasterExtraAlbum.AlbumType.CastleUnit:
                        this.input.ChangeState(ExtraAlbumInputController.State.None);
                        StartCoroutine(this.PreviewStill(data));
                        break;
                    case MasterExtraAlbum.AlbumType.AnimationStill:
                    case MasterExtraAlbum.AlbumType.PunishmentStill:
                        this.input.ChangeState(ExtraAlbumInputController.State.None);
                        
                        // isFreeTouchOnly is true only for AnimationStill, so both types share
                        // the ExtraPunishment flow and are told apart by that flag.
                        SingletonMonoBehaviour<DataManager>.I.Cache.Local.SetExtraPunishment(ExtraPlayMode.ExtraAlbum, data.ID, data.PlayPunishmentID, data.CharacterID, data.AlbumType == MasterExtraAlbum.AlbumType.AnimationStill, false);
                        // ChangeFlow must come before Exec so that Exec runs the ExtraPunishment
                        // flow. Input is left at None on this path.
                        SingletonMonoBehaviour<GameFlowManager>.I.ChangeFlow(GameFlowManager.FlowType.ExtraPunishment);
                        SingletonMonoBehaviour<GameFlowManager>.I.Exec();
                        break;
                    case MasterExtraAlbum.AlbumType.AdvPortrait:
                        this.input.ChangeState(ExtraAlbumInputController.State.None);
                        StartCoroutine(this.PreviewPortrait(data));
                        break;
                }
            });

            // The first press while the control UI is hidden only shows the UI again. Otherwise
            // the press moves to the next page, or closes the preview when stillView reports the
            // last page.
            this.input.OnPreviewNextStill(() =>
            {
                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));

                if(!this.extraAlbumScaleAndDisplayControllUIView.IsVisibleUI)
                {
                    this.extraAlbumScaleAndDisplayControllUIView.SwitchVisible();
                    return;
                }

                if (this.stillView.IsLastPage)
                {
                    this.input.ChangeState(ExtraAlbumInputController.State.None);
                    StartCoroutine(this.CloseStill());
                }
                else
                {
                    this.stillView.PreviewNextPage();
                }
            });

            // Cancel also only reveals a hidden UI on its first press. A later press closes the
            // still preview.
            this.input.OnCancelPreviewStill(() =>
            {
                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.Cancel));

                if (!this.extraAlbumScaleAndDisplayControllUIView.IsVisibleUI)
                {
                    this.extraAlbumScaleAndDisplayControllUIView.SwitchVisible();
                    return;
                }

                this.input.ChangeState(ExtraAlbumInputController.State.None);
                StartCoroutine(this.CloseStill());
            });

            // Both the still view and the control UI toggle scale. The footer is chosen from
            // stillView.IsScaleUp after the toggle, so it shows the new state.
            this.input.OnScalePreviewStill(() =>
            {
                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));

                this.stillView.SwitchScale();
                this.extraAlbumScaleAndDisplayControllUIView.SwitchScale();

                // 掴みモードのフッター表記に変更
                if ( this.stillView.IsScaleUp )
                {
                    this.guideView.ApplyParam(MasterGuideFooterConst.ROW.MoveAndDecision);
                }
                // 通常モードのフッター表記に変更
                else
                {
                    this.guideView.ApplyParam(MasterGuideFooterConst.ROW.Decision);
                }
            });

            // Same rule as the still callback: reveal the UI first, then either advance the face
            // or close once portraitView reports the last face.
            this.input.OnPreviewNextPortraitFace(() =>
            {
                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));

                if (!this.extraAlbumScaleAndDisplayControllUIView.IsVisibleUI)
                {
                    this.extraAlbumScaleAndDisplayControllUIView.SwitchVisible();
                    return;
                }

                if (this.portraitView.IsLastFace)
                {
                    this.input.ChangeState(ExtraAlbumInputController.State.None);
                    StartCoroutine(this.ClosePortrait());
                }
                else
                {
                    this.portraitView.PreviewNextFace();
                }
            });

            // Cancel on a portrait reveals a hidden UI first. Otherwise it closes the portrait
            // preview.
            this.input.OnCancelPreviewPortrait(() =>
            {
                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.Cancel));

                if (!this.extraAlbumScaleAndDisplayControllUIView.IsVisibleUI)
                {
                    this.extraAlbumScaleAndDisplayControllUIView.SwitchVisible();
                    return;
                }

                this.input.ChangeState(ExtraAlbumInputController.State.None);
                StartCoroutine(this.ClosePortrait());
            });

            // The portrait's zoomed footer is MoveUpDownAndDecision, whereas the still uses
            // MoveAndDecision. Both revert to Decision when not zoomed.
            this.input.OnScalePreviewPortrait(() =>
            {
                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));

                this.portraitView.SwitchScale();
                this.extraAlbumScaleAndDisplayControllUIView.SwitchScale();

                // 掴みモードのフッター表記に変更
                if (this.portraitView.IsScaleUp)
                {
                    this.guideView.ApplyParam(MasterGuideFooterConst.ROW.MoveUpDownAndDecision);
                }
                // 通常モードのフッター表記に変更
                else
                {
                    this.guideView.ApplyParam(MasterGuideFooterConst.ROW.Decision);
                }
            });

            // Guide visibility is not set here. It follows through the OnSwitchVisible callback
            // registered just below.
            this.input.OnSwitchVisibleUI(() =>
            {
                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                this.extraAlbumScaleAndDisplayControllUIView.SwitchVisible();
            });

            // The guide footer shows or hides whenever the control UI's visibility changes.
            this.extraAlbumScaleAndDisplayControllUIView.OnSwitchVisible((isVisible) => this.guideView.SetVisible(isVisible));

            this.headerView.Setup();
            this.albumView.Setup();
        }

        public override void OnApply()
        {
            // initId stays 0 unless OnPreLoad read a cached entry, so the album view gets either
            // (character, entry) or (character, 0).
            this.albumView.ApplyParam((this.initCharaId, this.initId));

            this.headerView.ApplyParam(this.characterList);
            // The cursor index is the character ID minus one. For example, initCharaId 3 gives
            // index 2. An ID of 0 or less gives characterList.Count instead, for example 5 when
            // there are five characters.
            var index = this.initCharaId - 1;
            if(index < 0)
            {
                index = this.characterList.Count;
            }
            this.headerView.ApplyCursorIdx(index);
            // Every cursor change plays the change sound and reloads the character. Nothing here
            // checks whether the ID is already shown.
            this.headerView.OnChangedCursor(charaId =>
            {
                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.ExtraChangePrincess));
                
                StartCoroutine(this.ChangeCharacter(charaId));
            });
            this.guideView.ApplyParam(MasterGuideFooterConst.ROW.SelectAndDecision);
        }

        /// <summary>
        /// Header, album and guide open here. The still view and control UI stay closed until a
        /// preview opens them.
        /// </summary>
        protected override void OnInit()
        {
            this.headerView.Open();
            this.albumView.Open();
            this.guideView.Open();
        }

        /// <summary>
        /// The BGM played here is the one preloaded in OnPreLoad.
        /// </summary>
        public override void OnStart()
        {
            this.input.ChangeState(ExtraAlbumInputController.State.StillSelect);
            SingletonMonoBehaviour<SoundManager>.I.PlayBgm(SingletonMonoBehaviour<DataManager>.I.MasterSoundSceneBgm.Get(MasterSoundSceneBgmConst.ROW.ExtraBgmRID));
        }

        /// <summary>
        /// Closing the scene sets input to None, so no callback fires while the scene is leaving.
        /// </summary>
        public override void OnClose()
        {
            this.input.ChangeState(ExtraAlbumInputController.State.None);
        }

        /// <summary>
        /// Changing the input interface is forwarded to the guide, the header and the control UI,
        /// but not to the album, still or portrait views.
        /// </summary>
        public override void OnChangeInputInterface()
        {
            this.guideView.OnChangeInputInterface();
            this.headerView.OnChangeInputInterface();
            this.extraAlbumScaleAndDisplayControllUIView.OnChangeInputInterface();
        }

        /// <summary>
        /// Input is None while the new character loads. The album view is then reset to entry 0 for
        /// that character before selection is re-enabled.
        /// </summary>
        IEnumerator ChangeCharacter(int charaId)
        {
            this.input.ChangeState(ExtraAlbumInputController.State.None);
            yield return StartCoroutine(this.LoadCharacterResource(charaId));

            this.albumView.ApplyParam((charaId, 0));

            this.input.ChangeState(ExtraAlbumInputController.State.StillSelect);
        }

        /// <summary>
        /// When the character has no resource row, charaId becomes 0, and album thumbnails are
        /// looked up for character 0 instead. Thumbnails are loaded only for unlocked albums.
        /// </summary>
        IEnumerator LoadCharacterResource(int charaId)
        {
            var resourceData = SingletonMonoBehaviour<DataManager>.I.MasterCharacterResource.Get(charaId);
            if (resourceData != null)
            {
                SingletonMonoBehaviour<AssetLoader>.I.LoadAsset(resourceData.CharacterImageRID);
            }
            else
            {
                charaId = 0;
            }

            var systemData = SingletonMonoBehaviour<DataManager>.I.Cache.System;
            var masterExtraAlbumDataList = SingletonMonoBehaviour<DataManager>.I.MasterExtraAlbum.GetFromCharacterID(charaId);

            foreach (var masterExtraAlbumData in masterExtraAlbumDataList)
            {
                if(systemData.Extra.IsUnlockedAlbum(masterExtraAlbumData.ID))
                {
                    SingletonMonoBehaviour<AssetLoader>.I.LoadAsset(masterExtraAlbumData.ThumbnailRID);
                }
            }

            // This loop polls once per frame until AssetLoader.IsLoading is false.
            while (SingletonMonoBehaviour<AssetLoader>.I.IsLoading)
            {
                yield return null;
            }
        }

        /// <summary>
        /// The still is built behind a fade: fade out, collect and load the images, fill and open
        /// the views, fade in, then enable still input.
        /// </summary>
        IEnumerator PreviewStill(MasterExtraAlbum.Data data)
        {
            //閉じる
            yield return StartCoroutine(SingletonMonoBehaviour<SceneManager>.I.Transition.FadeOut(0.5f));

            //スチルのリソースリストセット
            var stillList = new List<int>();
            // Each listed type adds one image ID, except CastleUnit, which adds two in order:
            // normal, then broken. A type with no case leaves the list empty.
            switch (data.AlbumType)
            {
                case MasterExtraAlbum.AlbumType.AdvStill:
                    var advStillResourceData = SingletonMonoBehaviour<DataManager>.I.MasterAdventureStill.Get(data.StillID);
                    stillList.Add(advStillResourceData.RID);
                    break;
                case MasterExtraAlbum.AlbumType.SkillCutin:
                    var skillCutinResourceData = SingletonMonoBehaviour<DataManager>.I.MasterCharacterResource.Get(data.CharacterID);
                    stillList.Add(skillCutinResourceData.BattleSkillCutinImageRID);
                    break;
                case MasterExtraAlbum.AlbumType.MiddleDamageCutin:
                    var middleDamageCutinResourceData = SingletonMonoBehaviour<DataManager>.I.MasterCharacterResource.Get(data.CharacterID);
                    stillList.Add(middleDamageCutinResourceData.BattleMiddleDamageImageRID);
                    break;
                case MasterExtraAlbum.AlbumType.LargeDamageCutin:
                    var largeDamageCutinResourceData = SingletonMonoBehaviour<DataManager>.I.MasterCharacterResource.Get(data.CharacterID);
                    stillList.Add(largeDamageCutinResourceData.BattleLargeDamageImageRID);
                    break;
                case MasterExtraAlbum.AlbumType.CastleUnit:
                    stillList.Add(data.NormalCastleRID);
                    stillList.Add(data.BreakCastleRID);
                    break;
            }

            //スチル読み込み
            foreach (var rid in stillList)
            {
                SingletonMonoBehaviour<AssetLoader>.I.LoadAsset(rid);
            }

            while (SingletonMonoBehaviour<AssetLoader>.I.IsLoading)
            {
                yield return null;
            }

            // The still view receives the album type along with the image list. AdjustStillHeight
            // takes DamageStillPosY from the album data.
            this.stillView.ApplyParam((data.AlbumType, stillList));
            this.stillView.Open();
            this.stillView.AdjustStillHeight(data.AlbumType, data.DamageStillPosY);
            this.guideView.ApplyParam(MasterGuideFooterConst.ROW.Decision);
            this.extraAlbumScaleAndDisplayControllUIView.Open();

            yield return StartCoroutine(SingletonMonoBehaviour<SceneManager>.I.Transition.FadeIn(0.5f));

            this.input.ChangeState(ExtraAlbumInputController.State.StillView);
        }

        /// <summary>
        /// The still view is hidden with SetActive(false) rather than Close. The footer returns to
        /// selection mode before the fade-in.
        /// </summary>
        IEnumerator CloseStill()
        {
            //閉じる
            yield return StartCoroutine(SingletonMonoBehaviour<SceneManager>.I.Transition.FadeOut(0.5f));

            this.stillView.gameObject.SetActive(false);
            this.guideView.ApplyParam(MasterGuideFooterConst.ROW.SelectAndDecision);
            this.extraAlbumScaleAndDisplayControllUIView.Close();

            yield return StartCoroutine(SingletonMonoBehaviour<SceneManager>.I.Transition.FadeIn(0.5f));

            this.input.ChangeState(ExtraAlbumInputController.State.StillSelect);
        }

        /// <summary>
        /// The portrait image comes from the adventure character master, found by the album entry's
        /// CharacterID.
        /// </summary>
        IEnumerator PreviewPortrait(MasterExtraAlbum.Data data)
        {
            //閉じる
            yield return StartCoroutine(SingletonMonoBehaviour<SceneManager>.I.Transition.FadeOut(0.5f));

            var charaData = SingletonMonoBehaviour<DataManager>.I.MasterAdventureCharacter.Get(data.CharacterID);
            SingletonMonoBehaviour<AssetLoader>.I.LoadAsset(charaData.PortraitRID);

            while (SingletonMonoBehaviour<AssetLoader>.I.IsLoading)
            {
                yield return null;
            }

            this.portraitView.ApplyParam(charaData.PortraitRID);
            this.portraitView.Open();
            this.guideView.ApplyParam(MasterGuideFooterConst.ROW.Decision);
            this.extraAlbumScaleAndDisplayControllUIView.Open();

            yield return StartCoroutine(SingletonMonoBehaviour<SceneManager>.I.Transition.FadeIn(0.5f));

            this.input.ChangeState(ExtraAlbumInputController.State.PortraitView);
        }

        /// <summary>
        /// The portrait view gets Close followed by SetActive(false). Selection input returns only
        /// after the fade-in completes.
        /// </summary>
        IEnumerator ClosePortrait()
        {
            //閉じる
            yield return StartCoroutine(SingletonMonoBehaviour<SceneManager>.I.Transition.FadeOut(0.5f));

            this.portraitView.Close();
            this.portraitView.gameObject.SetActive(false);
            this.guideView.ApplyParam(MasterGuideFooterConst.ROW.SelectAndDecision);
            this.extraAlbumScaleAndDisplayControllUIView.Close();

            yield return StartCoroutine(SingletonMonoBehaviour<SceneManager>.I.Transition.FadeIn(0.5f));

            this.input.ChangeState(ExtraAlbumInputController.State.StillSelect);
        }

        /// <summary>
        /// characterList is filled in OnPreLoad and read in OnApply.
        /// </summary>
        private List<MasterCharacter.Data> characterList = null;
        /// <summary>
        /// initCharaId and initId hold the starting character and album entry; initId stays 0 when
        /// nothing was cached.
        /// </summary>
        private int initCharaId = 0;
        private int initId = 0;
    }
}
