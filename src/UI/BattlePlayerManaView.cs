/*
 * Shows the player's mana as icons and a cost number, and reacts when it rises. Setup records the
 * starting mana, so the first SetMana call compares against it. Each SetMana that raises mana
 * plays a sound, the number animation and one charge effect per newly gained point.
 */
using Framework;
using Project.App.Battle;
using Project.Common;
using Project.Db;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI
{
    /// <summary>
    /// プレイヤーのマナ関係のView
    /// </summary>
    public sealed class BattlePlayerManaView : MonoBehaviour
    {
        [SerializeField] private ManaIconGroup manaIcon;
        [SerializeField] private CostIcon costIcon;
        [SerializeField] private ManaChargeEffect[] chargeEffectList;
        [SerializeField] private Animator manaNumAnimator;
        [SerializeField] private GameObject blackOutObj;
        [SerializeField] private Image[] blackOutImage;
        [SerializeField] private GameObject chargeBoostEffect;
        private int prevMana;

        private void Awake()
        {
            BlackOut(false);
        }

        public void Setup(int mana)
        {
            prevMana = mana;
            // Setup also turns the charge boost effect off, so a new battle starts without it.
            SetActiveBoostEffect(false);
        }

        public void SetMana(int mana, float chargeRate)
        {
            costIcon.ApplyCost(mana);
            manaIcon.ApplyMana(mana);
            if (prevMana < mana)
            {
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.BattleAddMana));
                PlayManaNumAnime();
                // Example: going from 2 to 5 mana plays effects 2, 3 and 4, so chargeEffectList
                // needs at least as many entries as the highest mana value.
                for (int i = prevMana; i < mana; i++)
                {
                    chargeEffectList[i].Play();
                }
            }

            // A drop or an unchanged value only updates prevMana, with no sound or effect.
            prevMana = mana;
        }

        void PlayManaNumAnime()
        {
            manaNumAnimator.SetTrigger("IsEntry");
        }

        public void BlackOut(bool isBlackOut)
        {
            // The overlay object is shown and the listed images tinted gray while blacked out, and
            // both are reverted otherwise.
            blackOutObj.SetActive(isBlackOut);
            var color = isBlackOut ? Color.gray : Color.white;
            foreach (var image in blackOutImage)
            {
                image.color = color;
            }
        }

        public void SetActiveBoostEffect(bool isActive)
        {
            chargeBoostEffect.SetActive(isActive);
        }
    }
}
