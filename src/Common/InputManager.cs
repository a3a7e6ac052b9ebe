/*
 * Maps each logical Key to gamepad buttons, keyboard keys, mouse buttons and named Unity axes, and
 * tracks whether the player is using a gamepad or keyboard and mouse. Awake registers every
 * binding once in buttonList and axisList, Update steps each button every frame, and callers read
 * the results through GetButton, GetButtonDown, GetButtonUp and GetAxis. LateUpdate then inspects
 * raw Unity input to choose InputType and calls SceneManager when the type changes. Keys that are
 * not registered read as not pressed or as zero instead of throwing.
 */
using System.Collections.Generic;
using Framework;
using UnityEngine;

namespace Project.Common
{
	/// <summary>
	/// 入力マネージャ
	/// </summary>
	public sealed class InputManager : SingletonMonoBehaviour<InputManager>
	{
		//---------------------------------------
		// 入力種別
		public enum InputInterfaceType
		{
			None,			// 不明
			NintendoSwitch,	// Nintendo Switch
			XboxController,	// Xbox
			Other,			// ゲームパッド以外(キーボード・マウス)
		}
		//---------------------------------------
		// 入力キー
		public enum Key
		{
			Xbox_A,					// A
			Xbox_B,					// B
			Xbox_X,					// X
			Xbox_Y,					// Y
			Xbox_RB,				// RB
			Xbox_LB,				// LB
			Xbox_RT,				// RT
			Xbox_LT,				// LT
			R_Stick,				// Rスティック
			L_Stick,				// Lスティック
			Enter,					// 決定
			Cancel,					// キャンセル
			Pause,					// ポーズ
			CursorUp,				// 上
			CursorDown,				// 下
			CursorLeft,				// 左
			CursorRight,			// 右
			R_Stick_Vertical,		// Rスティック上下
			R_Stick_Horizontal,		// Rスティック左右
			AdvMessageSkip,			// ADV メッセージ送り
			AdvSkip,				// ADV スキップ
			AdvAllSkip,				// ADV 全スキップ
			AdvForceSkip,			// ADV 強制スキップ
			AdvWindowClose,			// ADV ウィンドウを閉じる
			AdvAuto,				// ADV オート
			AdvBackLog,				// ADV バックログ
			ShopReload,				// ショップ更新
			BattleDeck,				// バトル デッキ
			Profile,				// プロフィール
			PunishmentViewMode,		// 懲罰 表示モード
			PunishmentCursorVertical,	// 懲罰 カーソル上下
			PunishmentCursorHorizontal,	// 懲罰 カーソル左右
			ExtraStillVertical,
			ExtraStillHorizontal,
			ActionSelectMapHorizontal,
			DebugMenu,
		};

		//---------------------------------------
		// データ

		public InputInterfaceType InputType { get; private set; }
		/// <summary>
		/// Holds JoystickButton0 through JoystickButton19; CheckInputInterface treats any of them
		/// being held as gamepad use.
		/// </summary>
		static List<KeyCode> xboxControllerKeyCodeList = new List<KeyCode>()
		{
			// Xbox
			KeyCode.JoystickButton0,
			KeyCode.JoystickButton1,
			KeyCode.JoystickButton2,
			KeyCode.JoystickButton3,
			KeyCode.JoystickButton4,
			KeyCode.JoystickButton5,
			KeyCode.JoystickButton6,
			KeyCode.JoystickButton7,
			KeyCode.JoystickButton8,
			KeyCode.JoystickButton9,
			KeyCode.JoystickButton10,
			KeyCode.JoystickButton11,
			KeyCode.JoystickButton12,
			KeyCode.JoystickButton13,
			KeyCode.JoystickButton14,
			KeyCode.JoystickButton15,
			KeyCode.JoystickButton16,
			KeyCode.JoystickButton17,
			KeyCode.JoystickButton18,
			KeyCode.JoystickButton19,
		};
		//---------------------------------------
		// プロパティ

		public const int InputMax = 1;	// Platform/11/SecondaryApp/Package.appxmanifestのMaxPlayersで同じ数値にしておく事

