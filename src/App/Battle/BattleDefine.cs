using UnityEngine;

namespace Project.App.Battle
{
	/// <summary>
	/// バトルの定数
	/// </summary>
	public static class BattleDefine
	{
		/// <summary>
		/// フィールド表示時のスケール
		/// </summary>
		public readonly static Vector3 FieldUnitScale = new Vector3(0.5f, 0.5f, 1f);
	}
}
