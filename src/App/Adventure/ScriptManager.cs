/*
 * Runs an adventure script. LoadScript reads the rows, GetResourceIDList scans them for the asset
 * ids to preload, and ExecScript, called every frame, steps through the rows starting at readIdx.
 * Each row's command is looked up in a fixed table of IScriptCommand instances and started with
 * Exec. After that it is advanced each frame with Update, or with Skip while the adventure manager
 * is skipping, until it reports IsEnd. readIdx and the active command persist between calls, so a
 * command that spans many frames resumes where it left off.
 */
using Project.Common;
using Project.Data;
using System.Collections.Generic;
using UnityEngine;

namespace Project.App.Adventure
{
    /// <summary>
    /// スクリプトの解析
    /// </summary>
    public sealed class ScriptManager : MonoBehaviour
    {
        [SerializeField]
        private AdventureManager advManager = default;

        /// <summary>
        /// Holds the loaded rows. ExecScript stops for the current call when its Get yields null.
        /// </summary>
        AdventureScriptData scriptData = new AdventureScriptData();
        /// <summary>
        /// Index of the row being run. It only moves forward, by one per finished command or
        /// CompleteInitialize row, and LoadScript resets it to 0.
        /// </summary>
        int readIdx;

        /// <summary>
        /// Holds one shared instance per command kind, so rows with the same command reuse the same
        /// object in turn. A command missing from this table throws KeyNotFoundException when its
        /// row is started. CompleteInitialize and End are handled in ExecScript and need no entry.
        /// </summary>
        Dictionary<AdventureScriptData.Command, IScriptCommand> commandList = new Dictionary<AdventureScriptData.Command, IScriptCommand>()
        {
            //コマンドに応じて使用するクラスを添え字に設定する
            { AdventureScriptData.Command.Message, new MessageCommand() },
            { AdventureScriptData.Command.ThumbnailMessage, new ThumbnailMessageCommand() },
            { AdventureScriptData.Command.Still, new StillCommand() },
            { AdventureScriptData.Command.FadeIn, new FadeInCommand() },
            { AdventureScriptData.Command.FadeOut, new FadeOutCommand() },
            { AdventureScriptData.Command.CharacterPortrait, new CharacterPortraitCommand() },
            { AdventureScriptData.Command.CharacterLoad, new CharacterLoadCommand() },
            { AdventureScriptData.Command.MapBrinkOn, new MapBrinkOnCommand() },
            { AdventureScriptData.Command.CharacterIconNoWait, new CharacterIconNoWaitCommand() },
            { AdventureScriptData.Command.CharacterIcon, new CharacterIconCommand() },
            { AdventureScriptData.Command.PlaySe, new PlaySeCommand() },
            { AdventureScriptData.Command.Quake, new QuakeCommand() },
            { AdventureScriptData.Command.PlayBgm, new PlayBgmCommand() },
            { AdventureScriptData.Command.Sepia, new SepiaCommand() },
            { AdventureScriptData.Command.Lenz, new LenzCommand() },
            { AdventureScriptData.Command.MessageWindowShow, new MessageWindowShowCommand() },
            { AdventureScriptData.Command.MessageWindowHide, new MessageWindowHideCommand() },
            { AdventureScriptData.Command.Title, new TitleCommand() },
            { AdventureScriptData.Command.Bg, new BgCommand() },
            { AdventureScriptData.Command.HideStill, new HideStillCommand() },
            { AdventureScriptData.Command.FocusStill, new FocusStillCommand() },
            { AdventureScriptData.Command.MapBrinkOff, new MapBrinkOffCommand() },
            { AdventureScriptData.Command.HideCharacterPortrait, new HideCharacterPortraitCommand() },
            { AdventureScriptData.Command.CharacterPortraitNoWait, new CharacterPortraitNoWaitCommand() },
            { AdventureScriptData.Command.HideCharacterPortraitNoWait, new HideCharacterPortraitNoWaitCommand() },
            { AdventureScriptData.Command.CharacterFace, new CharacterFaceCommand() },
            { AdventureScriptData.Command.CharacterSign, new CharacterSignCommand() },
            { AdventureScriptData.Command.CharacterFaceNoWait, new CharacterFaceNoWaitCommand() },
            { AdventureScriptData.Command.CharacterMove, new CharacterMoveCommand() },
            { AdventureScriptData.Command.CharacterMoveFadeIn, new CharacterMoveFadeInCommand() },
            { AdventureScriptData.Command.CharacterMoveFadeOut, new CharacterMoveFadeOutCommand() },
            { AdventureScriptData.Command.CharacterSetPos, new CharacterSetPosCommand() },
            { AdventureScriptData.Command.HideCharacterIcon, new HideCharacterIconCommand() },
            { AdventureScriptData.Command.HideCharactericonNoWait, new HideCharactericonNoWaitCommand() },
            { AdventureScriptData.Command.Flash, new FlashCommand() },
            { AdventureScriptData.Command.SepiaDisable, new SepiaDisableCommand() },
            { AdventureScriptData.Command.LenzDisable, new LenzDisableCommand() },
            { AdventureScriptData.Command.WaitTime, new WaitTimeCommand() },
            { AdventureScriptData.Command.WaitCharacter, new WaitCharacterCommand() },
            { AdventureScriptData.Command.StopBgm, new StopBgmCommand() },
        };
        /// <summary>
        /// The command that has started but not yet ended; null means the row at readIdx has not
        /// been started.
        /// </summary>
        IScriptCommand scriptCommand;

