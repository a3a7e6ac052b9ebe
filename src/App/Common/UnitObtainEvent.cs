/*
 * Plays the unit-obtained sequence as an IEvent. A light ball flies from a given start to the end
 * point, then the header shows the deck slot, updates the deck count and plays a closing
 * animation. Setup must run before Play to supply the start point and the new count. IsPlaying
 * stays true from Play until the coroutine ends.
 */
using UnityEngine;
using System.Collections;
using Framework;
using Project.Common;
using Project.Db;
using Project.UI;

namespace Project.App.Common
{
	/// <summary>
	/// ユニット獲得イベントクラス
	/// </summary>
	public sealed class UnitObtainEvent : MonoBehaviour, IEvent
	{
		public bool IsPlaying { get; private set; }

		public GameObject RootObject { get { return gameObject; } }

		[SerializeField] private NewHeaderView      headerView = null;
		[SerializeField] private Transform          endPointTransform = null;
		[SerializeField] private MoveLightBallEffect    ballEffect = null;
		[SerializeField] private Transform          halfPoint = null;

		private Vector3 startBallPos;
		private int unitCountAfter;

		private void Awake() {
			ballEffect.gameObject.SetActive(false);
		}

		/// <summary>
		/// セットアップ
		/// </summary>
		public void Setup(Vector3 start, int after) {
			startBallPos = start;
			unitCountAfter = after;
		}

		/// <summary>
		/// 再生
		/// </summary>
		public void Play() {
			IsPlaying = true;
			StartCoroutine(ProcAnime());
		}

		private IEnumerator ProcAnime() {
			bool isFinishEffect = false;
			ballEffect.Play(startBallPos, endPointTransform, halfPoint, () => {}, () => { isFinishEffect = true; });
			while (!isFinishEffect) {
				yield return null;
			}

			// ユニット枠が現れるアニメーションを再生する
			isFinishEffect = false;
			// isFinishEffect was reset just before this call; otherwise the second wait would end
			// at once on the first phase's true.
			headerView.PlayObtainUnitBeforeAnime(() => {
				// カウントを一つ増やした後の値に更新する
				SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.GetCard));
				headerView.ApplyDeckNum(unitCountAfter);

				// 最後のアニメーションを再生する
				headerView.PlayObtainUnitAfterAnime(() => {
					isFinishEffect = true;
				});
			});
			while (!isFinishEffect) {
				yield return null;
			}

			IsPlaying = false;
		}
	}
}
