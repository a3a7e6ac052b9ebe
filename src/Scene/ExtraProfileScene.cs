/*
 * A profile scene that shows one character at a time, with a header cursor to switch between
 * characters. OnPreLoad reads the character list, preloads sounds and awaits the first character's
 * image. OnApply shows that character, and OnStart enables character selection. A cursor change
 * loads the new character's image with input disabled, updates the profile, and then restores
 * selection. currentCharaId holds the character on display, so repeated cursor events for the same
 * ID are ignored.
 */
namespace Project.Scene
{
    using Framework;
    using Project.App.Extra;
    using Project.Common;
    using Project.Data;
    using Project.Db;
    using Project.UI;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// The scene's ID is ExtraProfile. It exposes only its header view to other code.
    /// </summary>
    public sealed class ExtraProfileScene : MainScene
    {
        [SerializeField] private ExtraHeaderView headerView = null;
        [SerializeField] private ExtraProfileView profileView = null;
        [SerializeField] private ExtraProfileInputController input = null;

        public override BaseScene.SceneID ID => BaseScene.SceneID.ExtraProfile;
        public ExtraHeaderView HeaderView => this.headerView;

        protected override void OnAwake()
        {
            this.headerView.Init();
            this.profileView.Init();

            // Input stays at None until OnStart sets CharaSelect.
            this.input.ChangeState(ExtraProfileInputController.State.None);
        }

        public override IEnumerator OnPreLoad()
        {
            this.characterList = SingletonMonoBehaviour<DataManager>.I.MasterCharacter.GetAll();

            SingletonMonoBehaviour<AssetLoader>.I.LoadAsset(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
            SingletonMonoBehaviour<AssetLoader>.I.LoadAsset(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMove1));
            SingletonMonoBehaviour<AssetLoader>.I.LoadAsset(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.Cancel));
            SingletonMonoBehaviour<AssetLoader>.I.LoadAsset(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.ExtraChangePrincess));

            // Like the album scene, this requires at least one character in the master, since it
            // indexes [0].
            yield return StartCoroutine(LoadCharacterResource(this.characterList[0].ID));
        }

        protected override void OnSetup()
        {
            this.input.Setup();
            this.input.OnBack(() =>
            {
                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.Cancel));

                SingletonMonoBehaviour<SceneManager>.I.TransitionScene(BaseScene.SceneID.Extra, 0.5f, 0.5f);
            });

            this.headerView.Setup();
            // A cursor event for the character already shown returns before the sound, so it
            // neither plays anything nor reloads.
            this.headerView.OnChangedCursor(charaId =>
            {
                if (this.currentCharaId == charaId)
                {
                    return;
                }

                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.ExtraChangePrincess));

                StartCoroutine(this.ChangeCharacter(charaId));
            });
        }

        public override void OnApply()
        {
            // The profile always starts on the first character in the list, and currentCharaId is
            // set here to match.
            this.currentCharaId = this.characterList[0].ID;

            this.profileView.ApplyParam(this.currentCharaId);
            this.headerView.ApplyParam(this.characterList);
        }

        protected override void OnInit()
        {
            this.headerView.Open();
            this.profileView.Open();
        }

        public override void OnStart()
        {
            // EnterProfile runs before selection input is enabled, both here and in
            // ChangeCharacter.
            this.profileView.EnterProfile();
            this.input.ChangeState(ExtraProfileInputController.State.CharaSelect);
        }

        public override void OnClose()
        {
            this.input.ChangeState(ExtraProfileInputController.State.None);
        }

        public override void OnChangeInputInterface()
        {
            this.headerView.OnChangeInputInterface();
        }

        /// <summary>
        /// Input is None while the image loads. currentCharaId changes only after loading, so until
        /// then cursor events are compared with the old ID.
        /// </summary>
        IEnumerator ChangeCharacter(int charaId)
        {
            this.input.ChangeState(ExtraProfileInputController.State.None);
            yield return StartCoroutine(this.LoadCharacterResource(charaId));

            this.profileView.ApplyParam(charaId);
            this.profileView.EnterProfile();
            this.currentCharaId = charaId;

            this.input.ChangeState(ExtraProfileInputController.State.CharaSelect);
        }

        /// <summary>
        /// The character image load is started, then polled once per frame until
        /// AssetLoader.IsLoading is false.
        /// </summary>
        IEnumerator LoadCharacterResource(int charaId)
        {
            var resourceData = SingletonMonoBehaviour<DataManager>.I.MasterCharacterResource.Get(charaId);
            SingletonMonoBehaviour<AssetLoader>.I.LoadAsset(resourceData.CharacterImageRID);

            while (SingletonMonoBehaviour<AssetLoader>.I.IsLoading)
            {
                yield return null;
            }
        }

        private List<MasterCharacter.Data> characterList = null;
        /// <summary>
        /// -1 marks that no character has been shown yet. OnApply replaces it with the first
        /// character's ID.
        /// </summary>
        private int currentCharaId = -1;
    }
}
