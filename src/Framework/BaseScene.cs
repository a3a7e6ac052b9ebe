/*
 * Defines the base for every screen. Each instance registers itself with the SceneManager
 * singleton when it awakes and unregisters when it is destroyed, and SceneManager then drives it
 * through a fixed sequence of virtual hooks during a transition. SceneID names each screen, and
 * SceneName maps those IDs to the Unity scene names that SceneManager loads, unloads and compares
 * with the active scene. Subclasses override ID to identify themselves and UseSceneIdList to name
 * the scenes that must stay loaded beside them.
 */
namespace Framework
{
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// ベース画面抽象クラス
	/// </summary>
	public abstract class BaseScene : MonoBehaviour
	{
		/// <summary>
		/// SceneName has an entry for every member except None, so looking up None there throws
		/// KeyNotFoundException. Any ID passed to SceneManager.TransitionScene or listed in
		/// UseSceneIdList therefore needs an entry.
		/// </summary>
		public enum SceneID
		{
			None = 0,

			EntryPoint,
			Splash,
			Title,
			CharacterSelect,
			Adventure,
			Punishment,
			ChapterProgress,
			ActionSelect,
			Battle,
			Shop,
			Camp,
			Reward,
			Result,
			Credit,
			Extra,

			ExtraProfile,
			ExtraStory,
			ExtraAlbum,
			ExtraVoice,
			ExtraUnitCard,
			ExtraSound,

			/// <summary>
			/// Transition, Loading, Dialog and WindowFrame are the default UseSceneIdList entries.
			/// After a transition, SceneManager unloads any loaded scene that the next screen does
			/// not list.
			/// </summary>
			Transition,
			Loading,
			Dialog,
			Profile,
			BattleDeck,
			WindowFrame,
			Config,

			/// <summary>
			/// In SceneName, the debug and test members map to scene names without the prefix. For
			/// example, __Debug__DebugBattle maps to "DebugBattle".
			/// </summary>
			__Debug__DebugMonitor,
			__Debug__DebugBattle,
			__Debug__DebugInGame,
			__Debug__DebugPunishment,
			__Debug__DebugOutGame,

			__Test__BattleCheckPortal,
			__Test__AdvCheckPortal,
			__Test__PunishmentCheckPortal,
			__Test__ChapterProgressCheckPortal,
		}

		// シーン名定義
		public static readonly Dictionary<SceneID, string> SceneName = new()
		{
			{ SceneID.EntryPoint, "EntryPoint" },
			{ SceneID.Splash, "Splash" },
			{ SceneID.Title, "Title" },
			{ SceneID.CharacterSelect, "CharacterSelect" },
			{ SceneID.Adventure, "Adventure" },
			{ SceneID.Punishment, "Punishment" },
			{ SceneID.ChapterProgress, "ChapterProgress" },
			{ SceneID.ActionSelect, "ActionSelect" },
			{ SceneID.Battle, "Battle" },
			{ SceneID.Shop, "Shop" },
			{ SceneID.Camp, "Camp" },
			{ SceneID.Reward, "Reward" },
			{ SceneID.Result, "Result" },
			{ SceneID.Credit, "Credit" },
			{ SceneID.Extra, "Extra" },

			{ SceneID.ExtraProfile, "ExtraProfile" },
			{ SceneID.ExtraStory, "ExtraStory" },
			{ SceneID.ExtraAlbum, "ExtraAlbum" },
			{ SceneID.ExtraVoice, "ExtraVoice" },
			{ SceneID.ExtraUnitCard, "ExtraUnitCard" },
			{ SceneID.ExtraSound, "ExtraSound" },

			{ SceneID.Transition, "Transition" },
			{ SceneID.Loading, "Loading" },
			{ SceneID.Dialog, "Dialog" },
			{ SceneID.Profile, "Profile" },
			{ SceneID.BattleDeck, "BattleDeck" },
			{ SceneID.WindowFrame, "WindowFrame" },
			{ SceneID.Config, "Config" },

			{ SceneID.__Debug__DebugMonitor, "DebugMonitor" },
			{ SceneID.__Debug__DebugBattle, "DebugBattle" },
			{ SceneID.__Debug__DebugInGame, "DebugInGame" },
			{ SceneID.__Debug__DebugPunishment, "DebugPunishment" },
			{ SceneID.__Debug__DebugOutGame, "DebugOutGame" },

			{ SceneID.__Test__BattleCheckPortal, "BattleCheckPortal" },
			{ SceneID.__Test__AdvCheckPortal, "AdvCheckPortal" },
			{ SceneID.__Test__PunishmentCheckPortal, "PunishmentCheckPortal" },
			{ SceneID.__Test__ChapterProgressCheckPortal, "ChapterProgressCheckPortal" },
		};