		//------ボタン・軸キーの登録データ------//
		Dictionary<Key, BaseButton> buttonList = new Dictionary<Key, BaseButton>();
		/// <summary>
		/// Axes have no per-frame step in Update; GetAxis reads them directly on each call.
		/// </summary>
		Dictionary<Key, BaseAxis> axisList = new Dictionary<Key, BaseAxis>();

		//---------------------------------------
		// メソッド

		//-------------------
		// 初期化

		/// <summary>
		/// 初期化
		/// </summary>
		void Awake()
		{
			// When CheckInstance returns false, Awake stops here, so this object registers no
			// bindings and is not kept across scene loads.
			if (!CheckInstance())
				return;
			//-----
			DontDestroyOnLoad(gameObject);
			// The name is fixed so the persistent object is easy to find in the hierarchy.
			gameObject.name = "InputManager";
			//-----

			// 初期状態はXboxコントローラー
			InputType = InputInterfaceType.XboxController;
			//------------
			// 各ボタンの割り当て
			{
				// Xboxパッド ボタンA
				buttonList.Add(Key.Xbox_A, new UnityButton(
					new List<KeyCode>() { KeyCode.JoystickButton0 },
					new List<KeyCode>() { KeyCode.Return, KeyCode.KeypadEnter },
					null,
					false, null));

				// Xboxパッド ボタンB
				buttonList.Add(Key.Xbox_B, new UnityButton(
					new List<KeyCode>() { KeyCode.JoystickButton1 },
					new List<KeyCode>() { KeyCode.Backspace },
					new List<UnityButton.MouseKeyCode>() { UnityButton.MouseKeyCode.Right },
					false, null));

				// Xboxパッド ボタンX
				buttonList.Add(Key.Xbox_X, new UnityButton(
					new List<KeyCode>() { KeyCode.JoystickButton2 },
					new List<KeyCode>() { KeyCode.Q },
					null,
					false, null));

				// Xboxパッド ボタンY
				buttonList.Add(Key.Xbox_Y, new UnityButton(
					new List<KeyCode>() { KeyCode.JoystickButton3 },
					new List<KeyCode>() { KeyCode.E },
					null,
					false, null));

				// Xboxパッド ボタンRB
				buttonList.Add(Key.Xbox_RB, new UnityButton(
					new List<KeyCode>() { KeyCode.JoystickButton5 },
					new List<KeyCode>() { KeyCode.X },
					null,
					false, null));

				// Xboxパッド ボタンLB
				buttonList.Add(Key.Xbox_LB, new UnityButton(
					new List<KeyCode>() { KeyCode.JoystickButton4 },
					new List<KeyCode>() { KeyCode.Z },
					null,
					false, null));

				// Xboxパッド ボタンRT
				buttonList.Add(Key.Xbox_RT, new UnityButton(
					null,
					new List<KeyCode>() { KeyCode.X },
					null,
					false, new UnityTriggerButton("Right Trigger", false)));

				// Xboxパッド ボタンLT
				buttonList.Add(Key.Xbox_LT, new UnityButton(
					null,
					new List<KeyCode>() { KeyCode.Z },
					null,
					false, new UnityTriggerButton("Left Trigger", false)));

				// Xboxパッド Lスティック
				buttonList.Add(Key.L_Stick, new UnityButton(
					new List<KeyCode>() { KeyCode.JoystickButton8 },
					new List<KeyCode>() { KeyCode.Alpha1 },
					null,
					false, null));

				// Xboxパッド Rスティック
				buttonList.Add(Key.R_Stick, new UnityButton(
					new List<KeyCode>() { KeyCode.JoystickButton9 },
					new List<KeyCode>() { KeyCode.Alpha2 },
					new List<UnityButton.MouseKeyCode>() { UnityButton.MouseKeyCode.Center, },
					false, null));

				//-----決定-----//

				// Xboxパッド 決定
				buttonList.Add(Key.Enter, new UnityButton(
					new List<KeyCode>() { KeyCode.JoystickButton0 },
					new List<KeyCode>() { KeyCode.Return, KeyCode.KeypadEnter },
					null,
					false, null));

				// Xboxパッド キャンセル
				buttonList.Add(Key.Cancel, new UnityButton(
					new List<KeyCode>() { KeyCode.JoystickButton1 },
					new List<KeyCode>() { KeyCode.Backspace },
					new List<UnityButton.MouseKeyCode>() { UnityButton.MouseKeyCode.Right },
					false, null));

				// Pause lists both JoystickButton6 and JoystickButton7; DebugMenu below also uses
				// JoystickButton6, so that pad button is bound to both Keys.
				buttonList.Add(Key.Pause, new UnityButton(
					new List<KeyCode>() { KeyCode.JoystickButton6, KeyCode.JoystickButton7 },
					new List<KeyCode>() { KeyCode.Escape },
					null,
					false, null));

				// 上下左右
				// Xboxパッド 上
				buttonList.Add(Key.CursorUp, new UnityButton(
					null,
					new List<KeyCode>() { KeyCode.W },
					null,
					true, new UnityTriggerButton("Left Vertical", false)));
				// Xboxパッド 下
				buttonList.Add(Key.CursorDown, new UnityButton(
					null,
					new List<KeyCode>() { KeyCode.S },
					null,
					true, new UnityTriggerButton("Left Vertical", true)));
				// Xboxパッド 左
				buttonList.Add(Key.CursorLeft, new UnityButton(
					null,
					new List<KeyCode>() { KeyCode.A },
					null,
					true, new UnityTriggerButton("Left Horizontal", true)));
				// Xboxパッド 右
				buttonList.Add(Key.CursorRight, new UnityButton(
					null,
					new List<KeyCode>() { KeyCode.D },
					null,
					true, new UnityTriggerButton("Left Horizontal", false)));

				//-----軸セット-----//

				axisList.Add(Key.R_Stick_Vertical, new UnityAxis(
					new List<string>() { "Right Vertical", "Mouse ScrollWheel" },
					KeyCode.UpArrow, KeyCode.DownArrow));
				// The two KeyCodes follow the same order as in every other axis here: the up or
				// right key first, then the down or left key.
				axisList.Add(Key.R_Stick_Horizontal, new UnityAxis(
					new List<string>() { "Right Horizontal" },
					KeyCode.RightArrow, KeyCode.LeftArrow));
				//--------------//

				//-----アドバンス-----//
				// Xboxパッド メッセージ送り
				buttonList.Add(Key.AdvMessageSkip, new UnityButton(
					new List<KeyCode>() { KeyCode.JoystickButton0 }, new List<KeyCode>() { KeyCode.Return, KeyCode.KeypadEnter},
					null, false, 
					new UnityTriggerButton("Mouse ScrollWheel", true) ));

				// ADVスキップ
				buttonList.Add(Key.AdvSkip, new UnityButton(
					new List<KeyCode>() { KeyCode.JoystickButton4 }, new List<KeyCode>() { KeyCode.LeftShift, KeyCode.RightShift },
					null, false, null));

				// Xboxパッド 全スキップ
				buttonList.Add(Key.AdvAllSkip, new UnityButton(
					new List<KeyCode>() { KeyCode.JoystickButton3 },
					new List<KeyCode>() { KeyCode.Backspace },
					null, false, null));

				// Xboxパッド 強制スキップ
				buttonList.Add(Key.AdvForceSkip, new UnityButton(
					null,
					new List<KeyCode>() { KeyCode.LeftControl, KeyCode.RightControl },
					null, false, new UnityTriggerButton("Left Trigger", false)));

				// Xboxパッド閉じる
				buttonList.Add(Key.AdvWindowClose, new UnityButton(
					new List<KeyCode>() { KeyCode.JoystickButton1 }, new List<KeyCode>() { KeyCode.Space },
					new List<UnityButton.MouseKeyCode>() { UnityButton.MouseKeyCode.Center, UnityButton.MouseKeyCode.Right },
					false, null));

				// Xboxパッド オート
				buttonList.Add(Key.AdvAuto, new UnityButton(
					new List<KeyCode>() { KeyCode.JoystickButton5 },
					new List<KeyCode>() { KeyCode.Z },
					null, false, null));

				// Xboxパッド バックログ
				buttonList.Add(Key.AdvBackLog, new UnityButton(
					new List<KeyCode>() { KeyCode.JoystickButton2 },
					new List<KeyCode>() { KeyCode.E },
					null, false, new UnityTriggerButton("Mouse ScrollWheel", false)));
				//-----ショップ更新ボタン-----//
				buttonList.Add(Key.ShopReload, new UnityButton(
					new List<KeyCode>() { KeyCode.JoystickButton4 },
					new List<KeyCode>() { KeyCode.LeftShift, KeyCode.RightShift },
					null, false, null));

				// Xboxパッド デッキ変更
				buttonList.Add(Key.BattleDeck, new UnityButton(
					null,
					new List<KeyCode>() { KeyCode.X },
					null, false, new UnityTriggerButton("Right Trigger", false)));

				// Xboxパッド プロフィール
				buttonList.Add(Key.Profile, new UnityButton(
					new List<KeyCode>() { KeyCode.JoystickButton5 },
					new List<KeyCode>() { KeyCode.Z },
					null, false, null));

				// Xboxパッド 懲罰 表示モード
				buttonList.Add(Key.PunishmentViewMode, new UnityButton(
					new List<KeyCode>() { KeyCode.JoystickButton1 },
					new List<KeyCode>() { KeyCode.E },
					new List<UnityButton.MouseKeyCode>() { UnityButton.MouseKeyCode.Center },
					false, null));

				// Xboxパッド 上下左右
				axisList.Add(Key.PunishmentCursorVertical, new UnityAxis(
					new List<string>() { "Left Vertical" },
					KeyCode.W, KeyCode.S));
				// Uses the same stick and W/S/A/D keys as the cursor buttons above, but returns an
				// axis value instead of pressed states.
				axisList.Add(Key.PunishmentCursorHorizontal, new UnityAxis(
					new List<string>() { "Left Horizontal" },
					KeyCode.D, KeyCode.A));

				// Xboxパッド ExtraSceneのスチル閲覧の上下左右
				axisList.Add(Key.ExtraStillVertical, new UnityAxis(
					new List<string>() { "Left Vertical", "Mouse ScrollWheel" },
					KeyCode.W, KeyCode.S));
				// Shares its inputs with PunishmentCursorHorizontal; each Key can only be added
				// once per dictionary, because Dictionary.Add throws on a duplicate.
				axisList.Add(Key.ExtraStillHorizontal, new UnityAxis(
					new List<string>() { "Left Horizontal" },
					KeyCode.D, KeyCode.A));

				// Like R_Stick_Horizontal, with the scroll wheel added as a second source.
				axisList.Add(Key.ActionSelectMapHorizontal, new UnityAxis(
					new List<string>() { "Right Horizontal","Mouse ScrollWheel"},
					KeyCode.RightArrow, KeyCode.LeftArrow));

				buttonList.Add(Key.DebugMenu, new UnityButton(
					new List<KeyCode>() { KeyCode.JoystickButton6 }, new List<KeyCode>() { KeyCode.Alpha0 },
					null,
					false, null));
			}
		}

