using System;

namespace Project.Data
{
    /// <summary>
    /// チュートリアルの保存データ
    /// </summary>
    [Serializable]
    public sealed class TutorialSaveData
    {
        /// <summary> キャラクター選択フェーズ を完了しているか </summary>
        public bool isFinishedCharacterSelect;
        /// <summary> 行動選択フェーズ を完了しているか </summary>
        public bool isFinishedActionSelect;
        /// <summary> 戦闘パート を完了しているか </summary>
        public bool isFinishedBattle;
        /// <summary> 商店 を完了しているか </summary>
        public bool isFinishedShop;
        /// <summary> 野営 を完了しているか </summary>
        public bool isFinishedCamp;
        /// <summary> 拷問 を完了しているか </summary>
        public bool isFinishedPunishment;
        /// <summary> リザルト を完了しているか </summary>
        public bool isFinishedResult;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TutorialSaveData()
        {
            // Every phase starts unfinished, so a fresh save treats the whole tutorial as not yet
            // seen.
            isFinishedCharacterSelect = false;
            isFinishedActionSelect = false;
            isFinishedBattle = false;
            isFinishedShop = false;
            isFinishedCamp = false;
            isFinishedPunishment = false;
            isFinishedResult = false;
        }

        /// <summary>
        /// キャッシュ情報を適用
        /// </summary>
        /// <param name="cache">
        /// セーブするユニットデータのキャッシュ
        /// </param>
        public void ApplyCacheData(TutorialCacheData cache)
        {
            // Every flag is overwritten from the cache, including ones already true here, so the
            // cache must hold the full state and not only newly finished phases.
            isFinishedCharacterSelect = cache.IsFinishedCharacterSelect;
            isFinishedActionSelect = cache.IsFinishedActionSelect;
            isFinishedBattle = cache.IsFinishedBattle;
            isFinishedShop = cache.IsFinishedShop;
            isFinishedCamp = cache.IsFinishedCamp;
            isFinishedPunishment = cache.IsFinishedPunishment;
            isFinishedResult = cache.IsFinishedResult;
        }
    }
}
