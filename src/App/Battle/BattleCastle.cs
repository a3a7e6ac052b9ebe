/*
 * Castle visual placed under a base. It mirrors both sprites, triggers the entry animation and
 * shows the broken look. With an Animator, the break is an animator trigger. Without one, Enter
 * does nothing and SetBreaked toggles the two sprite objects directly. The two private methods
 * play master sound effects.
 */
using Framework;
using Project.Common;
using Project.Db;
using UnityEngine;

namespace Project.App.Battle
{
    /// <summary>
    /// バトル時のベースユニット
    /// </summary>
    public sealed class BattleCastle : MonoBehaviour
    {
        [SerializeField]
        private Animator animator;

        [SerializeField]
        private SpriteRenderer normalSprite;
        [SerializeField]
        private SpriteRenderer breakedSprite;

        /// <summary>
        /// Both sprites flip together, so the broken sprite matches the normal one when they are
        /// swapped.
        /// </summary>
        public void SetFlipX(bool isFlipX)
        {
            this.normalSprite.flipX = isFlipX;
            this.breakedSprite.flipX = isFlipX;
        }

        public void Enter()
        {
            if (this.animator == null)
            {
                return;
            }
            this.animator.SetTrigger("IsEntry");
        }

        /// <summary>
        /// With an animator, passing false does nothing, so this cannot restore the normal look.
        /// Without one, both true and false switch the sprites.
        /// </summary>
        public void SetBreaked(bool isBreaked)
        {
            if (this.animator == null)
            {
                this.normalSprite.gameObject.SetActive(!isBreaked);
                this.breakedSprite.gameObject.SetActive(isBreaked);
                return;
            }
            else if (isBreaked)
            {
                this.animator.SetTrigger("IsBreak");
            }
        }

        private void OnPlayMagicCircleSE()
        {
            SoundManager.I.PlayMulltipleSE(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.BattleGeneralBuff));
        }

        private void OnPlayCastleDropSE()
        {
            SoundManager.I.PlayMulltipleSE(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.BattleAllUnitKnockBack));
        }
    }
}
