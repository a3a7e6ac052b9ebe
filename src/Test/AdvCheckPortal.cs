/*
 * Runs a test portal for starting adventure stories. The Start coroutine wires the start and
 * staff-roll buttons, loads the Transition scene and creates any missing managers. It then fills
 * the dropdown with every adventure ID from the master table and fades the screen in. The button
 * handlers store the chosen ID in the data cache and hand control to GameFlowManager with a test
 * flow. The sound setup reads volume and language settings from DataManager, so DataManager must
 * be created first.
 */
namespace Project.Test
{
	using System.Collections;
	using Framework;
	using Project.Common;
	using UnityEngine;
	using UnityEngine.UI;
	using GameConfig = Project.Define.GameConfig;

	/// <summary>
	/// ADVストーリー確認用ポータル
	/// </summary>
	public sealed class AdvCheckPortal : MainScene
	{
		/// <summary>
		/// ADV指定ドロップダウン
		/// </summary>
		[SerializeField]
		private Dropdown advDropdown;

		/// <summary>
		/// ADV開始ボタン
		/// </summary>
		[SerializeField]
		private Button advStartButton;

		/// <summary>
		/// スタッフロール開始ボタン
		/// </summary>
		[SerializeField]
		private Button staffRollButton;

		/// <summary>
		/// 画面ID
		/// </summary>
		public override SceneID ID => SceneID.__Test__AdvCheckPortal;

		/// <summary>
		/// 開始処理
		/// </summary>
		/// <returns>処理イテレータ</returns>
		private IEnumerator Start()
		{
			this.advStartButton.onClick.AddListener(
				() =>
				{
					// The option text is an adventure ID added at the end of Start, and
					// Convert.ToInt32 turns it back into a number. Text that is not an integer
					// throws FormatException.
					var data = this.advDropdown.options[this.advDropdown.value];
					SingletonMonoBehaviour<DataManager>.I.Cache.Local.SetAdventureID(System.Convert.ToInt32(data.text));

					// ChangeFlow selects the test flow, and Exec then runs it.
					SingletonMonoBehaviour<GameFlowManager>.I.ChangeFlow(GameFlowManager.FlowType.Test_AdvCheckPortal);
					SingletonMonoBehaviour<GameFlowManager>.I.Exec();
				});

			this.staffRollButton.onClick.AddListener(
				() =>
				{
					SingletonMonoBehaviour<GameFlowManager>.I.ChangeFlow(GameFlowManager.FlowType.Test_AdvCheckPortal_StaffRoll);
					SingletonMonoBehaviour<GameFlowManager>.I.Exec();
				});

			// AddSceneAsync skips the load when Transition is already loaded.
			yield return this.StartCoroutine(SingletonMonoBehaviour<Framework.SceneManager>.I.AddSceneAsync(SceneName[SceneID.Transition]));
			yield return new WaitForEndOfFrame();

			// Get returns the TransitionScene that registered itself from its own Awake, or null
			// when none is registered.
			var transitionScene = SingletonMonoBehaviour<Framework.SceneManager>.I.Get<Project.Scene.TransitionScene>();
			transitionScene.ChangeTransition(Project.Scene.TransitionScene.TransitionType.SingleColor);

			// データマネージャは一度生成する
			if (SingletonMonoBehaviour<DataManager>.I == null)
			{
				new GameObject().AddComponent<DataManager>();
				SingletonMonoBehaviour<DataManager>.I.LoadResourceMasterData();
				SingletonMonoBehaviour<DataManager>.I.LoadMasterData();
				SingletonMonoBehaviour<DataManager>.I.LoadDefaultSaveData();

				SingletonMonoBehaviour<DataManager>.I.Cache.Game.SetupStartData(1);
			}

			// 入力マネージャは一度生成する
			if (SingletonMonoBehaviour<InputManager>.I == null)
			{
				new GameObject().AddComponent<InputManager>();
			}

			// アセットローダーは一度生成する
			if (SingletonMonoBehaviour<AssetLoader>.I == null)
			{
				new GameObject().AddComponent<AssetLoader>();
			}

			// GameFlowManager は一度生成する
			if (SingletonMonoBehaviour<GameFlowManager>.I == null)
			{
				new GameObject().AddComponent<GameFlowManager>();
			}

			// サウンドマネージャは一度生成する
			if( SingletonMonoBehaviour<SoundManager>.I == null )
			{
				// サウンド再生管理
				Instantiate(Resources.Load<GameObject>("System/SoundManager"));
				SingletonMonoBehaviour<SoundManager>.I.SetMasterVolume(SingletonMonoBehaviour<DataManager>.I.Cache.Config.Sound.MasterVolumeRate);
				SingletonMonoBehaviour<SoundManager>.I.SetBgmVolume(SingletonMonoBehaviour<DataManager>.I.Cache.Config.Sound.BgmVolumeRate);
				SingletonMonoBehaviour<SoundManager>.I.SetSeVolume(SingletonMonoBehaviour<DataManager>.I.Cache.Config.Sound.SeVolumeRate);
				SingletonMonoBehaviour<SoundManager>.I.SetVoiceVolume(SingletonMonoBehaviour<DataManager>.I.Cache.Config.Sound.VoiceVolumeRate);

				// 言語を入れる
				var config = SingletonMonoBehaviour<DataManager>.I.Cache.Config.System;

				// A language that is still unset falls back to LanguageType.Ja.
				if (config.LanguageType == GameConfig.LanguageType.None)
				{
					config.SetLaunguageType(GameConfig.LanguageType.Ja);
				}
			}

			// テキストマネージャは一度生成する
			if (SingletonMonoBehaviour<TextManager>.I == null)
			{
				Instantiate(Resources.Load<GameObject>("System/TextManager"));
			}

			// VoiceManagerは一度生成する
			if (SingletonMonoBehaviour<VoiceManager>.I == null)
			{
				new GameObject().AddComponent<VoiceManager>();
			}

			var adventureIdOptions = new System.Collections.Generic.List<string>();
			foreach (var adventure in SingletonMonoBehaviour<DataManager>.I.MasterAdventureTable.GetAll())
			{
				adventureIdOptions.Add(adventure.ID.ToString());
			}
			// AddOptions appends these IDs after any options already on the dropdown.
			this.advDropdown.AddOptions(adventureIdOptions);

			// The final fade-in uncovers the portal once the managers and the dropdown are ready.
			yield return this.StartCoroutine(transitionScene.SingleColorTransition.FadeIn(0.5f));
		}
	}
}
