/*
 * Plays the result score sequence. It waits for the main view's entry animation and brings in each
 * score type in order with a pause between them. Once those finish, it rolls in the total score
 * and calls onFinishEvent.
 */
using System.Collections;
using UnityEngine;

using Framework;
using Project.App.Common;
using Project.UI;
using Project.Common;

namespace Project.App.Result
{
	/// <summary>
	/// リザルトスコア演出
	/// </summary>
	public sealed class ResultScoreEvent : MonoBehaviour, IEvent
	{
		public bool IsPlaying { get; private set; } = false;
		public GameObject RootObject => gameObject;

		[SerializeField] ResultMainView mainView = null;
		/// <summary>スコアの数値がローリングする時間（秒）</summary>
		[SerializeField] float scoreRollDuration = 1f;
		/// <summary>トータルスコアの数値がローリングする時間（秒）</summary>
		[SerializeField] float totalScoreRollDuration = 1f;
		/// <summary>スコアの項目ごとの演出間の時間（秒）</summary>
		[SerializeField] float scoreListInWaitDuration = 0.35f;

		System.Action onFinishEvent = null;
		bool isSkip = false;

		// メソッド
		/// <summary>再生</summary>
		public void Play()
		{
			IsPlaying = true;
			StartCoroutine(ProcEvent());
		}
		/// <summary>
		/// 再生処理
		/// </summary>
		IEnumerator ProcEvent()
		{
			mainView.PlayEnterAnime();
			while (mainView.IsPlayingEnterAnime())
			{
				yield return null;
			}

			float waitTime = 0f;

			// 各土台
			for (int i = 0; i < (int)ResultMainView.ScoreType.__Max__; i++)
			{
				// Loops over every ScoreType below the __Max__ sentinel, starting each entry's
				// roll with scoreRollDuration.
				mainView.EnterScoreView((ResultMainView.ScoreType)i, scoreRollDuration);

				// スキップがtrueになったら待ち時間を無くす
				if (!isSkip)
				{
					// The pause between entries uses unscaled time; once skipped, all remaining
					// entries start in the same frame.
					while (waitTime < scoreListInWaitDuration)
					{
						waitTime += Time.unscaledDeltaTime;
						if (isSkip)
						{
							break;
						}
						yield return null;
					}
					waitTime = 0f;
				}
			}

			while (mainView.IsPlayingAnimeScoreView())
			{
				yield return null;
			}

			// トータルのスコアが混ざる
			mainView.EnterTotalScoreView(totalScoreRollDuration);

			while (mainView.IsPlayingAnimeTotalScoreView())
			{
				yield return null;
			}

			IsPlaying = false;

			// リザルトスコア演出が終わったので演出終了
			onFinishEvent?.Invoke();
		}

		/// <summary>イベント終了時に呼ばれる</summary>
		public void OnFinishEvent(System.Action action)
		{
			onFinishEvent = action;
		}
		/// <summary>スコアスキップ</summary>
		public void SkipResultScoreAnimation()
		{
			// Skipping only removes the pauses here and tells the view to skip; the coroutine
			// still waits on the view's playing flags before finishing.
			isSkip = true;
			mainView.SkipScoreEntryAnime();
		}
	}
}
