/*
 * Runtime view of one unit: its master ID, a unique instance ID and a level. The constructor
 * fetches four master rows: unit, ability and resource by unit ID, and unit type by the unit row's
 * type ID. Most properties read straight from these rows, and the text properties resolve text IDs
 * through the text master on every read. Power and LifeMax are the only level-dependent stats and
 * are recomputed from per-level tables whenever SetLevel or Upgrade changes the level.
 */
using Project.Common;

namespace Project.Data
{
    public class UnitData
    {
        /// <summary>
        /// Master rows are cached once in the constructor; changing ID later through a subclass
        /// does not refresh them.
        /// </summary>
        private MasterUnit.Data masterUnitData;
        private MasterUnitAbility.Data masterAbilityData;
        private MasterUnitType.Data masterUnitType;
        private MasterUnitResource.Data masterResourceData;

        /// <summary>
        /// ID, UniqueID and Level have protected setters, so outside this class only subclasses can
        /// change them. ID is the key for every master lookup, and UniqueID is whatever the creator
        /// passes in.
        /// </summary>
        public int ID
        {
            get;
            protected set;
        }

        public int UniqueID
        {
            get;
            protected set;
        }

        public int Level
        {
            get;
            protected set;
        }

        public string Name
        {
            get
            {
                // Looked up on each read rather than stored, so no text is held in the object.
                return DataManager.I.MasterText.Get(masterUnitData.NameTextID);
            }
        }

        public string Descript
        {
            get
            {
                return DataManager.I.MasterText.Get(masterUnitData.DescriptTextID);
            }
        }

        public MasterUnit.Rarity Rarity
        {
            get
            {
                return masterUnitData.Rarity;
            }
        }

        public string RarityText
        {
            get
            {
                // Two-step lookup: the rarity master maps rarity to a text ID, then the text
                // master maps that ID to a string.
                var textId = DataManager.I.MasterUnitRarity.GetTextID(Rarity);
                return DataManager.I.MasterText.Get(textId);
            }
        }

        /// <summary>
        /// Virtual so a subclass can report a different cost; here it is the master row's cost.
        /// </summary>
        public virtual int Cost
        {
            get
            {
                return masterUnitData.Cost;
            }
        }

        /// <summary>
        /// Power and LifeMax are set only by SetLevel, from the per-level power and life tables.
        /// </summary>
        public int Power
        {
            get;
            private set;
        }

        // ユニットの体力.
        public int LifeMax
        {
            get;
            private set;
        }
      
        // ユニットが反応する範囲.
        public float SeekRange
        {
            // The range, timing, speed and count properties from here on are direct reads from the
            // unit master row and do not depend on level.
            get { return masterUnitData.SeekRange; }
        }

        // 攻撃を与える対象の種類.
        public MasterUnit.RangeType RangeType
        {
            get { return masterUnitData.RangeType; }
        }

        // 攻撃対象の種類のテキスト.
        public string RangeTypeText
        {
            get
            {
                // Same two-step lookup as RarityText, using the range type master.
                var textId = DataManager.I.MasterUnitRangeType.GetTextID(RangeType);
                return DataManager.I.MasterText.Get(textId);
            }
        }

        // 攻撃の種類
        public MasterUnit.AttackType AttackType
        {
            get { return masterUnitData.AttackType; }
        }

        // 攻撃種類のテキスト
        public string AttackTypeText
        {
            get
            {
                // Same pattern, using the attack type master.
                var textId = DataManager.I.MasterUnitAttackType.GetTextID(AttackType);
                return DataManager.I.MasterText.Get(textId);
            }    
        }

        // 攻撃が可能な最大範囲.
        public float AttackRange
        {
            get { return masterUnitData.AttackRange; }
        }

        // 攻撃モーションに入る前の待機.
        public float AttackBeforeInterval
        {
            get { return masterUnitData.AttackBeforeInterval; }
        }