        /// <summary>
        /// 初期化完了フラグ
        /// </summary>
        public bool IsCompleteInitialize { get; private set; }

        /// <summary>
        /// 解析終了フラグ
        /// </summary>
        public bool IsEnd { get; private set; }

        /// <summary>
        /// スチル全ID
        /// </summary>
        public List<int> StillIDList { get; private set; } = new List<int>();

        /// <summary>
        /// BGM IDリスト
        /// </summary>
        public List<int> BgmIDList { get; private set; } = new List<int>();

        /// <summary>
        /// CSVのロード
        /// </summary>
        public void LoadScript(string fileName)
        {
            // Resetting IsEnd and readIdx lets the same component run another script.
            // IsCompleteInitialize, the active command and the id lists are not reset here.
            IsEnd = false;
            readIdx = 0;
            scriptData.Load(fileName);
        }

        /// <summary>
        /// 再生に必要なリソースIDリスト
        /// </summary>
        public List<int> GetResourceIDList()
        {
            var list = new List<int>();
            foreach (var data in scriptData.GetAll())
            {
                // A StillID of 0 or less means the row shows no still.
                if (0 < data.StillID)
                {
                    var stillData = DataManager.I.MasterAdventureStill.Get(data.StillID);
                    list.Add(stillData.RID);
                    // StillIDList and BgmIDList are appended to and not cleared by this method.
                    // The returned list may hold the same id more than once, e.g. a still used in
                    // three rows adds its RID three times.
                    StillIDList.Add(data.StillID);
                }

                switch (data.Command)
                {
                    case AdventureScriptData.Command.FadeIn:
                        {
                            var transitionData = DataManager.I.MasterAdventureTransition.Get(data.TransitionID);
                            list.Add(transitionData.FadeInTextureRID);
                        }
                        break;

                    case AdventureScriptData.Command.FadeOut:
                        {
                            var transitionData = DataManager.I.MasterAdventureTransition.Get(data.TransitionID);
                            list.Add(transitionData.FadeOutTextureRID);
                        }
                        break;

                    case AdventureScriptData.Command.Message:
                        {
                            // Message rows may have no sound, so a missing sound entry is skipped.
                            // PlayBgm and PlaySe below require one.
                            var soundData = DataManager.I.MasterAdventureSound.Get(data.SoundID);
                            if (soundData != null)
                                list.Add(soundData.RID);
                        }
                        break;

                    case AdventureScriptData.Command.ThumbnailMessage:
                        {
                            var characterData = DataManager.I.MasterAdventureCharacter.Get(data.CharacterID);
                            list.Add(characterData.ThumbnailRID);

                            var soundData = DataManager.I.MasterAdventureSound.Get(data.SoundID);
                            if (soundData != null)
                                list.Add(soundData.RID);
                        }
                        break;

                    // All three portrait commands need the same portrait asset, so they share one
                    // case.
                    case AdventureScriptData.Command.CharacterPortrait:
                    case AdventureScriptData.Command.CharacterPortraitNoWait:
                    case AdventureScriptData.Command.CharacterLoad:
                        {
                            var characterData = DataManager.I.MasterAdventureCharacter.Get(data.CharacterID);
                            list.Add(characterData.PortraitRID);
                        }
                        break;

                    case AdventureScriptData.Command.MapBrinkOn:
                        {
                            var characterData = DataManager.I.MasterAdventureCharacter.Get(data.CharacterID);
                            list.Add(characterData.MapRID);
                        }
                        break;

                    case AdventureScriptData.Command.CharacterIcon:
                    case AdventureScriptData.Command.CharacterIconNoWait:
                        {
                            var characterData = DataManager.I.MasterAdventureCharacter.Get(data.CharacterID);
                            list.Add(characterData.IconRID);
                        }
                        break;

                    case AdventureScriptData.Command.PlayBgm:
                    case AdventureScriptData.Command.PlaySe:
                        {
                            var soundData = DataManager.I.MasterAdventureSound.Get(data.SoundID);
                            list.Add(soundData.RID);

                            if (data.Command == AdventureScriptData.Command.PlayBgm)
                                BgmIDList.Add(soundData.RID);
                        }
                        break;
                }
            }

            return list;
        }

