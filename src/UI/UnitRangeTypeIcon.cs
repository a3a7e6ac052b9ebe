/*
 * Shows the icon for a unit's range type; near, middle and far each have one object, and a value
 * that matches none of them hides all three.
 */
namespace Project.UI
{
    using UnityEngine;
    using Project.Data;

    public sealed class UnitRangeTypeIcon : MonoBehaviour
    {
        [SerializeField]
        private GameObject nearIcon = default;
        [SerializeField]
        private GameObject middleIcon = default;
        [SerializeField]
        private GameObject farIcon = default;

        public void SetUnitRangeType(MasterUnit.RangeType rangeType)
        {
            nearIcon.SetActive(rangeType == MasterUnit.RangeType.Near);
            middleIcon.SetActive(rangeType == MasterUnit.RangeType.Middle);
            farIcon.SetActive(rangeType == MasterUnit.RangeType.Far);
        }
    }
}
