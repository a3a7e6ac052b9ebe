using UnityEngine;

namespace Project.Common
{
	/// <summary>
	/// スイッチ用入力コントローラ。
	/// </summary>
	public sealed class SwitchInputController
	{
		/// <summary>
		/// アナログ.
		/// </summary>
		public enum Analog
		{
			LeftStick,
			RightStick
		}

		/// <summary>
		/// None is 0, so a zero-initialised value means no button.
		/// </summary>
		public enum Digital
		{
			/// <summary>
			/// Max follows the last button and equals 17, the count including None. Add new buttons
			/// before it so it stays a valid size for arrays indexed by this enum.
			/// </summary>
			None,
			/// <summary>ボタン（下）</summary>
			B,
			/// <summary>ボタン（右）</summary>
			A,
			/// <summary>ボタン（上）</summary>
			Y,
			/// <summary>ボタン（左）</summary>
			X,
			/// <summary>ボタンL</summary>
			L,
			/// <summary>ボタンR</summary>
			R,
			/// <summary>ボタンマイナス</summary>
			Minus,
			/// <summary>ボタンプラス</summary>
			Plus,
			/// <summary>左スティックボタン</summary>
			LStick,
			/// <summary>右スティックボタン</summary>
			RStick,
			/// <summary>ボタンＺＬ</summary>
			ZL,
			/// <summary>ボタンＺＲ</summary>
			ZR,
			/// <summary>ボタン（十字下）</summary>
			Down,
			/// <summary>ボタン（十字右）</summary>
			Right,
			/// <summary>ボタン（十字左）</summary>
			Left,
			/// <summary>ボタン（十字上）</summary>
			Up,
			/// <summary>最大値。</summary>
			Max
		}
	}
}
