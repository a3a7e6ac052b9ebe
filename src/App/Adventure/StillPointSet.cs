/*
 * Exposes an inspector-assigned array of Transforms whose local positions are used as placement
 * points by index.
 */
using UnityEngine;

namespace Project.App.Adventure
{
    /// <summary>
    /// 立ち絵の座標セット
    /// </summary>
    public sealed class StillPointSet : MonoBehaviour
    {
        [SerializeField]
        private Transform[] posList;
        public Transform[] PosList { get { return posList; } }
    }
}
