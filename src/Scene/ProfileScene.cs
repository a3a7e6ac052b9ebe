/*
 * Drives the profile screen, a sub-scene hidden until OpenProfile is called. OnSetup wires three
 * inputs: back closes the screen, battle deck hands over to the header's deck view, and game menu
 * opens a dialog from the header. ProcOpen gives the current character's cached status to both
 * views before showing them, and it unlocks input only after the fade-in. Both close paths hide
 * everything through CloseView while the screen is faded out. ProcClose then fades in and resumes
 * the active main scene, while ProcOpenDeck leaves the screen faded for the deck view.
 */
using UnityEngine;
using Framework;
using Project.UI;
using Project.Common;
using Project.App.Profile;
using System.Collections;

namespace Project.Scene
{
    /// <summary>
    /// プロフィールシーン
    /// </summary>
    public sealed class ProfileScene : SubScene
    {
        public override BaseScene.SceneID ID => SceneID.Profile;

        [SerializeField] private ProfileMainView mainView = default;
        [SerializeField] private NewHeaderView headerView = default;
        [SerializeField] private ProfileInputController input = default;
        public ProfileMainView MainView => mainView;
        public NewHeaderView HeaderView => headerView;

        /// <summary>
        /// Views and input are hidden here until ProcOpen activates them.
        /// </summary>
        protected override void OnAwake()
        {
            mainView.Init();
            headerView.Init();

            mainView.gameObject.SetActive(false);
            headerView.gameObject.SetActive(false);
            input.gameObject.SetActive(false);
        }

        protected override void OnSetup()
        {
            mainView.Setup();

            input.Setup();
            // Each handler sets input to None before starting its coroutine, so repeated presses
            // during the fade are ignored.
            input.OnBack(() =>
            {
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.Cancel));

                input.ChangeState(ProfileInputController.State.None);
                StartCoroutine(ProcClose());
            });

            input.OnOpenBattleDeck(() =>
            {
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.CommonDecide1));

                input.ChangeState(ProfileInputController.State.None);
                StartCoroutine(ProcOpenDeck());
            });

            // The current input state is saved first and restored when the game menu dialog
            // closes, so control returns to the state it had before.
            input.OnOpenGameMenu(() =>
            {
                var state = input.InputState;

                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(Db.MasterSoundSeConst.ROW.CommonDecide1));

                input.ChangeState(ProfileInputController.State.None);

                headerView.OpenGameMenuDialog(() =>
                {
                    input.ChangeState(state);
                });
            });
        }

        /// <summary>
        /// プロフィールを開く
        /// </summary>
        public void OpenProfile(bool isFadeOut)
        {
            // When isFadeOut is false the screen is not faded out here, but FadeIn still runs at
            // the end of ProcOpen.
            StartCoroutine(ProcOpen(isFadeOut));
        }
        /// <summary>
        /// Shared by both close paths: it deactivates input, forcing its state to None, and hides
        /// both views. Both callers run it after FadeOut.
        /// </summary>
        private void CloseView()
        {
            input.gameObject.SetActive(false);
            input.ChangeState(ProfileInputController.State.None);

            mainView.gameObject.SetActive(false);

            headerView.gameObject.SetActive(false);
        }

        /// <summary>
        /// プロフィールを開く処理
        /// </summary>
        private IEnumerator ProcOpen(bool isFadeOut)
        {
            // The single-colour transition is chosen only when this method does the fade-out
            // itself. Otherwise the fade-in uses whatever transition is current.
            if (isFadeOut)
            {
                SceneManager.I.Get<TransitionScene>().ChangeTransition(TransitionScene.TransitionType.SingleColor);
                yield return StartCoroutine(SceneManager.I.Transition.FadeOut(0.5f));
            }

            // パラメーターを反映
            var cacheData = DataManager.I.Cache;
            // Both views get the status of the character in cacheData.Game.CharacterID. The header
            // also gets the game cache, passed together as a tuple.
            mainView.ApplyParam(cacheData.System.GetCharacterStatusCacheData(cacheData.Game.CharacterID));
            headerView.ApplyParam((cacheData.Game, cacheData.System.GetCharacterStatusCacheData(cacheData.Game.CharacterID)));

            input.gameObject.SetActive(true);
            input.ChangeState(ProfileInputController.State.None);

            mainView.gameObject.SetActive(true);
            mainView.Open();

            headerView.gameObject.SetActive(true);
            headerView.Open();

            yield return StartCoroutine(SceneManager.I.Transition.FadeIn(0.5f));

            // Input becomes Profile only after the fade-in, so nothing reacts while the screen is
            // covered.
            input.ChangeState(ProfileInputController.State.Profile);
        }

        /// <summary>
        /// プロフィールを閉じる処理
        /// </summary>
        private IEnumerator ProcClose()
        {
            yield return StartCoroutine(SceneManager.I.Transition.FadeOut(0.5f));

            CloseView();

            yield return StartCoroutine(SceneManager.I.Transition.FadeIn(0.5f));

            // ヘッダーから開いているならメインシーンに戻す
            var activeMain = SceneManager.I.GetActiveMainScene();
            // GetActiveMainScene may return null, and in that case no scene is resumed.
            if (activeMain != null)
            {
                activeMain.ResumeFromHeader();
            }
        }

        private IEnumerator ProcOpenDeck()
        {
            yield return StartCoroutine(SceneManager.I.Transition.FadeOut(0.5f));

            CloseView();

            // The screen is still faded out here, and this method does not fade it back in.
            headerView.OpenDeck(false);
        }

        public override void OnChangeInputInterface()
        {
            mainView.OnChangeInputInterface();
            headerView.OnChangeInputInterface();
        }
    }
}
