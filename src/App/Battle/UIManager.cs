/*
 * Bridges battle code to the battle UI. AttachResource loads two character face sprites through
 * AssetLoader and gives them to the skill view. The Instantiate methods forward to BattleFieldView
 * to create base and unit status views.
 */
using Framework;
using Project.Common;
using Project.Data;
using Project.UI;
using UnityEngine;

namespace Project.App.Battle
{
    public sealed class UIManager : MonoBehaviour
    {
        [SerializeField]
        BattleFieldView battleFieldView;
        [SerializeField]
        BattlePlayerSkillView skillView;

        public void AttachResource(MasterCharacterResource.Data data)
        {
            skillView.SetCharacterFaceSprite(
                SingletonMonoBehaviour<AssetLoader>.I.GetSprite(data.BattleFaceUpImageNormalRID),
                SingletonMonoBehaviour<AssetLoader>.I.GetSprite(data.BattleFaceUpImageSkillMaxRID));
        }

        public BattleStatusView InstantiateBaseStatusView()
        {
            return battleFieldView.InstantiateBaseStatusView();
        }

        /// <summary>
        /// UnitManager calls this once for each unit it spawns, to give that unit its own status
        /// view.
        /// </summary>
        public BattleUnitStatusView InstantiateUnitStatusView()
        {
            return battleFieldView.InstantiateUnitStatusView();
        }
    }
}
