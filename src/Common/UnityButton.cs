/*
 * Merges controller keys, keyboard keys, mouse buttons and an optional axis trigger into one
 * logical button that is active when any source is active. Update should run once per frame before
 * the queries. It advances the trigger's state machine and counts consecutive held frames, which
 * GetKeyDown uses for auto-repeat when isRepeat is set. The other sources are polled straight from
 * Unity's per-frame Input edge functions, so the trigger and the counter are the only state this
 * class keeps between frames.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Project.Common
{
	/// <summary>
	/// Unity用の入力ボタン.
	/// </summary>
	public sealed class UnityButton : BaseButton
	{
		/// <summary>
		/// キーのタイプ.
		/// </summary>
		public enum MouseKeyCode
		{
			/// <summary>
			/// With None at -1, Left, Right and Center take the values 0, 1 and 2, which are passed
			/// unchanged as the button index to Input.GetMouseButton and its Down and Up variants.
			/// </summary>
			None = -1,
			Left,	// 左クリック
			Right,	// 右クリック
			Center	// 真ん中クリック
		}

		List<KeyCode>		controllerKeyCodeList = null;		// コントローラーで割り当てるボタンの一覧.
		List<KeyCode>		keyboardKeyCodeList = null;			// キーボードで割り当てるボタンの一覧.
		List<MouseKeyCode>	mouseKeyCodeList = null;			// マウスで割り当てるボタンの一覧.
		UnityTriggerButton	trigger = null;						// Unity用のボタンに割り当てるトリガーボタン.
		bool				isRepeat = false;					// 押しっぱなしに対応するかどうか.
		int					inputFrameCount = 0;				// 入力されているフレーム数

		const int RepeatIntervalFrameCount = 30;				// リピート時間

		public UnityButton(	List<KeyCode> controllerList,
							List<KeyCode> keyboardList = null,
							List<MouseKeyCode> mouseKeyList = null,
							bool isRepeat = false,
							UnityTriggerButton trigger = null)
		{
			controllerKeyCodeList	= controllerList;
			keyboardKeyCodeList		= keyboardList;
			mouseKeyCodeList		= mouseKeyList;
			this.isRepeat			= isRepeat;
			this.trigger			= trigger;
		}

		/// <summary>
		/// 更新処理 
		/// </summary>
		public override void Update()
		{
			// トリガーボタンを更新したい
			if (trigger != null)
			{
				trigger.Update();
			}

			// The count runs after the trigger update so that this frame's trigger state is
			// included. It holds the number of consecutive updates with the button held and drops
			// back to 0 on the first update where nothing is held.
			if (GetKey())
			{
				inputFrameCount++;
			}
			else
			{
				inputFrameCount = 0;
			}
		}

		/// <summary>
		/// 現在入力中かどうか.
		/// </summary>
		/// <returns></returns>
		public override bool GetKey()
		{
			// Sources are checked in the order controller, keyboard, mouse, then trigger. A null
			// list is skipped, and the first active key returns true, so one held source is
			// enough.
			if (controllerKeyCodeList != null)
			{
				foreach (KeyCode item in controllerKeyCodeList)
				{
					if (Input.GetKey(item))
					{
						return true;
					}
				}
			}

			if (keyboardKeyCodeList != null)
			{
				foreach (KeyCode item in keyboardKeyCodeList)
				{
					if (Input.GetKey(item))
					{
						return true;
					}
				}
			}

			if (mouseKeyCodeList != null)
			{
				foreach (MouseKeyCode item in mouseKeyCodeList)
				{
					if (Input.GetMouseButton((int)item))
					{
						return true;
					}
				}
			}

			if (trigger != null)
			{
				if (trigger.GetKey())
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// 入力された瞬間かどうか.
		/// </summary>
		/// <returns></returns>
		public override bool GetKeyDown()
		{
			if (controllerKeyCodeList != null)
			{
				foreach (KeyCode item in controllerKeyCodeList)
				{
					if (Input.GetKeyDown(item))
					{
						return true;
					}
				}
			}

			if (keyboardKeyCodeList != null)
			{
				foreach (KeyCode item in keyboardKeyCodeList)
				{
					if (Input.GetKeyDown(item))
					{
						return true;
					}
				}
			}

			if (mouseKeyCodeList != null)
			{
				foreach (MouseKeyCode item in mouseKeyCodeList)
				{
					if (Input.GetMouseButtonDown((int)item))
					{
						return true;
					}
				}
			}

			if (trigger != null)
			{
				if (trigger.GetKeyDown())
				{
					return true;
				}
			}

			// With the button held, inputFrameCount reads 1 on the first Update, so repeats fire
			// when it reaches 30, 60, 90 and so on: once every 30 frames after the initial press.
			// The > 0 guard matters because 0 % 30 is 0, so without it every idle frame would
			// report a press. The result depends on the count from the most recent Update.
			if (isRepeat && inputFrameCount > 0 && (inputFrameCount % RepeatIntervalFrameCount) == 0)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// 入力が解除された瞬間かどうか.
		/// </summary>
		/// <returns></returns>
		public override bool GetKeyUp()
		{
			// Only Unity's release events and the trigger's Release state are checked here; the
			// repeat counter has no effect on key-up.
			if (controllerKeyCodeList != null)
			{
				foreach (KeyCode item in controllerKeyCodeList)
				{
					if (Input.GetKeyUp(item))
					{
						return true;
					}
				}
			}

			if (keyboardKeyCodeList != null)
			{
				foreach (KeyCode item in keyboardKeyCodeList)
				{
					if (Input.GetKeyUp(item))
					{
						return true;
					}
				}
			}

			if (mouseKeyCodeList != null)
			{
				foreach (MouseKeyCode item in mouseKeyCodeList)
				{
					if (Input.GetMouseButtonUp((int)item))
					{
						return true;
					}
				}
			}

			if (trigger != null)
			{
				if (trigger.GetKeyUp())
				{
					return true;
				}
			}

			return false;
		}
	}
}
