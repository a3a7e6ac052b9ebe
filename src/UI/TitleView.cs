/*
 * Title menu view. It keeps a map from button id to the Animator above each button and plays
 * entry, select and deselect animations through it. OnInit builds the map, Setup wires selection
 * and press handlers on the button group, and ApplyParam then removes Extra and disables Continue
 * depending on unlock and save state. Selection changes play a sound, deselect the previous button
 * and select the new one, while presses are forwarded as Menu values to the handler set through
 * OnSelectedMenu.
 */
#pragma warning disable 1998

using Cysharp.Threading.Tasks;
using Project.Common;
using System.Collections;
using System.Collections.Generic;
using Project.Db;
using System;
using UnityEngine;
using System.Linq;

namespace Project.UI
{
    public sealed class TitleView : BaseAnimationView<DataManager>
    {
        [SerializeField]
        private GameObject particleObj;

        [SerializeField]
        private LoopSelectableButtonGroup buttonGroup;

        [SerializeField]
        private SelectableButton continueButton;

        [SerializeField]
        private SelectableButton extraButton;

        [SerializeField]
        private SelectableButton exitButton;

        [SerializeField]
        private GameObject continueDisableButton;

        /// <summary>
        /// Values double as button-group ids, since both CurrentSelectMenu and the press handler
        /// cast ids straight to Menu.
        /// </summary>
        public enum Menu
        {
            NewGame = 0,
            Continue = 1,
            Extra = 2,
            Config = 3,
            Exit = 4
        }

        /// <summary>
        /// Button id to the Animator found in that button's parents; filled in OnInit and trimmed
        /// when Extra is removed.
        /// </summary>
        Dictionary<int, Animator> menuButtonAnimatorDictionary = new Dictionary<int, Animator>();
        /// <summary>
        /// -1 means no button has played its select animation yet, which
        /// PlayDisSelectButtonAnimation checks.
        /// </summary>
        private int currentMenuButtonId = -1;

        private Action<Menu> onSelectedMenu;

        /// <summary>
        /// 現在選択しているメニュー
        /// </summary>
        public Menu CurrentSelectMenu => (Menu)buttonGroup.SelectedButtonID;
        

        protected override void OnInit()
        {
            particleObj.SetActive(false);
            buttonGroup.Init();
            buttonGroup.Selectable = true;
            // Cleared first so running OnInit again does not hit duplicate keys on Add.
            menuButtonAnimatorDictionary.Clear();
            for(int i = 0;i< buttonGroup.ButtonList.Count;i++)
            {
                menuButtonAnimatorDictionary.Add(buttonGroup.ButtonList[i].id, buttonGroup.ButtonList[i].GetComponentInParent<Animator>());
            }
        }

        public override void Setup()
        {
            buttonGroup.Setup();

            buttonGroup.OnSelectedButton(id =>
            {
                // The sound and animations run only when the id differs from the last one played,
                // so re-selecting the current button does nothing.
                if(id != currentMenuButtonId)
                {
                    SoundManager.I.PlayOnShotSe( DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMove1));
                    PlayDisSelectButtonAnimation();
                    PlaySelectButtonAnim(id);
                }
            });

            buttonGroup.OnPressedButton(id => onSelectedMenu?.Invoke((Menu)id));
        }

        /// <summary>
        /// 初期化用の処理を実行する
        /// </summary>
        /// <param name="param">DataManager</param>
        public override void ApplyParam(DataManager param)
        {
            // For locked Extra, the button leaves the group, is hidden with its parent, and its
            // animator entry is removed by finding the key whose value is Extra's animator.
            if (param.IsUnlockExtra() == false)
            {
                buttonGroup.RemoveButton(extraButton);
                extraButton.gameObject.SetActive(false);
                var extraButtonAnimator = extraButton.GetComponentInParent<Animator>();
                var deleteButtonKeyValue = menuButtonAnimatorDictionary.FirstOrDefault(x => x.Value == extraButtonAnimator);
                menuButtonAnimatorDictionary.Remove(deleteButtonKeyValue.Key);
                extraButton.transform.parent.gameObject.SetActive(false);
            }

            // With no continue save, the button is taken out of the group and its callbacks are
            // cleared, but it stays visible in a disabled state next to the shown
            // continueDisableButton.
            if (param.ExistsGameContinueSaveData() == false)
            {
                buttonGroup.RemoveButton(continueButton);
                continueButton.OnSelectedButton(null);
                continueButton.OnPressedButton(null);
                continueButton.SetDisabledState();
                continueDisableButton.SetActive(true);
            }
        }

