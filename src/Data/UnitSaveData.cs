using System;

namespace Project.Data
{
    /// <summary>
    /// ユニットの保存データ
    /// </summary>
    [Serializable]
    public sealed class UnitSaveData
    {
        public UnitSaveData()
        {
            // Both construction and reuse go through Reset, so a new instance and a reset one
            // start from the same zero values.
            Reset();
        }

        public void Reset()
        {
            id = 0;
            uniqueId = 0;
            level = 0;
        }

        /// <summary>
        /// データを適用
        /// </summary>
        /// <param name="data">
        /// 適用したいデータ
        /// </param>
        public void ApplyData(UnitData data)
        {
            // Only the ID, unique ID and level are kept; any other state on the unit data is not
            // written to the save.
            id = data.ID;
            uniqueId = data.UniqueID;
            level = data.Level;
        }

        /// <summary>
        /// データID
        /// </summary>
        public int id;
        /// <summary>
        /// 一意なID
        /// </summary>
        public int uniqueId;
        /// <summary>
        /// レベル
        /// </summary>
        public int level;
    }
}
