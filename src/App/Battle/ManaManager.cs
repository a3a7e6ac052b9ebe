/*
 * Tracks mana as a continuous charge that refills with game time, optionally boosted; whole mana
 * is the charge divided by the charge per mana. Setup must run first, because the cap is 0 until
 * then and nothing charges. UpdateMana is then called each frame, while Recovery and Consume
 * adjust the charge directly.
 */
using System;
using UnityEngine;

namespace Project.App.Battle
{
    public sealed class ManaManager : MonoBehaviour
    {
        private Action onChangedChargeValue;

        /// <summary>
        /// Truncates, so with 2 charge per mana a charge of 7.3 is 3 mana.
        /// </summary>
        public int Mana { get { return (int)(chargeValue / chargeValuePerMana); } }
        public const int ManaMax = 10;

        private float chargeValue;
        private float chargeValuePerMana;
        private float chargeValueMax;

        private float boostDuration = 0f;
        private float boostChargeUpRate = 0f;

        private Action<bool> onActiveBoost;

        public bool IsBoostCharge { get { return 0f < boostDuration; } }

        public float ChargeRate { get { return 10.0f; } }



        public void Setup(float chargeValPerMana, int initMana)
        {
            chargeValuePerMana = chargeValPerMana;
            chargeValue = initMana * chargeValuePerMana;
            chargeValueMax = chargeValuePerMana * ManaManager.ManaMax;
        }

        public void UpdateMana()
        {
            // The boost updates before charging, so on the frame a boost ends, that frame's charge
            // is not boosted.
            UpdateBoost();
            UpdateCharge();
        }

        public void Recovery(int mana)
        {
            chargeValue = Mathf.Clamp(chargeValue + mana * chargeValuePerMana, 0, chargeValueMax);
            onChangedChargeValue?.Invoke();
        }

        public void Consume(int mana)
        {
            // There is no check for enough mana; the charge is simply clamped at 0.
            chargeValue = Mathf.Clamp(chargeValue - mana * chargeValuePerMana, 0, chargeValueMax);
            onChangedChargeValue?.Invoke();
        }

        public void SetupBoost(float duration, float rate)
        {
            // A new boost replaces the remaining duration and rate rather than adding to them.
            boostDuration = duration;
            boostChargeUpRate = rate;

            onActiveBoost?.Invoke(true);
        }

        private void UpdateBoost()
        {
            if (!IsBoostCharge) { return; }

            boostDuration = Mathf.Clamp(boostDuration - Time.deltaTime, 0, float.MaxValue);
            // The end callback fires once, on the frame the duration reaches 0.
            if(!IsBoostCharge) { onActiveBoost?.Invoke(false); }
        }

        private void UpdateCharge()
        {
            // Once the cap is reached, charging stops and the change callback stays silent.
            if (chargeValueMax <= chargeValue) { return; }

            // Charge grows by one unit per second of scaled time, and a boost multiplies that by 1
            // + rate; at rate 0.5, a 0.02 s frame adds 0.03 charge.
            var value = Time.deltaTime;
            if (IsBoostCharge) { value += value * boostChargeUpRate; }
            chargeValue = Mathf.Clamp(chargeValue + value, 0, chargeValueMax);

            onChangedChargeValue?.Invoke();
        }


        public void OnChangedChargeValue(Action action)
        {
            onChangedChargeValue = action;
        }


        public void OnActiveBoost(Action<bool> action)
        {
            onActiveBoost = action;
        }
    }
}
