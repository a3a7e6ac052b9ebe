/*
 * A test scene for jumping straight into a chosen chapter. Start runs as a coroutine. It registers
 * the Start button listener, loads the transition scene, and creates any singleton manager that is
 * missing. It then fills a dropdown with every chapter ID from the master chapter table and fades
 * in. On click, the listener looks up the chosen chapter, writes its character and chapter into
 * the game cache, and hands control to the game flow manager. The listener reads the dropdown only
 * when clicked, so it relies on the options that Start adds later.
 */
using Framework;
using Project.App.Punishment;
using Project.Common;
using Project.Scene;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Project.Test
{
  /// <summary>
  /// 進行確認用ポータルのシーン
  /// </summary>
  public sealed class ChapterProgressCheckPortal : MainScene
  {
    /// <summary>
    /// シーンID取得
    /// </summary>
    public override BaseScene.SceneID ID {
      get { return SceneID.__Test__ChapterProgressCheckPortal; }
    }

    [SerializeField] private Dropdown eventDropdown = null;
    [SerializeField] private Button startButton = null;

    /// <summary>
    /// 開始
    /// </summary>
    private IEnumerator Start()
    {
      this.startButton.onClick.AddListener(() =>
        {
          // Each option text is a chapter ID written by the loop near the end of Start, so
          // converting it back to an int gives the key for MasterChapterTable.Get.
          var data = this.eventDropdown.options[this.eventDropdown.value];
          var master = SingletonMonoBehaviour<DataManager>.I.MasterChapterTable.Get(System.Convert.ToInt32(data.text));

          SingletonMonoBehaviour<DataManager>.I.Cache.Game.SetCharacterID(master.CharacterID);
          SingletonMonoBehaviour<DataManager>.I.Cache.Game.SetChapter(master.Chapter);

          // The flow type is set first, and Exec then runs that flow.
          SingletonMonoBehaviour<GameFlowManager>.I.ChangeFlow(GameFlowManager.FlowType.Test_ChapterProgressCheckPortal);
          SingletonMonoBehaviour<GameFlowManager>.I.Exec();
        });

      //トランジションシーンインスタンス化
      yield return StartCoroutine(SingletonMonoBehaviour<SceneManager>.I.AddSceneAsync(BaseScene.SceneName[BaseScene.SceneID.Transition]));
      // After the scene load finishes, this waits until the end of the frame before the
      // TransitionScene instance is looked up.
      yield return new WaitForEndOfFrame();

      var transitionScene = SingletonMonoBehaviour<SceneManager>.I.Get<TransitionScene>();
      transitionScene.ChangeTransition(TransitionScene.TransitionType.SingleColor);

      //DataManagerがいない場合生成
      if (SingletonMonoBehaviour<DataManager>.I == null)
      {
        new GameObject().AddComponent<DataManager>();
        SingletonMonoBehaviour<DataManager>.I.LoadResourceMasterData();
        SingletonMonoBehaviour<DataManager>.I.LoadMasterData();
        SingletonMonoBehaviour<DataManager>.I.LoadDefaultSaveData();
        // Start data and the test flag are set only when this scene created DataManager; an
        // existing instance keeps its state.
        SingletonMonoBehaviour<DataManager>.I.Cache.Game.SetupStartData(1);
        SingletonMonoBehaviour<DataManager>.I.Cache.Local.SetTest(true);
      }
      //InputManagerがいない場合生成
      if (SingletonMonoBehaviour<InputManager>.I == null)
      {
        new GameObject().AddComponent<InputManager>();
      }
      //AssetLoaderがいない場合生成
      if (SingletonMonoBehaviour<AssetLoader>.I == null)
      {
        new GameObject().AddComponent<AssetLoader>();
      }
      //GameFlowManagerがいない場合生成
      if (SingletonMonoBehaviour<GameFlowManager>.I == null)
      {
        new GameObject().AddComponent<GameFlowManager>();
      }
      //SoundManagerがいない場合生成
      if (SingletonMonoBehaviour<SoundManager>.I == null)
      {
        Object.Instantiate(Resources.Load<GameObject>("System/SoundManager"));
        SingletonMonoBehaviour<SoundManager>.I.SetMasterVolume(SingletonMonoBehaviour<DataManager>.I.Cache.Config.Sound.MasterVolumeRate);
        SingletonMonoBehaviour<SoundManager>.I.SetBgmVolume(SingletonMonoBehaviour<DataManager>.I.Cache.Config.Sound.BgmVolumeRate);
        SingletonMonoBehaviour<SoundManager>.I.SetSeVolume(SingletonMonoBehaviour<DataManager>.I.Cache.Config.Sound.SeVolumeRate);
        SingletonMonoBehaviour<SoundManager>.I.SetVoiceVolume(SingletonMonoBehaviour<DataManager>.I.Cache.Config.Sound.VoiceVolumeRate);
        var cache = SingletonMonoBehaviour<DataManager>.I.Cache.Config.System;
        // A language of None is replaced with Ja.
        if (cache.LanguageType == Define.GameConfig.LanguageType.None)
        {
          cache.SetLaunguageType(Project.Define.GameConfig.LanguageType.Ja);
        }
      }
      //TextManagerがいない場合生成
      if (SingletonMonoBehaviour<TextManager>.I == null)
      {
        Object.Instantiate(Resources.Load<GameObject>("System/TextManager"));
      }
      //VoiceManagerがいない場合生成
      if (SingletonMonoBehaviour<VoiceManager>.I == null)
      {
        new GameObject().AddComponent<VoiceManager>();
      }

      //チャプターデータを読み込む
      var strings = new List<string>();
      // Each chapter contributes its ID as a string, and the click listener parses that string
      // back.
      foreach (var data in SingletonMonoBehaviour<DataManager>.I.MasterChapterTable.GetAll())
      {
        strings.Add(data.ID.ToString());
      }

      this.eventDropdown.AddOptions(strings);

      // Fading in is the last step, after the dropdown has been filled.
      yield return StartCoroutine(transitionScene.SingleColorTransition.FadeIn(0.5f));
    }
  }
}