        /// <summary>
        /// スクリプトを実行する
        /// <para>MonoBehaviourのUpdateから呼び出す</para>
        /// </summary>
        public void ExecScript()
        {
            // After an End row, and while the adventure manager is paused, the script does not
            // advance.
            if (IsEnd) return;
            if (advManager.IsPause) return;

            // Loops so that several rows whose commands do not break can all run in one frame.
            while (true)
            {
                var data = scriptData.Get(readIdx);
                if (data == null)
                {
                    break;
                }

                // Exec runs only once per row, on the call that first reaches it.
                if (scriptCommand == null)
                {
                    switch (data.Command)
                    {
                        case AdventureScriptData.Command.CompleteInitialize:
                            IsCompleteInitialize = true;
                            // The row is consumed at once and this frame's run ends; the next row
                            // runs on the next call.
                            readIdx++;
                            scriptCommand = null;
                            break;

                        // readIdx is not advanced, so the End row stays current, but the IsEnd
                        // check at the top stops every later call first.
                        case AdventureScriptData.Command.End:
                            IsEnd = true;
                            scriptCommand = null;
                            break;

                        default:
                            scriptCommand = commandList[data.Command];
                            scriptCommand.Exec(data, advManager);
                            break;
                    }
                }

                // Reached after CompleteInitialize or End, which leave no command to update.
                if (scriptCommand == null)
                    break;

                // Update or Skip is chosen on every pass, so turning skip on partway through a
                // command switches that command to Skip from the next pass.
                if (!advManager.IsSkip)
                {
                    scriptCommand.Update(data, advManager);
                }
                else
                {
                    // スキップ実行
                    scriptCommand.Skip(data, advManager);
                }

                // IsBreakがtrueならループ抜ける
                var isBreak = scriptCommand.IsBreak;

                // When the command reports it has finished, the next row becomes current, and any
                // voice still sounding is stopped and detached from the portraits before the next
                // command starts.
                if (scriptCommand.IsEnd)
                {
                    readIdx++;
                    scriptCommand = null;
                    SoundManager.I.StopAllVoice();
                    advManager.CharacterManager.DetachVoiceChannel();
                }


                // isBreak was captured before scriptCommand could be set to null above. True ends
                // this call's run; false moves straight on within the same frame.
                if (isBreak)
                    break;
            }
        }
    }
}
