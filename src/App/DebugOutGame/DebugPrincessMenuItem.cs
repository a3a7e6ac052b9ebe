/*
 * Shows and edits one character's clear flag and level-up flags in the shared system cache, for a
 * debug menu. Awake numbers the two button groups, and ApplyParam loads a character into the
 * texts. An outside controller then drives the rows with MoveCursor, ChangeMenuValue and
 * SetLevelFlag, between StartPrincessDataControll and FinishPrincessDataControll. Edits write
 * straight into the CharacterStatusList entry found by character ID, then notify the listeners set
 * through the On... methods.
 */
using System;
using Project.Common;
using Project.Data;
using Project.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Project.App.DebugOutGame
{
    public sealed class DebugPrincessMenuItem : MonoBehaviour
    {
        public enum MenuType
        {
            ClearState,
            Level,
        }

        [SerializeField]
        private Text princessNameText;

        [SerializeField]
        private Text isClearText;

        [SerializeField]
        private Text levelText;

        [SerializeField]
        private LoopSelectableButtonGroup menuButtonGroup;

        [SerializeField]
        private Button[] clearStateChangeButtons;

        [SerializeField]
        private LoopSelectableButtonGroup levelFlagButtonGroup;

        /// <summary>
        /// Parallel to levelFlagButtonGroup.ButtonList: entry i shows the state of button i, so
        /// this array needs at least as many entries as that list.
        /// </summary>
        [SerializeField]
        private Text[] levelFlagStateText;

        private int characterID;

        /// <summary>
        /// Local copy of the cached clear flag. Toggles are computed from it, so ApplyParam must
        /// run first for it to match the cache.
        /// </summary>
        private bool isClear;

        private Action<bool> onChangeClearState;

        private Action<int> onClickLevelFlagButton;

        private Action onChangeValue;

        /// <summary>
        /// Because of the numbering in Awake, this is a level flag ID starting at 1, not a list
        /// index.
        /// </summary>
        public int CurrentLevelUpFlagButtonID
        {
            get
            {
                return levelFlagButtonGroup.SelectedButtonID;
            }
        }

        private void Awake()
        {
            for(var i = 0; i < menuButtonGroup.ButtonList.Count; i++)
            {
                // Menu button IDs equal their index so they match the MenuType values: 0 is
                // ClearState and 1 is Level.
                menuButtonGroup.ButtonList[i].id = i;
            }
            menuButtonGroup.Setup();
            for (var i = 0; i < clearStateChangeButtons.Length; i++)
            {
                // Every clear state button does the same thing, toggling the stored flag. This
                // path raises onChangeClearState but not onChangeValue.
                clearStateChangeButtons[i].onClick.AddListener(() => ChangeClearState(!isClear));
            }

            for(var i = 0; i < levelFlagButtonGroup.ButtonList.Count; i++)
            {
                // Level flag IDs start at 1, so three buttons get 1, 2 and 3. These IDs are what
                // SetLevelFlag and ExistsLevelUpFlag receive.
                levelFlagButtonGroup.ButtonList[i].id = i + 1;
            }
            levelFlagButtonGroup.Setup();

            levelFlagButtonGroup.OnPressedButton((int id) =>
            {
                onClickLevelFlagButton?.Invoke(id);
            });
        }

        public void ApplyParam(int charaID)
        {
            characterID = charaID;
            // Name and cache data are looked up separately. A missing master entry leaves the old
            // name shown, and a missing cache entry leaves the clear and level texts and isClear
            // unchanged.
            var masterData = DataManager.I.MasterCharacter.Get(charaID);
            var cacheData = DataManager.I.Cache.System.CharacterStatusList.Find(x => x.CharacterID == charaID);
            if (masterData != null)
            {
                princessNameText.text = DataManager.I.MasterText.Get(masterData.NameTextID);
            }

            if(cacheData!= null)
            {
                isClear = cacheData.IsGameClear;
                SetClearText(isClear);
                SetLevelText(cacheData);
                SetLevelUpFlagStateText(cacheData);
            }
        }

        public void ChangeMenuValue(bool isRight)
        {
            // Only the selected row reacts. For ClearState the direction is ignored, so any left
            // or right press toggles.
            switch (menuButtonGroup.SelectedButtonID)
            {
                case (int)MenuType.ClearState:
                    ChangeClearState(!isClear);
                    // Raised after the toggle attempt whether or not a cache entry was found.
                    onChangeValue?.Invoke();
                    break;

                case (int)MenuType.Level:
                    MoveLevelFlagButtonCusor(isRight);
                    break;

            }
        }

        private void ChangeClearState(bool isClear)
        {
            // The cache is looked up again on each toggle. With no entry for characterID, nothing
            // is written and no callback fires.
            var cacheData = DataManager.I.Cache.System.CharacterStatusList.Find(x => x.CharacterID == characterID);
            if (cacheData != null)
            {
                cacheData.SetGameClear(isClear);
                this.isClear = isClear;
                SetClearText(isClear);
                onChangeClearState?.Invoke(isClear);
            }
        }

        private void SetClearText(bool isClear)
        {
            isClearText.text = isClear ? "クリア済み" : "未クリア";
        }

        public void SetLevelFlag(int flagId)
        {
            var cacheData = DataManager.I.Cache.System.CharacterStatusList.Find(x => x.CharacterID == characterID);
            if (cacheData == null)
            {
                return;
            }

            // Toggles the flag: an existing ID is removed, only at its first occurrence, and a
            // missing ID is added.
            if (cacheData.ExistsLevelUpFlag(flagId))
            {
                for(var i = 0; i < cacheData.LevelUpFlagList.Count; i++)
                {
                    if (cacheData.LevelUpFlagList[i] == flagId)
                    {
                        cacheData.LevelUpFlagList.RemoveAt(i);
                        break;
                    }
                }
            }
            else
            {
                cacheData.AddLevelUpFlag(flagId);
            }
            // Texts are refreshed from the cache after the edit, and then onChangeValue is raised.
            SetLevelText(cacheData);
            SetLevelUpFlagStateText(cacheData);
            onChangeValue?.Invoke();
        }

        private void SetLevelText(CharacterStatusCacheData data)
        {
            levelText.text = string.Format("Lv {0}", data.Level);
        }

        private void SetLevelUpFlagStateText(CharacterStatusCacheData data)
        {
            for(var i = 0; i < levelFlagButtonGroup.ButtonList.Count; i++)
            {
                // Checks by button ID, not by index, so button 0 shows flag 1.
                if (data.ExistsLevelUpFlag(levelFlagButtonGroup.ButtonList[i].id))
                {
                    levelFlagStateText[i].text = "済";
                }
                else
                {
                    levelFlagStateText[i].text = "未";
                }
            }
        }

        public void MoveCursor(bool isUp)
        {
            // Passes isUp and its negation, so exactly one of the two direction arguments is true.
            menuButtonGroup.UpdateCursor(isUp, !isUp);
            // Entering the Level row selects level flag 1, and leaving it clears every flag
            // highlight.
            if (menuButtonGroup.SelectedButtonID == (int)MenuType.Level)
            {
                levelFlagButtonGroup.ChangeSelectState(1);
            }
            else
            {
                // Leaves nothing highlighted in the flag group once the cursor is off the Level
                // row.
                for(var i = 0; i < levelFlagButtonGroup.ButtonList.Count; i++)
                {
                    levelFlagButtonGroup.ButtonList[i].SetSelectState(false);
                }
            }
        }

        private void MoveLevelFlagButtonCusor(bool isRight)
        {
            // A right press passes (false, true) and a left press passes (true, false).
            levelFlagButtonGroup.UpdateCursor(!isRight, isRight);
        }

        public void StartPrincessDataControll()
        {
            // Editing always begins on the clear state row.
            menuButtonGroup.ChangeSelectState((int)MenuType.ClearState);
        }

        public void FinishPrincessDataControll()
        {
            // Deselects every button in both groups so no highlight remains when editing ends.
            for(var i = 0; i < menuButtonGroup.ButtonList.Count; i++)
            {
                menuButtonGroup.ButtonList[i].SetSelectState(false);
            }

            for (var i = 0; i < levelFlagButtonGroup.ButtonList.Count; i++)
            {
                levelFlagButtonGroup.ButtonList[i].SetSelectState(false);
            }
        }

        /// <summary>
        /// Each On... setter replaces the previous listener rather than adding to it.
        /// </summary>
        public void OnChangeClearState(Action<bool> action)
        {
            onChangeClearState = action;
        }

        public void OnChangeValue(Action action)
        {
            onChangeValue = action;
        }

        public void OnClickLevelFlagButton(Action<int> action)
        {
            onClickLevelFlagButton = action;
        }

    }
}
