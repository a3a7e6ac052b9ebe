/*
 * Runs the extra sound player, where the player picks tracks from a list and plays or pauses them.
 * Tracks whose BGM the system cache does not mark as played ignore selection after the decide
 * sound. Choosing a track other than the current one stops the BGM, blocks input while that track
 * loads, then plays it and records it in playingBgmId. Choosing the current track again toggles
 * pause and resume through isPlayingBgm. BGM is stopped both when the scene initialises and when
 * it closes.
 */
using System.Collections;
using Framework;
using Project.App.Extra;
using Project.Common;
using Project.Db;
using Project.UI;
using UnityEngine;

namespace Project.Scene {
    /// <summary>
    /// エクストラサウンドシーン
    /// </summary>
    public sealed class ExtraSoundScene : MainScene {
        public override BaseScene.SceneID ID => SceneID.ExtraSound;
        public ExtraSoundView SoundView => soundView;

        [SerializeField] ExtraSoundView soundView;
        [SerializeField] GuideView guideView;
        [SerializeField] ExtraSoundInputController input;

        /// <summary>
        /// BGM ID of the loaded track. It holds the default 0 until the first load finishes,
        /// because it is set only in LoadBgm's callback.
        /// </summary>
        private int playingBgmId;
        /// <summary>
        /// True while the current track is playing and false while it is paused. The load callback
        /// sets it to true, and each repeat selection of the same track flips it.
        /// </summary>
        private bool isPlayingBgm;

        protected override void OnAwake() {
            this.soundView.Init();
            this.guideView.Init();

            this.input.ChangeState(ExtraSoundInputController.State.None);
        }

        protected override void OnSetup() {
            this.input.Setup();

            this.input.OnSelectedSound(id => {
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                var soundMaster = DataManager.I.MasterExtraSound.Get(id);

                // A track not yet marked as played gets only the decide sound; no playback state
                // changes.
                if (!DataManager.I.Cache.System.Extra.IsPlayedBgm(soundMaster.BgmID)) {
                    return;
                }

                // A different track is chosen. Input is set to None before the asynchronous load,
                // so no other selection can start while this one is in progress.
                if (playingBgmId != soundMaster.BgmID) {
                    SoundManager.I.StopBgm();
                    this.input.ChangeState(ExtraSoundInputController.State.None);

                    var bgmMaster = DataManager.I.MasterSoundBgm.Get(soundMaster.BgmID);
                    StartCoroutine(LoadBgm(bgmMaster.RID, () => {
                        // State is updated only after the load, so until then playingBgmId still
                        // names the previous track.
                        playingBgmId = soundMaster.BgmID;
                        isPlayingBgm = true;
                        SoundManager.I.PlayBgm(bgmMaster.RID, true, true);

                        // The list entry is found again through the BGM ID and its ID is what the
                        // view marks as playing.
                        var extraSound = DataManager.I.MasterExtraSound.GetFromBgmID(playingBgmId);
                        this.soundView.ApplyPlayBgm(extraSound.ID);
                        this.input.ChangeState(ExtraSoundInputController.State.SoundSelect);
                    }));
                } else {
                    // The same track was chosen again. If it is playing it is paused; on the next
                    // press it resumes. For example: play, then pause, then play.
                    var extraSound = DataManager.I.MasterExtraSound.GetFromBgmID(playingBgmId);
                    if (isPlayingBgm) {
                        isPlayingBgm = false;
                        SoundManager.I.PauseBgm();
                        this.soundView.ApplyPauseBgm(extraSound.ID);
                    } else {
                        isPlayingBgm = true;
                        SoundManager.I.ResumeBgm();
                        this.soundView.ApplyPlayBgm(extraSound.ID);
                    }
                }
            });

            this.input.OnBack(() => {
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.Cancel));
                SceneManager.I.TransitionScene(SceneID.Extra, 0.5f, 0.5f);
            });

            // The view is set up after the input handlers are registered.
            this.soundView.Setup();
        }

        public override IEnumerator OnPreLoad() {
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMove1));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.Cancel));

            while (AssetLoader.I.IsLoading) {
                yield return null;
            }
        }

        public override void OnApply() {
            guideView.ApplyParam(MasterGuideFooterConst.ROW.SelectAndDecision);
        }

        protected override void OnInit() {
            // Whatever BGM the previous scene left running is stopped, so the player starts
            // silent.
            SoundManager.I.StopBgm();
            soundView.Open();
            guideView.Open();
        }

        public override void OnStart() {
            this.input.ChangeState(ExtraSoundInputController.State.SoundSelect);
        }

        public override void OnClose() {
            this.input.ChangeState(ExtraSoundInputController.State.None);
            // Stopping here keeps the selected track from carrying on into the next scene.
            SoundManager.I.StopBgm();
        }

        public override void OnChangeInputInterface() {
            this.guideView.OnChangeInputInterface();
            this.soundView.OnChangeInputInterface();
        }

        /// <summary>
        /// Requests the asset with the given RID, waits until the loader is idle, then calls
        /// onFinish if one was given.
        /// </summary>
        private IEnumerator LoadBgm(int rid, System.Action onFinish) {
            AssetLoader.I.LoadAsset(rid);
            while (AssetLoader.I.IsLoading) {
                yield return null;
            }

            onFinish?.Invoke();
        }
    }
}