        protected override void OnStart()
        {
            // Particles start only after the base start runs, since OnInit switched them off.
            base.OnStart();
            particleObj.SetActive(true);
        }

        /// <summary>
        /// 選択状態を初期化する
        /// </summary>
        public void InitSelectableMenu()
        {
            if (DataManager.I.ExistsGameContinueSaveData())
            {
                // Continue is picked first when a save exists; otherwise New Game.
                buttonGroup.ChangeSelectState((int)Menu.Continue);
                // Hover uses list positions 1 and 0, while ChangeSelectState takes the Menu id.
                buttonGroup.ButtonList[1].Hover();
            }
            else
            {
                buttonGroup.ChangeSelectState((int)Menu.NewGame);
                buttonGroup.ButtonList[0].Hover();
            }
        }

        /// <summary>
        /// メニュー選択用カーソルを移動する
        /// </summary>
        public void MoveCursor(bool isUp)
        {
            // The two flags are always opposite, one for each direction.
            buttonGroup.UpdateCursor(isUp, !isUp);
        }

        public void OnSelectedMenu(Action<Menu> action) => onSelectedMenu = action;

        /// <summary>
        /// タイトルメニューが開くアニメーションを再生する
        /// </summary>
        public void PlayOpenTitleAnimation(Action onFinish)
        {
            StartCoroutine(ProcOpenTitleMenu(onFinish));
        }

        /// <summary>
        /// タイトルメニューが閉じるアニメーションを再生する
        /// </summary>
        public void PlayCloseTitleAnimation(Action onFinish)
        {
            StartCoroutine(ProcCloseTitleMenu(onFinish));
        }

        /// <summary>
        /// タイトルメニューを開く処理を行う
        /// </summary>
        private IEnumerator ProcOpenTitleMenu(Action onFinish)
        {            
            // Triggers IsEntry on each animator with 0.2 s between them; for the last, it waits
            // one frame, records the state tag, then waits until that state reaches normalized
            // time 1 or the tag changes. Four buttons give the last trigger at 0.6 s.
            List<KeyValuePair<int, Animator>> animatorList = menuButtonAnimatorDictionary.ToList();
            for (int i = 0;i< animatorList.Count;i++)
            {
                Animator animator = animatorList[i].Value;
                animator.SetTrigger("IsEntry");

                if (i < animatorList.Count - 1)
                {
                    yield return new WaitForSeconds(0.2f);
                }
                else
                {
                    yield return null;
                    var animTag = animator.GetCurrentAnimatorStateInfo(0).tagHash;
                    while (true)
                    {
                        var st = animator.GetCurrentAnimatorStateInfo(0);
                        if (st.normalizedTime >= 1.0f || st.tagHash != animTag)
                        {
                            break;
                        }
                        yield return null;
                    }
                }
            }

            onFinish?.Invoke();
        }

        /// <summary>
        /// タイトルメニューを閉じる処理を行う
        /// </summary>
        private IEnumerator ProcCloseTitleMenu(Action onFinish)
        {
            // Waits a frame after Play so the state info describes the close state, then waits for
            // that state's length before onFinish.
            animator?.Play("close");
            yield return null;
            var st = animator.GetCurrentAnimatorStateInfo(0);
            yield return new WaitForSeconds(st.length);
            onFinish?.Invoke();
        }

        /// <summary>
        /// 選択状態のアニメーションを再生する
        /// </summary>
        /// <param name="id"> 選択状態のメニューID</param>
        public void PlaySelectButtonAnim(int id)
        {
            // Records the id so the next selection change knows which button to deselect.
            menuButtonAnimatorDictionary[id].Play("select");
            currentMenuButtonId = id;
        }

        /// <summary>
        /// 選択状態解除のアニメーションを再生する
        /// </summary>
        private void PlayDisSelectButtonAnimation()
        {
            // Nothing to deselect before the first selection.
            if(currentMenuButtonId<0)
            {
                return;
            }
            menuButtonAnimatorDictionary[currentMenuButtonId]?.Play("dis_select");
        }
    }
}
