/*
 * Removes a touch effect after its lifetime: each frame subtracts the frame time from duration and
 * destroys the GameObject once it reaches zero, so a zero duration destroys it on the first frame.
 */
using UnityEngine;

namespace Project.App.Punishment
{
    /// <summary>
    /// 処罰画面のタッチエフェクト
    /// </summary>
    public sealed class PunishmentTouchEffect : MonoBehaviour
    {
        [SerializeField]
        private float duration = default;

        private void Update()
        {
            duration -= Time.deltaTime;

            if (duration <= 0.0f)
            {
                Destroy(gameObject);
            }
        }
    }
}
