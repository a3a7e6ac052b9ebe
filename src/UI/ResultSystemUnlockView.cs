/*
 * Shows a system unlock notice; each OnClickOkButton call adds one more listener to its OK button.
 */
using Project.Component;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI
{
    public sealed class ResultSystemUnlockView : BaseAnimationView<int>
    {
        [SerializeField]
        private Button okButton = null;

        public void OnClickOkButton(Action action)
        {
            okButton.onClick.AddListener(() => action?.Invoke());
        }
    }
}