		/// <summary>
		/// 画面ID
		/// </summary>
		public virtual SceneID ID => SceneID.None;

		/// <summary>
		/// 必要とする画面IDリスト
		/// </summary>
		public virtual IEnumerable<SceneID> UseSceneIdList => new[]
		{
			SceneID.Transition,
			SceneID.Dialog,
			SceneID.Loading,
			SceneID.WindowFrame,
		};

		/// <summary>
		/// 初回セットアップが完了しているか
		/// </summary>
		private bool isCompleteSetUp;

		/// <summary>
		/// 生成
		/// </summary>
		private void Awake()
		{
			// Subclasses cannot skip registration because Awake is private, and it runs before
			// OnAwake. SceneManager finds this scene through the registry once an additive load
			// finishes.
			SceneManager.I.Register(this);
			OnAwake();
		}

		/// <summary>
		/// 生成処理
		/// </summary>
		protected virtual void OnAwake()
		{
		}

		/// <summary>
		/// 破棄
		/// </summary>
		protected virtual void OnDestroy()
		{
			// SceneManager.I returns null when no manager object can be found, and then
			// unregistering is skipped. Overrides must call base to leave the registry.
			var mgr = SceneManager.I;
			if (mgr != null)
			{
				mgr.Unregister(this);
			}
		}

		/// <summary>
		/// OnApplicationPauseイベント処理
		/// </summary>
		/// <param name="pause">一時停止フラグ</param>
		private void OnApplicationPause(bool pause)
		{
			if (pause)
			{
				OnSuspend();
			}
			else
			{
				OnResume();
			}
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void Init()
		{
			// SceneManager calls Init on every registered scene in each transition. A scene that
			// stays loaded across two transitions therefore gets OnInit twice but OnSetup once,
			// because the flag is per instance and is never reset.
			OnInit();

			if (!this.isCompleteSetUp)
			{
				OnSetup();

				this.isCompleteSetUp = true;
			}
		}

		/// <summary>
		/// 入力インターフェースが変更されたイベント
		/// </summary>
		public virtual void OnChangeInputInterface()
		{
		}

		/// <summary>
		/// 表示言語が変更されたイベント
		/// </summary>
		public virtual void OnChangeLanguage()
		{
		}

		/// <summary>
		/// ロード前の処理
		/// </summary>
		/// <returns>処理イテレータ</returns>
		public virtual IEnumerator OnPreLoad()
		{
			// Completes at once. SceneManager starts OnPreLoad on all registered scenes together
			// and waits for every one before any OnLoad starts.
			yield break;
		}

		/// <summary>
		/// ロード処理
		/// </summary>
		/// <returns>処理イテレータ</returns>
		public virtual IEnumerator OnLoad()
		{
			yield break;
		}

		/// <summary>
		/// 初期化処理
		/// </summary>
		protected virtual void OnInit()
		{
		}

		/// <summary>
		/// 初回セットアップ処理
		/// </summary>
		protected virtual void OnSetup()
		{
		}

		/// <summary>
		/// データ反映処理
		/// </summary>
		public virtual void OnApply()
		{
		}

		/// <summary>
		/// 画面を開く
		/// </summary>
		public virtual void OnOpen()
		{
		}

		/// <summary>
		/// 画面の動作を開始する
		/// </summary>
		public virtual void OnStart()
		{
		}

		/// <summary>
		/// 閉じる
		/// </summary>
		public virtual void OnClose()
		{
		}

		/// <summary>
		/// 終了処理
		/// </summary>
		public virtual void OnFinish()
		{
		}

		/// <summary>
		/// 一時停止処理
		/// </summary>
		protected virtual void OnSuspend()
		{
		}

		/// <summary>
		/// 停止解除処理
		/// </summary>
		protected virtual void OnResume()
		{
		}
	}
}
