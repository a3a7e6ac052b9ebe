/*
 * Album grid for one character. ApplyParam fetches that character's album entries, grows a pool of
 * cloned buttons to fit them and registers the visible buttons with the SelectableButtonGroup.
 * Unlocked entries show their thumbnail and text, locked ones a lock image. A GridMoveableCursor
 * tracks a grid position; each move maps that position to a button, selects it and scrolls it into
 * view. Button IDs are album data IDs, not positions, so SelectButtonID and the press callback
 * deliver data IDs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Framework;
using Project.Common;
using Project.Component;
using Project.Data;
using Project.Db;

namespace Project.UI
{
    /// <summary>
    /// おまけ要素のアルバムの画面
    /// </summary>
    public sealed class ExtraAlbumView : BaseAnimationView<(int charaID, int btnID)>
    {
        /// <summary>
        /// Holds the album data ID of the selected button, since button IDs are set from data.
        /// </summary>
        public int SelectButtonID => buttonGroup.SelectedButtonID;

        [SerializeField] private GridMoveableCursor cursor;
        /// <summary>
        /// ボタンを操作するためのグループ
        /// </summary>
        [SerializeField] private SelectableButtonGroup buttonGroup;

        /// <summary>
        /// ボタンの見た目
        /// </summary>
        [SerializeField] private ExtraAlbumItemButton buttonPrefab;
        /// <summary>
        /// フォーカスと移動を行うクラス
        /// </summary>
        [SerializeField] protected SelectContentFocusScroll focusScroll ;
        /// <summary>
        /// キャラクター台
        /// </summary>
        [SerializeField] private ShadowCharacter character;
        /// <summary>
        /// キャラクター名のネームプレートオブジェクト
        /// </summary>
        [SerializeField] private GameObject namePlateObj;
        /// <summary>
        /// キャラクター名のテキストオブジェクト
        /// </summary>
        [SerializeField] private Text nameText;
        /// <summary>
        /// Thumbnail shown on entries that are not yet unlocked.
        /// </summary>
        [SerializeField] private Sprite lockThumbnail;
        /// <summary>
        /// ボタンを生成して保持しておきます
        /// </summary>
        private List<ExtraAlbumItemButton> buttonList = new List<ExtraAlbumItemButton>();

        private Action<int> onSelectedButton;

        protected override void OnInit()
        {
            // The prefab serves only as a template; clones copy its inactive state and are
            // activated when bound to data.
            buttonPrefab.gameObject.SetActive(false);
        }
        
        public override void Setup()
        {
            buttonGroup.OnSelectedButton((id) =>
            {
                // Each selection change plays the cursor-move sound.
                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(
                    DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMove1));
            });
            buttonGroup.OnPressedButton((id) =>
            {
                onSelectedButton?.Invoke(id);
            });
        }

        public override void ApplyParam((int charaID, int btnID) param)
        {
            var characterData = DataManager.I.MasterCharacter.Get(param.charaID);
            //データ存在がない場合、主人公IDで表示するように（ボタンはデータ分出てきます）
            if (characterData == null)
            {
                // An unknown character falls back to ID 0, whose entries are then listed.
                param.charaID = 0;
            }
            character.ApplyParam(param.charaID);
            // The name plate shows only for IDs above 0; after the fallback, a positive ID means
            // characterData was found.
            namePlateObj.SetActive(param.charaID > 0);
            if (param.charaID > 0)
            {
                TextManager.I.AttachText(nameText, characterData.NameTextID, TextManager.FontType.Common);
            }
            
            var systemCache = DataManager.I.Cache.System;

            //データからボタンに表示する情報を取得
            var dataList = DataManager.I.MasterExtraAlbum.GetFromCharacterID(param.charaID);
            //表示物を増やす
            var buttonListNum = dataList.Count - buttonList.Count;
            // The pool only grows: with 5 pooled buttons and 8 entries, 3 clones are added, and it
            // never shrinks.
            if (buttonListNum > 0)
            {
                for (int i = 0; i < buttonListNum; i++)
                {
                    buttonList.Add(UnityEngine.Object.Instantiate(buttonPrefab, buttonPrefab.transform.parent));
                }
            }

            //保持しているプレハブボタンデータを基に、描画に使わないボタンは非表示にする (足りないものは増やして対応)
            for (int i = 0; i < buttonList.Count; i++)
            {
                var button = buttonList[i];
                // Surplus buttons are hidden and taken out of the group; with 8 pooled buttons and
                // 5 entries, positions 5 to 7 are removed.
                if (dataList.Count <= i)
                {
                    button.gameObject.SetActive(false);
                    buttonGroup.RemoveButton(button);
                }
                else
                {
                    var data = dataList[i];
                    // The button ID is the album data ID, which the selection and press callbacks
                    // report.
                    button.id = data.ID;
                    buttonGroup.AddButton(button);
                    button.gameObject.SetActive(true);
                    // Locked entries get the lock image, a common text and no icon. Unlocked ones
                    // show their own text and thumbnail, with the icon only for punishment stills.
                    if (systemCache.Extra.IsUnlockedAlbum(data.ID))
                    {
                        button.ApplyTextID(data.TextID);
                        button.AttachThumbnail(SingletonMonoBehaviour<AssetLoader>.I.GetSprite(data.ThumbnailRID));
                        button.SetActiveIcon(data.AlbumType == MasterExtraAlbum.AlbumType.PunishmentStill);
                    }
                    else
                    {
                        button.AttachThumbnail(lockThumbnail);
                        button.ApplyTextID(DataManager.I.MasterCommonText.Get(MasterCommonTextConst.ROW.Unlcok));
                        button.SetActiveIcon(false);
                    }
                }
            }
            
            // The cursor grid is sized to the number of entries shown.
            cursor.Setup(dataList.Count);
            
            // A positive btnID restores the cursor onto the button with that data ID without
            // resetting the scroll; if none matches, the cursor and selection are left as they
            // were.
            if (param.btnID > 0)
            {
                for (int i = 0; i < buttonList.Count; i++)
                {
                    //一致する描画ボタンがあれば、カーソル操作情報を合わせる
                    if (buttonList[i].id == param.btnID)
                    {
                        cursor.CurrentIdx = i;
                        UpdateButton();
                        return;
                    }
                }
                return;
            }
            
            // Otherwise the first entry is selected and the scroll resets.
            cursor.CurrentIdx = 0;
            UpdateButton();
            focusScroll.Reset();
        }

        /// <summary>
        /// カーソルを横移動させます.
        /// </summary>
        /// <param name="isRight"></param>
        public void MoveHorizontalCursor(bool isRight)
        {
            // The selection and sound change only when the cursor reports that it moved.
            if (cursor.MoveHorizontal(isRight))
            {
                UpdateButton();
                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMove1));
            }
        }

        /// <summary>
        /// カーソルを縦移動させます.
        /// </summary>
        /// <param name="isUp">上方向かどうか</param>
        public void MoveVerticalCursor(bool isUp)
        {
            if (cursor.MoveVertical(isUp))
            {
                UpdateButton();
                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMove1));
            }
        }

        /// <summary>
        /// カーソルの位置に対応するボタンを選択状態にします.
        /// </summary>
        private void UpdateButton()
        {
            // Maps the cursor position to a button through the group's list and selects it by its
            // data ID.
            buttonGroup.ChangeSelectState(buttonGroup.ButtonList[cursor.CurrentIdx].id);
            
            var buttonRect = buttonGroup.SelectedButton.transform as RectTransform;
            // Scrolls the selected button into view, passing 0.25f to Focus.
            focusScroll.Focus(buttonRect,0.25f);
        }

        public void OnSelectedButton(Action<int> action)
        {
            onSelectedButton = action;
        }
    }
}
