/*
 * Shows one battle unit for preview and cycles it through wait, move and attack animations.
 * AttachUnit replaces any previously held unit, parents and initializes the new one, and starts
 * the wait animation. PlayNextAnime and PlayAnime then switch animations. The attack runs in a
 * coroutine that returns to wait after the unit's attack duration. The held unit and the single
 * attack coroutine are the state all methods share.
 */
using UnityEngine;
using System.Collections;
using Project.Common;
using Project.UI;
using Project.App.Battle;

namespace Project.App.Extra
{
    /// <summary>
    /// ユニットのコントロール
    /// </summary>
    public sealed class ExtraUnitController : MonoBehaviour
    {
        /// <summary>
        /// アニメ種別
        /// </summary>
        public enum AnimeType
        {
            /// <summary>
            /// Min and Wait share 0, and Max shares 2 with Attack, so Wait through Attack is the
            /// full cycle range.
            /// </summary>
            Min = 0,
            Wait = 0,
            Move,
            Attack,
            Max = 2,
        }

        /// <summary>
        /// Owned by this controller: attaching another unit destroys this one's GameObject.
        /// </summary>
        private BattleUnit currentUnit = null;
        private AnimeType currentAnime = AnimeType.Wait;
        /// <summary>
        /// Only one attack coroutine is kept. Every animation change stops it first so that a
        /// pending return to wait cannot override the new animation.
        /// </summary>
        private Coroutine attackAnimeCoroutine = null;

        public void AttachUnit(BattleUnit unit,BattleUnitData battleUnitData)
        {
            // ユニットがすでにセットされていたら削除する
            if(currentUnit != null)
            {
                // Unity defers the Destroy to the end of the frame, but the reference is cleared
                // at once.
                Destroy(currentUnit.gameObject);
                currentUnit = null;
            }

            // ユニットをアタッチ
            this.currentUnit = unit;
            unit.transform.SetParent(transform);
            unit.Init(TeamType.Enemy, battleUnitData);

            // Textureをアタッチ
            unit.AttachTexture(AssetLoader.I.GetAsset<Texture>(battleUnitData.UnitTextureRID));

            unit.Skeleton.Init(TeamType.Player, battleUnitData);

            // 反転なしで
            unit.Skeleton.SetFlipX(false);

            // ユニットの情報をセット
            unit.Skeleton.SetUnitData(battleUnitData);
            
            // 位置初期化
            unit.transform.localPosition = Vector3.zero;
            // Resets position and scale under the new parent so the unit sits at this object's
            // origin.
            unit.transform.localScale = Vector3.one;

            // 待機アニメ
            PlayWaitAnime();
        }

        /// <summary>
        /// 次のアニメを再生
        /// </summary>
        public void PlayNextAnime()
        {
            if(currentUnit == null)
            {
                return;
            }

            // Steps to the next value and wraps: from Attack (2) the step gives 3, which is above
            // Max, so it goes back to Wait (0).
            currentAnime = currentAnime + 1;
            if (currentAnime > AnimeType.Max)
            {
                currentAnime = AnimeType.Wait;
            }

            PlayAnime(currentAnime);
        }

        /// <summary>
        /// アニメを再生
        /// </summary>
        public void PlayAnime(AnimeType type)
        {
            // Values other than Wait, Move and Attack do nothing.
            switch(type)
            {
                case AnimeType.Wait:
                    PlayWaitAnime();
                    break;
                case AnimeType.Move:
                    PlayMoveAnime();
                    break;
                case AnimeType.Attack:
                    PlayAttackAnime();
                    break;
            }
        }

        /// <summary>
        /// 待機アニメを再生
        /// </summary>
        private void PlayWaitAnime()
        {
            // Records the animation first so that PlayNextAnime continues from here.
            currentAnime = AnimeType.Wait;
            StopAttackAnime();
            currentUnit.Skeleton.PlayWaitAnime();
        }

        /// <summary>
        /// 移動アニメを再生
        /// </summary>
        private void PlayMoveAnime()
        {
            currentAnime = AnimeType.Move;
            StopAttackAnime();
            currentUnit.Skeleton.PlayMoveAnime();
        }

        /// <summary>
        /// 攻撃アニメを再生
        /// </summary>
        private void PlayAttackAnime()
        {
            currentAnime = AnimeType.Attack;
            StopAttackAnime();
            attackAnimeCoroutine = StartCoroutine(ProcAttackAnime());
            
        }

        /// <summary>
        /// 攻撃アニメの処理
        /// </summary>
        private IEnumerator ProcAttackAnime()
        {
            // Plays the attack over AttackDuration seconds and waits the same time before the wait
            // animation starts; for a duration of 1.5, it starts 1.5 seconds later.
            currentUnit.Skeleton.PlayAttackAnime(currentUnit.UnitData.AttackDuration, 1);

            yield return new WaitForSeconds(currentUnit.UnitData.AttackDuration);

            // Going through PlayWaitAnime also clears attackAnimeCoroutine and resets currentAnime
            // to Wait.
            PlayWaitAnime();
        }

        /// <summary>
        /// 攻撃アニメを停止
        /// </summary>
        private void StopAttackAnime()
        {
            if (attackAnimeCoroutine == null)
            {
                return;
            }

            // Clearing the handle lets the next check see that no attack is running.
            StopCoroutine(attackAnimeCoroutine);
            attackAnimeCoroutine = null;
        }
    }
}
