/*
 * Drives blur strength from the view's canvasGroup alpha every LateUpdate, so the background blurs
 * as the view fades in. Blur starts at 0 on init.
 */
using UnityEngine;
using UnityEngine.UI;
using Project.Common;

namespace Project.UI
{
	public sealed class ResultBgView : BaseAnimationView<int>
	{
		[SerializeField] private Project.App.BlurEffect blur = default;

		protected override void OnInit()
		{
			blur.Blur = 0f;
		}

		private void LateUpdate()
		{
			blur.Blur = canvasGroup.alpha;
		}
	}
} //Project.UI
