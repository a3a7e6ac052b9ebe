/*
 * Runs the Extra menu hub, from which the player opens the Profile, Story, Album, Voice, UnitCard
 * and Sound sub-scenes or goes back to Title. The input controller starts in None and switches to
 * MenuSelect only after the menu view finishes opening. Before each transition the chosen menu is
 * stored in the local cache as a page ID. OnApply reads that page ID back into the view and then
 * resets it, so a return from a sub-scene can show the menu that was last chosen.
 */
using System.Collections;
using Framework;
using Project.App.Extra;
using Project.Common;
using Project.Data;
using Project.Db;
using Project.UI;
using UnityEngine;

namespace Project.Scene {
    /// <summary>
    /// エクストラシーン
    /// </summary>
    public sealed class ExtraScene : MainScene {
        public override BaseScene.SceneID ID => SceneID.Extra;

        public ExtraView ExtraView => extraView;

        [SerializeField] ExtraView extraView;
        [SerializeField] GuideView guideView;
        [SerializeField] ExtraInputController input;

        protected override void OnAwake() {
            extraView.Init();
            guideView.Init();
            // Input stays in None, so no menu or back handler can react until OnStart's open
            // callback moves it to MenuSelect.
            input.ChangeState(ExtraInputController.State.None);
        }

        protected override void OnSetup() {
            this.extraView.Setup();
            this.input.Setup();
            this.guideView.ApplyParam(MasterGuideFooterConst.ROW.SelectUpDownAndDecision);

            // The page ID is saved before the transition so that OnApply can restore it later. A
            // menu value with no case below still plays the sound and saves its ID, but it
            // triggers no scene change.
            input.OnSelectedMenu(menu => {
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                // The enum is stored as its int value; OnApply passes that int back to
                // ExtraView.ApplyParam.
                DataManager.I.Cache.Local.SetExtraScenePageID((int)menu);

                switch (menu) {
                    case ExtraView.Menu.Profile:
                        SceneManager.I.TransitionScene(SceneID.ExtraProfile, 0.5f, 0.5f);
                        break;
                    case ExtraView.Menu.Story:
                        SceneManager.I.TransitionScene(SceneID.ExtraStory, 0.5f, 0.5f);
                        break;
                    case ExtraView.Menu.Album:
                        SceneManager.I.TransitionScene(SceneID.ExtraAlbum, 0.5f, 0.5f);
                        break;
                    case ExtraView.Menu.Voice:
                        SceneManager.I.TransitionScene(SceneID.ExtraVoice, 0.5f, 0.5f);
                        break;
                    case ExtraView.Menu.UnitCard:
                        SceneManager.I.TransitionScene(SceneID.ExtraUnitCard, 0.5f, 0.5f);
                        break;
                    case ExtraView.Menu.Sound:
                        SceneManager.I.TransitionScene(SceneID.ExtraSound, 0.5f, 0.5f);
                        break;
                }
            });

            // Back leaves the Extra area and goes to Title.
            input.OnBack(() => {
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.Cancel));
                SceneManager.I.TransitionScene(SceneID.Title, 0.5f, 0.5f);
            });
        }

        /// <summary>
        /// The cached page ID is applied first and then reset, so each saved value is used only
        /// once.
        /// </summary>
        public override void OnApply() {
            LocalCacheData cacheData = DataManager.I.Cache.Local;
            this.extraView.ApplyParam(cacheData.ExtraScenePageID);
            cacheData.ResetExtraScenePageID();
        }

        /// <summary>
        /// The scene BGM and the three sound effects used by this scene are requested up front.
        /// </summary>
        public override IEnumerator OnPreLoad() {
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSceneBgm.Get(MasterSoundSceneBgmConst.ROW.ExtraBgmRID));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMove1));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.Cancel));

            // Waits frame by frame until the loader reports that no load is in progress.
            while (AssetLoader.I.IsLoading) {
                yield return null;
            }
        }

        protected override void OnInit() {
            guideView.Open();
        }

        public override void OnStart() {
            SoundManager.I.PlayBgm(DataManager.I.MasterSoundSceneBgm.Get(MasterSoundSceneBgmConst.ROW.ExtraBgmRID), false, true);

            // Menu selection is enabled only in the view's open callback, so input cannot act
            // while the view is still opening.
            extraView.Open(() => {
                this.input.ChangeState(ExtraInputController.State.MenuSelect);
            });
        }

        /// <summary>
        /// Input goes back to None, the same state it held before the view opened, so the handlers
        /// are inert while the scene closes.
        /// </summary>
        public override void OnClose() {
            this.input.ChangeState(ExtraInputController.State.None);
        }

        /// <summary>
        /// Both views get the input-interface change, so the guide footer and the menu view both
        /// update.
        /// </summary>
        public override void OnChangeInputInterface() {
            this.guideView.OnChangeInputInterface();
            this.extraView.OnChangeInputInterface();
        }
    }
}
