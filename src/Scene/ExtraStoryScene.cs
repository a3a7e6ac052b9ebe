/*
 * Runs the extra story gallery, where a header switches between characters and a list shows each
 * character's stories. OnPreLoad chooses the starting character: the first in the character
 * master, or the character and story of a cached ExtraCommonID if one above 0 is stored, and that
 * cache is then cleared. Story selection applies gates. A staff-roll entry needs every character
 * cleared, and other entries need their adventure already read. A passing entry writes the replay
 * data to the local cache and runs the staff-roll, punishment or adventure flow. Moving the header
 * cursor blocks input, loads that character's image, and resets the story list.
 */
using System.Collections;
using System.Collections.Generic;
using Framework;
using Project.App.Extra;
using Project.Common;
using Project.Data;
using Project.Db;
using Project.UI;
using UnityEngine;

namespace Project.Scene {
    /// <summary>
    /// エクストラストーリーシーン
    /// </summary>
    public sealed class ExtraStoryScene : MainScene {
        public override BaseScene.SceneID ID => SceneID.ExtraStory;

        public ExtraHeaderView HeaderView => headerView;

        public ExtraStoryView StoryView => storyView;

        [SerializeField] ExtraHeaderView headerView;
        [SerializeField] ExtraStoryView storyView;
        [SerializeField] GuideView guideView;
        [SerializeField] ExtraStoryInputController input;

        /// <summary>
        /// Filled in OnPreLoad from the character master. It supplies both the header entries and
        /// the default starting character.
        /// </summary>
        private List<MasterCharacter.Data> characterList;
        /// <summary>
        /// Starts as the first character's ID. It is overwritten when the local cache holds a story
        /// to return to.
        /// </summary>
        private int initCharaId;
        /// <summary>
        /// Stays 0 unless a cached story ID is restored in OnPreLoad.
        /// </summary>
        private int initId;

        protected override void OnAwake() {
            this.headerView.Init();
            this.storyView.Init();
            this.guideView.Init();
            this.input.ChangeState(ExtraStoryInputController.State.None);
        }

