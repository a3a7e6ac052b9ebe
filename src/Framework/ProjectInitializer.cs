/*
 * Runs once before the first scene loads. It caps the frame rate at 60, creates a persistent
 * EventSystem from the Resources prefab, adds the SceneManager component, and then loads the
 * entry-point scene through the SceneManager singleton.
 */
using UnityEngine;

namespace Framework {
    public sealed class ProjectInitializer {

        [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.BeforeSceneLoad)]
        private static void Initialize()
        {
            // NOTE: フレームレートの制限
            Application.targetFrameRate = 60;

            // NOTE: EventSystemの初期化
            var eventSystem = Object.Instantiate(Resources.Load<GameObject>("EventSystem"));
            // Drops the "(Clone)" suffix that Instantiate adds.
            eventSystem.name = "EventSystem";
            Object.DontDestroyOnLoad(eventSystem);
            
            // NOTE: SceneManagerの初期化
            (new GameObject("SceneManager")).AddComponent<SceneManager>();

            // NOTE: SceneManagerの初期シーンを設定
            SingletonMonoBehaviour<SceneManager>.I.LoadScene(BaseScene.SceneName[BaseScene.SceneID.EntryPoint]);
        }
    }
}
