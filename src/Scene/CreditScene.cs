/*
 * Plays the credits animation once, with non-looping BGM, and advances the game flow when the
 * animation's layer 0 reaches its end or the player skips. The skip callback registered in OnSetup
 * only raises a flag, and ProcEvent polls that flag and the animation time each frame.
 */
using UnityEngine;
using System.Collections;
using Framework;
using Project.Common;
using Project.Db;
using Project.App.Credit;
using Project.UI;

namespace Project.Scene
{
	/// <summary>
	/// クレジット画面シーン.
	/// </summary>
	public sealed class CreditScene : MainScene
	{
		[SerializeField] private CreditInputController input = default;
		[SerializeField] private Animator animator = default;

		private bool isSkip = false;

		public override SceneID ID => SceneID.Credit;

		protected override void OnInit()
		{
			// Hidden until ProcEvent runs, so the animation starts together with the music.
			animator.gameObject.SetActive(false);
		}

		public override IEnumerator OnPreLoad()
		{
			var bgmRID = DataManager.I.MasterSoundSceneBgm.Get(MasterSoundSceneBgmConst.ROW.CreditBgmRID);
			AssetLoader.I.LoadAsset(bgmRID);

			while (AssetLoader.I.IsLoading)
				yield return null;
		}

		protected override void OnSetup()
		{
			input.Setup();
			input.ChangeState(CreditInputController.State.None);
			input.OnSkip(() =>
			{
				isSkip = true;
			});
		}

		public override void OnStart()
		{
			StartCoroutine(ProcEvent());
		}

		public override void OnClose()
		{
			SoundManager.I.StopBgm();
		}

		IEnumerator ProcEvent()
		{
			var bgmRID = DataManager.I.MasterSoundSceneBgm.Get(MasterSoundSceneBgmConst.ROW.CreditBgmRID);
			SoundManager.I.PlayBgm(bgmRID, false, isLoop: false);
			animator.gameObject.SetActive(true);
			input.ChangeState(CreditInputController.State.Credit);
			while (true)
			{
				if (isSkip)
					break;
				// normalizedTime reaches 1 at the end of one pass through layer 0's current state;
				// for example, 0.5 is halfway and keeps the loop waiting.
				if (1f <= animator.GetCurrentAnimatorStateInfo(0).normalizedTime)
					break;
				yield return null;
			}

			// Input is set back to None before Exec, so a skip pressed after this point is not
			// handled.
			input.ChangeState(CreditInputController.State.None);
			GameFlowManager.I.Exec();
		}
	}
}
