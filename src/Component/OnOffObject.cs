/*
 * Switches between two objects so that onObject is active when IsOn is true and offObject is
 * active when it is false.
 */
using UnityEngine;

namespace Project.Component
{
    /// <summary>
    /// ON/OFF可能なオブジェクト
    /// </summary>
    public sealed class OnOffObject : MonoBehaviour
    {
        /// <summary>
        /// ONかどうか
        /// </summary>
        public bool IsOn
        {
            get { return isOn; }
            set
            {
                isOn = value;
                // Setting the value, even to the value it already has, reapplies both SetActive
                // calls.
                onObject.SetActive(isOn);
                offObject.SetActive(!isOn);
            }
        }

        private void Awake()
        {
            // Applies the inspector's starting value so both objects match isOn from the start.
            IsOn = isOn;
        }

        /// <summary>
        /// ON状態のオブジェクト
        /// </summary>
        [SerializeField] private GameObject onObject = default;

        /// <summary>
        /// OFF状態のオブジェクト
        /// </summary>
        [SerializeField] private GameObject offObject = default;

        /// <summary>
        /// ON/OFFの状態
        /// </summary>
        [SerializeField] private bool isOn = true;
    }
}
