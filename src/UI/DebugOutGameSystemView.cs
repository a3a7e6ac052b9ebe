/*
 * Debug view for out-of-game system settings: a main menu whose items are the Menu values, each
 * opening a sub-menu for player level, extra-content unlock flags or tutorial state. Setup must
 * run first. It wires each button group's press to a registered callback and numbers buttons by
 * position so their IDs cast to the nested enums. It also fills the status texts from DataManager
 * and builds the unlock-state array. The owning controller then drives the view through
 * ChangeSubMenu and the Start, Finish and Move methods, while the two touch-block objects decide
 * whether the main menu or the sub-menu layer takes taps. Enum values serve directly as indices
 * into the serialized arrays, so their order must match the inspector order.
 */
using System;
using System.Linq;
using Framework;
using Project.Common;
using Project.Data;
using Project.Db;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI
{
    /// <summary>
    /// デバッグ関係の何かを選択するメニュー.
    /// </summary>
    public sealed class DebugOutGameSystemView : BaseAnimationView<int>
    {
        /// <summary>
        /// 選択中のメニュー.
        /// </summary>
        public Menu SelectMenu => (Menu) menuButtonGroup.SelectedButtonID;
        /// <summary>
        /// 選択中のプレイヤーレベル調整メニュー.
        /// </summary>
        public LevelControllMenu SelectLevelControllMenu => (LevelControllMenu) levelButtonGroup.SelectedButtonID;
        /// <summary>
        /// 選択中のおまけ要素開放メニュー.
        /// </summary>
        public ExtraOpenMenu SelectOpenExtraControllMenu => (ExtraOpenMenu) extraOpenMenuButtonGroup.SelectedButtonID;
        /// <summary>
        /// 選択中の解禁状態変更メニュー.
        /// </summary>
        public int SelectOpenExtraControllButtonID => extraOpenControllButtonList[extraOpenMenuButtonGroup.SelectedButtonID].SelectedButtonID;
        /// <summary>
        /// 選択中のチュートリアル操作メニュー.
        /// </summary>
        public TutorialControllMenu SelectTutorialControllMenu => (TutorialControllMenu) tutorialControllButtonGroup.SelectedButtonID;

        /// <summary>
        /// Main menu buttons; after Setup each ID equals its position, so the Nth button maps to
        /// the Nth Menu value.
        /// </summary>
        [SerializeField] private LoopSelectableButtonGroup menuButtonGroup;
        /// <summary>
        /// Level adjustment buttons, numbered like LevelControllMenu, so the button at position 3
        /// casts to ExpUp100.
        /// </summary>
        [SerializeField] private LoopSelectableButtonGroup levelButtonGroup;
        /// <summary>
        /// Unlock-menu buttons; the selected ID also indexes isOpenExtraMenuList, extraOpenMenuText
        /// and extraOpenControllButtonList, and the button count sets the size of
        /// isOpenExtraMenuList.
        /// </summary>
        [SerializeField] private LoopSelectableButtonGroup extraOpenMenuButtonGroup;
        
        /// <summary>
        /// 各サブメニューのオブジェクトリスト
        /// </summary>
        [SerializeField] private GameObject[] systemSubMenuObjectList;

        [SerializeField] private Text playerLevelText;
        [SerializeField] private Text totalExpInfoText;

        /// <summary>
        /// One label per ExtraOpenMenu value, indexed by the enum's integer.
        /// </summary>
        [SerializeField] private Text[] extraOpenMenuText;

        /// <summary>
        /// One toggle button group per ExtraOpenMenu entry; Setup hides them all, and each is shown
        /// only between StartOpenExtraControllButtonControll and
        /// FinishOpenExtraControllButtonControll.
        /// </summary>
        [SerializeField] private LoopSelectableButtonGroup[] extraOpenControllButtonList;

        [SerializeField] private LoopSelectableButtonGroup tutorialControllButtonGroup;
        
        [SerializeField] private Text tutorialStateTitleText;
        
        /// <summary>
        /// メインのメニュー操作中のタッチブロック
        /// </summary>
        [SerializeField] private GameObject systemMenuTouchBlock;

        /// <summary>
        /// サブメニュー操作中のタッチブロック.
        /// </summary>
        [SerializeField] private GameObject systemSubMenuTouchBlock;

        /// <summary>
        /// Unlock state per extra-menu entry; it is null until Setup, so SetOpenExtraState and
        /// CurrentSelectedOpenExtraMenuState need Setup to have run.
        /// </summary>
        private bool[] isOpenExtraMenuList;
        
        /// <summary>
        /// Callbacks are set by the OnClick methods; each registration replaces the previous one
        /// rather than adding to it.
        /// </summary>
        private Action<Menu> onClickMenu;
        private Action<LevelControllMenu> onClickLevelMenu;
        private Action<ExtraOpenMenu> onClickOpenExtraMenu;
        private Action<int> onClickOpenExtraControllButton;
        private Action<TutorialControllMenu> onClickTutorialContorollMenu;

        /// <summary>
        /// おまけ要素の開放状態を設定します.
        /// </summary>
        public void SetOpenExtraState(ExtraOpenMenu menu, bool isOpen)
        {
            // Only the stored flag changes; the label keeps its old text until
            // SetOpenExtraStateText runs, which SetOpenExtraFlag does.
            isOpenExtraMenuList[(int) menu] = isOpen;
        }

        /// <summary>
        /// 選択中のおまけ要素の開放状態を返します.
        /// true : 開放, false : 未開放
        /// </summary>
        /// <returns></returns>
        public bool CurrentSelectedOpenExtraMenuState()
        {
            // Indexes by the selected button's ID, which equals its position and its ExtraOpenMenu
            // value.
            return isOpenExtraMenuList[extraOpenMenuButtonGroup.SelectedButtonID];
        }
        
        public override void Setup()
        {
            menuButtonGroup.Setup();
            // The handler reads the button's id at press time, so numbering the buttons after
            // registering still yields enum-aligned IDs.
            menuButtonGroup.OnPressedButton((id) =>
            {
                onClickMenu?.Invoke((Menu) id);
            });
            // IDs are overwritten with positions, so the second button gets 1 and casts to
            // Menu.ExtraFlag.
            for (var i = 0; i < menuButtonGroup.ButtonList.Count; i++)
            {
                menuButtonGroup.ButtonList[i].id = i;
            }
            
            levelButtonGroup.Setup();
            levelButtonGroup.OnPressedButton((id) =>
            {
                onClickLevelMenu((LevelControllMenu) id);
            });
            for (var i = 0; i < levelButtonGroup.ButtonList.Count; i++)
            {
                levelButtonGroup.ButtonList[i].id = i;
            }
            
            extraOpenMenuButtonGroup.Setup();
            extraOpenMenuButtonGroup.OnPressedButton((id) =>
            {
                onClickOpenExtraMenu((ExtraOpenMenu) id);
            });
            for (var i = 0; i < extraOpenMenuButtonGroup.ButtonList.Count; i++)
            {
                extraOpenMenuButtonGroup.ButtonList[i].id = i;
            }
            
            tutorialControllButtonGroup.Setup();
            tutorialControllButtonGroup.OnPressedButton((id) =>
            {
                onClickTutorialContorollMenu((TutorialControllMenu) id);
            });
            for (var i = 0; i < tutorialControllButtonGroup.ButtonList.Count; i++)
            {
                tutorialControllButtonGroup.ButtonList[i].id = i;
            }

            // The status texts start from the cached player rank, total experience and tutorial
            // completion.
            SetPlayerLevelText(DataManager.I.Cache.System.PlayerRank);
            SetTotalExpText(DataManager.I.Cache.System.PlayerRank, DataManager.I.Cache.System.TotalExp);
            SetTutorialStateText(TutorialManager.I.IsAllFinished());

            // All sub-menus start hidden; ChangeSubMenu later shows one at a time.
            for (var i = 0; i < systemSubMenuObjectList.Length; i++)
            {
                systemSubMenuObjectList[i].SetActive(false);
            }

            foreach (var buttonGroup in extraOpenControllButtonList)
            {
                // IDs restart at 0 in each group, so a selected ID is a position within that
                // group, not across groups.
                var id = 0;
                buttonGroup.Setup();
                for (var j = 0; j < buttonGroup.ButtonList.Count; j++)
                {
                    buttonGroup.ButtonList[j].id = id;
                    id++;
                }
                buttonGroup.OnPressedButton((pressedID) =>
                {
                    onClickOpenExtraControllButton?.Invoke(pressedID);
                });
                buttonGroup.gameObject.SetActive(false);
            }
            // The array is sized by the unlock-menu button count and starts all false; it must
            // exist before InitOpenExtraState reads its length.
            isOpenExtraMenuList = Enumerable.Repeat(false, extraOpenMenuButtonGroup.ButtonList.Count).ToArray();
            InitOpenExtraState();
        }

        /// <summary>
        /// 自動で解禁状態のセットが行われる手段（おまけ機能の追加まわり）がなく、
        /// 作成されたおまけ要素のデータ数などを元に初期状態を作成しています
        /// </summary>
        private void InitOpenExtraState()
        {
            // Each flag is derived from saved progress against master data: an entry counts as
            // unlocked once the saved count reaches the total.
            var cache = DataManager.I.Cache.System.Extra;
            for (var i = 0; i < isOpenExtraMenuList.Length; i++)
            {
                // Indices beyond the three ExtraOpenMenu values match no branch and stay false.
                if (i == (int) ExtraOpenMenu.ExtraStory)
                {
                    //全部
                    var storyAllCount = 0;
                    // The story total is the sum over every character from MasterCharacter.
                    foreach (var chara in DataManager.I.MasterCharacter.GetAll())
                    {
                        var charaStoryList = DataManager.I.MasterExtraStory.GetFromCharacterID(chara.ID);
                        storyAllCount += charaStoryList.Count;
                    }

                    // Stories stored under character ID 0 also join the total. The flag then needs
                    // a read count of at least the total minus one, so with 10 stories, 9 read
                    // entries already set it.
                    var additionalCharacter = DataManager.I.MasterExtraStory.GetFromCharacterID(0);
                    storyAllCount += additionalCharacter.Count;
                    
                    //開放数
                    SetOpenExtraFlag(ExtraOpenMenu.ExtraStory, cache.ReadAdvList.Count >= storyAllCount - 1);
                }
                else if (i == (int) ExtraOpenMenu.ExtraAlbum)
                {
                    //全部
                    var albumAllCount = 0;
                    foreach (var chara in DataManager.I.MasterCharacter.GetAll())
                    {
                        foreach (var albumData in DataManager.I.MasterExtraAlbum.GetFromCharacterID(chara.ID))
                        {
                            // An entry counts once if it has a voice ID or a still ID; one with
                            // both is still counted once, and one with neither not at all.
                            if (albumData.PunishmentVoiceID != 0)
                            {
                                albumAllCount++;
                            }
                            else if (albumData.StillID != 0)
                            {
                                albumAllCount++;
                            }
                        }
                    }
                    
                    foreach (var albumData in DataManager.I.MasterExtraAlbum.GetFromCharacterID(0))
                    {
                        if (albumData.PunishmentVoiceID != 0)
                        {
                            albumAllCount++;
                        }
                        else if (albumData.StillID != 0)
                        {
                            albumAllCount++;
                        }
                    }
                    //開放数
                    var openCount = cache.LookedStillList.Count + cache.PlayedPunishmentVoiceList.Count;
                    // Unlocked when viewed stills plus played voices reach the total, for example
                    // 4 stills and 2 voices against 6 entries.
                    SetOpenExtraFlag(ExtraOpenMenu.ExtraAlbum, openCount >= albumAllCount);
                }
                else if (i == (int) ExtraOpenMenu.ExtraSound)
                {
                    //全部
                    var soundAllCount = DataManager.I.MasterExtraSound.GetAll().Count;
                    //開放数
                    SetOpenExtraFlag(ExtraOpenMenu.ExtraSound, cache.PlayedBgmList.Count >= soundAllCount);
                }
            }
        }
        
        protected override void OnOpen()
        {
            base.OnOpen();
            // Opening always puts the cursor on the first main menu item.
            menuButtonGroup.ChangeSelectState(0);
            
            // Passing false hides the main-menu block and shows the sub-menu block, so only the
            // main menu takes taps.
            SetMenuTouchBlock(false);
        }

        /// <summary>
        /// 与えられたメニューの画面を開きます.
        /// 開く以外の処理は無いため、メニューで要求される処理は明示的に呼び出してください.
        /// </summary>
        /// <param name="menu"></param>
        public void ChangeSubMenu(Menu menu)
        {
            for (int i = 0; i < systemSubMenuObjectList.Length; i++)
            {
                // Only the sub-menu whose index equals the Menu value is shown; every other one is
                // hidden, so any previously open sub-menu closes.
                if (i == (int)menu)
                {
                    systemSubMenuObjectList[i].SetActive(true);
                }
                else
                {
                    systemSubMenuObjectList[i].SetActive(false);
                }
            }
        }

        private void CloseSubMenu(Menu menu)
        {
            // Hides only this sub-menu and leaves the touch blocks as they are.
            systemSubMenuObjectList[(int) menu].SetActive(false);
        }

        /// <summary>
        /// プレイヤーレベル調整モードを開始します
        /// </summary>
        public void StartLevelControll()
        {
            // Starting a mode only selects its first button; showing the sub-menu is left to
            // ChangeSubMenu.
            levelButtonGroup.ChangeSelectState(0);
        }

        /// <summary>
        /// プレイヤーレベル調整モードを終了します
        /// </summary>
        public void FinishLevelControll()
        {
            for (int i = 0; i < levelButtonGroup.ButtonList.Count; i++)
            {
                // Clears every button's highlight before hiding the sub-menu, so the next Start
                // begins from an unselected state.
                levelButtonGroup.ButtonList[i].SetSelectState(false);
            }
            
            CloseSubMenu(Menu.PlayerLevel);
        }

        /// <summary>
        /// おまけ要素開放モードの開始
        /// </summary>
        public void StartOpenExtraMenuControll()
        {
            extraOpenMenuButtonGroup.ChangeSelectState(0);
        }

        /// <summary>
        /// おまけ要素開放モードの終了
        /// </summary>
        public void FinishOpenExtraMenuControll()
        {
            for (int i = 0; i < extraOpenMenuButtonGroup.ButtonList.Count; i++)
            {
                extraOpenMenuButtonGroup.ButtonList[i].SetSelectState(false);
            }
            
            CloseSubMenu(Menu.ExtraFlag);
        }

        /// <summary>
        /// おまけ要素項目の開放 / 非開放切り替えモードの開始
        /// </summary>
        public void StartOpenExtraControllButtonControll(ExtraOpenMenu menu)
        {
            // The group index is the ExtraOpenMenu value, matching extraOpenMenuText and
            // isOpenExtraMenuList.
            extraOpenControllButtonList[(int) menu].gameObject.SetActive(true);
            extraOpenControllButtonList[(int) menu].ChangeSelectState(0);
            
            // Both touch blocks are turned on, so neither the main menu nor the sub-menu takes
            // taps while the toggle group is in use.
            SetMenuTouchAllBlock(true);
        }

        /// <summary>
        /// おまけ要素項目の開放 / 非開放切り替えモードの終了
        /// </summary>
        public void FinishOpenExtraControllButtonControll()
        {
            // The group is found from the current unlock-menu selection, which must still be the
            // entry passed to StartOpenExtraControllButtonControll.
            for (int i = 0; i < extraOpenControllButtonList[extraOpenMenuButtonGroup.SelectedButtonID].ButtonList.Count; i++)
            {
                extraOpenControllButtonList[extraOpenMenuButtonGroup.SelectedButtonID].ButtonList[i].SetSelectState(false);
            }
            
            extraOpenControllButtonList[extraOpenMenuButtonGroup.SelectedButtonID].gameObject.SetActive(false);
            
            // Passing true blocks the main menu and frees the sub-menu, returning input to the
            // unlock-menu list.
            SetMenuTouchBlock(true);
        }

        /// <summary>
        /// チュートリアル操作モードの開始
        /// </summary>
        public void StartTutorialControll()
        {
            tutorialControllButtonGroup.ChangeSelectState(0);
        }

        /// <summary>
        /// チュートリアル操作モードの終了
        /// </summary>
        public void FinishTutorialControll()
        {
            for (int i = 0; i < tutorialControllButtonGroup.ButtonList.Count; i++)
            {
                tutorialControllButtonGroup.ButtonList[i].SetSelectState(false);
            }
            
            CloseSubMenu(Menu.Tutorial);
        }
        
        /// <summary>
        /// おまけ要素の開放状態を設定し、テキストの変更を行います.
        /// </summary>
        public void SetOpenExtraFlag(ExtraOpenMenu menu, bool isOpen)
        {
            // The state is set first, then the text, because the label reads isOpenExtraMenuList.
            SetOpenExtraState(menu, isOpen);
            SetOpenExtraStateText(menu);
        }

        private void SetOpenExtraStateText(ExtraOpenMenu menu)
        {
            // Values outside the three cases leave the label untouched.
            switch (menu)
            {
                case ExtraOpenMenu.ExtraStory:
                    extraOpenMenuText[(int) menu].text =
                        $"Story開放 : {(isOpenExtraMenuList[(int) menu] == true ? "開放" : "未開放")}";
                    break;
                case ExtraOpenMenu.ExtraAlbum:
                    extraOpenMenuText[(int) menu].text =
                        $"Album開放 : {(isOpenExtraMenuList[(int) menu] == true ? "開放" : "未開放")}";
                    break;
                case ExtraOpenMenu.ExtraSound:
                    extraOpenMenuText[(int) menu].text =
                        $"Sound開放 : {(isOpenExtraMenuList[(int) menu] == true ? "開放" : "未開放")}";
                    break;
            }
        }

        /// <summary>
        /// プレイヤーレベルの表示を設定します.
        /// </summary>
        /// <param name="level"></param>
        public void SetPlayerLevelText(int level)
        {
            playerLevelText.text = $"Lv {level}";
        }

        /// <summary>
        /// 設定されているレベルと、指定された値の差分に合わせて経験値情報を設定します.
        /// </summary>
        /// <param name="level"></param>
        /// <param name="exp"></param>
        public void SetTotalExpText(int level, int exp)
        {
            var currentTotalExp = exp; //現在の累計経験値
            var needMaxLevelTotalExp = DataManager.I.MasterPlayerRankExpTable.GetTotalExp(); //最大累計経験値
            // The remainder is GetNeedTotalExp(level) minus exp: if that call returns 1200 and exp
            // is 1000, the text shows 200, and it goes negative when exp is larger.
            var nextLevelNeedTotalExp = DataManager.I.MasterPlayerRankExpTable.GetNeedTotalExp(level) - exp; //次レベルまで累計経験値
            totalExpInfoText.text =
                $"経験値：{currentTotalExp}/{needMaxLevelTotalExp}\n" +
                $"次のレベルまで：{nextLevelNeedTotalExp}";
        }
        
        /// <summary>
        /// チュートリアルの完了 / 未完了を設定します.
        /// </summary>
        /// <param name="isComplete"></param>
        public void SetTutorialStateText(bool isComplete)
        {
            tutorialStateTitleText.text = $"チュートリアル\u3000状態 : {(isComplete == true ? "済" : "未")}";
        }
        
        /// <summary>
        /// メニューのタッチブロック状態を設定します.
        /// </summary>
        /// <param name="isMenuTouchBlock"></param>
        public void SetMenuTouchBlock(bool isMenuTouchBlock)
        {
            // The two blocks are always set opposite: true blocks the main menu and leaves the
            // sub-menu usable, false does the reverse.
            systemMenuTouchBlock.SetActive(isMenuTouchBlock);
            systemSubMenuTouchBlock.SetActive(!isMenuTouchBlock);
        }

        /// <summary>
        /// メニューの全てのタッチブロック状態を設定します.
        /// </summary>
        /// <param name="isTouchBlock"></param>
        private void SetMenuTouchAllBlock(bool isTouchBlock)
        {
            // Unlike SetMenuTouchBlock, both blocks get the same state.
            systemMenuTouchBlock.SetActive(isTouchBlock);
            systemSubMenuTouchBlock.SetActive(isTouchBlock);
        }

        /// <summary>
        /// メインのメニューのカーソル移動を行います.
        /// </summary>
        /// <param name="isUp"></param>
        public void MoveCursor(bool isUp)
        {
            // The main menu passes the direction flag first; the other Move methods pass its
            // inverse first. In every case the two flags are complementary.
            menuButtonGroup.UpdateCursor(isUp, !isUp);
        }

        /// <summary>
        /// プレイヤーレベル調整メニューのカーソル移動を行います.
        /// </summary>
        /// <param name="isRight"></param>
        public void MoveLevelCursor(bool isRight)
        {
            levelButtonGroup.UpdateCursor(!isRight, isRight);
        }
        
        /// <summary>
        /// おまけ要素開放メニューのカーソル移動を行います.
        /// </summary>
        /// <param name="isDown"></param>
        public void MoveExtraCursor(bool isDown)
        {
            extraOpenMenuButtonGroup.UpdateCursor(!isDown, isDown);
        }

        /// <summary>
        /// おまけ要素開放ボタンカーソル移動を行います.
        /// </summary>
        /// <param name="isRight"></param>
        public void MoveExtraButtonCursor(bool isRight)
        {
            // Moves within the toggle group of the currently selected unlock entry.
            extraOpenControllButtonList[extraOpenMenuButtonGroup.SelectedButtonID].UpdateCursor(!isRight, isRight);
        }

        /// <summary>
        /// チュートリアル操作メニューのカーソル移動を行います.
        /// </summary>
        /// <param name="isRight"></param>
        public void MoveTutorialCusor(bool isRight)
        {
            tutorialControllButtonGroup.UpdateCursor(!isRight, isRight);
        }

        /// <summary>
        /// メニューボタン押下時のイベントを登録します.
        /// </summary>
        /// <param name="action"></param>
        public void OnClickMenu(Action<Menu> action)
        {
            onClickMenu = action;
        }

        /// <summary>
        /// プレイヤーレベル調整ボタン押下時のイベントを登録します.
        /// </summary>
        /// <param name="action"></param>
        public void OnClickLevelMenu(Action<LevelControllMenu> action)
        {
            onClickLevelMenu = action;
        }

        /// <summary>
        /// おまけ要素の開放ボタン押下時のイベントを登録します.
        /// </summary>
        /// <param name="action"></param>
        public void OnClickOpenExtraMenu(Action<ExtraOpenMenu> action)
        {
            onClickOpenExtraMenu = action;
        }

        /// <summary>
        /// おまけ要素の項目の開放状態のスイッチボタンが押下された際のイベントを登録します
        /// </summary>
        /// <param name="action"></param>
        public void OnClickOpenExtraControllButton(Action<int> action)
        {
            onClickOpenExtraControllButton = action;
        }

        /// <summary>
        /// チュートリアル操作の完了 / 初期化ボタンが押下された際のイベントを登録します.
        /// </summary>
        /// <param name="action"></param>
        public void OnClickTutorialControllMenu(Action<TutorialControllMenu> action)
        {
            onClickTutorialContorollMenu = action;
        }

        /// <summary>
        /// メニューの項目.
        /// </summary>
        public enum Menu
        {
            /// <summary>
            /// Values equal button positions and indices into systemSubMenuObjectList.
            /// </summary>
            PlayerLevel, //プレイヤーレベル調整
            ExtraFlag, //おまけ開放フラグ
            Tutorial, //チュートリアル操作
        }

        /// <summary>
        /// プレイヤーレベル調整メニューの項目.
        /// </summary>
        public enum LevelControllMenu
        {
            /// <summary>
            /// Values follow the level buttons' order; this view only reports them through the
            /// callback.
            /// </summary>
            LevelDown, //レベルダウン
            LevelUp, //レベルアップ
            ExpDown100, //経験値 -100
            ExpUp100, //経験値 +100
            ExpDown1000, //経験値 -1000
            ExpUp1000, //経験値 +1000
        }

        /// <summary>
        /// おまけ要素開放メニューの項目.
        /// </summary>
        public enum ExtraOpenMenu
        {
            /// <summary>
            /// Values index isOpenExtraMenuList, extraOpenMenuText and extraOpenControllButtonList.
            /// </summary>
            ExtraStory, //おまけ-ストーリー
            ExtraAlbum, //おまけ-アルバム
            ExtraSound, //おまけ-サウンド
        }
        /// <summary>
        /// チュートリアル操作メニューの項目.
        /// </summary>
        public enum TutorialControllMenu
        {
            /// <summary>
            /// Values follow the tutorial buttons' order.
            /// </summary>
            Complete, //チュートリアル完了
            Initialize, //チュートリアル初期化
        }
    }
}
