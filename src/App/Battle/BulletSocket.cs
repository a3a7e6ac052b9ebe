/*
 * Exposes an effect point; BaseBullet moves a bullet's flight effect to its position.
 */
using UnityEngine;

namespace Project.App.Battle {

    public class BulletSocket : MonoBehaviour {

        public Transform effect;


    }
}
