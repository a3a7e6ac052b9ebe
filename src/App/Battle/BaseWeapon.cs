/*
 * Contract for unit weapons: Attack takes the attacking unit and candidate targets and returns a
 * list of defenders.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Project.App.Battle {

    public abstract class BaseWeapon : MonoBehaviour {

        public abstract List< IDefender > Attack (BattleUnit unit, List<IDefender> targetList);
    }
}
