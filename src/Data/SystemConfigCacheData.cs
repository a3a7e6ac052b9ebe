/*
 * Player-adjustable text and display settings. Speed and opacity are stored as integers on a
 * 0..100 scale and exposed as rates by dividing by the constants. ApplySaveData restores every
 * setting from save data, and each setter replaces one value without validation.
 */
using UnityEngine;

namespace Project.Data
{
    public sealed class SystemConfigCacheData
    {
        /// <summary>
        /// Divisor for TextSpeedRate and AutoMessageSpeedRate; OpacityMax plays the same role for
        /// WindowOpacityRate.
        /// </summary>
        private const int SpeedMax = 100;
        private const int OpacityMax = 100;

        public int TextSpeed
        {
            get;
            private set;
        }

        public int AutoMessageSpeed
        {
            get;
            private set;
        }

        public int WindowOpacity
        {
            get;
            private set;
        }

        public bool AlreadyReadSkip
        {
            get;
            private set;
        }

        public bool NotChangeReadTextColor
        {
            get;
            private set;
        }

        public Define.GameConfig.LanguageType LanguageType
        {
            get;
            private set;
        }

        public bool IsWindowMode
        {
            get;
            private set;
        }

        public float TextSpeedRate
        {
            get
            {
                // Float division, so a TextSpeed of 75 gives 0.75. Values outside 0..100 are not
                // clamped and give rates outside 0..1.
                return (TextSpeed / (float)SpeedMax);
            }
        }

        public float AutoMessageSpeedRate
        {
            get
            {
                return (AutoMessageSpeed / (float)SpeedMax);
            }
        }

        public float WindowOpacityRate
        {
            get
            {
                return (WindowOpacity / (float)OpacityMax);
            }
        }

        public void ApplySaveData(SystemConfigSaveData saveData)
        {
            TextSpeed = saveData.textSpeed;
            AutoMessageSpeed = saveData.autoMessageSpeed;
            WindowOpacity = saveData.windowOpacity;
            AlreadyReadSkip = saveData.alreadyReadSkip;
            NotChangeReadTextColor = saveData.notChangeReadTextColor;

            // The saved integer is cast straight to the enum. A number with no matching member
            // still becomes a LanguageType value, which MessageData.Message treats as Japanese.
            LanguageType = (Define.GameConfig.LanguageType)saveData.languageType;

            IsWindowMode = saveData.isWindowMode;
        }

        public void SetMessageSpeed(int speed)
        {
            TextSpeed = speed;
        }

        public void SetAutoMessageSpeed(int speed)
        {
            AutoMessageSpeed = speed;
        }

        public void SetWindowOpacity(int opacity)
        {
            WindowOpacity = opacity;
        }

        public void SetAlreadyReadSkip(bool alreadyReadSkip)
        {
            AlreadyReadSkip = alreadyReadSkip;
        }

        public void SetNotChangeReadTextColor(bool notChanged)
        {
            NotChangeReadTextColor = notChanged;
        }

        /// <summary>
        /// Changing this affects what MessageData.Message returns on its next read.
        /// </summary>
        public void SetLaunguageType(Define.GameConfig.LanguageType type)
        {
            LanguageType = type;
        }

        public void SetWindowMode(bool isWindowMode)
        {
            IsWindowMode = isWindowMode;
        }
    }
}
