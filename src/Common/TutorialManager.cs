/*
 * A persistent singleton that maps each TutorialType to a finished flag in
 * DataManager.I.Cache.Tutorial. The single-type read, set and clear methods switch on the type,
 * and the all-type methods loop over the enum and skip None. It also instantiates the arrow,
 * background and sprite-mask prefabs that tutorial screens use. Flags change only through the
 * cache's setters, so any saving is left to that cache.
 */
using Framework;
using Project.Data;
using Project.UI;
using System;
using UnityEngine;

namespace Project.Common
{
    /// <summary>
    /// チュートリアル制御用マネージャー
    /// </summary>
    public sealed class TutorialManager : SingletonMonoBehaviour<TutorialManager>
    {
        /// <summary>
        /// None has no flag. IsFinished returns false for it, and the all-type loops skip it.
        /// </summary>
        public enum TutorialType
        {
            None,
            CharacterSelect,
            ActionSelect,
            Battle,
            Shop,
            Camp,
            Punishment,
            Result,
        }

        [SerializeField]
        private GameObject arrowPrefab;

        [SerializeField]
        private TutorialBgView bgViewPrefab;

        [SerializeField]
        private TutorialSpriteMaskView spriteMaskViewPrefab;

        private void Awake()
        {
            if (CheckInstance() == false) { return; }

            DontDestroyOnLoad(gameObject);
            gameObject.name = "TutorialManager";
        }

        /// <summary>
        /// 指定タイプのチュートリアルが終わっているかを取得
        /// </summary>
        public bool IsFinished(TutorialType type)
        {
            var data = DataManager.I.Cache.Tutorial;
            switch (type)
            {
                case TutorialType.CharacterSelect:
                    return data.IsFinishedCharacterSelect;

                case TutorialType.ActionSelect:
                    return data.IsFinishedActionSelect;

                case TutorialType.Battle:
                    return data.IsFinishedBattle;

                case TutorialType.Shop:
                    return data.IsFinishedShop;

                case TutorialType.Camp:
                    return data.IsFinishedCamp;

                case TutorialType.Punishment:
                    return data.IsFinishedPunishment;

                case TutorialType.Result:
                    return data.IsFinishedResult;
            }

            // Reached for None or any value without a case.
            return false;
        }

        /// <summary>
        /// 全てのTutorialTypeが有効フラグがONになっているかを取得
        /// </summary>
        public bool IsAllFinished()
        {
            // Enum.GetValues lists the types in value order, and the method stops at the first
            // unfinished one.
            foreach (TutorialType iTutorialType in Enum.GetValues(typeof(TutorialType)))
            {
                // TypeNoneは除外
                if (iTutorialType == TutorialType.None) { continue; }

                if (!IsFinished(iTutorialType))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 指定タイプのチュートリアルを終了済みにフラグ変更する
        /// </summary>
        public void Finish(TutorialType type)
        {
            // Finish(None) matches no case and changes nothing.
            var data = DataManager.I.Cache.Tutorial;
            switch (type)
            {
                case TutorialType.CharacterSelect:
                    data.SetFinishedCharacterSelect(true);
                    break;

                case TutorialType.ActionSelect:
                    data.SetFinishedActionSelect(true);
                    break;

                case TutorialType.Battle:
                    data.SetFinishedBattlet(true);
                    break;

                case TutorialType.Shop:
                    data.SetFinishedShop(true);
                    break;

                case TutorialType.Camp:
                    data.SetFinishedCamp(true);
                    break;

                case TutorialType.Punishment:
                    data.SetFinishedPunishment(true);
                    break;

                case TutorialType.Result:
                    data.SetFinishedResult(true);
                    break;
            }
        }

        /// <summary>
        /// 全てのTutorialTypeを有効フラグをONにする
        /// </summary>
        public void AllFinish()
        {
            // Sets the flag for every type except None, by passing each one to Finish.
            foreach (TutorialType iTutorialType in Enum.GetValues(typeof(TutorialType)))
            {
                // TypeNoneは除外
                if (iTutorialType == TutorialType.None) { continue; }

                Finish(iTutorialType);
            }
        }

        /// <summary>
        /// 指定タイプのチュートリアルを未使用状態にする
        /// </summary>
        public void Initialize(TutorialType type)
        {
            // Clears a single flag. None matches no case, so it is ignored.
            var data = DataManager.I.Cache.Tutorial;
            switch (type)
            {
                case TutorialType.CharacterSelect:
                    data.SetFinishedCharacterSelect(false);
                    break;

                case TutorialType.ActionSelect:
                    data.SetFinishedActionSelect(false);
                    break;

                case TutorialType.Battle:
                    data.SetFinishedBattlet(false);
                    break;

                case TutorialType.Shop:
                    data.SetFinishedShop(false);
                    break;

                case TutorialType.Camp:
                    data.SetFinishedCamp(false);
                    break;

                case TutorialType.Punishment:
                    data.SetFinishedPunishment(false);
                    break;

                case TutorialType.Result:
                    data.SetFinishedResult(false);
                    break;
            }
        }

        /// <summary>
        /// 全てのTutorialTypeを有効フラグをOFFにする
        /// </summary>
        public void AllInitialize()
        {
            // Clears every flag except None's, by passing each type to Initialize.
            foreach (TutorialType iTutorialType in Enum.GetValues(typeof(TutorialType)))
            {
                // TypeNoneは除外
                if (iTutorialType == TutorialType.None) { continue; }

                Initialize(iTutorialType);
            }
        }

        /// <summary>
        /// 冒険開始時のみのチュートリアルを再生するかどうかを取得
        /// </summary>
        public bool CheckActivateActionSelectTutorial( int charaId, int chapterId )
        {
            // All three conditions must hold. For example, with master character 2 and chapter 1,
            // only an unfinished ActionSelect with charaId 2 and chapterId 1 gives true.
            if (IsFinished(TutorialType.ActionSelect)) { return false; }
            if (DataManager.I.MasterTutorial.CharacterID != charaId) { return false; }
            if (DataManager.I.MasterTutorial.ChapterID != chapterId) { return false; }

            return true;
        }

        /// <summary>
        /// 矢印のPrefabインスタンスを生成して返す
        /// </summary>
        public GameObject InstantiateArrowObject(Transform root)
        {
            // When a parent is given, Instantiate keeps the prefab's local position under root.
            return Instantiate(arrowPrefab, root);
        }

        /// <summary>
        /// シンプルな背景付きオブジェクトのPrefabインスタンスを生成して返す
        /// </summary>
        public TutorialBgView InstantiateBgView(Transform root)
        {
            // The whole prefab GameObject is copied under root, then its TutorialBgView is
            // fetched.
            return Instantiate(bgViewPrefab.gameObject, root).GetComponent<TutorialBgView>();
        }

        /// <summary>
        /// スプライト用の穴開きマスクのPrefabインスタンスを生成して返す
        /// </summary>
        public TutorialSpriteMaskView InstantiateMaskView()
        {
            // No parent is given, so the mask is placed at the scene root and then moved to the
            // world origin.
            GameObject instance = Instantiate(spriteMaskViewPrefab.gameObject);
            instance.transform.position = Vector3.zero;
            return instance.GetComponent<TutorialSpriteMaskView>();
        }
    }
}
