/*
 * Displays adventure messages in a window and reveals the text step by step, with auto, skip and
 * forced-skip reading modes. ApplyParam loads a message and its read flag and resets progress.
 * Update then advances the reveal each frame, and the modes call Skip: the first call completes
 * the text, and the next sets IsEnd so the caller can move on. Tags in the message are stepped
 * over as whole units during the reveal, and ruby is built from the raw prefix beside the
 * displayed text. Character portraits are instantiated once per resource id and cached, with at
 * most one shown.
 */
using Project.Db;
using Framework;
using Project.App.Adventure;
using Project.Common;
using Project.Component;
using Project.Data;
using Project.Utility;
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI
{
    /// <summary>
    /// アドベンチャーパートのメッセージ表示クラス
    /// </summary>
    public sealed class AdventureMessageView : BaseView<(MessageData, bool)>
    {
        [SerializeField] private Image[] windowImageList = default;         // ウィンドウ背景 Image
        [SerializeField] private Transform thumbnailRoot = default;         // 立ち絵ロードルート
        [SerializeField] private GameObject namePlateObj = default;         // 名前プレートオブジェクト
        [SerializeField] private Text nameText = default;                   // 名前 テキスト
        [SerializeField] private Text messageText = default;                // メッセージ テキスト
        [SerializeField] private RubyGenerator ruby = default;              // ルビ生成機能
        [SerializeField] private GameObject cursorObj = default;            // テキストカーソル
        [SerializeField] private Button autoButton = default;               // オート モード ボタン
        [SerializeField] private Button skipButton = default;               // スキップ モード ボタン
        [SerializeField] private Button logButton = default;                // バックログ ボタン
        [SerializeField] private float readSpeed = 0.25f;                   // メッセージ表示デフォルト時間
        [SerializeField] private float autoWaitDuration = 1;                // メッセージ表示次のメッセージまでの待機時間
        [SerializeField] private Button closeButton = default;              // クローズ ボタン
        [SerializeField] private Button screen = default;                   // 画面 ボタン
        [SerializeField] private GameObject touchBlockObj = default;        // 操作を不能にする為のオブジェクト
        [SerializeField] private OnOffObject autoButtonOnOffObj = default;  // オート モード ボタン OnOff切り替えオブジェクト
        [SerializeField] private OnOffObject skipButtonOnOffObj = default;  // スキップ モード ボタン OnOff切り替えオブジェクト
        [SerializeField] private Color readTextColor = default;             // 既読テキストの色
        [SerializeField] private bool useUnscaledDeltaTime = false;         // タイムスケールを無視するか
        [SerializeField] private PlatformButtonIcon[] platformIcon = default;

        private int readCnt = 0;                                            // 何文字目まで読んだか
        private float elapsed = 0;                                          // 文字追加 経過時間
        private float autoElapsed = 0;                                      // オートモード 経過時間
        private string message = "";                                        // 読んでいるメッセージ
        /// <summary>
        /// Keyed by portrait resource id; entries are added on first use and never removed here.
        /// </summary>
        private Dictionary<int, CharacterThumbnail> thumbnailList = new Dictionary<int, CharacterThumbnail>();
        private bool isActivateColorTag = false;                            // カラータグ有効中か
        /// <summary>
        /// Cached once in OnInit for the ruby layout calls.
        /// </summary>
        private RectTransform messageRectTrans = null;
        /// <summary>
        /// Read flag of the current message; it picks the text colour and decides whether regular
        /// skip may act.
        /// </summary>
        private bool isRead = false;
        /// <summary>
        /// Captured in OnInit, before UpdateTextColor can change the text colour.
        /// </summary>
        private Color defaultTextColor = default;

        /// <summary>
        /// Holds the running fade, or null when none runs; ProcFade clears it when it finishes.
        /// </summary>
        private Coroutine fadeCoroutine = null;

        /// <summary> オートモード中か </summary>
        public bool IsAutoMode { get; private set; } = false;
        /// <summary> スキップモード中か </summary>
        public bool IsSkipMode { get; private set; } = false;
        /// <summary> スキップを強制で有効にしているか </summary>
        public bool IsForceSkipMode { get; private set; } = false;
        /// <summary> メッセージ表示が終端に達したか </summary>
        public bool IsEnd { get; private set; } = false;

        /// <summary>
        /// True during any partial fade, not only when the window is fully hidden.
        /// </summary>
        public bool IsHide => canvasGroup.alpha < 1;
        public bool IsPlayingFade => fadeCoroutine != null;

        protected override void OnInit()
        {
            IsSkipMode = false;
            IsAutoMode = false;

            canvasGroup.alpha = 0;
            gameObject.SetActive(false);

            skipButtonOnOffObj.IsOn = IsSkipMode;
            autoButtonOnOffObj.IsOn = IsAutoMode;

            namePlateObj.SetActive(false);
            messageText.text = "";
            cursorObj.SetActive(false);
            ruby.Clear();

            // Applies the configured window opacity from the start.
            UpdateWindowOpacity();

            defaultTextColor = messageText.color;
            messageRectTrans = messageText.transform as RectTransform;
        }

        public override void ApplyParam((MessageData, bool) param)
        {
            var name = SingletonMonoBehaviour<DataManager>.I.MasterText.Get(param.Item1.CharacterNameTextID);
            // An empty name hides the name plate.
            namePlateObj.SetActive(!String.IsNullOrEmpty(name));
            SingletonMonoBehaviour<TextManager>.I.AttachText(nameText, name);

            message = param.Item1.Message;
            messageText.text = "";
            ruby.Clear();
            readCnt = 0;
            autoElapsed = 0f;
            cursorObj.SetActive(false);

            // Item2 is the read flag; UpdateTextColor below depends on it.
            isRead = param.Item2;

            if (param.Item1.IsShowThumbnail)
            {
                ShowThumbnail(param.Item1.ThumbnailRID, param.Item1.FaceID);
            }
            else
            {
                HideThumbnail();
            }

            // Cleared so the new message must be completed and skipped again before the caller
            // moves on.
            IsEnd = false;
            isActivateColorTag = false;
            UpdateTextColor();
        }

        public void Update()
        {
            // The reveal runs first, so auto mode sees this frame's progress.
            UpdateMessage();

            // オートの場合次へ
            if (IsAutoMode)
            {
                UpdateAutoMode();
            }

            // Forced skip ignores the read state and returns before the regular skip check.
            if (IsForceSkipMode)
            {
                Skip();
                return;
            }

            // スキップの場合次へ
            if (IsSkipMode)
            {
                var config = SingletonMonoBehaviour<DataManager>.I.Cache.Config;
                // Regular skip always acts on read messages. It acts on unread ones only when the
                // AlreadyReadSkip setting is off. Calling Skip every frame completes a message on
                // one frame and sets IsEnd on the next.
                if (isRead || (!isRead && !config.System.AlreadyReadSkip))
                {
                    Skip();
                }
            }
        }

        /// <summary>
        /// A tap while auto or skip is on only turns those modes off and does not advance the
        /// message; the forced-skip flag is left as it is.
        /// </summary>
        public void SkipMessage()
        {
            // スキップ中、オートはスキップを解除
            if (IsSkipMode || IsAutoMode)
            {
                SetActiveAutoMode(false);
                SetActiveSkipMode(false);
            }
            else
            {
                Skip();
            }
        }

        /// <summary>
        /// Works in two steps. While characters remain, it shows them all. Once the message is
        /// complete, it marks IsEnd. Nothing happens after IsEnd or on an empty message.
        /// </summary>
        private void Skip()
        {
            if (IsEnd) { return; }
            if (String.IsNullOrEmpty(message)) { return; }

            if (readCnt < message.Length)
            {
                // まだメッセージの途中だったらメッセージを最後まで表示
                ShowAllMessage();
            }
            else
            {
                // メッセージが表示されたらスキップ
                IsEnd = true;
            }
        }

        /// <summary>
        /// Changes only alpha and interactivity; any running fade keeps going and may overwrite the
        /// alpha.
        /// </summary>
        public void Hide()
        {
            canvasGroup.alpha = 0f;
            Interactable = false;
        }

        public void Show()
        {
            canvasGroup.alpha = 1f;
            Interactable = true;
        }

        public void FadeOut(float duration)
        {
            // Activated first, because a coroutine cannot start on an inactive object.
            gameObject.SetActive(true);

            // The previous fade is stopped so two fades never write alpha together; the new one
            // starts from full opacity whatever the current alpha is.
            if (fadeCoroutine != null)
            {
                StopCoroutine(fadeCoroutine);
            }
            Interactable = false;

            // When the fade ends, the window's content is cleared, so a later FadeIn shows an
            // empty window until the next ApplyParam.
            var fade = StartCoroutine(ProcFade(duration, 1f, 0f, () =>
            {
                namePlateObj.SetActive(false);
                messageText.text = "";
                cursorObj.SetActive(false);
                ruby.Clear();
                HideThumbnail();
            }));
            // A fade of no length ends inside StartCoroutine, clearing fadeCoroutine before it is stored.
            if (duration > 0f) fadeCoroutine = fade;
        }

        public void FadeIn(float duration)
        {
            gameObject.SetActive(true);

            if (fadeCoroutine != null)
            {
                StopCoroutine(fadeCoroutine);
            }
            Interactable = false;

            // Input is enabled only after the fade-in completes.
            var fade = StartCoroutine(ProcFade(duration, 0f, 1f, () =>
            {
                Interactable = true;
            }));
            // A fade of no length ends inside StartCoroutine, clearing fadeCoroutine before it is stored.
            if (duration > 0f) fadeCoroutine = fade;
        }

        public void SetActiveAutoMode(bool isAuto)
        {
            IsAutoMode = isAuto;
            autoButtonOnOffObj.IsOn = IsAutoMode;

            if (!IsAutoMode)
            {
                autoElapsed = 0;
            }
            else if (IsAutoMode)
            {
                SetActiveSkipMode(false);
                SetActiveForceSkipMode(false);
            }
        }

        public void SetActiveSkipMode(bool isSkip)
        {
            IsSkipMode = isSkip;

            // Turning skip on clears forced skip and auto.
            if (IsSkipMode)
            {
                IsForceSkipMode = false;
                SetActiveAutoMode(false);
            }

            // The skip button shows as on while either kind of skip is active.
            skipButtonOnOffObj.IsOn = IsSkipMode || IsForceSkipMode;
        }

        public void SetActiveForceSkipMode(bool isForceSkip)
        {
            IsForceSkipMode = isForceSkip;

            if (IsForceSkipMode)
            {
                // Forced skip replaces regular skip rather than running beside it.
                IsSkipMode = false;
                if (IsAutoMode)
                {
                    SetActiveAutoMode(false);
                }
            }

            skipButtonOnOffObj.IsOn = IsSkipMode || IsForceSkipMode;
        }

        private IEnumerator ProcFade(float duration, float from, float to, Action onComplete)
        {
            float elapsed = 0f;
            while (elapsed < duration)
            {
                elapsed += Time.deltaTime;
                // On the last frame elapsed / duration can pass 1; Mathf.Lerp clamps it, so alpha
                // lands on to.
                canvasGroup.alpha = Mathf.Lerp(from, to, elapsed / duration);
                yield return null;
            }

            // Cleared before onComplete, so the callback sees IsPlayingFade as false.
            fadeCoroutine = null;
            onComplete?.Invoke();
        }

        private void UpdateMessage()
        {
            // メッセージがない or 表示完了
            if (String.IsNullOrEmpty(message)) { return; }
            if (message.Length <= readCnt) { return; }

            var systemConfig = SingletonMonoBehaviour<DataManager>.I.Cache.Config.System;
            float textSpeedRate = systemConfig.TextSpeedRate;
            // Below 1, each step waits readSpeed × (1 - rate). With readSpeed 0.25 and rate 0.6,
            // one character or tag run appears every 0.1 s. At a rate of 1 or more, Skip shows the
            // whole message at once.
            if (textSpeedRate < 1)
            {
                // 経過時間で1文字ずつ表示
                elapsed += GetElapsedDeltaTime();
                if (elapsed < readSpeed * (1f - textSpeedRate)) { return; }
                SingletonMonoBehaviour<TextManager>.I.AttachText(messageText, UpdateReadMessage());
                // Reset instead of reduced, so leftover time from a long frame is dropped and at
                // most one step happens per frame.
                elapsed = 0;
                if (readCnt < message.Length) { return; }

                // 一文字すべてが表示されたらカーソル表示
                cursorObj.SetActive(true);
            }
            else
            {
                // すべてのメッセージが即表示
                Skip();
            }
        }

        public void UpdateTextColor()
        {
            var systemConfig = SingletonMonoBehaviour<DataManager>.I.Cache.Config.System;
            Color targetColor = defaultTextColor;
            // Read messages take readTextColor unless the config turns that off; ruby follows the
            // same colour.
            if (isRead && !systemConfig.NotChangeReadTextColor)
            {
                targetColor = readTextColor;
            }
            messageText.color = targetColor;
            ruby.ChangeColor(targetColor);
        }

        public void UpdateWindowOpacity()
        {
            var systemConfig = SingletonMonoBehaviour<DataManager>.I.Cache.Config.System;
            // Each window image is tinted white with the configured alpha, so only its
            // transparency changes.
            Color targetColor = Color.white;
            targetColor.a = systemConfig.WindowOpacityRate;
            foreach (var image in windowImageList)
            {
                image.color = targetColor;
            }
        }

        private void UpdateAutoMode()
        {
            // Auto waits for the text to be complete, so the Skip it calls goes straight to
            // setting IsEnd.
            if (readCnt < message.Length) { return; }           // メッセージ表示中は無効
            if (SingletonMonoBehaviour<SoundManager>.I.IsPlayingVoice()) { return; }   // ボイスの再生が終わっていない

            autoElapsed += GetElapsedDeltaTime();
            var systemConfig = SingletonMonoBehaviour<DataManager>.I.Cache.Config.System;
            float autoMessageSpeedRate = systemConfig.AutoMessageSpeedRate;
            // With autoWaitDuration 1 and rate 0.3, the message ends 0.7 s after the text and
            // voice both finish. autoElapsed is reset in ApplyParam and when auto is turned off.
            if (autoElapsed < autoWaitDuration * (1f - autoMessageSpeedRate)) { return; }
            Skip();
        }

        private string UpdateReadMessage()
        {
            var readText = "";
            // Advances one character; if that character opens a tag, the whole tag is consumed as
            // well.
            readCnt++;
            int readCntIndex = readCnt - 1;

            // タグを飛ばす処理
            var c = message[readCntIndex];
            if (c.Equals('<'))
            {
                int readTagCount = 1;
                // Scans from the '<' to the matching '>'; the count includes both brackets. If no
                // '>' follows, the scan runs to the end of the message.
                for (; readCntIndex + readTagCount < message.Length; readTagCount++)
                {
                    if (message[readCntIndex + readTagCount].Equals('>'))
                    {
                        readTagCount++;
                        break;
                    }
                }

                // Example: for "A<color=red>B" the '<' sits at index 1 and the tag "<color=red>"
                // has 11 characters. readCnt goes from 2 to 13, so this step reveals
                // "A<color=red>B", the tag together with the next character.
                var tag = message.Substring(readCntIndex, readTagCount);

                // カラータグ終了
                if (tag.Contains("/color"))
                {
                    readCnt += readTagCount;
                    isActivateColorTag = false;
                }
                // カラータグ開始
                else if (tag.Contains("color"))
                {
                    readCnt += readTagCount;
                    isActivateColorTag = true;
                }
                // ルビタグ
                else if (tag.Contains("/ruby") || tag.Contains("ruby"))
                {
                    readCnt += readTagCount;
                }
            }

            // readCnt更新後にも中文カラーが保持されている場合、ルビの判定で直接カラータグを切ってしまうので補完しておく
            string closeColorTag = "";
            if (isActivateColorTag)
            {
                closeColorTag = "</color>";
            }

            // The count can pass the end, because a tag's length is added to a count already
            // advanced by one: a message ending in "</color>" overshoots by one.
            readCnt = Math.Min(readCnt, message.Length);
            readText = message.Substring(0, readCnt);
            var showText = StringUtility.GetRemovedTagText(readText) + closeColorTag;


            ruby.GenerateRuby(readText, showText, messageText, messageRectTrans);

            return showText;
        }

        private void ShowAllMessage()
        {
            isActivateColorTag = false;
            // Marks the message as fully read, so UpdateMessage and Skip treat it as complete. The
            // colour flag is cleared because the full text closes its own tags.
            readCnt = message.Length;
            SingletonMonoBehaviour<TextManager>.I.AttachText(messageText, StringUtility.GetRemovedTagText(message));
            ruby.GenerateRuby(message, messageText.text, messageText, messageRectTrans);
            cursorObj.SetActive(true);
        }

        private void ShowThumbnail(int thumbnailRid, int faceId)
        {
            if (!thumbnailList.ContainsKey(thumbnailRid))
            {
                // The asset must already be loaded by AssetLoader; each portrait is instantiated
                // under thumbnailRoot only once.
                var obj = Instantiate(SingletonMonoBehaviour<AssetLoader>.I.GetAsset<GameObject>(thumbnailRid), thumbnailRoot);
                thumbnailList.Add(thumbnailRid, obj.GetComponent<CharacterThumbnail>());
            }

            foreach (var thumbnail in thumbnailList)
            {
                // Shows only the requested portrait and hides every other cached one.
                thumbnail.Value.gameObject.SetActive(thumbnail.Key == thumbnailRid);
            }

            // The face is set after activation, on the cached instance.
            thumbnailList[thumbnailRid].SetFaceID(faceId);
        }

        private void HideThumbnail()
        {
            foreach (var thumbnail in thumbnailList)
            {
                thumbnail.Value.gameObject.SetActive(false);
            }
        }

        private float GetElapsedDeltaTime()
        {
            return useUnscaledDeltaTime ? Time.unscaledDeltaTime : Time.deltaTime; // タイムスケール切り替えなどを考慮
        }

        public void OnChangeInputInterface()
        {
            foreach (var icon in platformIcon) { icon.SwitchIcon(); }
        }

        /// <summary>
        /// Each of these registration methods adds a new listener per call, and none are removed,
        /// so calling one twice runs its action twice.
        /// </summary>
        public void OnClickScreen(Action action)
        {
            screen.onClick.AddListener(() =>
            {
                action?.Invoke();
            });
        }

        public void OnSelectedAuto(Action action)
        {
            autoButton.onClick.AddListener(() =>
            {
                action?.Invoke();
            });
        }

        public void OnSelectedSkip(Action action)
        {
            skipButton.onClick.AddListener(() =>
            {
                action?.Invoke();
            });
        }

        public void OnSelectedBackLog(Action action)
        {
            logButton.onClick.AddListener(() =>
            {
                action?.Invoke();
            });
        }

        public void OnSelectedClose(Action action)
        {
            closeButton.onClick.AddListener(() =>
            {
                action?.Invoke();
            });
        }
    }
}
