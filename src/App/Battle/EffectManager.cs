/*
 * Spawns battle visual effects from prefabs fetched through the asset loader by resource ID,
 * placed at a unit, a base or a given point. Each method copies a position, adjusts it and
 * instantiates, and only the transform overload of InstantiateEffect returns the created object. A
 * small z shift separates effects from what they sit over, and hit effects are jittered so
 * repeated hits do not stack on one spot.
 */
using Framework;
using Project.Common;
using UnityEngine;

namespace Project.App.Battle
{
    public sealed class EffectManager : MonoBehaviour
    {
        /// <summary>
        /// 透過処理用の調整用
        /// </summary>
        private readonly Vector2 DamageEffectOffset = new Vector2(0.25f, 0.4f);

        /// <summary>
        /// Shift added to z; the generic InstantiateEffect methods use this value when isFront is
        /// true and its negation otherwise.
        /// </summary>
        private float ZOffset = -0.01f;

        public void InstantiateSummonEffect(BattleUnit unit, int rid)
        {
            var pos = unit.transform.position;
            pos.z = pos.z + ZOffset;
            GameObject.Instantiate(SingletonMonoBehaviour<AssetLoader>.I.GetAsset<GameObject>(rid), pos, Quaternion.identity);
        }

        public void InstantiateHitEffect(BattleUnit unit)
        {
            var pos = unit.Skeleton.Center.position;
            pos.x = pos.x + UnityEngine.Random.Range(-DamageEffectOffset.x, DamageEffectOffset.x);
            pos.y = pos.y + UnityEngine.Random.Range(-DamageEffectOffset.y, DamageEffectOffset.y);
            pos.z = pos.z + ZOffset;
            GameObject.Instantiate(SingletonMonoBehaviour<AssetLoader>.I.GetAsset<GameObject>(unit.UnitData.HitEffectRID), pos, Quaternion.identity);
        }


        public void InstantiateHitEffect(BattleBase battleBase)
        {
            var pos = battleBase.transform.position;
            // x is replaced by the base's damage center, while y and z come from the base's
            // transform.
            pos.x = battleBase.DamageCenter;
            pos.x = pos.x + UnityEngine.Random.Range(-DamageEffectOffset.x, DamageEffectOffset.x);
            pos.y = pos.y + UnityEngine.Random.Range(-DamageEffectOffset.y, DamageEffectOffset.y);
            pos.z = pos.z + ZOffset;
            GameObject.Instantiate(SingletonMonoBehaviour<AssetLoader>.I.GetAsset<GameObject>(SingletonMonoBehaviour<DataManager>.I.MasterBattleResource.BattleBaseHitEffectRID), pos, Quaternion.identity);
        }

        public void InstantiateAuraEffect(BattleUnit unit)
        {
            var effect = GameObject.Instantiate(SingletonMonoBehaviour<AssetLoader>.I.GetAsset<GameObject>(SingletonMonoBehaviour<DataManager>.I.MasterBattleResource.BattleAuraEffectRID), unit.transform);
            // Parented to the unit so it follows it, and placed at the unit's origin with the
            // opposite z shift to ZOffset.
            effect.transform.localPosition = new Vector3(0f, 0f, -ZOffset);
        }


        public void InstantiateBaseExplosionEffect(BattleBase battleBase, Vector3 pos)
        {
            pos.z = pos.z + ZOffset;
            GameObject effect = GameObject.Instantiate(SingletonMonoBehaviour<AssetLoader>.I.GetAsset<GameObject>(SingletonMonoBehaviour<DataManager>.I.MasterBattleResource.BattleBaseExplosionEffectRID), pos, Quaternion.identity);
            // Unscaled time keeps the explosion animating even when Time.timeScale is lowered or
            // 0; the prefab needs an Animator.
            effect.GetComponent<Animator>().updateMode = AnimatorUpdateMode.UnscaledTime;
        }

        public void InstantiateKnockBackffect(BattleBase battleBase)
        {
            var pos = battleBase.transform.position;
            pos.z = pos.z + ZOffset;
            GameObject.Instantiate(SingletonMonoBehaviour<AssetLoader>.I.GetAsset<GameObject>(SingletonMonoBehaviour<DataManager>.I.MasterBattleResource.BattleKnockBackEffectRID), pos, Quaternion.identity);
        }

        public void InstantiateDeathEffect(BattleUnit unit, int rid)
        {
            var pos = unit.transform.position;
            pos.z = pos.z + ZOffset;
            GameObject.Instantiate(SingletonMonoBehaviour<AssetLoader>.I.GetAsset<GameObject>(rid), pos, Quaternion.identity);
        }

        public void InstantiateEffect(Vector3 pos, int id, bool isFront, bool isFlip)
        {
            // A non-positive ID means no effect, and the method returns without creating anything.
            if (id <= 0) { return; }

            pos.z = pos.z + (isFront ? ZOffset : -ZOffset);
            GameObject obj = GameObject.Instantiate(SingletonMonoBehaviour<AssetLoader>.I.GetAsset<GameObject>(id), pos, Quaternion.identity);

            // Flipping turns the object 180 degrees about y, which mirrors it horizontally.
            if (isFlip)
            {
                var euler = obj.transform.localEulerAngles;
                euler.y = 180f;
                obj.transform.localEulerAngles = euler;
            }
        }

        public GameObject InstantiateEffect(Transform trans, int id, bool isFront, bool isFlip)
        {
            // Returns null for a non-positive ID, so callers must handle a missing object.
            if (id <= 0) { return null; }

            GameObject obj = GameObject.Instantiate(SingletonMonoBehaviour<AssetLoader>.I.GetAsset<GameObject>(id));
            obj.transform.SetParent(trans);

            // After parenting, the effect is centred on the parent with only the front/back z
            // shift.
            var localPos = obj.transform.localPosition;
            localPos.x = 0f;
            localPos.y = 0f;
            localPos.z = isFront ? ZOffset : -ZOffset;
            obj.transform.localPosition = localPos;

            if (isFlip)
            {
                var euler = obj.transform.localEulerAngles;
                euler.y = 180f;
                obj.transform.localEulerAngles = euler;
            }

            return obj;
        }
    }
}
