using Framework;
using System.Collections.Generic;

namespace Project.Data
{
    /// <summary>
    /// 拷問の反応設定のスクリプト情報
    /// </summary>
    public sealed class PunishmentReactionScriptData
    {

        /// <summary>
        /// データのロード
        /// </summary>
        /// <param name="fileName">
        /// ファイル名
        /// </param>
        public void Load(string fileName)
        {
            // Rows are appended in file order to any list already loaded.
            var db = new Framework.Db("Db/" + fileName);
            for (int line = 0; line < db.Count; line++)
            {
                // Columns 2, 4 and 6 hold values in thousandths paired with the reaction types in
                // columns 3, 5 and 7, so 1500 becomes 1.5; both arrays always have three entries
                // in matching order.
                Data data = new Data(
                    db.GetInt(line, 0),
                    (Parts)db.GetInt(line, 1),
                    new float[] { db.GetInt(line, 2) / 1000f, db.GetInt(line, 4) / 1000f, db.GetInt(line, 6) / 1000f },
                    new ReactionType[] { (ReactionType)db.GetInt(line, 3), (ReactionType)db.GetInt(line, 5), (ReactionType) db.GetInt(line, 7) });
                dataList.Add(data);
            }
            db.Release();
        }

        /// <summary>
        /// データの取得
        /// </summary>
        /// <param name="itemId">
        /// アイテムのID
        /// </param>
        /// <param name="parts">
        /// 部位
        /// </param>
        /// <returns>
        /// 指定のデータ
        /// </returns>
        public Data GetData(int itemId, Parts parts)
        {
            // Only the first entry matching both item and part is returned; with no match the
            // result is null.
            return dataList.Find(x => x.ItemID == itemId && x.Parts == parts);
        }

        /// <summary> データ </summary>
        private List<Data> dataList = new List<Data>();

        /// <summary>
        /// 部位
        /// </summary>
        public enum Parts
        {
            /// <summary>
            /// 未設定
            /// </summary>
            None = 0,

            /// <summary>
            /// 頭
            /// </summary>
            Head = 1,

            /// <summary>
            /// 胸
            /// </summary>
            Chest = 2,

            /// <summary>
            /// 腕
            /// </summary>
            Arm = 3,

            /// <summary>
            /// 胴
            /// </summary>
            Body = 4,

            /// <summary>
            /// 腰
            /// </summary>
            Hip = 5,

            /// <summary>
            /// 足
            /// </summary>
            Leg = 6,
        }

        /// <summary>
        /// 反応の種類
        /// </summary>
        public enum ReactionType
        {
            /// <summary>
            /// 未設定
            /// </summary>
            None = 0,

            /// <summary>
            /// 大変好感
            /// </summary>
            VeryLike = 1,

            /// <summary>
            /// 好感
            /// </summary>
            Like = 2,

            /// <summary>
            /// 嫌悪
            /// </summary>
            Dislike = 3,
        }

        /// <summary>
        /// 拷問の反応設定のスクリプト情報
        /// </summary>
        public sealed class Data
        {
            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="itemId">
            /// アイテムのID
            /// </param>
            /// <param name="parts">
            /// 部位
            /// </param>
            /// <param name="collectVal">
            /// 適正反応値
            /// </param>
            /// <param name="reaction">
            /// 反応の種類
            /// </param>
            public Data(int itemId, Parts parts, float[] collectVal, ReactionType[] reaction)
            {
                // The arrays are stored as given, so whoever holds a reference can still change
                // their contents.
                ItemID = itemId;
                Parts = parts;
                CollectVal = collectVal;
                Reaction = reaction;
            }

            /// <summary>
            /// アイテムのID
            /// </summary>
            public int ItemID { get; private set; }

            /// <summary>
            /// 部位
            /// </summary>
            public Parts Parts { get; private set; }

            /// <summary>
            /// 適正反応値
            /// </summary>
            public float[] CollectVal { get; private set; }

            /// <summary>
            /// 反応の種類
            /// </summary>
            public ReactionType[] Reaction { get; private set; }
        }
    }
}
