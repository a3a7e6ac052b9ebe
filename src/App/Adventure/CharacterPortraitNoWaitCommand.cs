/*
 * Issues the same portrait show as the waiting portrait command, with Def2 × 0.01 and Def1 ×
 * 0.001. IsEnd is always true and IsBreak false, so the command never reports the show as running.
 * Skip repeats the show with zero duration.
 */
using UnityEngine;
using Framework;
using Project.Common;
using Project.Data;

namespace Project.App.Adventure
{
    /// <summary>
    /// CharacterPortraitの演出終了を待たずに立ち絵を表示する
    /// 連続で動作させたい場合に対応させるために用意したコマンド
    /// CPORTNW(キャラ番号, POS, 表示時間※今回は使用しない)
    /// </summary>
    public sealed class CharacterPortraitNoWaitCommand : IScriptCommand
    {
        public bool IsEnd { get { return true; } }

        public bool IsBreak { get { return false; } }

        public void Exec(AdventureScriptData.Data data, AdventureManager adv)
        {
            adv.CharacterManager.ShowCharacterPortrait(data.CharacterID, data.Def2 * 0.01f, data.Def1 * 0.001f);
        }

        public void Update(AdventureScriptData.Data data, AdventureManager adv) { }

        public void Skip(AdventureScriptData.Data data, AdventureManager adv)
        {
            adv.CharacterManager.ShowCharacterPortrait(data.CharacterID, data.Def2 * 0.01f, 0f);
        }
    }
}
