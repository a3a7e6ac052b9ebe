/*
 * Animates the result player-rank gauge from a start rank and exp to an end rank and exp, all set
 * by Setup before Play. The coroutine opens the view, then walks each rank from StartRank to
 * EndRank. For each rank it fills that rank's share of the gauge over time, plays level-up effects
 * at each full bar and stops at the max rank. SetSkip can cut in on any frame, and the coroutine
 * then redraws the final state at once. Exp values are cumulative totals, which UpdateGauge turns
 * into in-rank amounts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Framework;
using Project.App.Common;
using Project.Common;
using Project.Define;
using Project.Db;
using Project.UI;

namespace Project.App.Result
{
	/// <summary>
	/// プレイヤーランクゲージ演出
	/// </summary>
	public sealed class PlayerRankGaugeEvent : MonoBehaviour, IEvent
	{
		public bool IsPlaying { get; private set; } = false;
		public GameObject RootObject => gameObject;

		/// <summary>開始ランク（表示のみ・増減なし）</summary>
		public int StartRank { get; private set; }
		/// <summary>開始経験値（表示のみ・増減なし）</summary>
		public int StartExp { get; private set; }
		/// <summary>終了ランク</summary>
		public int EndRank { get; private set; }
		/// <summary>終了経験値</summary>
		public int EndExp { get; private set; }

		[SerializeField] ResultPlayerRankView playerRankView = null;
		/// <summary>ゲージが上がる所要時間（秒）</summary>
		[SerializeField] float gaugeUpDuration = 2.0f;
		/// <summary>レベルアップ時のコールウェイトタイム（秒）</summary>
		[SerializeField] float rankUpWaitDuration = 1.0f;

		System.Action onFinishEvent = null;
		bool isSkip = false;

		// メソッド
		/// <summary>スキップ</summary>
		public bool SetSkip()
		{
			// The assignment's value is returned, so this always returns true.
			return isSkip = true;
		}

		/// <summary>セットアップ</summary>
		public void Setup(int startRank, int startExp, int endRank, int endExp)
		{
			StartRank = startRank;
			StartExp = startExp;

			EndRank = endRank;
			EndExp = endExp;
		}

		/// <summary>イベント再生</summary>
		public void Play()
		{
			IsPlaying = true;
			StartCoroutine(ProcEvent());
		}
		IEnumerator ProcEvent()
		{
			// UIを開いて待機
			bool isOpen = false;
			playerRankView.Open(() => { isOpen = true; });
			// Open's callback sets the flag, and the coroutine checks it each frame.
			while (!isOpen) { yield return null; }

			// 再生開始時、既にMAXランクの場合
			playerRankView.PlayNumEffect(GameConfig.PlayerRankMax <= StartRank);
			// エフェクトを見た一呼吸の間
			yield return new WaitForSeconds(rankUpWaitDuration);

			var expTableMaster = DataManager.I.MasterPlayerRankExpTable;

			int from = 0;
			int to = 0;
			int prevNeedTotalExp = 0;
			int nextNeedTotalExp = 0;
			float startProgress = 0f;
			float endProgress = 0f;
			float progress = 0f;
			float rankUpSEWaitDuration = 0f;

			for (int rank = StartRank; rank <= EndRank; rank++)
			{
				if (isSkip)
				{
					break;
				}

				playerRankView.ApplyRank(rank);

				if (GameConfig.PlayerRankMax <= rank)
				{
					// At the max rank the gauge shows EndExp directly and no further ranks are
					// walked.
					UpdateGauge(EndExp);
					break;
				}

				// Lvによる開始経験値と終了経験値を求める
				prevNeedTotalExp = expTableMaster.GetNeedTotalExp(rank - 1);
				nextNeedTotalExp = expTableMaster.GetNeedTotalExp(rank);

				// Worked example: with rank bounds 100 and 200, StartExp 150 and EndExp 400 give
				// from 150 and to 200, so the bar runs 0.5 to 1.0 and then levels up; on the next
				// rank both values clamp to its lower and upper bounds, so the bar runs 0 to 1.
				from = Mathf.Clamp(StartExp,prevNeedTotalExp, nextNeedTotalExp);
				to = Mathf.Clamp(EndExp, prevNeedTotalExp, nextNeedTotalExp);

				// 経験値から前と次の経験値要求水準の0～1の値へ変換
				startProgress = (from - prevNeedTotalExp) / (float)(nextNeedTotalExp - prevNeedTotalExp);
				endProgress = (to - prevNeedTotalExp) / (float)(nextNeedTotalExp - prevNeedTotalExp);

				progress = startProgress;

				// Each frame adds deltaTime / gaugeUpDuration to progress, so a full bar takes
				// gaugeUpDuration seconds, and the clamp stops it at this rank's endProgress; the
				// lerped exp is truncated to an int.
				while (true)
				{
					if (isSkip)
					{
						break;
					}

					// 0～1
					progress = Mathf.Clamp(progress + (Time.deltaTime * (1 / gaugeUpDuration)), 0f, endProgress);

					// prevNeedTotalExp=> nextNeedTotalExpの間のexpを求める
					int exp = (int)Mathf.Lerp(prevNeedTotalExp, nextNeedTotalExp, progress);

					// 表示を更新
					UpdateGauge(exp);

					// ExpUp plays on every frame of the fill, except during the rankUpWaitDuration
					// pause after a level-up, which is counted in unscaled time.
					if (rankUpSEWaitDuration <= 0f)
					{
						var mSoundSe = DataManager.I.MasterSoundSe;
						SoundManager.I.PlayOnShotSe(mSoundSe.Get(MasterSoundSeConst.ROW.ExpUp));
					}
					else
					{
						rankUpSEWaitDuration -= Time.unscaledDeltaTime;
					}


					// 更新を終了する
					if (endProgress <= progress)
					{
						// Snaps to the exact clamped target, so the truncation in the lerp cannot
						// leave the bar short.
						UpdateGauge(to);

						// レベルアップが終了する
						if (1f <= progress)
						{
							// ランク表示
							playerRankView.ApplyRank(rank + 1);

							// レベルアップ時にMAXに到達した
							playerRankView.PlayNumEffect(GameConfig.PlayerRankMax <= (rank + 1));

							print("レベルアップ演出！！ : " + rank + " => " + (rank + 1));

							var mSoundSe = DataManager.I.MasterSoundSe;
							SoundManager.I.PlayOnShotSe(mSoundSe.Get(MasterSoundSeConst.ROW.PlayerLevelUp));

							rankUpSEWaitDuration = rankUpWaitDuration;
						}

						break;
					}

					yield return null;
				}
			}

			// Skip redraws every rank from StartRank again without waiting, so the view ends on
			// EndRank showing its clamped target exp.
			if (isSkip)
			{
				for (int rank = StartRank; rank <= EndRank; rank++)
				{
					playerRankView.ApplyRank(rank);

					if (GameConfig.PlayerRankMax <= rank)
					{
						UpdateGauge(EndExp);
						break;
					}

					// Lvによる開始経験値と終了経験値を求める
					prevNeedTotalExp = expTableMaster.GetNeedTotalExp(rank - 1);
					nextNeedTotalExp = expTableMaster.GetNeedTotalExp(rank);

					from = Mathf.Clamp(StartExp, prevNeedTotalExp, nextNeedTotalExp);
					to = Mathf.Clamp(EndExp, prevNeedTotalExp, nextNeedTotalExp);

					// 経験値から前と次の経験値要求水準の0～1の値へ変換
					startProgress = (from - prevNeedTotalExp) / (float)(nextNeedTotalExp - prevNeedTotalExp);
					endProgress = (to - prevNeedTotalExp) / (float)(nextNeedTotalExp - prevNeedTotalExp);

					progress = startProgress;

					// 表示を更新
					UpdateGauge(to);
				}

				// A skip that spans ranks plays a single level-up effect and sound for the whole
				// jump.
				if (StartRank != EndRank)
				{
					// ランク表示
					playerRankView.PlayNumEffect(GameConfig.PlayerRankMax <= (EndRank));
					var mSoundSe = DataManager.I.MasterSoundSe;
					SoundManager.I.PlayOnShotSe(mSoundSe.Get(MasterSoundSeConst.ROW.PlayerLevelUp));
				}
			}

			IsPlaying = false;
			onFinishEvent?.Invoke();
		}

		/// <summary>
		/// ゲージを更新する
		/// </summary>
		/// <param name="exp"></param>
		void UpdateGauge(int exp)
		{
			var expTableMaster = DataManager.I.MasterPlayerRankExpTable;
			int rank = expTableMaster.GetRank(exp);
			// Shows exp minus the total needed before its rank, measured against that rank's need
			// from GetNeedExp.
			playerRankView.ApplyExp(exp - expTableMaster.GetNeedTotalExp(rank - 1), expTableMaster.GetNeedExp(rank));
		}

		/// <summary>イベント終了時に呼ばれる</summary>
		public void OnFinishEvent(System.Action action)
		{
			onFinishEvent = action;
		}
	}
}
