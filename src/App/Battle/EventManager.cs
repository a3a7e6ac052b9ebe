/*
 * Plays full-screen battle events one at a time from a queue: start, damage and skill cut-ins,
 * win, lose and unit obtain. Each Play method appends its event and starts a coroutine. The
 * coroutines wait until no event is current, and the one that gets the turn plays the head of the
 * queue, hides it when done and calls its own onFinish. All event objects are hidden in Awake and
 * shown only while playing. Setup must run before the cut-ins play so that they know both
 * characters and bases.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Project.App.Common;

namespace Project.App.Battle
{
    public sealed class EventManager : MonoBehaviour
    {
        [SerializeField] private BattleStartCameraEvent battleStartCameraEvent;
        [SerializeField] private BattleStartEvent battleStartEvent;
        [SerializeField] private BattleMiddleDamageCutinEvent playerMiddleDamageCutinEvent;
        [SerializeField] private BattleMiddleDamageCutinEvent enemyMiddleDamageCutinEvent;
        [SerializeField] private BattleLargeDamageCutinEvent playerLargeDamageCutinEvent;
        [SerializeField] private BattleLargeDamageCutinEvent enemyLargeDamageCutinEvent;
        [SerializeField] private BattleSkillCutinEvent playerSkillCutinEvent;
        [SerializeField] private BattleSkillCutinEvent enemySkillCutinEvent;
        [SerializeField] private BattleWinEvent battleWinEvent;
        [SerializeField] private BattleLoseEvent battleLoseEvent;
        [SerializeField] private UnitObtainEvent unitObtainEvent;

        /// <summary>
        /// True while anything is queued, including events not yet started, because an event leaves
        /// the list only after it finishes.
        /// </summary>
        public bool IsPlaying { get { return eventList.Count > 0; } }

        private List<IEvent> eventList = new List<IEvent>();
        /// <summary>
        /// Non-null while an event plays; this holds every other waiting coroutine back.
        /// </summary>
        private IEvent currentEvent = null;

        private void Awake()
        {
            battleStartCameraEvent.gameObject.SetActive(false);
            battleStartEvent.gameObject.SetActive(false);

            playerMiddleDamageCutinEvent.gameObject.SetActive(false);
            enemyMiddleDamageCutinEvent.gameObject.SetActive(false);
            playerLargeDamageCutinEvent.gameObject.SetActive(false);
            enemyLargeDamageCutinEvent.gameObject.SetActive(false);

            playerSkillCutinEvent.gameObject.SetActive(false);
            enemySkillCutinEvent.gameObject.SetActive(false);

            battleWinEvent.gameObject.SetActive(false);
            battleLoseEvent.gameObject.SetActive(false);

            // The obtain event is hidden through its RootObject rather than through its own
            // GameObject.
            unitObtainEvent.RootObject.SetActive(false);
        }

        public void Setup(int playerCharacterId, int enemyCharacterId, BattleBase playerBase, BattleBase enemyBase)
        {
            battleStartEvent.Setup(playerCharacterId, enemyCharacterId);

            playerMiddleDamageCutinEvent.Setup(playerCharacterId, enemyCharacterId, playerBase, true);
            playerLargeDamageCutinEvent.Setup(playerCharacterId, playerBase, true);
            playerSkillCutinEvent.Setup(playerCharacterId, enemyCharacterId, true);

            enemyMiddleDamageCutinEvent.Setup(enemyCharacterId, playerCharacterId, enemyBase, false);
            enemyLargeDamageCutinEvent.Setup(enemyCharacterId, enemyBase, false);
            // With no enemy character, the enemy skill cut-in is not set up, while the enemy
            // damage cut-ins still are.
            if (enemyCharacterId <= 0) { return; }
            enemySkillCutinEvent.Setup(enemyCharacterId, playerCharacterId, false);
        }

        public void PlayBattleStartCameraEvent()
        {
            eventList.Add(battleStartCameraEvent);
            StartCoroutine(ProcEvent());
        }

        public void PlayBattleStartEvent()
        {
            eventList.Add(battleStartEvent);
            StartCoroutine(ProcEvent());
        }

        public void PlayCharacterSkillEvent(TeamType teamType, bool isPlayTurnVoice, System.Action onFinish)
        {
            // The team picks one of two shared event objects, and the turn-voice flag is set on it
            // at queue time rather than at play time.
            var evt = teamType == TeamType.Player ? playerSkillCutinEvent : enemySkillCutinEvent;
            evt.SetPlayTurnVoice(isPlayTurnVoice);

            eventList.Add(evt);
            StartCoroutine(ProcEvent(onFinish));
        }

        public void PlayBattleBaseMiddleDamageEvent(TeamType teamType, int characterId, System.Action onFinish)
        {
            var evt = teamType == TeamType.Player ? playerMiddleDamageCutinEvent : enemyMiddleDamageCutinEvent;

            eventList.Add(evt);
            StartCoroutine(ProcEvent(onFinish));
        }

        public void PlayBattleBaseLargeDamageEvent(TeamType teamType, int characterId, System.Action onFinish)
        {
            var evt = teamType == TeamType.Player ? playerLargeDamageCutinEvent : enemyLargeDamageCutinEvent;

            eventList.Add(evt);
            StartCoroutine(ProcEvent(onFinish));
        }

        public void PlayBattleWinEvent()
        {
            eventList.Add(battleWinEvent);
            StartCoroutine(ProcEvent());
        }

        public void PlayBattleLoseEvent()
        {
            eventList.Add(battleLoseEvent);
            StartCoroutine(ProcEvent());
        }

        public void PlayUnitObtainEvent(Vector3 start, int after, System.Action onFinish)
        {
            // Setup runs at queue time on the single obtain event object.
            unitObtainEvent.Setup(start, after);
            eventList.Add(unitObtainEvent);
            StartCoroutine(ProcEvent(onFinish));
        }

        /// <summary>
        /// Several of these can wait at once. The first to resume after currentEvent clears takes
        /// the head of the queue, and because it sets currentEvent immediately, the rest keep
        /// waiting. onFinish runs after the event this coroutine actually played.
        /// </summary>
        private IEnumerator ProcEvent(System.Action onFinish = null)
        {
            while(currentEvent != null)
            {
                yield return new WaitForEndOfFrame();
            }

            // A coroutine that finds the queue empty ends without calling onFinish.
            if(eventList.Count <= 0)
            {
                yield break;
            }

            currentEvent = eventList[0];
            // Shown before Play and hidden after it ends, so the event is visible only while it is
            // current.
            currentEvent.RootObject.SetActive(true);

            currentEvent.Play();
            while (currentEvent.IsPlaying)
            {
                yield return new WaitForEndOfFrame();
            }

            // Remove takes the first matching entry, which is the head taken above.
            eventList.Remove(currentEvent);
            currentEvent.RootObject.SetActive(false);
            currentEvent = null;

            onFinish?.Invoke();
        }
    }
}
