/*
 * Plays the punishment-start animation as a pollable event. Play sets the "isEntry" trigger, and a
 * coroutine keeps IsPlaying true until animator layer 0 is in a state tagged "Finish". The start
 * sound is played from an animation event.
 */
using System.Collections;
using Framework;
using Project.App.Common;
using Project.Common;
using Project.Db;
using UnityEngine;

namespace Project.App.Punishment
{
    public sealed class PunishmentStartEvent : MonoBehaviour, IEvent
    {
        [SerializeField]
        private Animator animator = default;

        public bool IsPlaying { get; private set; } = false;

        public GameObject RootObject => gameObject;

        public void Play()
        {
            StartCoroutine(ProcAnimation());
        }

        private IEnumerator ProcAnimation()
        {
            IsPlaying = true;

            animator.SetTrigger("isEntry");

            while (true)
            {
                // Checked first in the same frame as the trigger, so an animator already in a
                // Finish-tagged state ends the loop immediately.
                if (animator.GetCurrentAnimatorStateInfo(0).tagHash == Animator.StringToHash("Finish"))
                {
                    break;
                }

                yield return null;
            }

            IsPlaying = false;
        }


        /// <summary>
        /// アニメーションによる呼び出し
        /// </summary>
        private void OnPlaySE()
        {
            SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.PunishmentStart));
        }
    }
}
