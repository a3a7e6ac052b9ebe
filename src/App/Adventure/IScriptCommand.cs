/*
 * Defines one adventure-script command. A caller starts it with Exec, advances it with Update or
 * ends it at once with Skip; each call takes a script data row and the AdventureManager.
 */
using Project.Data;

namespace Project.App.Adventure
{
    public interface IScriptCommand
    {
        bool IsEnd { get; } // 指定命令の実行が終了したら
        bool IsBreak { get; } // 指定命令によってBGM、SEなどの（シーン上での演出としてのコマンド上）裏での再生を中断するかどうか
        
        // 指定命令の実行開始時の処理
        void Exec(AdventureScriptData.Data data, AdventureManager adv);

        // 指定命令の更新処理
        void Update(AdventureScriptData.Data data, AdventureManager adv);

        // 指定命令のスキップ処理
        void Skip(AdventureScriptData.Data data, AdventureManager adv);
    }
}
