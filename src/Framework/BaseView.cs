namespace Framework
{
	using System.Collections;
	using UnityEngine;

	/// <summary>
	/// ベースビュー抽象クラス
	/// </summary>
	/// <typeparam name="TParam">パラメーター型</typeparam>
	public abstract class BaseView<TParam> : BaseUI<TParam>
	{
		[SerializeField]
		protected CanvasGroup canvasGroup;
		
		/// <summary>
		/// ビューの操作可能状態
		/// </summary>
		public virtual bool Interactable { get; set; }

		/// <summary>
		/// 開閉アニメーション中フラグ
		/// </summary>
		public bool IsTransition { get; private set; }

		/// <summary>
		/// 開いているフラグ
		/// </summary>
		public bool IsOpen { get; private set; }

		/// <summary>
		/// 初期化
		/// </summary>
		public void Init()
		{
			// Views start with input off; input turns on only when ProcOpen finishes.
			this.Interactable = false;
			this.OnInit();
		}

		/// <summary>
		/// 開く
		/// </summary>
		public void Open()
		{
			this.gameObject.SetActive(true);
			// Activating first is required, since StartCoroutine fails on an inactive object.
			this.StartCoroutine(this.ProcOpen());
		}

		/// <summary>
		/// 閉じる
		/// </summary>
		public void Close()
		{
			if (!this.gameObject.activeSelf)
			{
				// An inactive view cannot run coroutines, so closing one that is already hidden
				// does nothing.
				return;
			}

			this.StartCoroutine(this.ProcClose());
		}

		/// <summary>
		/// 初期化
		/// </summary>
		protected virtual void OnInit()
		{
		}
		
		/// <summary>
		/// 開く処理
		/// </summary>
		private IEnumerator ProcOpen()
		{
			this.IsTransition = true;
			this.IsOpen = true;

			this.OnOpen();
			yield return this.StartCoroutine(this.ProcOpenAnim());
			
			// Alpha is forced to 1 in case the open animation did not end fully visible.
			this.canvasGroup.alpha = 1f;
			this.IsTransition = false;

			// Input turns on only after the animation, so taps during the open animation are
			// ignored.
			this.Interactable = true;
			
			this.OnStart();
		}

		/// <summary>
		/// 開くアニメーション
		/// </summary>
		protected virtual IEnumerator ProcOpenAnim()
		{
			yield break;
		}

		/// <summary>
		/// 開いた
		/// </summary>
		protected virtual void OnOpen()
		{
		}

		/// <summary>
		/// 開く処理完了後のコールバック
		/// </summary>
		protected virtual void OnStart()
		{
		}

		/// <summary>
		/// 閉じる処理
		/// </summary>
		private IEnumerator ProcClose()
		{
			this.IsTransition = true;
			// Input turns off before the close animation, so nothing can be pressed while the view
			// closes.
			this.Interactable = false;

			this.OnClose();
			yield return this.StartCoroutine(this.ProcCloseAnim());

			this.canvasGroup.alpha = 0f;
			this.IsTransition = false;
			this.IsOpen = false;

			this.OnFinish();

			// Deactivating last lets OnFinish still run code on this object.
			this.gameObject.SetActive(false);
		}

		/// <summary>
		/// 閉じるアニメーション
		/// </summary>
		protected virtual IEnumerator ProcCloseAnim()
		{
			yield break;
		}

		/// <summary>
		/// 閉じる
		/// </summary>
		protected virtual void OnClose()
		{
		}

		/// <summary>
		/// 閉じる処理完了後のコールバック
		/// </summary>
		protected virtual void OnFinish()
		{
		}
	}
}
