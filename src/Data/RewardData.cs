/*
 * Describes one granted reward: its ID, effect type, resource ID and a message text resolved from
 * the text master at construction. The first constructor carries a single value and leaves
 * UnitList null; the second carries a unit ID list and leaves Val at 0.
 */
using Project.Common;

namespace Project.Data
{
    public sealed class RewardData
    {
        public int ID
        {
            get;
            private set;
        }

        public MasterRewardCard.EffectType EffectType
        {
            get;
            private set;
        }

        public int Val
        {
            get;
            private set;
        }

        public System.Collections.Generic.List<int> UnitList
        {
            get;
            private set;
        }

        public string RID
        {
            get;
            private set;
        }

        public string Message
        {
            get;
            private set;
        }

        public RewardData(int id, MasterRewardCard.EffectType effectType, int val, string rid, int textId)
        {
            ID = id;
            EffectType = effectType;
            Val = val;
            RID = rid;
            Message = DataManager.I.MasterText.Get(textId);

            if (effectType == MasterRewardCard.EffectType.Money)
            {
                // For money rewards the text is used as a format string and the amount is
                // substituted into it, so a {0} placeholder becomes the value of Val.
                Message = string.Format(Message, Val);
            }
        }

        public RewardData(int id, MasterRewardCard.EffectType effectType, System.Collections.Generic.List<int> unitList, string rid, int textId)
        {
            ID = id;
            EffectType = effectType;
            UnitList = unitList;
            RID = rid;
            Message = DataManager.I.MasterText.Get(textId);
        }
    }
}
