/*
 * Card that only stores the given integer as its ID.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI
{
    public sealed class SimpleCard : BaseCard<int>
    {
        public override void ApplyParam(int param)
        {
            ID = param;
        }
    }
}
