/*
 * Owns every battle unit of both teams. It spawns units from BattleUnitData on staggered
 * coroutines, runs their per-frame updates and removes the ones that report done, applies
 * team-wide status effects and knockbacks, and answers position queries such as the front line or
 * the units in a range. Each team has a unit list and a damage-collider list, and the collider
 * list also holds that team's base, which Setup adds. Setup must run before any spawn or
 * front-line query, since BattleLine is read through the stored BattleScene.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using Framework;
using Project.Common;
using Project.UI;
using System;
using Project.Data;
using Project.Scene;

namespace Project.App.Battle
{
    public sealed class UnitManager : MonoBehaviour
    {
        /// <summary>
        /// Every IDefender on the player side: the player base added in Setup plus each spawned
        /// player unit. It is kept in step with playerBattleUnitList by the spawn and UpdateUnit
        /// code.
        /// </summary>
        public List<IDefender> PlayerDamageColliderList { get; private set; } = new List<IDefender>();
        /// <summary>
        /// Enemy-side counterpart: the enemy base plus each spawned enemy unit.
        /// </summary>
        public List<IDefender> EnemyDamageColliderList { get; private set; } = new List<IDefender>();

        [SerializeField]
        List<BattleUnit> playerBattleUnitList;
        [SerializeField]
        List<BattleUnit> enemyBattleUnitList;
        /// <summary>
        /// Returns the list field itself, so callers see units as they are added and removed.
        /// </summary>
        public List<BattleUnit> EnemyUnitList => enemyBattleUnitList;

        /// <summary>
        /// Invoked when any spawned enemy unit dies; it is set through OnKilledEnemyUnit.
        /// </summary>
        Action onKilledEnemyUnit;

        /// <summary>
        /// Prefabs loaded from Resources, cached by prefab name so each one is loaded only once.
        /// </summary>
        Dictionary<string, GameObject> prefabList = new Dictionary<string, GameObject>();

        /// <summary>
        /// Cleared by SetCantBeSummoned and never set back to true here; spawn coroutines check it
        /// after their delay.
        /// </summary>
        bool isCanBeSummoned = true;

        BattleScene battleScene;
        /// <summary>
        /// Read through battleScene, so it is only valid after Setup.
        /// </summary>
        private BattleLine BattleLine => battleScene.BattleField.BattleLine;

        /// <summary>
        /// Stops all later spawns, including ones already scheduled and still waiting on their
        /// delay.
        /// </summary>
        public void SetCantBeSummoned()
        {
            isCanBeSummoned = false;
        }

        public void Setup(BattleScene battleScene)
        {
            this.battleScene = battleScene;
            EnemyDamageColliderList.Add(battleScene.BattleField.EnemyBase);
            PlayerDamageColliderList.Add(battleScene.BattleField.PlayerBase);
        }

        /// <summary>
        /// Player units are updated before enemy units on each call.
        /// </summary>
        public void UpdateUnit()
        {
            UpdateUnit(playerBattleUnitList, PlayerDamageColliderList);
            UpdateUnit(enemyBattleUnitList, EnemyDamageColliderList);
        }

        /// <summary>
        /// Creates one player unit at the origin with only a team set, keeps it for a single frame,
        /// and then destroys it; its prefab remains in prefabList afterwards. It must be run as a
        /// coroutine for the wait and the destroy to happen.
        /// </summary>
        public IEnumerator InstantiateFirstUnit(int unitId)
        {
            var unitMasterData = SingletonMonoBehaviour<DataManager>.I.MasterUnit.Get(unitId);
            var unitMasterResourceData = SingletonMonoBehaviour<DataManager>.I.MasterUnitResource.Get(unitId);
            var unitMasterTypeData = SingletonMonoBehaviour<DataManager>.I.MasterUnitType.Get(unitMasterData.UnitTypeID);

            var unitObj = Instantiate(GetUnitPrefab(unitMasterTypeData.PrefabName));
            var unit = unitObj.GetComponent<BattleUnit>();
            unit.Init(TeamType.Player);
            unit.AttachTexture(SingletonMonoBehaviour<AssetLoader>.I.GetAsset<Texture>(unitMasterResourceData.UnitTextureRID));
            unit.transform.position = Vector3.zero;
            yield return null;

            Destroy(unitObj);
        }

        /// <summary>
        /// Schedules data.UnitNum spawns, with unit i appearing after AppearInterval * i; for
        /// example, interval 0.5 and 3 units spawn at 0, 0.5 and 1.0. The first coroutine has no
        /// wait, so Unity runs it to completion inside this call and that unit exists on return.
        /// </summary>
        public void InstantiatePlayerUnit(BattleUnitData data, UIManager uiManager)
        {
            float interval = data.AppearInterval;

            for (var i = 0; i < data.UnitNum; i++)
            {
                StartCoroutine(ProcInstantiatePlayerUnit(data, uiManager, interval * i));
            }
        }

        //任意の出現時間の後に出現させる
        IEnumerator ProcInstantiatePlayerUnit(BattleUnitData data, UIManager uiManager, float interval)
        {
            // A zero or negative delay skips the wait entirely.
            if(0 < interval)
            {
                yield return new WaitForSeconds(interval);
            }

            // Checked after the wait, so a stop issued during the delay still cancels this unit.
            if(isCanBeSummoned == false)
            {
                yield break;
            }

            var unitObj = Instantiate(GetUnitPrefab(data.PrefabName));
            var unit = unitObj.GetComponent<BattleUnit>();

            // The lane is picked when the unit actually appears, using the lane counts at that
            // moment.
            int battleLineIdx = GetPlayerBattleLineIdx(this.BattleLine);
            unit.Init(TeamType.Player, battleScene, this.BattleLine, battleLineIdx, data, this, uiManager.InstantiateUnitStatusView());
            unit.AttachTexture(SingletonMonoBehaviour<AssetLoader>.I.GetAsset<Texture>(data.UnitTextureRID));
            unit.transform.position = BattleLine.GetPlayerUnitSpawnTransform(battleLineIdx).position;

            // Added to both lists; UpdateUnit later removes it from both together.
            playerBattleUnitList.Add(unit);
            PlayerDamageColliderList.Add(unit);
        }

        /// <summary>
        /// Same scheduling as InstantiatePlayerUnit, but for the enemy team.
        /// </summary>
        public void InstantiateEnemyUnit(BattleUnitData data, UIManager uiManager)
        {
            float interval = data.AppearInterval;

            for (var i = 0; i < data.UnitNum; i++)
            {
                StartCoroutine(ProcInstantiateEnemyUnit(data, uiManager, interval * i));
            }
        }

        //任意の出現時間の後に出現させる
        IEnumerator ProcInstantiateEnemyUnit(BattleUnitData data, UIManager uiManager, float interval)
        {
            if (0 < interval)
            {
                yield return new WaitForSeconds(interval);
            }

            if (isCanBeSummoned == false)
            {
                yield break;
            }

            var unitObj = Instantiate(GetUnitPrefab(data.PrefabName));
            var unit = unitObj.GetComponent<BattleUnit>();

            // Enemy lanes are balanced separately from player lanes.
            int battleLineIdx = GetEnemyBattleLineIdx(this.BattleLine);
            unit.Init(TeamType.Enemy, battleScene, this.BattleLine, battleLineIdx, data, this, uiManager.InstantiateUnitStatusView());
            unit.AttachTexture(SingletonMonoBehaviour<AssetLoader>.I.GetAsset<Texture>(data.UnitTextureRID));
            unit.transform.position = BattleLine.GetEnemyUnitSpawnTransform(battleLineIdx).position;

            // The lambda reads onKilledEnemyUnit only when the unit dies, so a listener set after
            // spawning is still called.
            unit.OnDead(() =>
            {
                onKilledEnemyUnit?.Invoke();
            });

            enemyBattleUnitList.Add(unit);
            EnemyDamageColliderList.Add(unit);
        }

        /// <summary>
        /// Applies the same knockback distance and duration from MasterBattleConfig to every unit
        /// of the given team.
        /// </summary>
        public void KnockBackToTargetTeamAllUnit(TeamType teamType)
        {
            var unitList = teamType == TeamType.Player ? playerBattleUnitList : enemyBattleUnitList;

            foreach (var unit in unitList)
            {
                unit.KnockBack(
                    SingletonMonoBehaviour<DataManager>.I.MasterBattleConfig.AllKnockBackMoveDistance,
                    SingletonMonoBehaviour<DataManager>.I.MasterBattleConfig.AllKnockBackDuration);
            }
        }

        /// <summary>
        /// The heal per tick is computed for each unit and truncated: LifeMax 800 with recoveryRate
        /// 0.025 gives 20. Like the other team-wide methods, this affects only units in the list
        /// right now; units spawned later get nothing.
        /// </summary>
        public void AddRegenerationStatusEffectToTargetTeamAllUnit(TeamType teamType, float duration, float interval, float recoveryRate, int effectRid, int seRid)
        {
            var unitList = teamType == TeamType.Player ? playerBattleUnitList : enemyBattleUnitList;

            foreach (var unit in unitList)
            {
                var val = unit.LifeMax * recoveryRate;
                unit.AddStatusEffect(new RegenerationStatusEffect(duration, interval, (int)val, seRid), effectRid);
            }
        }

        /// <summary>
        /// Uses the same per-unit sizing as regeneration: LifeMax 1000 with damageRate 0.025 gives
        /// 25 damage per tick, and any result below 1 truncates to 0.
        /// </summary>
        public void AddDamageOfTimeStatusEffectToTargetTeamAllUnit(TeamType teamType, float duration, float interval, float damageRate, int effectRid, int seRid)
        {
            var unitList = teamType == TeamType.Player ? playerBattleUnitList : enemyBattleUnitList;

            foreach (var unit in unitList)
            {
                var val = unit.LifeMax * damageRate;
                unit.AddStatusEffect(new DamageOfTimeStatusEffect(duration, interval, (int)val, seRid), effectRid);
            }
        }

        /// <summary>
        /// Gives each current unit a power-up status effect, with effectRid shown on the unit.
        /// </summary>
        public void AddPowerUpStatusEffectToTargetTeamAllUnit(TeamType teamType, float duration, float rate, int effectRid)
        {
            var unitList = teamType == TeamType.Player ? playerBattleUnitList : enemyBattleUnitList;

            foreach (var unit in unitList)
            {
                unit.AddStatusEffect(new PowerUpStatusEffect(duration, rate, BaseStatusEffect.ActivationTag.None), effectRid);
            }
        }

        public void AddAttackSpeedUpStatusEffectToTargetTeamAllUnit(TeamType teamType, float duration, float rate, int effectRid)
        {
            var unitList = teamType == TeamType.Player ? playerBattleUnitList : enemyBattleUnitList;

            foreach (var unit in unitList)
            {
                unit.AddStatusEffect(new AttackSpeedUpStatusEffect(duration, rate, BaseStatusEffect.ActivationTag.None), effectRid);
            }
        }

        /// <summary>
        /// No effect id is passed for the move-speed, critical-rate and speed-down effects below,
        /// so these effects have no visual of their own.
        /// </summary>
        public void AddMoveSpeedUpStatusEffectToTargetTeamAllUnit(TeamType teamType, float duration, float rate)
        {
            var unitList = teamType == TeamType.Player ? playerBattleUnitList : enemyBattleUnitList;

            foreach (var unit in unitList)
            {
                unit.AddStatusEffect(new MoveSpeedUpStatusEffect(duration, rate, BaseStatusEffect.ActivationTag.None));
            }
        }

        public void AddCriticalRateUpStatusEffectToTargetTeamAllUnit(TeamType teamType, float duration, float rate)
        {
            var unitList = teamType == TeamType.Player ? playerBattleUnitList : enemyBattleUnitList;

            foreach (var unit in unitList)
            {
                unit.AddStatusEffect(new CritialRateUpStatusEffect(duration, rate));
            }
        }

        public void AddAttackSpeedDownStatusEffectToTargetTeamAllUnit(TeamType teamType, float duration, float rate)
        {
            var unitList = teamType == TeamType.Player ? playerBattleUnitList : enemyBattleUnitList;

            foreach (var unit in unitList)
            {
                unit.AddStatusEffect(new AttackSpeedDownStatusEffect(duration, rate));
            }
        }

        public void AddMoveSpeedDownStatusEffectToTargetTeamAllUnit(TeamType teamType, float duration, float rate)
        {
            var unitList = teamType == TeamType.Player ? playerBattleUnitList : enemyBattleUnitList;

            foreach (var unit in unitList)
            {
                unit.AddStatusEffect(new MoveSpeedDownStatusEffect(duration, rate));
            }
        }

        /// <summary>
        /// Each unit gets its own effect object, which is handed to its InvincibleStatusEffect.
        /// </summary>
        public void AddInvincibleStatusEffectToTargetTeamAllUnit(TeamType teamType, float duration, int effectRid)
        {
            var unitList = teamType == TeamType.Player ? playerBattleUnitList : enemyBattleUnitList;

            foreach (var unit in unitList)
            {
                var effectObj = unit.InstantiateEffect(effectRid, true);
                unit.AddStatusEffect(new InvincibleStatusEffect(duration, effectObj));
            }
        }

        /// <summary>
        /// Follows the same pattern as the invincible effect: each unit's debuff object is passed
        /// into its FreezeStatusEffect.
        /// </summary>
        public void AddFreezeStatusEffectToTargetTeamAllUnit(TeamType teamType, float duration, int effectRid)
        {
            var unitList = teamType == TeamType.Player ? playerBattleUnitList : enemyBattleUnitList;

            foreach (var unit in unitList)
            {
                var effectObj = unit.InstantiateEffect(effectRid, true);
                unit.AddStatusEffect(new FreezeStatusEffect(duration, effectObj));
            }
        }

        //指定のチームの一番前の座標を返す
        public float GetFrontLinePos(TeamType teamType)
        {
            // For the player the front is the largest x, and for the enemy the smallest x. The
            // search starts from lane 0's spawn x, so the result never falls behind that point.
            // For example, a player spawn x of -8 with units at -5 and -2 returns -2, and with no
            // units it returns -8. Any other TeamType returns 0.
            float frontLinePos = 0;

            switch (teamType)
            {
                case TeamType.Player:
                    frontLinePos = BattleLine.GetPlayerUnitSpawnTransform(0).position.x;
                    foreach (var unit in playerBattleUnitList)
                    {
                        if (frontLinePos < unit.transform.position.x)
                        {
                            frontLinePos = unit.transform.position.x;
                        }
                    }
                    break;

                case TeamType.Enemy:
                    frontLinePos = BattleLine.GetEnemyUnitSpawnTransform(0).position.x;
                    foreach (var unit in enemyBattleUnitList)
                    {
                        if (unit.transform.position.x < frontLinePos)
                        {
                            frontLinePos = unit.transform.position.x;
                        }
                    }
                    break;
            }

            return frontLinePos;
        }

        /// <summary>
        /// Runs the same search as GetFrontLinePos but returns the unit. The result is null when no
        /// unit is strictly past lane 0's spawn x, including when the team has no units.
        /// </summary>
        public BattleUnit GetFrontLineUnit(TeamType teamType)
        {
            float frontLinePos = 0;
            BattleUnit frontLineUnit = null;

            switch (teamType)
            {
                case TeamType.Player:
                    frontLinePos = BattleLine.GetPlayerUnitSpawnTransform(0).position.x;
                    foreach (var unit in playerBattleUnitList)
                    {
                        if (frontLinePos < unit.transform.position.x)
                        {
                            frontLinePos = unit.transform.position.x;
                            frontLineUnit = unit;
                        }
                    }
                    break;

                case TeamType.Enemy:
                    frontLinePos = BattleLine.GetEnemyUnitSpawnTransform(0).position.x;
                    foreach (var unit in enemyBattleUnitList)
                    {
                        if (unit.transform.position.x < frontLinePos)
                        {
                            frontLinePos = unit.transform.position.x;
                            frontLineUnit = unit;
                        }
                    }
                    break;
            }

            return frontLineUnit;
        }

        /// <summary>
        /// Returns a new list of the team's units whose DamageCollider.IsHit reports true for the
        /// interval center minus range to center plus range; for example, center 3 and range 1.5
        /// test 1.5 to 4.5. Bases are not included, since only the unit lists are searched.
        /// </summary>
        public List<BattleUnit>GetTargetTeamUnit(TeamType teamType, float center, float range)
        {
            var list = new List<BattleUnit>();

            var teamUnitList = teamType == TeamType.Player ? playerBattleUnitList : enemyBattleUnitList;
            var rangeMin = center - range;
            var rangeMax = center + range;

            for (var i = 0; i < teamUnitList.Count; i++)
            {
                var unit = teamUnitList[i];
                if (unit.DamageCollider.IsHit(rangeMin, rangeMax) == true)
                {
                    list.Add(unit);
                }
            }

            return list;
        }

        /// <summary>
        /// Picks a lane with the fewest player units, breaking ties at random.
        /// </summary>
        private int GetPlayerBattleLineIdx(BattleLine battleLine)
        {
            var line = new int[battleLine.LineNum];
            for (var i = 0; i < line.Length; i++)
            {
                line[i] = playerBattleUnitList.Count(x => x.BattleLineIdx == i);
            }

            var minCount = int.MaxValue;
            for (var i = 0; i < line.Length; i++)
            {
                if (line[i] < minCount)
                {
                    minCount = line[i];
                }
            }

            // Example: three lanes holding 2, 1 and 1 units give minCount 1 and candidates 1 and
            // 2. Random.Range with int bounds excludes the upper bound, so each candidate is
            // equally likely.
            var tempList = new List<int>();
            for (var i = 0; i < line.Length; i++)
            {
                if (line[i] == minCount)
                {
                    tempList.Add(i);
                }
            }

            return tempList[UnityEngine.Random.Range(0, tempList.Count)];
        }

        /// <summary>
        /// Same lane balancing, counted over enemy units.
        /// </summary>
        private int GetEnemyBattleLineIdx(BattleLine battleLine)
        {
            var line = new int[battleLine.LineNum];
            for (var i = 0; i < line.Length; i++)
            {
                line[i] = enemyBattleUnitList.Count(x => x.BattleLineIdx == i);
            }

            var minCount = int.MaxValue;
            for (var i = 0; i < line.Length; i++)
            {
                if (line[i] < minCount)
                {
                    minCount = line[i];
                }
            }

            var tempList = new List<int>();
            for (var i = 0; i < line.Length; i++)
            {
                if (line[i] == minCount)
                {
                    tempList.Add(i);
                }
            }

            return tempList[UnityEngine.Random.Range(0, tempList.Count)];
        }

        /// <summary>
        /// Returns 0 for any TeamType other than Player or Enemy.
        /// </summary>
        public int GetTargetTeamUnitCount(TeamType teamType)
        {
            switch (teamType)
            {
                case TeamType.Player: return playerBattleUnitList.Count;
                case TeamType.Enemy: return enemyBattleUnitList.Count;
            }
            return 0;
        }

        /// <summary>
        /// Calls each unit's UpdateUnit. A true result means the unit is finished, so it is taken
        /// out of the collider list, its GameObject is destroyed and its list entry is removed.
        /// </summary>
        void UpdateUnit(List<BattleUnit> unitList, List<IDefender> colliderList)
        {
            for(var i = 0; i < unitList.Count; i++)
            {
                var unit = unitList[i];
                if(unit.UpdateUnit() == true)
                {
                    colliderList.Remove(unit);
                    Destroy(unit.gameObject);

                    unitList.RemoveAt(i);
                    // Steps back after RemoveAt so the unit that shifted into slot i is not
                    // skipped.
                    i--;
                }
            }
        }

        GameObject GetUnitPrefab(string prefabName)
        {
            // The first lookup of a name loads from Resources under Battle/Unit/Prefab and stores
            // whatever that returns; later lookups reuse it.
            if (prefabList.ContainsKey(prefabName) == false)
            {
                var prefab = Resources.Load<GameObject>("Battle/Unit/Prefab/" + prefabName);
                prefabList.Add(prefabName, prefab);
            }

            return prefabList[prefabName];
        }

        public void OnKilledEnemyUnit(Action action)
        {
            // Replaces any earlier listener.
            onKilledEnemyUnit = action;
        }
    }
}
