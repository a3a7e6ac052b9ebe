/*
 * Plays the camp search scene. It shows a background, lines up the given units in their move
 * animation, shows the searching message and runs the animator's entry sequence. Setup must be
 * called before Play, which activates the object and starts the ProcAnimation coroutine. IsPlaying
 * is true from the coroutine's start until the animator's layer 0 state carries the Finish tag, so
 * an owner can poll it to tell when the event is done. The private handlers switch the message to
 * the searched text and play the search and search-finish sounds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Framework;
using Project.Data;
using Project.Common;
using Project.Db;
using Project.App.Battle;
using Project.App.Extra;

namespace Project.App.Camp
{
    public sealed class CampSearchingEvent : MonoBehaviour, App.Common.IEvent
    {
        [SerializeField] private Image bgImage;
        [SerializeField] private Text messageText;
        [SerializeField] private Animator animator;
        [SerializeField] private ExtraUnitController unitPrefab;
        [SerializeField] private int maxUnit = 5;
        [SerializeField] private float unitSpace = 1f;


        /// <summary>
        /// Holds the spawned unit wrappers; its count is used as the index when placing each new
        /// unit.
        /// </summary>
        private List<ExtraUnitController> unitList = new();
        private List<BattleUnitData> unitDataList;
        private int bgRid;

        public bool IsPlaying { get; private set; }

        public GameObject RootObject => gameObject;

        public int MaxUnit => maxUnit;

        public void Play()
        {
            gameObject.SetActive(true);
            StartCoroutine(ProcAnimation());
        }

        public void Setup(List<BattleUnitData> unitDataList, int bgRid)
        {
            this.unitDataList = unitDataList;
            this.bgRid = bgRid;
        }

        private IEnumerator ProcAnimation()
        {
            IsPlaying = true;

            bgImage.sprite = SingletonMonoBehaviour<AssetLoader>.I.GetSprite(bgRid);

            foreach (BattleUnitData param in unitDataList)
            {
                // Each unit's model is loaded from Resources under Battle/Unit/Prefab/ by
                // PrefabName and instantiated. Then a copy of unitPrefab is created under the
                // template's parent, and the model's BattleUnit is attached to it.
                GameObject obj = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Battle/Unit/Prefab/" + param.PrefabName));
                ExtraUnitController unit = UnityEngine.Object.Instantiate(unitPrefab.gameObject, unitPrefab.transform.parent).GetComponent<ExtraUnitController>();
                unit.AttachUnit(obj.GetComponent<BattleUnit>(), param);
                unit.PlayAnime(ExtraUnitController.AnimeType.Move);
                // Units are spread unitSpace apart around x 0, using integer division of the
                // count. For 3 units and space 1 the positions are -1, 0 and 1; for 2 units the
                // even-count shift of half a space gives -0.5 and 0.5.
                float pos = unitSpace * unitList.Count - unitDataList.Count / 2 * unitSpace;

                if (unitDataList.Count % 2 == 0)
                    pos += unitSpace / 2;

                unit.transform.localPosition = new Vector3(pos, 0, 0);
                unitList.Add(unit);
            }

            SingletonMonoBehaviour<TextManager>.I.AttachText(
                                                            messageText,
                                                            SingletonMonoBehaviour<DataManager>.I.MasterCampText.Get(MasterCampTextConst.ROW.Searching),
                                                            TextManager.FontType.CommonEB
                                                            );
            // Waits one frame after the units and text are set up before firing the entry trigger.
            yield return null;

            animator.SetTrigger("IsEntry");
            while(true)
            {
                // Checks layer 0 every frame until its current state is tagged Finish.
                if(animator.GetCurrentAnimatorStateInfo(0).tagHash == Animator.StringToHash("Finish"))
                    break;
                yield return null;
            }
            IsPlaying = false;
        }

        private void OnSetSearchedMessage()
        {
            // Uses the same font type as the searching text, so only the wording changes.
            SingletonMonoBehaviour<TextManager>.I.AttachText(
                                                            messageText,
                                                            SingletonMonoBehaviour<DataManager>.I.MasterCampText.Get(MasterCampTextConst.ROW.Searched),
                                                            TextManager.FontType.CommonEB
                                                            );
        }

        private void OnPlaySearchSE()
        {
            SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CampSearch));
        }

        private void OnPlaySearchFinishSE()
        {
            SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CampSearchFinish));
        }
    }
}
