/*
 * Shows which battle speed is active by enabling one of three indicator objects, controls a dark
 * background overlay, and forwards presses of the speed button to a handler the caller supplies.
 */
using System;
using Project.App.Battle;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI {
    /// <summary>
    /// バトルの速度表示
    /// </summary>
    public sealed class BattleSpeedView : MonoBehaviour {
        /// <summary>
        /// 操作可能かどうか
        /// </summary>
        public bool Interactable { set => speedChangeButton.interactable = value; }

        /// <summary>
        /// 速度変更ボタン
        /// </summary>
        [SerializeField]
        private Button speedChangeButton;

        /// <summary>
        /// 等速のオブジェクト
        /// </summary>
        [SerializeField]
        private GameObject normalSpeedObj;

        /// <summary>
        /// 二倍速のオブジェクト
        /// </summary>
        [SerializeField]
        private GameObject doubleSpeedObj;

        /// <summary>
        /// 停止のオブジェクト
        /// </summary>
        [SerializeField]
        private GameObject pauseObj;

        /// <summary>
        /// 背景
        /// </summary>
        [SerializeField]
        private GameObject blackOutObj;

        /// <summary>
        /// 初期化
        /// </summary>
        private void Awake() {
            // The overlay starts hidden.
            BlackOut(false);
        }

        /// <summary>
        /// 速度を設定
        /// </summary>
        public void SetBattleSpeed(BattleSpeed speed) {
            // Each indicator checks against its own value, so one is active for any of the three
            // speeds, and a value outside those three hides all of them.
            normalSpeedObj.SetActive(speed == BattleSpeed.NormalSpeed);
            doubleSpeedObj.SetActive(speed == BattleSpeed.DoubleSpeed);
            pauseObj.SetActive(speed == BattleSpeed.Pause);
        }

        public void BlackOut(bool isBlackOut) {
            blackOutObj.SetActive(isBlackOut);
        }

        /// <summary>
        /// ボタンを押した時の処理
        /// </summary>
        public void OnClickButton(Action action) {
            // Handlers add up: each call registers one more listener.
            speedChangeButton.onClick.AddListener(() => {
                action?.Invoke();
            });
        }
    }
}
