/*
 * Shows only the icon whose index equals the cost; a cost outside the array's range hides every
 * icon.
 */
namespace Project.UI
{
    using UnityEngine;

    public sealed class CostIcon : MonoBehaviour
    {
        [SerializeField]
        private GameObject[] iconList = default;

        public void ApplyCost(int cost)
        {
            for (int i = 0; i < iconList.Length; i++)
            {
                iconList[i].SetActive(i == cost);
            }
        }
    }
}
