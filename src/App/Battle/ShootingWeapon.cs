/*
 * Fires by moving the spawn transform to the unit's shoot start height and spawning a copy of the
 * bullet prefab there, then calling Init on it. Damage comes later from the bullet itself, so
 * Attack returns an empty list. With no prefab set, it logs a message and also returns an empty
 * list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Project.App.Battle {
    public sealed class ShootingWeapon : BaseWeapon {

        public override List<IDefender> Attack (BattleUnit unit, List<IDefender> targetList) {
            if(bullet == null) {
                print("弾がない！！");
                return new List<IDefender>();
            }

            var pos = bulletTransform.localPosition;
            pos.y = unit.UnitData.ShootStartHeight;
            bulletTransform.localPosition = pos;

            var bulletObj = Instantiate(bullet.gameObject, bulletTransform.position, Quaternion.identity);
            var bulletScript = bulletObj.GetComponent<BaseBullet>();


            bulletScript.Init(unit, targetList);


            return new List<IDefender>();
        }


        [SerializeField] private BaseBullet bullet = default;

        [SerializeField] private Transform bulletTransform = default;
    }
}
