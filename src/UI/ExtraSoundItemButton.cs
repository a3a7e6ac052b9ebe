using Framework;
using Project.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI
{
    /// <summary>
    /// おまけモード ボタン
    /// </summary>
    public sealed class ExtraSoundItemButton : ExtraItemButton
    {
        /// <summary>
        /// 再生アイコンのオブジェクト
        /// </summary>
        [SerializeField]
        private GameObject playIconObj = default;
        
        /// <summary>
        /// ポーズアイコンのオブジェクト
        /// </summary>
        [SerializeField]
        private GameObject pauseIconObj = null;
        
        /// <summary>
        /// 再生アイコンを表示設定する
        /// </summary>
        /// <param name="isActive"></param>
        public void SetActivePlayIcon(bool isActive)
        {
            // The play and pause icons are toggled on their own; callers decide whether both can
            // show at once.
            playIconObj.SetActive(isActive);
        }
        
        /// <summary>
        /// ポーズアイコンを表示設定する
        /// </summary>
        /// <param name="isActive"></param>
        public void SetActivePauseIcon(bool isActive)
        {
            // Calls fail if pauseIconObj is unassigned, since it has no null check.
            pauseIconObj.SetActive(isActive);
        }
    }
}
