/*
 * Shows the button icon for the current input type, choosing Switch, keyboard or Xbox from the
 * input manager on Awake and each time SwitchIcon is called again.
 */
namespace Project.UI
{
    using UnityEngine;
    using Framework;
    using Project.Common;

    public sealed class PlatformButtonIcon : MonoBehaviour
    {
        [SerializeField]
        private GameObject switchIcon = default;
        [SerializeField]
        private GameObject keyboardIcon = default;
        [SerializeField]
        private GameObject xboxIcon = default;

        private void Awake()
        {
            SwitchIcon();
        }

        public void SwitchIcon()
        {
            // With no InputManager (e.g. when Awake runs before it exists) the icons stay as set
            // in the prefab.
            if(InputManager.I == null)
            {
                return;
            }
            // Each icon matches one input type, so an input type that matches none of these three
            // hides all of them.
            switchIcon.SetActive(InputManager.I.InputType == InputManager.InputInterfaceType.NintendoSwitch);
            keyboardIcon.SetActive(InputManager.I.InputType == InputManager.InputInterfaceType.Other);
            xboxIcon.SetActive(InputManager.I.InputType == InputManager.InputInterfaceType.XboxController);
        }
    }
}