		/// <summary>
		/// 開始
		/// </summary>
		void Start()
		{
		}

		/// <summary>
		/// 更新
		/// </summary>
		void Update()
		{
			// 入力管理
			foreach (var b in buttonList)
			{
				// Only buttons are stepped here; iterating buttonList once per frame covers every
				// Key added in Awake.
				b.Value.Update();
			}

		}
		/// <summary>
		/// 遅延更新
		/// </summary>
		void LateUpdate()
		{
			// Runs in LateUpdate, so the device check happens after this frame's Update calls.
			CheckInputInterface();
		}


		/// <summary>
		/// 入力種別の情報を更新
		/// </summary>
		void CheckInputInterface()
		{
			// 現在の入力種別を取得しておく
			var prevInputType = InputType;

			// A held key first sets Other, and a held pad button in the list below overrides it;
			// holding W and JoystickButton0 together ends as XboxController.
			if (Input.anyKey)
			{
				//ゲームパッド以外のキー入力ならキーボード操作
				InputType = InputInterfaceType.Other;
				// The loop never breaks early, but any match sets the same value, so one held pad
				// button is enough.
				foreach (var key in xboxControllerKeyCodeList)
				{
					if (Input.GetKey(key))
					{
						//ゲームパッドでボタンを押していたら
						InputType = InputInterfaceType.XboxController;
					}
				}
			}
			//マウスのボタン操作をしたら
			if (Input.GetMouseButton(0) || Input.GetMouseButton(1) || Input.GetMouseButtonDown(2))
			{
				// The mouse checks come after the key checks, so a click in the same frame
				// overrides a held pad button. Buttons 0 and 1 count while held; the middle button
				// counts only in the frame it goes down.
				InputType = InputInterfaceType.Other;
			}
			//マウスの移動をしたら
			if (Input.GetAxisRaw("Mouse X") != 0 || Input.GetAxisRaw("Mouse Y") != 0 ||
				Input.GetAxis("Mouse ScrollWheel") != 0)	// マウスのホイール操作
			{
				// Any nonzero raw mouse movement or scroll value switches to Other, even with no
				// key pressed.
				InputType = InputInterfaceType.Other;
			}

			//アナログスティックを操作したら
			if (Input.GetAxis("Left Vertical") != 0 || Input.GetAxis("Left Horizontal") != 0
				|| Input.GetAxis("Right Vertical") != 0 || Input.GetAxis("Right Horizontal") != 0
				|| Input.GetAxis("Left Trigger") != 0 || Input.GetAxis("Right Trigger") != 0)	// Xboxスティック
			{
				// The stick and trigger checks run last and so win over mouse and keyboard in the
				// same frame. If none of these checks fire, InputType keeps its previous value and
				// no change event is sent.
				InputType = InputInterfaceType.XboxController;
			}

			//現在の入力種別と最後の入力種別が違うなら
			if (prevInputType != InputType)
			{
				//シーンに入力方法が変わったときのイベントを呼んで更新
				SceneManager.I.SendChangeInputInterfaceEvent();
			}
		}

