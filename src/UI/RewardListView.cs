/*
 * Builds a list of reward entries, one clone of the template item per RewardData, and registers
 * each clone's button with a looping button group. The group reports presses, which go to the
 * single handler set through OnSelectedButton. ApplyParam fills the list and selects the first
 * entry. PlayRewardMenuFadeIn then fades the items in one after another and calls back once the
 * last one stops playing. RemoveListItem hides an entry and moves the selection so that a button
 * stays selected while any remain.
 */
using Framework;
using Project.Common;
using Project.Data;
using Project.Db;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;

namespace Project.UI
{
    /// <summary>
    /// 報酬一覧用View
    /// </summary>
    public sealed class RewardListView : BaseAnimationView<List<RewardData>>
    {
        /// <summary>
        /// Template entry: it stays hidden itself, and clones are created next to it under the same
        /// parent.
        /// </summary>
        [SerializeField] private RewardListItem listItemPrefab;
        [SerializeField] private LoopSelectableButtonGroup buttonGroup;
        [SerializeField] private SpriteAtlas iconAtlas;
        /// <summary>
        /// Seconds between starting one item's fade and starting the next.
        /// </summary>
        [SerializeField] private float fadeInDelayDuration = 0.2f;

        public int SelectButtonID => buttonGroup.SelectedButtonID;
        public Transform SelectButtonTransform => buttonGroup.SelectedButton.transform;

        /// <summary>
        /// Holds one handler; a later OnSelectedButton call replaces it.
        /// </summary>
        private System.Action<int> onSelectedButton;

        /// <summary>
        /// Items in creation order, walked by PlayMenuFadeIn; RemoveListItem only hides entries and
        /// leaves this list unchanged.
        /// </summary>
        private List<RewardListItem> rewardItemList = new List<RewardListItem>();

        protected override void OnInit()
        {
            // Hidden so the template is not shown as an entry; clones are switched on at creation
            // instead.
            listItemPrefab.gameObject.SetActive(false);
            buttonGroup.Init();
        }

        public override void Setup()
        {
            buttonGroup.Setup();
            buttonGroup.OnPressedButton((id) =>
            {
                onSelectedButton?.Invoke(id);
            });
            buttonGroup.OnSelectedButton((id) =>
            {
                // Moving the selection only plays the cursor sound; the external handler is called
                // only on a press.
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMove1));
            });
        }

        /// <summary>
        /// パラメータを適用する
        /// </summary>
        public override void ApplyParam(List<RewardData> param)
        {
            // 表示分の UI 生成
            foreach (var rewardData in param)
            {
                // Each call adds new clones without clearing earlier ones, so a second ApplyParam
                // adds a second set of entries.
                var obj = GameObject.Instantiate(listItemPrefab.gameObject, listItemPrefab.transform.parent);
                obj.SetActive(true);
                var listItem = obj.GetComponent<RewardListItem>();
                // Stays 0 for non-unit rewards; a unit reward with three units passes 3.
                int unitNum = 0;

                // ユニット獲得の報酬の場合はユニット数を渡す
                if (rewardData.EffectType == MasterRewardCard.EffectType.Unit)
                {
                    unitNum = rewardData.UnitList.Count;
                }

                // パラメータセットと選択項目として追加
                listItem.ApplyParam(iconAtlas.GetSprite(rewardData.RID), rewardData.Message, unitNum);
                listItem.ApplyID(rewardData.ID);
                this.buttonGroup.AddButton(listItem.Button);

                rewardItemList.Add(listItem);
            }

            buttonGroup.Selectable = true;
            // The first reward starts selected, so param must hold at least one element or this
            // index throws.
            buttonGroup.ChangeSelectState(param[0].ID);
        }

        /// <summary>
        /// フェードイン演出を再生する
        /// </summary>
        public void PlayRewardMenuFadeIn(System.Action onFinish)
        {
            StartCoroutine(PlayMenuFadeIn(onFinish));
        }

        private IEnumerator PlayMenuFadeIn(System.Action onFinish)
        {
            // フェードイン開始
            for (int i = 0; i < rewardItemList.Count; i++)
            {
                // Starts are staggered: with 4 items and 0.2 s, fades start at 0, 0.2, 0.4 and 0.6
                // s, and the loop ends at 0.8 s.
                rewardItemList[i].PlayFadeIn();

                // 間隔を開けたいので、一定間隔で待つ
                yield return new WaitForSeconds(fadeInDelayDuration);
            }

            // 最後の1個が終わるまで待つ
            while (rewardItemList[rewardItemList.Count - 1].IsPlaying)
            {
                yield return null;
            }

            // Runs only once the last item reports it is no longer playing; the earlier items are
            // not checked.
            onFinish?.Invoke();
        }

        public void RemoveListItem(int id)
        {
            // A lookup by button id; an unknown id finds nothing and the method returns without
            // changes.
            var removeButton = buttonGroup.ButtonList.Find(x => x.id == id);
            if (removeButton == null)
            {
                return;
            }

            buttonGroup.RemoveButton(removeButton);
            // The button's parent object is hidden rather than destroyed.
            removeButton.transform.parent.gameObject.SetActive(false);

            // 最後の 1 個だったらそのままなにもしない
            if (buttonGroup.ButtonList.Count <= 0)
            {
                // No buttons remain, so nothing can be selected.
                return;
            }

            // 選択済みがなかった場合
            if (buttonGroup.SelectedButtonID < 0)
            {
                // 一番後ろを選択する
                buttonGroup.ChangeSelectState(buttonGroup.ButtonList[buttonGroup.ButtonList.Count - 1].id);
                // A negative id means the group has no selection, so the last remaining button is
                // selected.
                return;
            }

            // 連動して状態を変える
            buttonGroup.ChangeSelectState(buttonGroup.SelectedButtonID);
        }

        /// <summary>
        /// カーソルを動かす
        /// </summary>
        /// <param name="isUp">上方向か</param>
        public void MoveCursor(bool isUp)
        {
            // Up passes (true, false) and down passes (false, true) to the group.
            buttonGroup.UpdateCursor(isUp, !isUp);
        }

        public void OnSelectedButton(System.Action<int> action)
        {
            this.onSelectedButton = action;
        }
    }
}
