/*
 * Shows the story title intro. ApplyParam sets the title text, each open restarts the story start
 * event, and IsFinish reports that event's completion so a caller can wait for the intro. The view
 * starts hidden and inactive.
 */
using Framework;
using Project.App.Adventure;
using Project.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI
{
    /// <summary>
    /// アドベンチャーパートのタイトル紹介クラス
    /// </summary>
    public sealed class AdventureTitleView : BaseView<string>
    {
        [SerializeField] private AdventureStoryStartEvent storyStartEvent = default;     // ストーリータイトルアニメーション
        [SerializeField] private Text titleText = default;          // タイトル テキスト

        public bool IsFinish => storyStartEvent.IsFinish;           // 完了したか

        protected override void OnInit()
        {
            canvasGroup.alpha = 0f;
            gameObject.SetActive(false);
        }

        protected override void OnOpen()
        {
            storyStartEvent.Init();
        }

        public override void ApplyParam(string param)
        {
            // 文字を指定
            SingletonMonoBehaviour<TextManager>.I.AttachText(titleText, param);
        }
    }
}
