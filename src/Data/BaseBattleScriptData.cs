using Framework;
using Project.Define;

namespace Project.Data
{
    /// <summary>
    /// バトルパートのスクリプト情報基底クラス
    /// </summary>
    public abstract class BaseBattleScriptData
    {
        /// <summary>
        /// コマンド
        /// </summary>
        public enum Command
        {
            /// <summary>
            /// 無
            /// </summary>
            None = 0000,

            /// <summary>
            /// ユニット出現
            /// </summary>
            UnitAppear = 1000,

            /// <summary>
            /// プレイヤー弾き飛ばす
            /// </summary>
            PlayerKnockBack = 3000,

            /// <summary>
            /// キャラクタースキル
            /// </summary>
            CharacterSkill = 4000,

            /// <summary>
            /// BGMの変更
            /// </summary>
            ChangeBGM = 5000,
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="command">コマンド</param>
        /// <param name="elapsed">経過時間</param>
        /// <param name="unitId">ユニットID</param>
        /// <param name="skillId">スキルID</param>
        /// <param name="level">レベル</param>
        /// <param name="isOverride">上書き判定</param>
        public BaseBattleScriptData(Command command, float elapsed, int unitId, int skillId, int level, bool isOverride)
        {
            // Shared fields for both routine types are set once here; the private setters keep a
            // loaded entry read-only.
            ScriptCommand = command;
            Elapsed = elapsed;
            UnitID = unitId;
            SkillID = skillId;
            Level = level;
            IsOverride = isOverride;
        }

        /// <summary>
        /// 処理を行うコマンド
        /// </summary>
        public Command ScriptCommand { get; private set; }
        /// <summary>
        /// 経過時間
        /// </summary>
        public float Elapsed { get; private set; }
        /// <summary>
        /// キャラクターID
        /// </summary>
        public int UnitID { get; private set; }
        /// <summary>
        /// スキルID
        /// </summary>
        public int SkillID { get; private set; }
        /// <summary>
        /// レベル
        /// </summary>
        public int Level { get; private set; }
        /// <summary>
        /// 上書き判定
        /// </summary>
        public bool IsOverride { get; private set; }
    }
}
