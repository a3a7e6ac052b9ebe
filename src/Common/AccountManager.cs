/*
 * Keeps one persistent manager object across scene loads and maps the device's system language to
 * the manager's own language enum. Awake registers the instance through the singleton base class.
 * GetLaunguage reads Application.systemLanguage on every call, so nothing is cached.
 */
using UnityEngine;
using Project.Utility;

namespace Project.Common
{
    /// <summary>
    /// アカウント管理マネージャー
    /// </summary>
    public sealed class AccountManager : Framework.SingletonMonoBehaviour<AccountManager>
    {
        /// <summary>
        /// 言語設定
        /// </summary>
        public enum LaunguageType
        {
            /// <summary>
            /// 未設定
            /// </summary>
            None = 0,
            /// <summary>
            /// 日本語
            /// </summary>
            Ja,
            /// <summary>
            /// 英語
            /// </summary>
            En,
            /// <summary>
            /// 中国語[繁体字]
            /// </summary>
            Zh_TW,
            /// <summary>
            /// 中国語[簡体字]
            /// </summary>
            Zh_CN,
        }

        #region Monobehaviour

        /// <summary>
        /// 破棄防止設定
        /// </summary>
        private void Awake()
        {
            // CheckInstance comes from the base class; when it returns false, this component stops
            // here and skips the persistence setup below.
            if(!CheckInstance())
            {
                return;
            }
            // Marks the object to survive scene loads, then gives it a fixed name in the
            // hierarchy.
            DontDestroyOnLoad(gameObject);
            gameObject.name = "AccountManager";
        }

        #endregion

        /// <summary>
        /// 初期化処理
        /// </summary>
        public void Init()
        {

        }

        /// <summary>
        /// Japanese and both Chinese variants map directly; every other system language, including
        /// Unknown, falls back to En, so None is never returned.
        /// </summary>
        public LaunguageType GetLaunguage()
        {
            switch(Application.systemLanguage)
            {
                case SystemLanguage.Japanese:
                    return LaunguageType.Ja;

                case SystemLanguage.ChineseSimplified:
                    return LaunguageType.Zh_CN;

                case SystemLanguage.ChineseTraditional:
                    return LaunguageType.Zh_TW;

                default:
                    return LaunguageType.En;
            }
        }
    }
}
