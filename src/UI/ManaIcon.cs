/*
 * Toggles one inner icon object on or off while this component's own object stays active.
 */
namespace Project.UI
{
    using UnityEngine;

    public sealed class ManaIcon : MonoBehaviour
    {
        [SerializeField]
        private GameObject iconObj = default;

        public void SetActive(bool isActive)
        {
            iconObj.SetActive(isActive);
        }
    }
}
