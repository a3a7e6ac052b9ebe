/*
 * Plays the splash sequence. During preload a brand call voice is drawn and its asset loaded.
 * Three splash views then open one after another, each opened by the previous view's finished
 * callback, and the last one moves to the title scene. OnStart only opens the first view, so the
 * callbacks registered in OnSetup must already be in place by then.
 */
using Framework;
using System.Collections;
using Project.Common;
using Project.UI;
using Project.Db;
using Project.App.Title;

namespace Project.Scene
{	
	//--------------------------------------------------
	/// <summary>
	/// Scene：スプラッシュシーン.
	/// </summary>
	//--------------------------------------------------
	public sealed class SplashScene : MainScene
	{
        //========================================
        // property
        //========================================
		public override SceneID ID { get { return SceneID.Splash; } }

        //========================================
        // field
        //========================================
        [UnityEngine.SerializeField]
        private SplashView garsatorLogoView;

        [UnityEngine.SerializeField]
        private SplashView cymemexLogoView;

        [UnityEngine.SerializeField]
        private SplashView warningView;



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
            this.garsatorLogoView.Init();
            this.cymemexLogoView.Init();
            this.warningView.Init();
        }

        



        //========================================
        // method (public)
        //========================================
        public override IEnumerator OnPreLoad()
        {
            // The brand call is drawn first, so that BrandCallVoice names the voice whose asset is
            // loaded next and later played.
            SingletonMonoBehaviour<VoiceManager>.I.LotBrandCall();
            SingletonMonoBehaviour<AssetLoader>.I.LoadAsset(SingletonMonoBehaviour<VoiceManager>.I.BrandCallVoice.RID);

            // Waits one frame at a time until the asset loader reports no loading, so the voice is
            // ready before the first view opens.
            while (SingletonMonoBehaviour<AssetLoader>.I.IsLoading)
            {
                yield return null;
            }
        }



        //========================================
        // method (protected)
        //========================================
		protected override void OnSetup()
		{	        
            //-------------------------
            // view
            //-------------------------                      
            this.garsatorLogoView.OnOpenView(() =>
            {
                // The brand call plays when the first logo view opens, using the character and RID
                // drawn in OnPreLoad.
                SingletonMonoBehaviour<SoundManager>.I.PlaySystemVoice
                (
                    SingletonMonoBehaviour<VoiceManager>.I.BrandCallVoice.CharacterID,
                    SingletonMonoBehaviour<VoiceManager>.I.BrandCallVoice.RID
                );
            });

            this.garsatorLogoView.OnFinishedView(() => 
            {
                // Each view's finished callback opens the next view, chaining the first logo, the
                // second logo and the warning in that order.
                this.cymemexLogoView.Open();
            });

            this.cymemexLogoView.OnFinishedView(() =>
            {
                this.warningView.Open();
            });

            this.warningView.OnFinishedView(() =>
            {
                // This ends the chain: once the warning view finishes, the game moves to the title
                // scene.
                SingletonMonoBehaviour<SceneManager>.I.TransitionScene(SceneID.Title);
            });
        }


        public override void OnStart()
        {
            this.garsatorLogoView.Open();
        }
	}
}
