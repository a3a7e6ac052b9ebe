/*
 * Shows the punishment's remaining turns and a score gauge. Most calls pass straight through to
 * PunishmentGauge. Blacking out the turn display tints it gray, while blacking out the gauge
 * toggles an overlay object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Project.Data;
using Project.Common;

namespace Project.UI
{
	public sealed class PunishmentStatusView : BaseAnimationView<PunishmentData>
	{
		[SerializeField] private PunishmentGauge gauge = default;
		[SerializeField] private Image turnBgImage = default;
		[SerializeField] private Text turnNumText = default;

		[SerializeField] private GameObject gaugeBlackOutObj = default;

		protected override void OnInit()
		{
			BlackOutTurn(false);
			BlackOutGauge(false);
		}

		public override void ApplyParam(PunishmentData param)
		{
			// Turn text and gauge are refreshed from the same data object.
			ApplyTurn(param.RemainTurn);
			gauge.ApplyParam(param);
		}

		public void ApplyTurn(int turn)
		{
			// D2 pads to at least two digits: 5 shows as 05, while 123 stays 123.
			turnNumText.text = turn.ToString("D2");
		}

		/// <summary>
		/// スコアの増減アニメーション再生
		/// </summary>
		/// <param name="before"></param>
		/// <param name="after"></param>
		public void PlayChangeScore(int before, int after, PunishmentData data)
		{
			gauge.PlayChangeScore(before, after, data);
		}
		
		/// <summary>
		/// ゲージのプラス値入ってるかもアイコンが入っています演出
		/// </summary>
		/// <param name="addScore"></param>
		public void ApplyAddScoreImage(int addScore, PunishmentData data)
		{
			gauge.ApplyAddScoreImage(addScore, data);
		}

		public void ResetAddScoreImage()
		{
			gauge.ResetAddScoreImage();
		}

		public void BlackOutTurn(bool isBlackOut)
		{
			// Gray when blacked out, white otherwise. The same tint goes to both the background
			// and the number.
			var color = isBlackOut ? Color.gray : Color.white;

			turnBgImage.color = color;
			turnNumText.color = color;
		}

		public void BlackOutGauge(bool isBlackOut)
		{
			gaugeBlackOutObj.SetActive(isBlackOut);
		}

		public void OnChangeHeart(System.Action action)
		{
			// Only passes the callback registration on to the gauge.
			gauge.OnChangeHeart(action);
		}
	}
} //Project.UI
