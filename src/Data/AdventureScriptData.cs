using Framework;
using Project.Common;
using Project.Define;
using System.Collections.Generic;

namespace Project.Data
{
    /// <summary>
    /// アドベンチャーパートのスクリプト情報
    /// </summary>
    public sealed class AdventureScriptData
    {
        /// <summary>
        /// データのロード
        /// </summary>
        /// <param name="fileName">
        /// ファイル名
        /// </param>
        public void Load(string fileName)
        {
            // Each row becomes one entry in file order, so the list index returned by Get matches
            // the row number in the sheet.
            var db = new Framework.Db("Db/" + fileName);
            for (int line = 0; line < db.Count; line++)
            {
                // Column 1 is never read; columns 2 to 13 fill the fields in order, and a column
                // shift in the sheet silently moves every value after it.
                Data data = new Data(
                    (Command)db.GetInt(line, 0),
                    db.GetInt(line, 2),
                    db.GetInt(line, 3),
                    db.GetInt(line, 4),
                    db.GetInt(line, 5),
                    db.GetStr(line, 6),
                    db.GetInt(line, 7),
                    db.GetInt(line, 8),
                    db.GetInt(line, 9),
                    db.GetStr(line, 10),
                    db.GetStr(line, 11),
                    db.GetStr(line, 12),
                    db.GetStr(line, 13));
                // Rows are appended to any list already built, so calling Load twice on one
                // instance keeps the first file's entries ahead of the second.
                dataList.Add(data);
            }
            // The table is released once all rows are copied out, and nothing here reads it again.
            db.Release();
        }

        /// <summary>
        /// データの取得
        /// </summary>
        /// <param name="idx">
        /// 要素番号
        /// </param>
        /// <returns>
        /// 指定したデータ
        /// </returns>
        public Data Get(int idx)
        {
            // No bounds check is done; an index outside 0 to count-1 throws from the list.
            return dataList[idx];
        }

        /// <summary>
        /// データの取得
        /// </summary>
        /// <returns>
        /// 全データ
        /// </returns>
        public List<Data> GetAll()
        {
            // The live list itself is returned, so changes made by the caller change this script's
            // data.
            return dataList;
        }

        /// <summary> データ </summary>
        private List<Data> dataList = new List<Data>();

        /// <summary>
        /// コマンド
        /// </summary>
        public enum Command
        {
            /// <summary>
            /// メッセージ
            /// </summary>
            Message = 100001,

            /// <summary>
            /// サムネイル付きメッセージ
            /// </summary>
            ThumbnailMessage = 100002,

            /// <summary>
            /// メッセージウィンドウ表示
            /// </summary>
            MessageWindowShow = 100011,

            /// <summary>
            /// メッセージウィンドウ非表示
            /// </summary>
            MessageWindowHide = 100012,

            /// <summary>
            /// タイトル
            /// </summary>
            Title = 110001,

            /// <summary>
            /// 背景
            /// </summary>
            Bg = 120001,

            /// <summary>
            /// 静止画
            /// </summary>
            Still = 120002,

            /// <summary>
            /// 静止画非表示
            /// </summary>
            HideStill = 120003,

            /// <summary>
            /// 静止画を強調表示
            /// </summary>
            FocusStill = 120004,

            /// <summary>
            /// マップのブリンク表示ON
            /// </summary>
            MapBrinkOn = 120011,

            /// <summary>
            /// マップのブリンク表示OFF
            /// </summary>
            MapBrinkOff = 120012,

            /// <summary>
            /// キャラクター立ち絵
            /// </summary>
            CharacterPortrait = 130001,

            /// <summary>
            /// キャラクター立ち絵非表示
            /// </summary>
            HideCharacterPortrait = 130002,

            /// <summary>
            /// キャラクター立ち絵(待機なし)
            /// </summary>
            CharacterPortraitNoWait = 130003,

            /// <summary>
            /// キャラクター立ち絵非表示(待機なし)
            /// </summary>
            HideCharacterPortraitNoWait = 130004,

            /// <summary>
            /// 表情差分変更
            /// </summary>
            CharacterFace = 130011,

            /// <summary>
            /// キャラクターサイン
            /// </summary>
            CharacterSign = 130012,

            /// <summary>
            /// 表情差分変更(待機なし)
            /// </summary>
            CharacterFaceNoWait = 130013,

            /// <summary>
            /// キャラクター移動
            /// </summary>
            CharacterMove = 130021,

            /// <summary>
            /// キャラクター移動フェードイン
            /// </summary>
            CharacterMoveFadeIn = 130022,

            /// <summary>
            /// キャラクター移動フェードアウト
            /// </summary>
            CharacterMoveFadeOut = 130023,

            /// <summary>
            /// キャラクター呼び出し
            /// </summary>
            CharacterLoad = 130031,

            /// <summary>
            /// キャラクター位置変更
            /// </summary>
            CharacterSetPos = 130041,

            /// <summary>
            /// キャラクターアイコン
            /// </summary>
            CharacterIcon = 131001,

