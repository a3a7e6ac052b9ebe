/*
 * Extends the battle status gauge with a level label, a range-type icon and one icon per active
 * status-effect icon type. SetStatusEffect reconciles the spawned icons with the given effect list
 * in two passes: it destroys icons whose type is no longer present, then instantiates icons for
 * types that have none yet. Icons that are still valid are kept rather than rebuilt.
 */
using System.Collections.Generic;
using System.Linq;
using Project.App.Battle;
using Project.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI {
    /// <summary>
    /// ユニット用のステータスUI
    /// </summary>
    public sealed class BattleUnitStatusView : BattleStatusView {
        /// <summary>
        /// ステータス効果のアイコンリスト
        /// </summary>
        private List<StatusEffectIcon> statusEffectIconList = new List<StatusEffectIcon>();

        /// <summary>
        /// レベルテキスト
        /// </summary>
        [SerializeField]
        private Text levelText;

        /// <summary>
        /// 射程アイコン
        /// </summary>
        [SerializeField]
        private UnitRangeTypeIcon rangeTypeIcon;

        /// <summary>
        /// ステータス効果アイコンの親
        /// </summary>
        [SerializeField]
        private Transform statusEffectIconRoot;

        /// <summary>
        /// ステータス効果のアイコンのプレハブ
        /// </summary>
        [SerializeField]
        private StatusEffectIcon statusEffectIconPrefab;

        /// <summary>
        /// 設定
        /// </summary>
        public void Setup(TeamType teamType, int level, MasterUnit.RangeType rangeType, Transform target) {
            // The base Setup sets the gauge colour and the tracked target.
            Setup(teamType, target);
            // The size tag renders "Lv. " smaller than the number. For example, level 5 becomes
            // "<size=15>Lv. </size>5".
            levelText.text = "<size=15>Lv. </size>" + level.ToString();
            rangeTypeIcon.SetUnitRangeType(rangeType);
        }

        /// <summary>
        /// ステータス効果の表示を設定
        /// </summary>
        public void SetStatusEffect(List<BaseStatusEffect> statusEffectList) {
            //解除されてるステータス効果のアイコンを削除
            for (var i = 0; i < statusEffectIconList.Count; ++i) {
                // An icon is kept while at least one effect in the list has its type.
                var icon = statusEffectIconList[i];
                if (statusEffectList.Any(x => x.IconType == icon.Type)) {
                    continue;
                }
                Destroy(icon.gameObject);
                statusEffectIconList.RemoveAt(i);
                // RemoveAt shifts the next icon into index i, so i steps back to keep that icon
                // from being skipped.
                --i;
            }

            //リストに表示するステータス効果を追加
            foreach (var effect in statusEffectList) {
                //既に追加されている
                if (statusEffectIconList.Any(x => x.Type == effect.IconType)) {
                    // Effects are matched by IconType, so several effects that share a type
                    // produce one icon.
                    continue;
                }

                //同じ内容のアイコンを追加する
                var icon = Instantiate(statusEffectIconPrefab, statusEffectIconRoot);
                // New icons are appended under the root and to the list, after any surviving
                // icons.
                icon.SetIcon(effect.IconType);
                statusEffectIconList.Add(icon);
            }
        }
    }
}
