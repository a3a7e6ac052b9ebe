/*
 * Keeps a single manager alive across scene loads. It holds a registry of BaseScene objects, which
 * add and remove themselves on awake and destroy, and it runs screen transitions as coroutines. A
 * transition closes every registered scene, fades out, shows loading, and loads the next Unity
 * scene additively, unloading it first when it is the active scene. It then makes that scene
 * active, loads the scenes listed in its UseSceneIdList and unloads all others. Every registered
 * scene then goes through OnPreLoad, OnLoad, Init, OnApply and OnOpen, and OnStart after the
 * fade-in. While the transition or loading device set by SetTransition or SetLoading is null, its
 * steps are skipped.
 */
namespace Framework
{
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;
	using UnityEngine.SceneManagement;
	using Scene = UnityEngine.SceneManagement.Scene;

	/// <summary>
	/// シーンマネージャ
	/// </summary>
	public sealed class SceneManager : SingletonMonoBehaviour<SceneManager>
	{
		/// <summary>
		/// デフォルトの遷移時間
		/// </summary>
		public const float DefaultTransitionDuration = 0.5f;

		/// <summary>
		/// トランジション制御デバイス
		/// </summary>
		private ITransition transition;

		/// <summary>
		/// ローディング制御デバイス
		/// </summary>
		private ILoading loading;

		/// <summary>
		/// 管理する画面リスト
		/// </summary>
		[SerializeField]
		private List<BaseScene> sceneList = new();

		/// <summary>
		/// トランジション制御デバイス
		/// </summary>
		public ITransition Transition => this.transition;

		/// <summary>
		/// 管理する画面リスト
		/// </summary>
		public List<BaseScene> SceneList => this.sceneList;

		/// <summary>
		/// 初期化
		/// </summary>
		private void Awake()
		{
			// シーン切り替えをまたがせるために、毎回シーンロードして起動するのでDontDestroyする
			if (!CheckInstance())
			{
				// CheckInstance has already destroyed this duplicate object, so it is not kept
				// across loads.
				return;
			}

			// Keeps the manager, its registry and any running transition coroutine alive when
			// LoadScene replaces the loaded scenes.
			DontDestroyOnLoad(this.gameObject);
			this.gameObject.name = "SceneManager";
		}

		/// <summary>
		/// 画面取得
		/// </summary>
		/// <typeparam name="T">取得画面型</typeparam>
		/// <returns>画面</returns>
		public T Get<T>()
			where T : BaseScene
		{
			// Returns the first registered scene of type T or of a subclass, or null when none
			// matches.
			return this.sceneList.Find(x => x is T) as T;
		}

		/// <summary>
		/// 画面取得
		/// </summary>
		/// <param name="sceneId">シーンID</param>
		/// <returns>画面</returns>
		public BaseScene Get(BaseScene.SceneID sceneId)
		{
			// Matches on the overridden ID. A scene that does not override ID reports None.
			return this.sceneList.Find(x => x.ID == sceneId);
		}

		/// <summary>
		/// メイン画面取得
		/// </summary>
		/// <returns>メイン画面</returns>
		public MainScene GetActiveMainScene()
		{
			// Returns the first MainScene in registration order. The active Unity scene is not
			// consulted.
			foreach (var scene in this.sceneList)
			{
				if (scene is MainScene)
				{
					return scene as MainScene;
				}
			}

			return null;
		}

		/// <summary>
		/// 画面を登録
		/// </summary>
		/// <param name="scene">画面</param>
		public void Register(BaseScene scene)
		{
			// There is no duplicate check. Each BaseScene adds itself once, from its own Awake.
			this.sceneList.Add(scene);
		}

		/// <summary>
		/// 画面の登録を解除
		/// </summary>
		/// <param name="scene">画面</param>
		public void Unregister(BaseScene scene)
		{
			this.sceneList.Remove(scene);
		}

		/// <summary>
		/// シーン読み込み
		/// 既に読み込みされている場合はリロード
		/// </summary>
		/// <param name="name">シーン名</param>
		public void LoadScene(string name)
		{
			// A single-mode load unloads every other scene, and their BaseScene objects unregister
			// as they are destroyed.
			UnityEngine.SceneManagement.SceneManager.LoadScene(name);
		}

		/// <summary>
		/// シーン読み込み(加算)
		/// 既に読み込みされている場合は何もしない
		/// </summary>
		/// <param name="name">シーン名</param>
		public void AddScene(string name)
		{
			if (this.IsLoaded(name))
			{
				return;
			}

			UnityEngine.SceneManagement.SceneManager.LoadScene(name, LoadSceneMode.Additive);
		}

