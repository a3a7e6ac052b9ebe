/*
 * Shows a status-effect sprite chosen by icon type and keeps the type so callers can read what is
 * shown.
 */
namespace Project.UI
{
    using UnityEngine;
    using UnityEngine.UI;

    public sealed class StatusEffectIcon : MonoBehaviour
    {
        /// <summary>アイコンタイプ</summary>
        public enum IconType
        {
            /// <summary>
            /// None is -1, so the other values start at 0 and index iconSpriteList directly; the
            /// sprite array order has to follow this enum.
            /// </summary>
            None = -1,
            PowerUp,        // 攻撃力UP
            CritialRateUp,  // クリティカル率UP
            DamageOfTime,   // 継続ダメージ
            Regeneration,   // HP自然回復
            SpeedUp,        // 素早さUP
            SpeedDown,      // 素早さDOWN
            Freeze,         // 凍結
            Invincible,     // 無敵
            OverHeat,       // 過熱
        }

        [SerializeField]
        private Sprite[] iconSpriteList = default;
        [SerializeField]
        private Image iconImage = default;

        public IconType Type { get; private set; } = IconType.None;


        public void SetIcon(IconType iconType)
        {
            Type = iconType;
            if(Type == IconType.None)
            {
                // None clears the sprite instead of indexing the array.
                iconImage.sprite = null;
                return;
            }
            iconImage.sprite = iconSpriteList[(int)Type];
        }
    }
}
