/*
 * Keeps a chosen item visible in a vertical ScrollRect. Focus compares the target's top and
 * bottom, shifted by the content's current offset, against the viewport's edges, and moves the
 * content only by the amount of overshoot. The move happens at once, or through ProcMove easing
 * over unscaled time. Only one move coroutine is held; Reset and a new Focus stop it first, and
 * Reset also returns the content to zero.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Project.Utility;
using UnityEngine.EventSystems;

namespace Project.UI
{
	public sealed class SelectContentFocusScroll : MonoBehaviour
	{
		[SerializeField] private ScrollRect scrollRect = null;

		private Coroutine coroutine;

		public void Reset()
		{
			if(this.coroutine != null)
			{
				StopCoroutine(this.coroutine);
				this.coroutine = null;
			}
			this.scrollRect.StopMovement();
			this.scrollRect.content.anchoredPosition = Vector2.zero;
		}
		/// <summary>
		/// ビューポート内に指定のレクトトランスフォームを表示する
		/// </summary>
		public void Focus(RectTransform target, float duration = 0.25f)
		{
			this.scrollRect.StopMovement();

			// ビューポートの上部と下部の座標
			var viewRect = this.scrollRect.viewport.rect;
			var view_height = viewRect.height;

			// コンテンツサイズよりビューポートが大きい場合は停止
			if(this.scrollRect.content.sizeDelta.y <= view_height)
			{
				// 先頭位置に
				this.scrollRect.content.anchoredPosition = Vector2.zero;
				return;
			}



			var viewport_Top = this.scrollRect.viewport.anchoredPosition.y;
			var viewport_Bottom = viewport_Top - view_height;

			// ターゲットの上部と下部の座標
			var target_Top = target.anchoredPosition.y + this.scrollRect.content.anchoredPosition.y;
			var target_Bottom = target_Top - target.sizeDelta.y;


			// ビューポート内にオブジェクトが存在している場合は何もしない
			if(viewport_Bottom <= target_Bottom && target_Top <= viewport_Top)
			{
				return;
			}

			if(this.coroutine != null)
			{
				StopCoroutine(this.coroutine);
			}


			var startPos = this.scrollRect.content.anchoredPosition;
			// 上にはみ出している場合
			if(viewport_Top < target_Top)
			{
				// 差分だけ戻す
				var move = viewport_Top - target_Top;
				// A duration of zero or less jumps straight to the new position.
				if(duration > 0)
					this.coroutine = StartCoroutine(this.ProcMove(startPos, startPos + new Vector2(0, move), duration));
				else
					this.scrollRect.content.anchoredPosition = startPos + new Vector2(0, move);
			}
			// 下にはみ出している場合
			else
			{
				// Example: viewport bottom -400 and target bottom -450 give move +50, which raises
				// the content so the two bottoms meet.
				var move = viewport_Bottom - target_Bottom;
				if(duration > 0)
					this.coroutine = StartCoroutine(this.ProcMove(startPos, startPos + new Vector2(0, move), duration));
				else
					this.scrollRect.content.anchoredPosition = startPos + new Vector2(0, move);
			}
		}


		private IEnumerator ProcMove(Vector3 start, Vector3 end, float duration)
		{
			float elapsed = 0;
			while(elapsed < duration)
			{
				elapsed += Time.unscaledDeltaTime;
				// Unscaled time keeps the scroll moving while timeScale is zero. The last frame
				// may pass a ratio above 1; the assignment after the loop puts the content exactly
				// at end.
				this.scrollRect.content.anchoredPosition = (Vector2)Easing.EaseOutQuad(start, end, elapsed / duration);
				yield return null;
			}
			this.scrollRect.content.anchoredPosition = end;
			// Clearing the handle stops Reset and Focus from stopping a coroutine that has already
			// finished.
			this.coroutine = null;
		}
	}
}
