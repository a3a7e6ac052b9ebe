/*
 * Plays a character level-up presentation in three phases that share one local completion flag.
 * First a light ball flies from the stored start position via halfPoint to endPointTransform. Next
 * the header's before-animation runs, followed by the level-up effect, whose first callback shows
 * the new level and plays the level-up voice. Finally the header's after-animation runs. Setup
 * must precede Play, and IsPlaying stays true until the last phase completes.
 */
using Framework;
using Project.Common;
using Project.UI;
using System.Collections;
using UnityEngine;

namespace Project.App.Reward
{
    /// <summary>
    /// キャラのレベルアップを示すイベント
    /// </summary>
    public sealed class RewardCharaLevelUpEvent : MonoBehaviour, Project.App.Common.IEvent
    {
        #region SerializeField

        [SerializeField] private NewHeaderView headerView = null;
        [SerializeField] private Transform endPointTransform = null;
        [SerializeField] private Project.App.Common.MoveLightBallEffect ballEffect = null;
        [SerializeField] private Project.App.Common.CharacterLevelUpEffect levelUpEffect = null;
        [SerializeField] private Transform halfPoint = null;

        #endregion

        #region 変数

        private Vector3 startBallPos;
        private int levelAfter;

        #endregion

        #region プロパティ

        public bool IsPlaying { get; private set; }

        public GameObject RootObject => gameObject;

        #endregion

        #region 初期化

        private void Awake()
        {
            // Both effects start hidden and are shown only when played.
            ballEffect.gameObject.SetActive(false);
            levelUpEffect.gameObject.SetActive(false);
        }

        #endregion

        #region 公開メソッド

        /// <summary>
        /// 事前準備
        /// </summary>
        public void Setup(Vector3 start, int after)
        {
            startBallPos = start;
            levelAfter = after;
        }

        /// <summary>
        /// 再生する
        /// </summary>
        public void Play()
        {
            IsPlaying = true;
            StartCoroutine(ProcAnime());
        }

        #endregion

        #region コルーチン

        /// <summary>
        /// 再生コルーチン
        /// </summary>
        /// <returns></returns>
        private IEnumerator ProcAnime()
        {
            var isFinishEffect = false;

            // The completion callback sets the flag that the loop below waits on.
            ballEffect.Play(startBallPos, endPointTransform, halfPoint, () => { isFinishEffect = true; }, null);

            while (isFinishEffect == false)
            {
                yield return null;
            }

            // The flag is reset between phases so the next wait is not satisfied by the previous
            // phase's completion.
            isFinishEffect = false;

            headerView.PlayLevelUpBeforeAnime(() =>
            {
                // The level-up effect starts only after the header's before-animation has
                // finished. Its second callback ends this phase.
                levelUpEffect.Play(
                    () =>
                    {
                        // The header switches to the new level partway through the effect, at the
                        // same moment the level-up voice for the current character plays.
                        headerView.ApplyCharacterLevel(levelAfter);
                        SoundManager.I.PlaySystemVoice(DataManager.I.Cache.Game.CharacterID, VoiceManager.I.GetPlayingCharacterLevelUpVoice());
                    },
                    () => { isFinishEffect = true; }
                );
            });

            while (isFinishEffect == false)
            {
                yield return null;
            }

            isFinishEffect = false;

            headerView.PlayLevelUpAfterAnime(() => { isFinishEffect = true; });

            while (isFinishEffect == false)
            {
                yield return null;
            }

            // Cleared only after the header's after-animation has reported completion.
            IsPlaying = false;
        }

        #endregion
    }
}
