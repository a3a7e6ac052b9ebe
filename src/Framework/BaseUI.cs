namespace Framework
{
	using UnityEngine;

	/// <summary>
	/// ベースUI抽象クラス
	/// </summary>
	/// <typeparam name="TParam">パラメーター型</typeparam>
	public abstract class BaseUI<TParam> : MonoBehaviour
	{
		/// <summary>
		/// セットアップ
		/// </summary>
		public virtual void Setup()
		{
		}

		/// <summary>
		/// 外部からのパラメーター適用
		/// </summary>
		/// <param name="param">パラメーター</param>
		public virtual void ApplyParam(TParam param)
		{
		}
	}
}
