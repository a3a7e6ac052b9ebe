/*
 * Drives a sub-scene that shows the battle deck, with a header and guide footer, over the active
 * main scene. OnAwake initialises the views and hides them, and OnSetup wires the input callbacks.
 * OpenBattleDeck then runs ProcOpen, which fills the views from the cached game data, shows them,
 * fades in, and only then gives input to the deck. The back and profile requests set input to None
 * before fading out and tearing the views down through CloseView. The game menu dialog saves the
 * current input state and restores it when it closes.
 */
using Framework;
using Project.Common;
using Project.App.BattleDeck;
using Project.UI;
using System.Collections;

namespace Project.Scene
{	
	//--------------------------------------------------
	/// <summary>
	/// Scene：バトルデッキシーン.
	/// </summary>
	//--------------------------------------------------
	public sealed class BattleDeckScene : SubScene
	{
        //========================================
        // property
        //========================================
		public override Framework.BaseScene.SceneID ID { get { return SceneID.BattleDeck; } }

        public BattleDeckView DeckView { get { return this.deckView; } }

        public NewHeaderView HeaderView { get { return this.headerView; } }

        //========================================
        // field
        //========================================
        [UnityEngine.SerializeField]
        private BattleDeckView deckView;

        [UnityEngine.SerializeField]
        private NewHeaderView headerView;

        [UnityEngine.SerializeField]
        private BattleDeckInputController input;

        [UnityEngine.SerializeField]
        private GuideView guideView;
        
        
        //========================================
        // unity event
        //========================================
		//--------------------------------------------------
		/// <summary>
		/// 起動時処理.
		/// </summary>
		//--------------------------------------------------
        protected override void OnAwake()
		{			
            //-------------------------
            // view
            //-------------------------        
            this.deckView.Init();
            this.headerView.Init();
            this.guideView.Init();

            // 初期は非表示
            this.deckView.gameObject.SetActive(false);
            this.headerView.gameObject.SetActive(false);
            // The input controller is hidden as well, so no deck input is handled until ProcOpen
            // re-enables it; the guide view is not deactivated and is shown or hidden through Open
            // and Close instead.
            this.input.gameObject.SetActive(false);
        }

        



        


        //========================================
        // method (protected)
        //========================================
		protected override void OnSetup()
		{	        
            //-------------------------
            // view
            //-------------------------
            this.deckView.Setup();

            this.input.Setup();

            // Back plays the cancel sound and sets input to None, so nothing else is accepted
            // during the fade, then runs ProcClose to hand control back to the main scene.
            this.input.OnBack(() => 
            {
                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe
                (
                    SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(Project.Db.MasterSoundSeConst.ROW.Cancel)
                );
                this.input.ChangeState(BattleDeckInputController.State.None);
                StartCoroutine(this.ProcClose());
            });

            // Uses the same input lock as Back, but ProcOpenProfile leaves the screen faded out
            // and lets the header open the profile.
            this.input.OnOpenProfile(() =>
            {
                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe
                (
                    SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(Project.Db.MasterSoundSeConst.ROW.CommonDecide1)
                );
                this.input.ChangeState(BattleDeckInputController.State.None);
                StartCoroutine(this.ProcOpenProfile());
            });

            this.input.OnOpenGameMenu(() =>
            {
                // The state is captured before it is overwritten with None, so the dialog's close
                // callback can return input to where it was, for example Deck.
                var state = this.input.InputState;

                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe
                (
                    SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(Project.Db.MasterSoundSeConst.ROW.CommonDecide1)
                );
                // The guide footer is closed while the game menu dialog is up and reopened in the
                // dialog's close callback.
                guideView.Close();
                this.input.ChangeState(BattleDeckInputController.State.None);

                this.headerView.OpenGameMenuDialog( () => 
                {
                    guideView.Open();
                    this.input.ChangeState(state);
                });
            });
            
        }

        /// <summary>
        /// With isFadeOut false the fade-out is skipped, but ProcOpen still fades in at the end.
        /// </summary>
        public void OpenBattleDeck(bool isFadeOut)
        {
            StartCoroutine(ProcOpen(isFadeOut));
        }




        /// <summary>
        /// Reverses the show sequence in ProcOpen: deactivates input and resets its state, then
        /// hides the deck and header and closes the guide; both callers run it while the screen is
        /// faded out.
        /// </summary>
        private void CloseView()
        {
            this.input.gameObject.SetActive(false);
            this.input.ChangeState(BattleDeckInputController.State.None);
            this.deckView.gameObject.SetActive(false);
            this.headerView.gameObject.SetActive(false);
            guideView.Close();
        }








        private IEnumerator ProcOpen(bool isFadeOut)
        {
            if (isFadeOut)
            {
                // The transition type is set before fading out, so this fade uses a single colour.
                SingletonMonoBehaviour<SceneManager>.I.Get<TransitionScene>().ChangeTransition(TransitionScene.TransitionType.SingleColor);
                yield return StartCoroutine(SingletonMonoBehaviour<SceneManager>.I.Transition.FadeOut(0.5f));
            }


            // The views are filled from the cache each time the deck opens, so the data reflects
            // the cache at that moment.
            var cache = SingletonMonoBehaviour<DataManager>.I.Cache;

            this.deckView.ApplyParam(cache.Game.BattleDeck);

            // The header takes a tuple of the game cache and the status cache entry for the
            // current character ID.
            var headerParam = (cache.Game, cache.System.GetCharacterStatusCacheData(cache.Game.CharacterID));
            this.headerView.ApplyParam(headerParam);

            this.guideView.ApplyParam(Project.Db.MasterGuideFooterConst.ROW.Select);

            this.input.gameObject.SetActive(true);
            // Input is active but held in None during the fade-in, so presses are ignored until
            // the screen is fully shown.
            this.input.ChangeState(BattleDeckInputController.State.None);
            this.deckView.gameObject.SetActive(true);
            this.deckView.Open();
            this.headerView.gameObject.SetActive(true);
            this.headerView.Open();
            this.guideView.Open();
            
            yield return StartCoroutine(SingletonMonoBehaviour<SceneManager>.I.Transition.FadeIn(0.5f));

            // Input switches to Deck only after the fade-in coroutine completes.
            this.input.ChangeState(BattleDeckInputController.State.Deck);
        }

        private IEnumerator ProcClose()
        {
            yield return StartCoroutine(SingletonMonoBehaviour<SceneManager>.I.Transition.FadeOut(0.5f));
            this.CloseView();
            yield return StartCoroutine(SingletonMonoBehaviour<SceneManager>.I.Transition.FadeIn(0.5f));

            // Once the screen is visible again, the active main scene, if there is one, is told to
            // resume; with none, the sub-scene simply stays closed.
            var activeMainScene = SingletonMonoBehaviour<SceneManager>.I.GetActiveMainScene();
            if(activeMainScene != null)
            {
                activeMainScene.ResumeFromHeader();
            }
        }

        private IEnumerator ProcOpenProfile()
        {
            yield return StartCoroutine(SingletonMonoBehaviour<SceneManager>.I.Transition.FadeOut(0.5f));
            this.CloseView();
            // No fade-in follows in this method, so the screen is left faded out when the header's
            // profile is opened.
            this.headerView.OpenProfile(false);
        }

        /// <summary>
        /// Passes an input interface change on to all three views.
        /// </summary>
        public override void OnChangeInputInterface()
        {
            this.guideView.OnChangeInputInterface();
            this.deckView.OnChangeInputInterface();
            this.headerView.OnChangeInputInterface();
        }
    }
}
