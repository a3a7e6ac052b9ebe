/*
 * Drives enemy-side battle scripts from the enemy base's remaining life. Setup must supply the
 * field and base level before UpdateTime is called each frame. LoadScriptData reads a normal
 * script and a loop script and collects the distinct life thresholds of the normal one. Whenever
 * life moves into another threshold band, that band's entries are rebuilt and a BGM change may be
 * raised. The band's normal entries then play once by time stamp before its loop entries repeat.
 * Commands reach the rest of the battle only through callbacks registered with the On methods.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Project.Data;
using Framework;
using Project.Common;
using Project.Define;

using Data = Project.Data;

namespace Project.App.Battle
{
    public sealed class CombatManager : MonoBehaviour
    {
        private BattleScriptNormalRoutineData normalRoutineData = new BattleScriptNormalRoutineData();
        private BattleScriptLoopRoutineData loopRoutineData = new BattleScriptLoopRoutineData();

        private List<Data.BaseBattleScriptData> currentNormalRoutinetDataList = new List<Data.BaseBattleScriptData>();
        private List<Data.BaseBattleScriptData> currentLoopRoutineDataList = new List<Data.BaseBattleScriptData>();

        /// <summary>
        /// Distinct RemainEnemyBaseLife values in script order; the band search expects them from
        /// highest to lowest, each one being the upper edge of a band.
        /// </summary>
        private List<float> normalRoutineEnemyLifeList = new List<float>();

        /// <summary>
        /// Starting at -1, which matches no band, guarantees that the first UpdateTime starts a
        /// band.
        /// </summary>
        private int lifeListIdx = -1;
        private int baseLevel = 1;

        private float elapsed = 0f;

        /// <summary>
        /// Marks a frame on which elapsed does not advance; since windows are half-open, nothing
        /// fires on such a frame, and an entry stamped 0 fires on the following one.
        /// </summary>
        private bool isFirstFrame = true;

        private Action<BattleUnitData> onSpawnEnemy;
        private Action onActivateKnockback;
        private Action<ISkill> onActivateSkill;
        private Action<float> onChangeBGM;

        private BattleField battleField;

        private RoutineType routineType;

        private enum RoutineType
        {
            Normal,
            Loop,
        }


        public void Setup(BattleField battleField, int baseLevel)
        {
            this.battleField = battleField;
            this.baseLevel = baseLevel;
        }


        public void LoadScriptData(string normalRoutineScriptId, string loopRoutineScriptId)
        {
            normalRoutineData.Load(normalRoutineScriptId);
            loopRoutineData.Load(loopRoutineScriptId);

            for(int i=0; i<normalRoutineData.GetAll().Count; i++)
            {
                var data = normalRoutineData.GetAll()[i];
                // Repeated thresholds keep the position where they first appear.
                if (normalRoutineEnemyLifeList.Contains(data.RemainEnemyBaseLife)) { continue; }
                normalRoutineEnemyLifeList.Add(data.RemainEnemyBaseLife);
            }
        }


        public void UpdateTime()
        {
            float lifeRate = (float)battleField.EnemyBase.Life / (float)battleField.EnemyBase.LifeMax;

            // Once the base has no life left, nothing runs, including routine timing.
            if (lifeRate <= 0f) { return; }

            // Entering a new band restarts the timer and runs the normal routine first; a band
            // with no normal commands goes straight to its loop.
            if (CheckUpdateEnemyLife(lifeRate))
            {
                CheckBgmChange(lifeRate);

                UpdateRoutineDataList();

                elapsed = 0f;
                isFirstFrame = true;
                routineType = 0 < currentNormalRoutinetDataList.Count ? RoutineType.Normal : RoutineType.Loop;
            }

            // Each frame covers the window [before, elapsed), so an entry fires exactly once as
            // time passes its stamp. For example, before 1.98 and elapsed 2.01 fire an entry
            // stamped 2.0.
            var before = elapsed;

            if (!isFirstFrame)
            {
                // Scaled time, so script timing follows the game's time scale.
                elapsed += Time.deltaTime;
            }
            else
            {
                isFirstFrame = false;
            }

            switch (routineType)
            {
                case RoutineType.Normal:

                    for (int i = 0; i < currentNormalRoutinetDataList.Count; i++)
                    {
                        var data = currentNormalRoutinetDataList[i];

                        if (before <= data.Elapsed && data.Elapsed < elapsed)
                        {
                            ProcCommand(i, data);

                            // The switch happens when the entry at the last index fires, and the
                            // loop then starts from 0 with a non-advancing frame.
                            if (currentNormalRoutinetDataList.Count - 1 <= i)
                            {
                                Debug.Log("ループルーチンへ移行");
                                routineType = RoutineType.Loop;
                                elapsed = 0f;
                                isFirstFrame = true;
                            }
                        }
                    }

                    break;

                case RoutineType.Loop:

                    for (int i = 0; i < currentLoopRoutineDataList.Count; i++)
                    {
                        var data = currentLoopRoutineDataList[i];

                        if (before <= data.Elapsed && data.Elapsed < elapsed)
                        {
                            ProcCommand(i, data);

                            if (currentLoopRoutineDataList.Count - 1 <= i)
                            {
                                // ループの時はリセットして繰り返す
                                elapsed = 0f;
                                // The reset frame does not advance time, so loop entries stamped 0
                                // fire one frame after the restart.
                                isFirstFrame = true;
                                Debug.Log("ループ");
                            }
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Finds the band (lower, upper] holding lifeRate, where lower is the next threshold, or 0
        /// for the last one. With thresholds 1.0, 0.6 and 0.3, a rate of 0.5 gives index 1 and 0.2
        /// gives index 2. A rate outside every band falls back to index 0, and true is returned
        /// only when the index changes.
        /// </summary>
        private bool CheckUpdateEnemyLife(float lifeRate)
        {
            int idx = 0;

            for (int i = 0; i < normalRoutineEnemyLifeList.Count; i++)
            {
                var upper = normalRoutineEnemyLifeList[i];
                var lower = i < normalRoutineEnemyLifeList.Count - 1 ? normalRoutineEnemyLifeList[i + 1] : 0f;

                if (lower < lifeRate && lifeRate <= upper)
                {
                    idx = i;
                    break;
                }
            }

            if (lifeListIdx != idx)
            {
                lifeListIdx = idx;
                return true;
            }


            return false;
        }

        /// <summary>
        /// Picks the first ChangeBGM entry in script order whose threshold is at or above the
        /// current rate, and passes that entry's Elapsed value to the callback; there is at most
        /// one call per band change.
        /// </summary>
        private void CheckBgmChange(float lifeRate)
        {
            for(int i=0; i<normalRoutineData.GetAll().Count; i++)
            {
                var data = normalRoutineData.GetAll()[i];

                if (data.RemainEnemyBaseLife < lifeRate) { continue; }
                if (data.ScriptCommand != Data.BaseBattleScriptData.Command.ChangeBGM) { continue; }

                onChangeBGM?.Invoke(data.Elapsed);
                break;
            }
        }


        /// <summary>
        /// Keeps the normal entries whose threshold equals the current band's and skips
        /// Command.None. Skipped entries still count toward the loop ID, where the last positive
        /// LoopRoutineID wins. Without a loop ID, the loop list stays empty.
        /// </summary>
        private void UpdateRoutineDataList()
        {
            currentNormalRoutinetDataList.Clear();
            currentLoopRoutineDataList.Clear();

            int loopId = 0;
            float remainLifeRate = normalRoutineEnemyLifeList[lifeListIdx];

            for(int i=0; i<normalRoutineData.GetAll().Count; i++)
            {
                var data = normalRoutineData.GetAll()[i];

                if (data.RemainEnemyBaseLife == remainLifeRate)
                {
                    if (0 < data.LoopRoutineID)
                    {
                        loopId = data.LoopRoutineID;
                    }

                    if (data.ScriptCommand != Data.BaseBattleScriptData.Command.None)
                    {
                        currentNormalRoutinetDataList.Add(data);
                    }
                }
            }

            if (loopId <= 0) { return; }

            for (int i = 0; i < loopRoutineData.GetAll().Count; i++)
            {
                var data = loopRoutineData.GetAll()[i];

                if (data.ID == loopId)
                {
                    if (data.ScriptCommand != Data.BaseBattleScriptData.Command.None)
                    {
                        currentLoopRoutineDataList.Add(data);
                    }
                }
            }
        }

        /// <summary>
        /// Only spawn, knockback and skill commands act here; any other command, ChangeBGM
        /// included, is ignored.
        /// </summary>
        private void ProcCommand(int idx, Data.BaseBattleScriptData data)
        {
            switch (data.ScriptCommand)
            {
                case Data.BaseBattleScriptData.Command.UnitAppear:
                    // The unique ID is the entry's index in its current list plus one, so
                    // numbering restarts for each list.
                    SpawnEnemy(idx + 1, data);
                    break;
                case Data.BaseBattleScriptData.Command.PlayerKnockBack:
                    onActivateKnockback?.Invoke();
                    break;
                case Data.BaseBattleScriptData.Command.CharacterSkill:
                    {
                        var skill = SkillFactory.CreateSkill(data.SkillID, data.Level);
                        onActivateSkill?.Invoke(skill);
                    }
                    break;
            }
        }

        private void SpawnEnemy(int uniqueId, Data.BaseBattleScriptData data)
        {
            // Script level is an offset on baseLevel, clamped to 1..UnitLevelMax; baseLevel 3 with
            // an offset of -5 gives 1.
            var lv = Mathf.Clamp(baseLevel + data.Level, 1, GameConfig.UnitLevelMax);
            onSpawnEnemy?.Invoke(new BattleUnitData(data.UnitID, uniqueId, lv, data.IsOverride));
        }

        /// <summary>
        /// Each On method replaces any earlier callback; with none set, the matching command does
        /// nothing.
        /// </summary>
        public void OnSpawnEnemy(Action<BattleUnitData> action)
        {
            onSpawnEnemy = action;
        }

        public void OnActivateKnockback(Action action)
        {
            onActivateKnockback = action;
        }

        public void OnActivateSkill(Action<ISkill> action)
        {
            onActivateSkill = action;
        }

        public void OnChangeBGM(Action<float> action)
        {
            onChangeBGM = action;
        }

        /// <summary>
        /// Collects every positive UnitID from both whole scripts, in script order and with
        /// duplicates, regardless of band.
        /// </summary>
        public List<int> GetEntryUnitIDList()
        {
            List<int> ids = new List<int>();

            foreach(var d in normalRoutineData.GetAll())
            {
                if (d.UnitID <= 0) { continue; }
                ids.Add(d.UnitID);
            }

            foreach(var d in loopRoutineData.GetAll())
            {
                if (d.UnitID <= 0) { continue; }
                ids.Add(d.UnitID);
            }

            return ids;
        }
    }
}