		/// <summary>
		/// 指定の画面に遷移する
		/// </summary>
		/// <param name="nextSceneId">次に遷移する画面ID</param>
		/// <param name="fadeOutDuration">フェードアウト時間[秒]</param>
		/// <param name="fadeInDuration">フェードイン時間[秒]</param>
		public void TransitionScene(
			BaseScene.SceneID nextSceneId, float fadeOutDuration = DefaultTransitionDuration, float fadeInDuration = DefaultTransitionDuration)
		{
			// Returns at once. The coroutine runs on this persistent object, so unloading the
			// caller's scene does not stop it.
			this.StartCoroutine(this.ProcTransitionScene(nextSceneId, fadeOutDuration, fadeInDuration));
		}

		/// <summary>
		/// シーン読み込み(加算)非同期処理
		/// 既に読み込みされている場合は何もしない
		/// </summary>
		/// <param name="name">シーン名</param>
		/// <returns>処理イテレータ</returns>
		public IEnumerator AddSceneAsync(string name)
		{
			if (this.IsLoaded(name))
			{
				yield break;
			}

			var operation = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(name, LoadSceneMode.Additive);
			// Yielding the AsyncOperation resumes only after the load finishes, by which time the
			// new scene's objects have run Awake and registered.
			yield return operation;
		}

		/// <summary>
		/// シーンを削除
		/// </summary>
		/// <param name="name">シーン名</param>
		/// <returns>処理イテレータ</returns>
		public IEnumerator UnloadScene(string name)
		{
			if (!this.IsLoaded(name))
			{
				yield break;
			}

			var operation = UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(name);
			// Resumes after the unload, by which time the BaseScene objects in that scene have
			// been destroyed and unregistered.
			yield return operation;
		}

		/// <summary>
		/// 指定の名前のシーンが読み込みされているか
		/// </summary>
		/// <param name="name">シーン名</param>
		/// <returns>シーンが読み込みされているか</returns>
		public bool IsLoaded(string name)
		{
			// For an unknown name, GetSceneByName returns an invalid scene whose isLoaded is
			// false.
			return UnityEngine.SceneManagement.SceneManager.GetSceneByName(name).isLoaded;
		}

		/// <summary>
		/// アクティブなシーンの名前を取得
		/// </summary>
		/// <returns>シーン名</returns>
		public string GetActiveSceneName()
		{
			return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
		}

		/// <summary>
		/// 指定のシーンをアクティブにする
		/// </summary>
		/// <param name="name">シーン名</param>
		public void SetActiveScene(string name)
		{
			UnityEngine.SceneManagement.SceneManager.SetActiveScene(UnityEngine.SceneManagement.SceneManager.GetSceneByName(name));
		}

		/// <summary>
		/// トランジション制御デバイスをセット
		/// </summary>
		/// <param name="transition">トランジション制御デバイス</param>
		public void SetTransition(ITransition transition)
		{
			// Passing null makes transitions skip both fades.
			this.transition = transition;
		}

		/// <summary>
		/// ローディング制御デバイスをセット
		/// </summary>
		/// <param name="loading">ローディング制御デバイス</param>
		public void SetLoading(ILoading loading)
		{
			// Passing null makes transitions skip the loading display.
			this.loading = loading;
		}

		/// <summary>
		/// 入力インターフェースが変更されたイベントを通知
		/// </summary>
		public void SendChangeInputInterfaceEvent()
		{
			foreach (var scene in this.SceneList)
			{
				scene.OnChangeInputInterface();
			}
		}
		
		/// <summary>
		/// 表示言語が変更されたイベントを通知
		/// </summary>
		public void SendChangeLanguageEvent()
		{
			foreach (var scene in this.SceneList)
			{
				scene.OnChangeLanguage();
			}
		}

