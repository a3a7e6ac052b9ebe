namespace Framework
{
	using System.Collections;
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// 単色トランジション
	/// </summary>
	public sealed class SingleColorTransition : MonoBehaviour, ITransition
	{
		/// <summary>
		/// キャンバスグループ
		/// </summary>
		[SerializeField]
		private CanvasGroup canvasGroup;

		/// <summary>
		/// イメージ
		/// </summary>
		[SerializeField]
		private Image image;

		/// <summary>
		/// アクティブフラグ
		/// </summary>
		public bool IsActive { get; private set; }

		/// <summary>
		/// 非表示にする
		/// </summary>
		/// <param name="duration">移動にかける時間</param>
		/// <returns>処理イテレータ</returns>
		public IEnumerator FadeOut(float duration)
		{
			this.gameObject.SetActive(true);
			// The object is turned on first, because a coroutine cannot run on an inactive object.
			yield return this.StartCoroutine(this.FadeAsync(duration, 0f, 1f));
			this.IsActive = true;
		}

		/// <summary>
		/// 表示
		/// </summary>
		/// <param name="duration">移動にかける時間</param>
		/// <returns>処理イテレータ</returns>
		public IEnumerator FadeIn(float duration)
		{
			yield return this.StartCoroutine(this.FadeAsync(duration, 1f, 0f));
			// The object is turned off only after alpha reaches 0, so a fade-in never cuts off
			// mid-way.
			this.gameObject.SetActive(false);
			this.IsActive = false;
		}

		/// <summary>
		/// アクティブ設定
		/// </summary>
		/// <param name="isActive">アクティブ状態</param>
		public void SetActive(bool isActive)
		{
			this.IsActive = isActive;
			this.gameObject.SetActive(isActive);

			// Sets alpha at once with no fade, so the next FadeIn or FadeOut starts from a known
			// state.
			this.canvasGroup.alpha = isActive ? 1 : 0;
		}

		/// <summary>
		/// 色を設定
		/// </summary>
		/// <param name="color">色</param>
		public void SetColor(Color color)
		{
			this.image.color = color;
		}

		/// <summary>
		/// 指定時間内に指定した透過値にする
		/// </summary>
		/// <param name="duration">移動にかける時間</param>
		/// <param name="from">変化開始時の透過値</param>
		/// <param name="to">変化終了時の透過値</param>
		/// <returns>処理イテレータ</returns>
		private IEnumerator FadeAsync(float duration, float from, float to)
		{
			float elapsed = 0f;
			this.canvasGroup.alpha = from;
			// With duration 0 or less the loop is skipped and alpha jumps straight to the end
			// value.
			while (elapsed < duration)
			{
				// Unscaled time keeps fades running while Time.timeScale is 0. Example: at 0.25s
				// of a 0.5s fade from 0 to 1, alpha is 0.5.
				elapsed += Time.unscaledDeltaTime;
				this.canvasGroup.alpha = Mathf.Lerp(from, to, elapsed / duration);
				// The last step can overshoot, but Lerp clamps t to 1 and alpha is set to the end
				// value after the loop.
				yield return new WaitForEndOfFrame();
			}

			this.canvasGroup.alpha = to;
		}
	}
}
