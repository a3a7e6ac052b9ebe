/*
 * Spawns status views for bases and units under a shared root by cloning template components. The
 * templates are hidden in Awake; each Instantiate method copies its template, activates the copy
 * and returns the copy's component, so only the copies ever appear.
 */
using UnityEngine;

namespace Project.UI
{
    /// <summary>
    /// バトルのフィールド情報を描画させるView
    /// </summary>
    public sealed class BattleFieldView : MonoBehaviour
    {
        [SerializeField] private Transform root;
        [SerializeField] private BattleStatusView baseStatusViewPrefab;
        [SerializeField] private BattleUnitStatusView unitStatusViewPrefab;

        private void Awake()
        {
            baseStatusViewPrefab.gameObject.SetActive(false);
            unitStatusViewPrefab.gameObject.SetActive(false);
        }

        /// <summary>
        /// 拠点ステータスViewを生成
        /// </summary>
        public BattleStatusView InstantiateBaseStatusView()
        {
            // The copy inherits the template's inactive state, which is why it is activated
            // explicitly before being returned.
            var obj = Instantiate(baseStatusViewPrefab.gameObject, root);
            obj.SetActive(true);
            return obj.GetComponent<BattleStatusView>();
        }

        /// <summary>
        /// ユニットステータスViewを生成
        /// </summary>
        public BattleUnitStatusView InstantiateUnitStatusView()
        {
            var obj = Instantiate(unitStatusViewPrefab.gameObject, root);
            obj.SetActive(true);
            return obj.GetComponent<BattleUnitStatusView>();
        }
    }
}
