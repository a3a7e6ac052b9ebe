/*
 * A card that only stores the reward data it is given, for later reading through RewardData.
 */
using Project.Data;

namespace Project.UI
{
    public sealed class RewardCard : BaseCard<RewardData>
    {
        public RewardData RewardData { get; private set; } = null;

        public override void ApplyParam(RewardData param)
        {
            RewardData = param;
        }
    }
}
