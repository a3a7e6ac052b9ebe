/*
 * Runs the extra-menu voice gallery screen, where the player picks a character in the header and
 * plays that character's voices. It preloads sound effects and the first character's image, then
 * wires the input and header callbacks. The input controller stays in the None state while
 * anything loads and goes back to VoiceSelect once loading ends, so selections can't overlap.
 * Picking a voice loads its asset in a coroutine and then plays it. Moving the header cursor loads
 * that character's image and refreshes the voice list. Back plays a cancel sound and returns to
 * the Extra scene.
 */
using Framework;
using System.Collections;
using System.Collections.Generic;
using Project.App.Extra;
using Project.Common;
using Project.Data;
using Project.Db;
using Project.UI;

namespace Project.Scene
{
    public sealed class ExtraVoiceScene : MainScene
    {
        public override BaseScene.SceneID ID => BaseScene.SceneID.ExtraVoice;

        [UnityEngine.SerializeField]
        private ExtraHeaderView headerView = null;

        [UnityEngine.SerializeField]
        private ExtraVoiceView voiceView = null;

        [UnityEngine.SerializeField]
        private GuideView guideView = null;

        [UnityEngine.SerializeField]
        private ExtraVoiceInputController input = null;

        /// <summary>
        /// Filled in OnPreLoad; element 0 is the character shown first, so an empty list would
        /// throw in OnPreLoad and OnApply.
        /// </summary>
        private List<Data.MasterCharacter.Data> characterList;

        public ExtraHeaderView HeaderView => headerView;

        public ExtraVoiceView VoiceView => voiceView;


        protected override void OnAwake()
        {
            // 初期化
            headerView.Init();
            voiceView.Init();
            guideView.Init();
            // Input stays in None until OnStart, so nothing reacts while the scene is still
            // loading.
            input.ChangeState(ExtraVoiceInputController.State.None);
        }

        public override IEnumerator OnPreLoad()
        {
            characterList = DataManager.I.MasterCharacter.GetAll();

            // サウンド
            var dataManager = DataManager.I;
            AssetLoader.I.LoadAsset(dataManager.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
            AssetLoader.I.LoadAsset(dataManager.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMove1));
            AssetLoader.I.LoadAsset(dataManager.MasterSoundSe.Get(MasterSoundSeConst.ROW.Cancel));
            AssetLoader.I.LoadAsset(dataManager.MasterSoundSe.Get(MasterSoundSeConst.ROW.ExtraChangePrincess));

            // Waits for the first character's image so it is ready before OnApply shows that
            // character.
            yield return StartCoroutine(LoadCharacterImage(characterList[0].ID));
        }

        protected override void OnSetup()
        {
            input.Setup();
            input.OnBack(() =>
            {
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.Cancel));
                SceneManager.I.TransitionScene(BaseScene.SceneID.Extra, 0.5f, 0.5f);
            });
            input.OnSelectedVoice(id =>
            {
                // A locked voice only plays the decide sound and leaves the input state unchanged,
                // so no load starts.
                if (voiceView.IsLocked)
                {
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
                    return;
                }

                // Blocks further input while the voice loads; the callback below restores
                // VoiceSelect after playback begins.
                input.ChangeState(ExtraVoiceInputController.State.None);
                var voiceRow = DataManager.I.MasterExtraVoice.Get(id);
                var voiceData = DataManager.I.MasterVoice.Get(voiceRow.VoiceID);
                StartCoroutine(LoadVoice(voiceData.RID, () =>
                {
                    // Stops any earlier voice so only the newly chosen one is heard.
                    SoundManager.I.StopAllVoice();
                    SoundManager.I.PlaySystemVoice(voiceData.CharacterID, voiceData.RID);

                    input.ChangeState(ExtraVoiceInputController.State.VoiceSelect);
                }));
            });

            headerView.Setup();
            headerView.OnChangedCursor(charaId =>
            {
                // Cuts off the previous character's voice before switching characters.
                SoundManager.I.StopAllVoice();
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.ExtraChangePrincess));
                StartCoroutine(ChangeCharacter(charaId));
            });

            voiceView.Setup();
        }

        public override void OnApply()
        {
            // Uses the same index-0 character whose image OnPreLoad already loaded.
            voiceView.ApplyParam(characterList[0].ID);
            headerView.ApplyParam(characterList);

            guideView.ApplyParam(MasterGuideFooterConst.ROW.SelectUpDownAndDecision);
        }

        protected override void OnInit()
        {
            // 初期化
            headerView.Open();
            voiceView.Open();
            guideView.Open();
        }

        public override void OnStart()
        {
            input.ChangeState(ExtraVoiceInputController.State.VoiceSelect);
        }

        public override void OnClose()
        {
            input.ChangeState(ExtraVoiceInputController.State.None);
            // Voices still playing would otherwise carry over into the next scene.
            SoundManager.I.StopAllVoice();
        }

        public override void OnFinish()
        {
            AssetLoader.I.UnloadAssetBundle();
        }

        public override void OnChangeInputInterface()
        {
            guideView.OnChangeInputInterface();
            headerView.OnChangeInputInterface();
        }

        private IEnumerator ChangeCharacter(int charaId)
        {
            // Input is off while the image loads; the voice list is updated only after loading,
            // then input is re-enabled.
            input.ChangeState(ExtraVoiceInputController.State.None);
            yield return StartCoroutine(LoadCharacterImage(charaId));
            voiceView.ApplyParam(charaId);
            input.ChangeState(ExtraVoiceInputController.State.VoiceSelect);
        }

        private IEnumerator LoadCharacterImage(int charaId)
        {
            // ロード
            var resourceData = DataManager.I.MasterCharacterResource.Get(charaId);
            AssetLoader.I.LoadAsset(resourceData.CharacterImageRID);
            while (AssetLoader.I.IsLoading) yield return null;
        }

        private IEnumerator LoadVoice(int rid, System.Action onFinish)
        {
            // ロード
            AssetLoader.I.LoadAsset(rid);
            while (AssetLoader.I.IsLoading) yield return null;
            
            // The callback is optional; with null, the loaded voice is simply left unplayed.
            onFinish?.Invoke();
        }
    }
}