        // 攻撃モーションの再生時間.
        public float AttackDuration
        {
            get { return masterUnitData.AttackDuration; }
        }
        // 攻撃モーション後の隙.
        public float AttackAfterInterval
        {
            get { return masterUnitData.AttackAfterInterval; }
        }

        // ユニットの移動速度.
        public float MoveSpeed
        {
            get { return masterUnitData.MoveSpeed; }
        }

        // クリティカル発生確率.
        public float CriticalRate
        {
            get { return masterUnitData.CriticalRate; }
        }

        // 配置されるユニットの数.
        public int UnitNum
        {
            get { return masterUnitData.UnitNum; }
        }

        // 召喚されたユニットが配置可能になるまでの時間間隔.
        public float AppearInterval
        {
            get { return masterUnitData.AppearInterval; }
        }

        /// <summary>
        /// Shot heights and bullet speed also come unchanged from the unit master row.
        /// </summary>
        public float ShootStartHeight
        {
            get { return masterUnitData.ShootStartHeight; }
        }

        public float ShootHeightMin
        {
            get { return masterUnitData.ShootHeightMin; }
        }

        public float ShootHeightMax
        {
            get { return masterUnitData.ShootHeightMax; }
        }

        public float BulletSpeed
        {
            get { return masterUnitData.BulletSpeed; }
        }

        public MasterUnit.SpeedType AttackSpeedType
        {
            get { return masterUnitData.AttackSpeedType; }
        }

        public string AttackSpeedTypeText
        {
            get
            {
                // Attack and move speed types share the speed type master for their display text.
                var textId = DataManager.I.MasterUnitSpeedType.GetTextID(AttackSpeedType);
                return DataManager.I.MasterText.Get(textId);
            }
        }

        public MasterUnit.SpeedType MoveSpeedType
        {
            get { return masterUnitData.MoveSpeedType; }
        }

        public string MoveSpeedTypeText
        {
            get
            {
                var textId = DataManager.I.MasterUnitSpeedType.GetTextID(MoveSpeedType);
                return DataManager.I.MasterText.Get(textId);
            }
        }

        /// <summary>
        /// Each ability slot (summon, move, attack, defense, disappear, other) exposes an ability
        /// ID and a parameter ID, both read from the unit ability row fetched by unit ID.
        /// </summary>
        public int SummonAbilityID
        {
            get
            {
                return masterAbilityData.SummonAbilityID;
            }
        }

        public int SummonAbilityParamID
        {
            get
            {
                return masterAbilityData.SummonAbilityParamID;
            }
        }

        public int MoveAbilityID
        {
            get
            {
                return masterAbilityData.MoveAbilityID;
            }
        }

        public int MoveAbilityParamID
        {
            get
            {
                return masterAbilityData.MoveAbilityParamID;
            }
        }

        public int AttackAbilityID
        {
            get
            {
                return masterAbilityData.AttackAbilityID;
            }
        }

        public int AttackAbilityParamID
        {
            get
            {
                return masterAbilityData.AttackAbilityParamID;
            }
        }

        public int DefenseAbilityID
        {
            get
            {
                return masterAbilityData.DefenseAbilityID;
            }
        }

        public int DefenseAbilityParamID
        {
            get
            {
                return masterAbilityData.DefenseAbilityParamID;
            }
        }

        public int DisappearAbilityID
        {
            get
            {
                return masterAbilityData.DisappearAbilityID;
            }
        }

        public int DisappearAbilityParamID
        {
            get
            {
                return masterAbilityData.DisappearAbilityParamID;
            }
        }

        public int OtherAbilityID
        {
            get
            {
                return masterAbilityData.OtherAbilityID;
            }
        }

        public int OtherAbilityParamID
        {
            get
            {
                return masterAbilityData.OtherAbilityParamID;
            }
        }

        public string PrefabName
        {
            get
            {
                // The prefab and the summon, hit and death effects come from the unit type row, so
                // every unit sharing a type ID gets the same values.
                return masterUnitType.PrefabName;
            }
        }

