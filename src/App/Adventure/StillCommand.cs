/*
 * Shows the still chosen by the row's StillID. A Normal still is placed in front through
 * StillManager, and a Punishment still is loaded through PunishmentStillManager. For both types,
 * completion is read from StillManager alone.
 */
using Framework;
using Project.Common;
using Project.Data;
using UnityEngine;

namespace Project.App.Adventure
{
    /// <summary>
    /// スチル演出開始
    /// </summary>
    public sealed class StillCommand : IScriptCommand
    {
        public bool IsEnd { get; private set; }
        public bool IsBreak => true;

        public void Exec(AdventureScriptData.Data data, AdventureManager adv)
        {
            MasterAdventureStill.Data param = DataManager.I.MasterAdventureStill.Get(data.StillID);

            switch (param.StillType)
            {

                case MasterAdventureStill.StillType.Normal:
                    Sprite sprite = AssetLoader.I.GetSprite(param.RID);
                    // Def1 is scaled by 0.001, so 800 gives 0.8.
                    adv.StillManager.InstantiateStillToFront(sprite, data.Def1 * 0.001f);
                    break;

                case MasterAdventureStill.StillType.Punishment:
                    adv.PunishmentStillManager.LoadStill(param.RID);
                    break;
            }
        }

        public void Update(AdventureScriptData.Data data, AdventureManager adv)
        {
            // Becomes true on the first frame StillManager reports nothing playing.
            IsEnd = !adv.StillManager.IsPlaying;
        }

        public void Skip(AdventureScriptData.Data data, AdventureManager adv)
        {
            MasterAdventureStill.Data param = DataManager.I.MasterAdventureStill.Get(data.StillID);

            switch (param.StillType)
            {

                case MasterAdventureStill.StillType.Normal:
                    // A Normal still is forced fully shown. A Punishment still gets no extra step,
                    // and both end here.
                    adv.StillManager.ForceShowStillToFront();
                    break;
                case MasterAdventureStill.StillType.Punishment:
                    break;
            }

            IsEnd = true;
        }
    }
}
