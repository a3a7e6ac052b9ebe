/*
 * Sets the sprite on a serialized Image so callers can swap a map icon's picture.
 */
namespace Project.UI
{
    using UnityEngine;
    using UnityEngine.UI;

    public sealed class ActionSelectMapIcon : MonoBehaviour
    {
        [SerializeField]
        private Image iconImage = default;

        public void AttachIcon(Sprite icon)
        {
            iconImage.sprite = icon;
        }
    }
}
