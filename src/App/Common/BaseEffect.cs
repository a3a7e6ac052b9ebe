using UnityEngine;

namespace Project.App.Common
{
	
	/// <summary>
	/// エフェクトのベースクラス
	/// </summary>
	public abstract class BaseEffect : MonoBehaviour
	{
		// アニメーション再生完了時に呼ばれる
		protected virtual void OnFinishEffect()
		{
		}
	}
}