        public override IEnumerator OnPreLoad() {
            characterList = DataManager.I.MasterCharacter.GetAll();
            // The character master must hold at least one row, or this index throws
            // ArgumentOutOfRangeException.
            initCharaId = characterList[0].ID;

            // A positive ExtraCommonID points at a story to return to. Its character and ID become
            // the starting selection.
            if (DataManager.I.Cache.Local.ExtraCommonID > 0) {
                var extraData = DataManager.I.MasterExtraStory.Get(DataManager.I.Cache.Local.ExtraCommonID);
                initCharaId = extraData.CharacterID;
                initId = extraData.ID;
                // Clearing the cache makes the restored selection one-shot, so a later visit
                // starts from the first character.
                DataManager.I.Cache.Local.ClearExtraCache();
            }

            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSceneBgm.Get(MasterSoundSceneBgmConst.ROW.ExtraBgmRID));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMove1));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.Cancel));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.ExtraChangePrincess));

            // LoadCharacterImage waits until the loader is idle, so this also covers the sounds
            // requested above. If the character has no resource row, it returns at once without
            // waiting.
            yield return StartCoroutine(LoadCharacterImage(initCharaId));
        }

        protected override void OnSetup() {
            this.input.Setup();
            this.input.OnBack(() => {
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.Cancel));
                SceneManager.I.TransitionScene(SceneID.Extra, 0.5f, 0.5f);
            });

            this.headerView.Setup();
            this.storyView.Setup();
            // The decide sound plays before the gates, so a rejected choice still gives audio
            // feedback.
            this.input.OnSelectedStory(id => {
                var extraData = DataManager.I.MasterExtraStory.Get(id);
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));

                var flow = GameFlowManager.I;

                if (extraData.IsStaffRoll) {
                    // The staff roll is ignored silently until the system cache reports every
                    // character cleared.
                    if (!DataManager.I.Cache.System.IsClearAllCharacter) {
                        return;
                    }
                    // The replay target (mode, entry, adventure, character) is written to the
                    // local cache before the flow changes.
                    DataManager.I.Cache.Local.SetExtraAdventure(LocalCacheData.ExtraPlayMode.ExtraStory, extraData.ID, extraData.AdvID, extraData.CharacterID);
                    flow.ChangeFlow(GameFlowManager.FlowType.ExtraStory_StaffRoll);
                } else {
                    var isRead = DataManager.I.Cache.System.Extra.IsReadAdv(extraData.AdvID);

                    // A story whose adventure has not been read cannot be replayed.
                    if (!isRead) {
                        return;
                    }

                    // A positive PunishmentID takes the punishment flow instead of the plain
                    // adventure flow.
                    if (extraData.PunishmentID > 0) {
                        DataManager.I.Cache.Local.SetExtraPunishment(LocalCacheData.ExtraPlayMode.ExtraStory, extraData.ID, extraData.PunishmentID, extraData.CharacterID, false, true);
                        flow.ChangeFlow(GameFlowManager.FlowType.ExtraStroy_Punishment);
                    } else {
                        DataManager.I.Cache.Local.SetExtraAdventure(LocalCacheData.ExtraPlayMode.ExtraStory, extraData.ID, extraData.AdvID, extraData.CharacterID);
                        flow.ChangeFlow(GameFlowManager.FlowType.ExtraStroy);
                    }
                }

                // Runs whichever flow was chosen. Paths that returned early never reach this call.
                flow.Exec();
            });
        }

        public override void OnApply() {
            // Both values come from OnPreLoad, so a restored story starts selected under its own
            // character.
            this.storyView.ApplyParam((initCharaId, initId));
            this.headerView.ApplyParam(characterList);

            // Converts a character ID to a header index by subtracting 1. For example, ID 3 gives
            // index 2, and an ID below 1 gives characterList.Count.
            int idx = initCharaId - 1;
            if (idx < 0) {
                idx = characterList.Count;
            }
            this.headerView.ApplyCursorIdx(idx);
            // Each cursor move plays the change sound and starts its own ChangeCharacter
            // coroutine.
            this.headerView.OnChangedCursor(charaId => {
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.ExtraChangePrincess));
                StartCoroutine(ChangeCharacter(charaId));
            });

            guideView.ApplyParam(MasterGuideFooterConst.ROW.SelectUpDownAndDecision);
        }

        protected override void OnInit() {
            this.headerView.Open();
            this.storyView.Open();
            this.guideView.Open();
        }

        public override void OnStart() {
            this.input.ChangeState(ExtraStoryInputController.State.StorySelect);
            SoundManager.I.PlayBgm(DataManager.I.MasterSoundSceneBgm.Get(MasterSoundSceneBgmConst.ROW.ExtraBgmRID), false, true);
        }

        public override void OnClose() {
            this.input.ChangeState(ExtraStoryInputController.State.None);
        }

        public override void OnChangeInputInterface() {
            this.guideView.OnChangeInputInterface();
            this.headerView.OnChangeInputInterface();
        }

        /// <summary>
        /// Input is set to None during the image load. The story list is then reset with story ID 0
        /// for the new character, and story selection is re-enabled.
        /// </summary>
        IEnumerator ChangeCharacter(int charaId) {
            this.input.ChangeState(ExtraStoryInputController.State.None);

            yield return StartCoroutine(LoadCharacterImage(charaId));

            this.storyView.ApplyParam((charaId, 0));
            this.input.ChangeState(ExtraStoryInputController.State.StorySelect);
        }

        /// <summary>
        /// A character with no resource row ends the coroutine at once. Otherwise it requests the
        /// image and waits until the loader is idle.
        /// </summary>
        private IEnumerator LoadCharacterImage(int charaId) {
            var data = DataManager.I.MasterCharacterResource.Get(charaId);
            if (data == null) yield break;

            AssetLoader.I.LoadAsset(data.CharacterImageRID);
            while (AssetLoader.I.IsLoading) {
                yield return null;
            }
        }
    }
}