            /// <summary>
            /// キャラクターアイコン非表示
            /// </summary>
            HideCharacterIcon = 131002,

            /// <summary>
            /// キャラクターアイコン(待機なし)
            /// </summary>
            CharacterIconNoWait = 131003,

            /// <summary>
            /// キャラクターアイコン非表示(待機なし)
            /// </summary>
            HideCharactericonNoWait = 131004,

            /// <summary>
            /// フェードイン
            /// </summary>
            FadeIn = 200001,

            /// <summary>
            /// フェードアウト
            /// </summary>
            FadeOut = 200002,

            /// <summary>
            /// フラッシュ
            /// </summary>
            Flash = 200011,

            /// <summary>
            /// セピア
            /// </summary>
            Sepia = 300001,

            /// <summary>
            /// セピア解除
            /// </summary>
            SepiaDisable = 300002,

            /// <summary>
            /// レンズエフェクト表示
            /// </summary>
            Lenz = 300011,

            /// <summary>
            /// レンズエフェクト削除
            /// </summary>
            LenzDisable = 300012,

            /// <summary>
            /// 画面揺れ
            /// </summary>
            Quake = 300021,

            /// <summary>
            /// 待機
            /// </summary>
            WaitTime = 400001,

            /// <summary>
            /// キャラクター待機
            /// </summary>
            WaitCharacter = 400002,

            /// <summary>
            /// BGM再生
            /// </summary>
            PlayBgm = 500001,

            /// <summary>
            /// BGM停止
            /// </summary>
            StopBgm = 500002,

            /// <summary>
            /// SE再生
            /// </summary>
            PlaySe = 500003,

            /// <summary>
            /// 初期化完了
            /// </summary>
            CompleteInitialize = 999998,

            /// <summary>
            /// 終了
            /// </summary>
            End = 999999,
        }

        /// <summary>
        /// アドベンチャーパートのスクリプト情報
        /// </summary>
        public sealed class Data
        {
            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="command">
            /// コマンド
            /// </param>
            /// <param name="characterId">
            /// キャラクターID
            /// </param>
            /// <param name="def1">
            /// デフォルト値1
            /// </param>
            /// <param name="def2">
            /// デフォルト値2
            /// </param>
            /// <param name="def3">
            /// デフォルト値3
            /// </param>
            public Data(Command command, int characterId, int def1, int def2, int def3, string def4, int transitionId, int stillId, int soundId, string messageJa, string messageEn, string messageZhTW, string messageZhCN)
            {
                // All values are set once here; the private setters keep each entry read-only
                // after loading.
                Command = command;
                CharacterID = characterId;
                Def1 = def1;
                Def2 = def2;
                Def3 = def3;
                Def4 = def4;
                TransitionID = transitionId;
                StillID = stillId;
                SoundID = soundId;
                MessageJa = messageJa;
                MessageEn = messageEn;
                MessageZh_TW = messageZhTW;
                MessageZh_CN = messageZhCN;
            }

            /// <summary>
            /// コマンド
            /// </summary>
            public Command Command { get; private set; }

            /// <summary>
            /// キャラクターID
            /// </summary>
            public int CharacterID { get; private set; }

            /// <summary>
            /// デフォルト値1
            /// </summary>
            public int Def1 { get; private set; }

            /// <summary>
            /// デフォルト値2
            /// </summary>
            public int Def2 { get; private set; }

            /// <summary>
            /// デフォルト値3
            /// </summary>
            public int Def3 { get; private set; }

            /// <summary>
            /// デフォルト値4
            /// </summary>
            public string Def4 { get; private set; }

            /// <summary>
            /// オープニング遷移ID
            /// </summary>
            public int TransitionID { get; private set; }

            /// <summary>
            /// スチルID
            /// </summary>
            public int StillID { get; private set; }

            /// <summary>
            /// BGM/SE ID
            /// </summary>
            public int SoundID { get; private set; }

            /// <summary>
            /// 日本語メッセージ
            /// </summary>
            public string MessageJa { get; private set; }
            /// <summary>
            /// 英語メッセージ
            /// </summary>
            public string MessageEn { get; private set; }
            /// <summary>
            /// 中国語[繁体字]メッセージ
            /// </summary>
            public string MessageZh_TW { get; private set; }
            /// <summary>
            /// 中国語[簡体字]メッセージ
            /// </summary>
            public string MessageZh_CN { get; private set; }

            /// <summary>
            /// メッセージ
            /// </summary>
            public string Message
            {
                get
                {
                    // The language is read on every access, so changing the setting changes the
                    // next Message read without reloading the script.
                    switch (DataManager.I.Cache.Config.System.LanguageType)
                    {
                        // Any language value not listed falls back to Japanese text.
                        default:
                        case GameConfig.LanguageType.Ja:
                            return MessageJa;
                        case GameConfig.LanguageType.En:
                            return MessageEn;
                        case GameConfig.LanguageType.Zh_TW:
                            return MessageZh_TW;
                        case GameConfig.LanguageType.Zh_CN:
                            return MessageZh_CN;
                    }
                }
            }
        }
    }
}
