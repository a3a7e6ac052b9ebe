/*
 * Plays the punishment-finish animation as a pollable event. Play sets the "isEntry" trigger, and
 * a coroutine keeps IsPlaying true until animator layer 0 is in a state tagged "Finish". The
 * finish jingle is played from an animation event.
 */
using System.Collections;
using Framework;
using Project.App.Common;
using Project.Common;
using Project.Db;
using UnityEngine;

namespace Project.App.Punishment
{
    public sealed class PunishmentFinishEvent : MonoBehaviour, IEvent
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
                // The first check runs in the same frame as the trigger, before the animator has
                // acted on it, so an animator already in a Finish-tagged state ends the loop at
                // once.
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
            SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.PunishmentFinishJIngle));
        }
    }
}
