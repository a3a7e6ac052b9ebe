/*
 * Turns one input axis into a button by comparing its value against ±0.5 on each Update and
 * stepping a state machine through None, Push, Hold and Release. Push and Release each last
 * exactly one Update. The queries read only the stored state, so they reflect the most recent
 * Update call.
 */
using UnityEngine;

namespace Project.Common
{
	/// <summary>
	/// ジョイスティックのトリガーボタン.
	/// </summary>
	public sealed class UnityTriggerButton : BaseButton
	{
		/// <summary>
		/// 現在の状態.
		/// </summary>
		enum State
		{
			None,
			Push,
			Hold,
			Release
		}

		string		axisName = "";						// トリガーボタンに対応する軸.
		bool		isNegative = false;					// マイナス方向かどうか.
		State		state = State.None;					// 現在の状態.


		/// <summary>
		/// コンストラクタ 
		/// </summary>
		public UnityTriggerButton( string axisName, bool isNegative )
		{
			this.axisName	= axisName;
			this.isNegative	= isNegative;
		}


		/// <summary>
		/// 更新処理 
		/// </summary>
		public override void Update()
		{
			var value = Input.GetAxis(axisName);

			// In the positive direction the value must exceed 0.5, and in the negative direction
			// it must fall below -0.5. A value exactly at the threshold counts as not pressed.
			var threshold = (isNegative == false ) ? 0.5f : -0.5f;

			if (isNegative == false )
			{
				if (value > threshold )
				{
					// Example: an axis above the threshold on three updates and then below it on
					// two goes Push, Hold, Hold, Release, None. Pressing again from Release goes
					// straight to Push, and dropping out of Push goes to Release.
					if (state == State.Push)
					{
						state = State.Hold;
					}
					else if (state != State.Hold)
					{
						state = State.Push;
					}
				}
				else
				{
					if (state == State.Release)
					{
						state = State.None;
					}
					else if (state != State.None)
					{
						state = State.Release;
					}
				}
			}
			else
			{
				// This mirrors the positive branch with the comparison reversed, so Push, Hold,
				// Release and None follow the same order.
				if (value < threshold )
				{
					if (state == State.Push)
					{
						state = State.Hold;
					}
					else if (state != State.Hold)
					{
						state = State.Push;
					}
				}
				else
				{
					// 閾値以下になったらリリースへ.
					if (state == State.Release)
					{
						state = State.None;
					}
					else if (state != State.None)
					{
						state = State.Release;
					}
				}
			}
		}

		/// <summary>
		/// 入力中かどうか.
		/// </summary>
		/// <returns></returns>
		public override bool GetKey()
		{
			return (state == State.Push || state == State.Hold);
		}

		/// <summary>
		/// 入力された瞬間.
		/// </summary>
		/// <returns></returns>
		public override bool GetKeyDown()
		{
			return (state == State.Push);
		}

		/// <summary>
		/// 入力が離された瞬間.
		/// </summary>
		/// <returns></returns>
		public override bool GetKeyUp()
		{
			return (state == State.Release);
		}
	}
}
