/*
 * Holds the adventure screen's main view, which starts hidden, and switches every platform button
 * icon when the input device changes.
 */
using Framework;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI
{
    public sealed class AdventureMainView : BaseView<int>
    {
        [SerializeField] private PlatformButtonIcon[] platformIcon = default;

        protected override void OnInit()
        {
            canvasGroup.alpha = 0f;
            gameObject.SetActive(false);
        }

        public void OnChangeInputInterface()
        {
            foreach (var icon in platformIcon) { icon.SwitchIcon(); }
        }
    }
}
