/*
 * Plays the character unlock screen once Setup has stored the unlocked character ids and Play is
 * called. Play starts a coroutine that fades out the BGM and the screen, waits, then triggers the
 * Animator entry with the character count. It waits until layer 0 reaches a state tagged "Loop",
 * plays a jingle and calls onWaitInput. It then waits until PlayOut or ClickOkButton sets
 * isClickOk, calls onFinishEvent and clears IsPlaying.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

using Framework;
using Project.App.Common;
using Project.Common;
using Project.Db;

namespace Project.App.Result
{
	/// <summary>
	/// キャラクター解放イベント
	/// </summary>
	public sealed class CharacterUnlockEvent : MonoBehaviour, IEvent
	{
		public bool IsPlaying { get; private set; } = false;
		public GameObject RootObject => gameObject;

		[SerializeField] Framework.SingleColorTransition transition = null;
		[SerializeField] Animator animator = null;
		[SerializeField] CanvasGroup canvasGroup = null;
		[SerializeField] Image[] cardImageList = null;
		[SerializeField] SpriteAtlas cardAtlas = null;
		[SerializeField] Button okButton = null;
		/// <summary>キャラ解放だけの時のみ使用するテキスト</summary>
		[SerializeField] Text releasePrincessText = null;
		/// <summary>フェードアウト前のウェイト時間（秒）</summary>
		[SerializeField] float fadeOutAfterWaitDuration = 0.8f;

		bool isClickOk = false;
		List<int> charaList;
		System.Action onWaitInput = null;
		System.Action onFinishEvent = null;

		// メソッド
		/// <summary>
		/// セットアップ
		/// </summary>
		public void Setup(List<int> charaList)
		{
			this.charaList = charaList;

			for (int i = 0; i < cardImageList.Length; i++)
			{
				// One card image is shown per character; with three images and two ids, the third
				// image is hidden.
				cardImageList[i].gameObject.SetActive(i < charaList.Count);
			}

			// テキストセット
			var text = DataManager.I.MasterResultText.Get(MasterResultTextConst.ROW.PrincessRelease);
			TextManager.I.AttachText(releasePrincessText, text, TextManager.FontType.Common);
		}

		/// <summary>再生</summary>
		public void Play()
		{
			// Clears the click flag so a replay waits for a new click instead of finishing
			// straight away.
			isClickOk = false;
			IsPlaying = true;
			RootObject.SetActive(true);
			canvasGroup.alpha = 1f;
			StartCoroutine(ProcEvent());
		}
		/// <summary>
		/// 再生処理
		/// </summary>
		IEnumerator ProcEvent()
		{
			SoundManager.I.FadeOutBgm(0.5f);
			yield return StartCoroutine(transition.FadeOut(0.5f));
			
			yield return new WaitForSeconds(fadeOutAfterWaitDuration);

			// The count is written before the trigger fires, so it is already set when the entry
			// starts.
			animator.SetInteger("characterNum", charaList.Count);
			animator.SetTrigger("isEntry");

			// 入り終わるまで
			while (true)
			{
				// Polls every frame with no time limit; the coroutine moves on only once layer 0's
				// current state carries the "Loop" tag.
				if (animator.GetCurrentAnimatorStateInfo(0).tagHash == Animator.StringToHash("Loop"))
				{
					break;
				}
				yield return null;
			}

			var mSoundSe = DataManager.I.MasterSoundSe;
			SoundManager.I.PlayOnShotSe(mSoundSe.Get(MasterSoundSeConst.ROW.ResultOpenContentJingle));

			onWaitInput?.Invoke();
			// クリック待ち
			while(!isClickOk)
			{
				yield return null;
			}

			onFinishEvent?.Invoke();

			IsPlaying = false;
		}

		/// <summary>アウト</summary>
		public void PlayOut()
		{
			isClickOk = true;
		}

		/// <summary>OKボタンが押された時に呼ばれる</summary>
		public void OnClickOkButton(System.Action action)
		{
			// Adds a new listener on each call without removing earlier ones, and the listener
			// only runs the given action; isClickOk is set only through ClickOkButton or PlayOut.
			okButton.onClick.AddListener(() =>
			{
				action?.Invoke();
			});
		}
		/// <summary>
		/// OKボタンが押された時の処理
		/// </summary>
		public void ClickOkButton()
		{
			isClickOk = true;
		}

		public void OnWaitInput(System.Action action)
		{
			onWaitInput = action;
		}

		/// <summary>イベント終了時に呼ばれる</summary>
		public void OnFinishEvent(System.Action action)
		{
			onFinishEvent = action;
		}

		/// <summary>キャラ入れ替え時に呼ばれる</summary>
		void OnChangeCharaImage(int cardNo)
		{
			// cardNo is 1-based: card 1 uses the first image and the first character id.
			var cardImage = cardImageList[cardNo - 1];
			var charaId = charaList[cardNo - 1];
			var mCharacterResource = DataManager.I.MasterCharacterResource;
			var mChara = mCharacterResource.Get(charaId);
			cardImage.sprite = cardAtlas.GetSprite(mChara.CardSpriteName);
		}

		/// <summary>カードが移動する時のSE再生</summary>
		void OnPlaySlideCardSE()
		{
			var mSoundSe = DataManager.I.MasterSoundSe;
			SoundManager.I.PlayOnShotSe(mSoundSe.Get(MasterSoundSeConst.ROW.CursorMoveOnCard2));
		}
		/// <summary>カードがめくれる時のSE再生</summary>
		void OnPlayOpenCardSE()
		{
			var mSoundSe = DataManager.I.MasterSoundSe;
			SoundManager.I.PlayOnShotSe(mSoundSe.Get(MasterSoundSeConst.ROW.CursorMoveOnCard1));
		}
	}
}