		//-------------------
		// InputManagerラップ

		/// <summary>
		/// 何か押しているか
		/// </summary>
		public bool GetAnyKey()
		{
			// Reads raw Unity state, which is not limited to the bindings registered in Awake and
			// includes mouse buttons.
			return Input.anyKey;
		}
		/// <summary>
		/// 何か押した瞬間か
		/// </summary>
		public bool GetAnyKeyDown()
		{
			// True only in the frame something first goes down, not while it is held.
			return Input.anyKeyDown;
		}

		/// <summary>
		/// ボタンが押されているか
		/// </summary>
		public bool GetButton(Key key)
		{
			// Keys that are only registered as axes, such as R_Stick_Vertical, return false here
			// instead of throwing.
			if (!buttonList.ContainsKey(key))
			{
				return false;
			}
			return buttonList[key].GetKey();
		}
		/// <summary>
		/// ボタンを押したか
		/// </summary>
		public bool GetButtonDown(Key key)
		{
			// As in GetButton, an unregistered Key returns false.
			if (!buttonList.ContainsKey(key))
			{
				return false;
			}
			return buttonList[key].GetKeyDown();
		}
		/// <summary>
		/// ボタンを離したか
		/// </summary>
		public bool GetButtonUp(Key key)
		{
			// As in GetButton, an unregistered Key returns false.
			if (!buttonList.ContainsKey(key))
			{
				return false;
			}
			return buttonList[key].GetKeyUp();
		}

		/// <summary>
		/// 入力軸のデータを取得する
		/// </summary>
		public float GetAxis(Key key)
		{
			// Keys that are only registered as buttons, such as Enter, return 0 here.
			if (!axisList.ContainsKey(key))
			{
				return 0f;
			}
			return axisList[key].GetAxis();
		}
	}
}