        public int SummonEffectRID
        {
            get
            {
                return masterUnitType.SummonEffectRID;
            }
        }

        public int HitEffectRID
        {
            get
            {
                return masterUnitType.HitEffectRID;
            }
        }

        public int DeathEffectRID
        {
            get
            {
                return masterUnitType.DeathEffectRID;
            }
        }

        public int CardImageRID
        {
            get
            {
                // Images, skin, animation names and attack effect resources come from the resource
                // row keyed by unit ID.
                return masterResourceData.CardImageRID;
            }
        }

        public int UnitTextureRID
        {
            get
            {
                return masterResourceData.UnitTextureRID;
            }
        }

        public string SkinName
        {
            get
            {
                return masterResourceData.SkinName;
            }
        }

        public string WaitAnimeName
        {
            get
            {
                return masterResourceData.WaitAnimeName;
            }
        }

        public string MoveAnimeName
        {
            get
            {
                return masterResourceData.MoveAnimeName;
            }
        }

        public string AttackAnimeName
        {
            get
            {
                return masterResourceData.AttackAnimeName;
            }
        }

        public string DamageAnimeName
        {
            get
            {
                return masterResourceData.DamageAnimeName;
            }
        }

        public string DeathAnimeName
        {
            get
            {
                return masterResourceData.DeathAnimeName;
            }
        }

        public string OverHeatAnimeName
        {
            get
            {
                return masterResourceData.OverHeatAnimeName;
            }
        }

        public int BulletPrefabRID
        {
            get
            {
                return masterResourceData.BulletPrefabRID;
            }
        }

        public int AttackEffectRID
        {
            get
            {
                return masterResourceData.AttackEffectRID;
            }
        }

        public int BulletEffectRID
        {
            get
            {
                return masterResourceData.BulletEffectRID;
            }
        }

        public int LandingEffectRID
        {
            get
            {
                return masterResourceData.LandingEffectRID;
            }
        }

        /// <summary>
        /// Levelアップできるか.
        /// </summary>
        public bool CanUpgrade
        {
            get
            {
                // Strictly below the level cap, so a unit at the cap cannot be upgraded.
                return (Level < Define.GameConfig.UnitLevelMax);
            }
        }

        public UnitData(int id, int uniqueId, int level)
        {
            ID = id;
            UniqueID = uniqueId;
            Level = level;

            // The unit row must be fetched first, because the unit type row is looked up by its
            // UnitTypeID.
            masterUnitData = DataManager.I.MasterUnit.Get(ID);
            masterAbilityData = DataManager.I.MasterUnitAbility.Get(ID);
            masterUnitType = DataManager.I.MasterUnitType.Get(masterUnitData.UnitTypeID);
            masterResourceData = DataManager.I.MasterUnitResource.Get(ID);

            // Level was already assigned above. SetLevel assigns it again and fills Power and
            // LifeMax, which would otherwise stay 0.
            SetLevel(level);
        }

        /// <summary>
        /// Has no bounds check, unlike Upgrade, so any level can be set; the stats are whatever the
        /// life and power tables return for that level.
        /// </summary>
        public void SetLevel(int level)
        {
            Level = level;

            // テーブルから最大HPを調べる.
            LifeMax = DataManager.I.MasterUnitLife.GetLife(ID, Level);

            // テーブルから最大パワーを調べる.
            Power = DataManager.I.MasterUnitPower.GetPower(ID, Level);
        }

        /// <summary>
        /// 強化.
        /// </summary>
        public bool Upgrade()
        {
            // At the cap this returns false and changes nothing; otherwise it raises the level by
            // one and recomputes stats. With a cap of 5, a level 4 unit goes to 5 and returns
            // true, and the next call returns false.
            if (!CanUpgrade)
            {
                return false;
            }

            SetLevel(Level + 1);

            return true;
        }
    }
}
