namespace Framework
{
	using UnityEngine;

	/// <summary>
	/// シングルトンモノビヘイビア
	/// </summary>
	/// <typeparam name="T">シングルトンクラス</typeparam>
	public abstract class SingletonMonoBehaviour<T> : MonoBehaviour
		where T : MonoBehaviour
	{
		/// <summary>
		/// インスタンス
		/// </summary>
		private static T instance;

		/// <summary>
		/// シングルトンインスタンス
		/// </summary>
		public static T I
		{
			get
			{
				if (instance == null)
				{
					// Lazily finds the first live instance in the scene; this returns null if none
					// exists yet, which callers use to decide whether to create one.
					instance = (T)FindObjectOfType(typeof(T));
				}

				return instance;
			}
		}

		/// <summary>
		/// インスタンスチェック
		/// </summary>
		/// <returns>true:ユニークにペアリング完了</returns>
		protected bool CheckInstance()
		{
			// When the first of two copies calls this, the lookup can return the other copy, and
			// this copy then destroys itself.
			var instanceCache = I;

			if (this != instanceCache)
			{
				// 同じものがあれば自分を消す
				Destroy(gameObject);

				return false;
			}

			return true;
		}

		/// <summary>
		/// インスタンスの解放
		/// シーン遷移時に必要に応じて呼ぶ
		/// </summary>
		protected void ReleaseInstance()
		{
			instance = null;
		}
	}
}