		/// <summary>
		/// 遷移処理状態
		/// </summary>
		/// <param name="nextSceneId">次に遷移する画面ID</param>
		/// <param name="fadeOutDuration">フェードアウト時間[秒]</param>
		/// <param name="fadeInDuration">フェードイン時間[秒]</param>
		private IEnumerator ProcTransitionScene(BaseScene.SceneID nextSceneId, float fadeOutDuration, float fadeInDuration)
		{
			var coroutineList = new List<Coroutine>();
			// These loops enumerate the live list. A callback that registers or unregisters a
			// scene synchronously during a loop makes the enumerator throw.
			foreach (var scene in this.sceneList)
			{
				// OnClose runs on every registered scene, including shared ones such as Transition
				// that may stay loaded.
				scene.OnClose();
			}

			// フェードアウト実行
			if (this.transition != null)
			{
				yield return this.StartCoroutine(this.transition.FadeOut(fadeOutDuration));
			}

			// ローディング表示
			if (this.loading != null)
			{
				this.loading.StartLoading();
			}

			foreach (var scene in this.sceneList)
			{
				// OnFinish runs after the screen is covered and before any scene is unloaded.
				scene.OnFinish();
			}

			// 次に遷移する画面が現在の画面と同じだった場合は1度アクティブシーンをアンロードしてから再ロードする
			// 同じシーンを2重でロードしようとするとロード失敗となるため
			if (BaseScene.SceneName[nextSceneId] == this.GetActiveSceneName())
			{
				// Example: a transition from Battle to Battle finds "Battle" equal to the active
				// name and unloads it. AddSceneAsync below then loads it fresh instead of skipping
				// it as already loaded.
				yield return this.UnloadScene(this.GetActiveSceneName());
			}

			yield return this.StartCoroutine(this.AddSceneAsync(BaseScene.SceneName[nextSceneId]));

			// The next scene's BaseScene registered itself during the load. If none with this ID
			// exists, the coroutine ends here, leaving the loading display shown and the screen
			// faded out.
			var nextScene = this.Get(nextSceneId);
			if (nextScene == null)
			{
				yield break;
			}

			// 必要としている画面をロード
			this.SetActiveScene(BaseScene.SceneName[nextSceneId]);
			// AddSceneAsync skips each listed scene that is already loaded.
			foreach (var useSceneId in nextScene.UseSceneIdList)
			{
				yield return this.StartCoroutine(this.AddSceneAsync(BaseScene.SceneName[useSceneId]));
			}

			// 使用されなくなった画面をアンロード
			yield return this.StartCoroutine(this.UnloadUnusedScene(nextScene.UseSceneIdList));

			coroutineList.Clear();
			foreach (var scene in this.sceneList)
			{
				// Every OnPreLoad coroutine starts before any is awaited, so they run together and
				// the phase ends when the slowest finishes. OnLoad below follows the same pattern.
				coroutineList.Add(this.StartCoroutine(scene.OnPreLoad()));
			}

			foreach (var coroutine in coroutineList)
			{
				yield return coroutine;
			}

			coroutineList.Clear();
			foreach (var scene in this.sceneList)
			{
				coroutineList.Add(this.StartCoroutine(scene.OnLoad()));
			}

			foreach (var coroutine in coroutineList)
			{
				yield return coroutine;
			}

			foreach (var scene in this.sceneList)
			{
				// Init calls OnInit on every scene, but OnSetup only on scenes being initialized
				// for the first time.
				scene.Init();
			}

			foreach (var scene in this.sceneList)
			{
				scene.OnApply();
			}

			// ローディングを消す
			if (this.loading != null)
			{
				// Loading ends before OnOpen and the fade-in, so scenes open while the transition
				// still covers the screen.
				this.loading.EndLoading();
			}

			foreach (var scene in this.sceneList)
			{
				scene.OnOpen();
			}

			// フェードイン実行
			if (this.transition != null)
			{
				yield return this.StartCoroutine(this.transition.FadeIn(fadeInDuration));
			}

			foreach (var scene in this.sceneList)
			{
				// OnStart runs only after the fade-in has completed.
				scene.OnStart();
			}
		}

		/// <summary>
		/// 使用されなくなった画面をアンロードする
		/// </summary>
		/// <param name="useSceneList">必要とする画面リスト</param>
		private IEnumerator UnloadUnusedScene(IEnumerable<BaseScene.SceneID> useSceneList)
		{
			var sceneCount = UnityEngine.SceneManagement.SceneManager.sceneCount;
			var loadedScenes = new List<string>();
			var activeSceneName = this.GetActiveSceneName();
			// Names are gathered before any unload because unloading changes sceneCount and the
			// indexes that GetSceneAt uses.
			for (int sceneIndex = 0; sceneIndex < sceneCount; sceneIndex++)
			{
				var scene = UnityEngine.SceneManagement.SceneManager.GetSceneAt(sceneIndex);
				loadedScenes.Add(scene.name);
			}

			foreach (var loadedScene in loadedScenes)
			{
				// The active scene, which was set to the next screen above, is always kept.
				if (activeSceneName.Equals(loadedScene))
				{
					continue;
				}

				// Example: Battle is active with the default list, and Title, Battle, Transition,
				// Dialog, Loading and WindowFrame are loaded. Only Title is unloaded. An ID in the
				// list with no SceneName entry makes this lookup throw.
				var isLive = useSceneList.Any(x => BaseScene.SceneName[x] == loadedScene);
				if (!isLive)
				{
					yield return this.StartCoroutine(this.UnloadScene(loadedScene));
				}
			}
		}
	}
}
