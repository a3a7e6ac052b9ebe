/*
 * Creates dialogs on demand by cloning template objects held in serialized fields. Each clone is
 * tagged with a row of MasterDialogConst.ROW and kept in a list, so that input-interface changes
 * can be forwarded to every dialog still alive. Every public method goes through the private
 * generic InstantiateDialog, passing a row, a template and a parent transform; a few then make one
 * more call on the returned dialog before handing it back. The list is the only state shared
 * across calls. It grows on each creation and is pruned of destroyed dialogs both then and when
 * OnChangeInputInterface runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;
using Framework;
using Project.Db;
using Project.UI;

namespace Project.Common
{
    /// <summary>
    /// Holds the two parent transforms and the templates that every factory method below draws on.
    /// Nothing in this class destroys a dialog, so a dialog leaves dialogList only after it has
    /// been destroyed elsewhere.
    /// </summary>
    public sealed class DialogManager : SingletonMonoBehaviour<DialogManager>
    {
        /// <summary>
        /// Parent for every created dialog except the quit confirmation.
        /// </summary>
        [SerializeField]
        private Transform root;
        /// <summary>
        /// Parent used only by InstantiateQuitConfirmDialog, so that dialog is placed in a
        /// different branch of the hierarchy from all the others.
        /// </summary>
        [SerializeField]
        private Transform overlayRoot;
        /// <summary>
        /// Template for the two camp error dialogs. Like every template field here, it is only
        /// passed to Instantiate as a source and is never shown or changed itself.
        /// </summary>
        [SerializeField]
        private SingleButtonDialog singleButtonDialog;
        /// <summary>
        /// One template shared by every confirm dialog, including the shop, camp, reward, battle
        /// and punishment ones. Only the row ID passed alongside it tells one confirmation from
        /// another.
        /// </summary>
        [SerializeField]
        private BalloonDoubleButtonDialog balloonDoubleButtonDialog;
        /// <summary>
        /// Cloned for both the normal and the extra game menu, which differ only in the row they
        /// are given.
        /// </summary>
        [SerializeField]
        private GameMenuDialog gameMenuDialog;
        /// <summary>
        /// Template for the quit confirmation, the only dialog built under overlayRoot.
        /// </summary>
        [SerializeField]
        private GameQuitConfirmDialog quitConfirmDialog;
        /// <summary>
        /// Default template for tutorial rows. The other TutorialDialog-typed fields replace it for
        /// a few specific rows.
        /// </summary>
        [SerializeField]
        private TutorialDialog tutorialDialog;
        /// <summary>
        /// Used only for the TutorialCharaSelectPrincessInfomation row.
        /// </summary>
        [SerializeField]
        private TutorialDialog tutorialSmallDialog;
        /// <summary>
        /// Used only for the TutorialGameStart row, which
        /// InstantiateTutorialCharaSelectDuelPrincessDialog creates.
        /// </summary>
        [SerializeField]
        private TutorialDialog duelPrincessDialog;
        /// <summary>
        /// Template whose clone also receives a card image after its row is applied.
        /// </summary>
        [SerializeField]
        private StrategyCardTutorialDialog strategyCardTutorialDialog;
        /// <summary>
        /// Template used only for the TutorialBattleUnitTypeAffinity row.
        /// </summary>
        [SerializeField]
        private UnitRangeTypeTutorialDialog unitRangeTypeTutorialDialog;
        /// <summary>
        /// Used only for the TutorialBattleOverrideDescript row; the neighbouring
        /// TutorialBattleOverride row still uses tutorialDialog.
        /// </summary>
        [SerializeField]
        private TutorialDialog overrideDescriptDialog;

        // 現在表示中のダイアログリスト
        private List<BaseDialog> dialogList = new List<BaseDialog>();

        /// <summary>
        /// Forwards an input-interface change to every tracked dialog that still exists. Entries
        /// whose objects were destroyed compare equal to null under Unity's overloaded equality, so
        /// they are removed first and never receive the call. An empty list makes this a no-op.
        /// </summary>
        public void OnChangeInputInterface()
        {
            // null 要素を削除
            dialogList.RemoveAll(x => x == null);

            // The list must not change while this loop runs. If a dialog's handler created another
            // dialog through this manager, the Add inside InstantiateDialog would make the
            // enumerator throw.
            foreach (var dialog in dialogList)
            {
                dialog.OnChangeInputInterface();
            }
        }

        /// <summary>
        /// Regular game menu. Apart from the row, it is built exactly like the extra menu below.
        /// </summary>
        public GameMenuDialog InstantiateGameMenuDialog()
        {
            return InstantiateDialog<GameMenuDialog>(MasterDialogConst.ROW.GameMenu, gameMenuDialog, root);
        }

        /// <summary>
        /// Same template and parent as InstantiateGameMenuDialog; only the ExtraGameMenu row
        /// differs.
        /// </summary>
        public GameMenuDialog InstantiateExtraGameMenuDialog()
        {
            return InstantiateDialog<GameMenuDialog>(MasterDialogConst.ROW.ExtraGameMenu, gameMenuDialog, root);
        }

        /// <summary>
        /// Plain confirm factory: a clone of the shared balloon template under root, told apart
        /// only by its row. Every factory that returns InstantiateDialog directly has this shape.
        /// Each call creates a new object, so calling twice leaves two dialogs tracked.
        /// </summary>
        public BalloonDoubleButtonDialog InstantiateContinueDataDeleteConfirm()
        {
            return InstantiateDialog<BalloonDoubleButtonDialog>(MasterDialogConst.ROW.ContinueDataDeleteConfirm, balloonDoubleButtonDialog, root);
        }

        /// <summary>
        /// Confirmation for the ReturnToTitleConfirm row; same shape as the other plain confirm
        /// factories.
        /// </summary>
        public BalloonDoubleButtonDialog InstantiateReturnToTitleConfirmDialog()
        {
            return InstantiateDialog<BalloonDoubleButtonDialog>(MasterDialogConst.ROW.ReturnToTitleConfirm, balloonDoubleButtonDialog, root);
        }

        /// <summary>
        /// Confirmation for the ReturnToExtraConfirm row, built the same way as the return-to-title
        /// one.
        /// </summary>
        public BalloonDoubleButtonDialog InstantiateReturnToExtraConfirmDialog()
        {
            return InstantiateDialog<BalloonDoubleButtonDialog>(MasterDialogConst.ROW.ReturnToExtraConfirm, balloonDoubleButtonDialog, root);
        }

        /// <summary>
        /// The only factory that parents its clone to overlayRoot instead of root.
        /// </summary>
        public GameQuitConfirmDialog InstantiateQuitConfirmDialog()
        {
            return InstantiateDialog<GameQuitConfirmDialog>(MasterDialogConst.ROW.QuitConfirm, quitConfirmDialog, overlayRoot);
        }

        /// <summary>
        /// Retry confirmation that, unlike the other balloon confirms, also gets an Init call with
        /// a Menu value.
        /// </summary>
        public BalloonDoubleButtonDialog InstantiateBattleRetryConfirmDialog()
        {
            var dialog = InstantiateDialog<BalloonDoubleButtonDialog>(MasterDialogConst.ROW.BattleRetryConfirm, balloonDoubleButtonDialog, root);
            // Runs after InstantiateDialog has applied the row ID and registered the dialog, so
            // Init acts on a dialog that already carries its BattleRetryConfirm row.
            dialog.Init(BalloonDoubleButtonDialog.Menu.Positive);
            return dialog;
        }

        /// <summary>
        /// Bonus-card confirmation for the BattleBonusCardConfirm row; no extra setup after
        /// creation.
        /// </summary>
        public BalloonDoubleButtonDialog InstantiateBattleBonusCardConfimDialog()
        {
            return InstantiateDialog<BalloonDoubleButtonDialog>(MasterDialogConst.ROW.BattleBonusCardConfirm, balloonDoubleButtonDialog, root);
        }

        /// <summary>
        /// Skip confirmation for bonus cards; same template as the bonus-card confirm, with its own
        /// row.
        /// </summary>
        public BalloonDoubleButtonDialog InstantiateBattleBonusCardSkipConfimDialog()
        {
            return InstantiateDialog<BalloonDoubleButtonDialog>(MasterDialogConst.ROW.BattleBonusCardSkipConfirm, balloonDoubleButtonDialog, root);
        }

        /// <summary>
        /// Skip confirmation for the punishment step, built like the other plain confirms.
        /// </summary>
        public BalloonDoubleButtonDialog InstantiatePunishmentSkipConfirmDialog()
        {
            return InstantiateDialog<BalloonDoubleButtonDialog>(MasterDialogConst.ROW.PunishmentSkipConfirm, balloonDoubleButtonDialog, root);
        }

        /// <summary>
        /// Shop confirmations take a caller-supplied Transform and pass it to AttachContent after
        /// the row is applied. The five shop factories differ only in their row. The content
        /// argument is passed through without any check here.
        /// </summary>
        public BalloonDoubleButtonDialog InstantiateShopBuyDialog(Transform content)
        {
            var dialog = InstantiateDialog<BalloonDoubleButtonDialog>(MasterDialogConst.ROW.ShopBuy, balloonDoubleButtonDialog, root);
            // Runs after the row is applied, because InstantiateDialog applies the ID before it
            // returns.
            dialog.AttachContent(content);
            return dialog;
        }

        /// <summary>
        /// Shop confirmation for the ShopUpgrade row; content is attached the same way as in
        /// InstantiateShopBuyDialog.
        /// </summary>
        public BalloonDoubleButtonDialog InstantiateShopUpgradeDialog(Transform content)
        {
            var dialog = InstantiateDialog<BalloonDoubleButtonDialog>(MasterDialogConst.ROW.ShopUpgrade, balloonDoubleButtonDialog, root);
            dialog.AttachContent(content);
            return dialog;
        }

        /// <summary>
        /// Shop confirmation for the ShopDelete row, with caller-supplied content attached after
        /// the row.
        /// </summary>
        public BalloonDoubleButtonDialog InstantiateShopDeleteDialog(Transform content)
        {
            var dialog = InstantiateDialog<BalloonDoubleButtonDialog>(MasterDialogConst.ROW.ShopDelete, balloonDoubleButtonDialog, root);
            dialog.AttachContent(content);
            return dialog;
        }

        /// <summary>
        /// Shop confirmation for the ShopReload row, with caller-supplied content attached after
        /// the row.
        /// </summary>
        public BalloonDoubleButtonDialog InstantiateShopReloadDialog(Transform content)
        {
            var dialog = InstantiateDialog<BalloonDoubleButtonDialog>(MasterDialogConst.ROW.ShopReload, balloonDoubleButtonDialog, root);
            dialog.AttachContent(content);
            return dialog;
        }

        /// <summary>
        /// Shop confirmation for the ShopExit row, the last of the five shop factories that attach
        /// content.
        /// </summary>
        public BalloonDoubleButtonDialog InstantiateShopExitDialog(Transform content)
        {
            var dialog = InstantiateDialog<BalloonDoubleButtonDialog>(MasterDialogConst.ROW.ShopExit, balloonDoubleButtonDialog, root);
            dialog.AttachContent(content);
            return dialog;
        }

        /// <summary>
        /// One of the two factories that clone singleButtonDialog rather than the balloon template.
        /// </summary>
        public SingleButtonDialog InstantiateCampUpgradeErrorDialog()
        {
            return InstantiateDialog<SingleButtonDialog>(MasterDialogConst.ROW.CampUpgradeError, singleButtonDialog, root);
        }

        /// <summary>
        /// Second single-button error dialog, for the CampDeleteError row.
        /// </summary>
        public SingleButtonDialog InstantiateCampDeleteErrorDialog()
        {
            return InstantiateDialog<SingleButtonDialog>(MasterDialogConst.ROW.CampDeleteError, singleButtonDialog, root);
        }

        /// <summary>
        /// Camp confirmations use the balloon template; unlike the shop versions, they attach no
        /// content.
        /// </summary>
        public BalloonDoubleButtonDialog InstantiateCampUpgradeDialog()
        {
            return InstantiateDialog<BalloonDoubleButtonDialog>(MasterDialogConst.ROW.CampUpgrade, balloonDoubleButtonDialog, root);
        }

        /// <summary>
        /// Camp deletion confirmation for the CampDelete row, with no content attached.
        /// </summary>
        public BalloonDoubleButtonDialog InstantiateCampDeleteDialog()
        {
            return InstantiateDialog<BalloonDoubleButtonDialog>(MasterDialogConst.ROW.CampDelete, balloonDoubleButtonDialog, root);
        }

        /// <summary>
        /// Reward confirmations mirror the battle bonus-card pair, with their own rows.
        /// </summary>
        public BalloonDoubleButtonDialog InstantiateRewardCardConfimDialog()
        {
            return InstantiateDialog<BalloonDoubleButtonDialog>(MasterDialogConst.ROW.RewardCardConfirm, balloonDoubleButtonDialog, root);
        }

        /// <summary>
        /// Skip confirmation for reward cards, paired with InstantiateRewardCardConfimDialog.
        /// </summary>
        public BalloonDoubleButtonDialog InstantiateRewardCardSkipConfimDialog()
        {
            return InstantiateDialog<BalloonDoubleButtonDialog>(MasterDialogConst.ROW.RewardCardSkipConfirm, balloonDoubleButtonDialog, root);
        }

        /// <summary>
        /// Last of the balloon confirm factories; it uses the DeckOverDeleteConfirm row.
        /// </summary>
        public BalloonDoubleButtonDialog InstantiateDeckOverDeleteConfirmDialog()
        {
            return InstantiateDialog<BalloonDoubleButtonDialog>(MasterDialogConst.ROW.DeckOverDeleteConfirm, balloonDoubleButtonDialog, root);
        }

        /// <summary>
        /// Method and row names differ here: this builds the TutorialGameStart row from
        /// duelPrincessDialog, not from tutorialDialog.
        /// </summary>
        public TutorialDialog InstantiateTutorialCharaSelectDuelPrincessDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialGameStart, duelPrincessDialog, root);
        }

        /// <summary>
        /// Character-select tutorial rows. All but the princess-information row use tutorialDialog
        /// under root.
        /// </summary>
        public TutorialDialog InstantiateTutorialCharaSelectStartDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialCharaSelectStart, tutorialDialog, root);
        }

        /// <summary>
        /// Character-select tutorial for the TutorialCharaSelectSelectableChara row.
        /// </summary>
        public TutorialDialog InstantiateTutorialCharaSelectSelectableCharaDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialCharaSelectSelectableChara, tutorialDialog, root);
        }

        /// <summary>
        /// Character-select tutorial for the TutorialCharaSelectLockedChara row.
        /// </summary>
        public TutorialDialog InstantiateTutorialCharaSelectLockedCharaDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialCharaSelectLockedChara, tutorialDialog, root);
        }

        /// <summary>
        /// Character-select tutorial for the TutorialCharaSelectPlayerRank row.
        /// </summary>
        public TutorialDialog InstantiateTutorialCharaSelectPlayerRankDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialCharaSelectPlayerRank, tutorialDialog, root);
        }

        /// <summary>
        /// Character-select tutorial for the TutorialCharaSelectRecommentPlayerRank row; the
        /// spelling follows the row name.
        /// </summary>
        public TutorialDialog InstantiateTutorialCharaSelectRecommentPlayerRankDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialCharaSelectRecommentPlayerRank, tutorialDialog, root);
        }

        /// <summary>
        /// Only this tutorial row is cloned from tutorialSmallDialog.
        /// </summary>
        public TutorialDialog InstantiateTutorialCharaSelectPrincessInfomationDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialCharaSelectPrincessInfomation, tutorialSmallDialog, root);
        }

        /// <summary>
        /// Character-select tutorial for the TutorialCharaSelectFirstCharaSelect row.
        /// </summary>
        public TutorialDialog InstantiateTutorialCharaSelectFirstCharaSelectDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialCharaSelectFirstCharaSelect, tutorialDialog, root);
        }

        /// <summary>
        /// Action-select tutorial rows begin here. They all use tutorialDialog except the
        /// strategy-card row.
        /// </summary>
        public TutorialDialog InstantiateTutorialActionSelectStartDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialActionSelectStart, tutorialDialog, root);
        }

        /// <summary>
        /// Action-select tutorial for the TutorialActionSelectPhase row.
        /// </summary>
        public TutorialDialog InstantiateTutorialActionSelectPhaseDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialActionSelectPhase, tutorialDialog, root);
        }

        /// <summary>
        /// Action-select tutorial for the TutorialActionSelectHandCard row.
        /// </summary>
        public TutorialDialog InstantiateTutorialActionSelectHandCardDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialActionSelectHandCard, tutorialDialog, root);
        }

        /// <summary>
        /// Builds the strategy-card tutorial and then hands the atlas and boss character ID to the
        /// dialog. Neither argument is inspected here.
        /// </summary>
        public StrategyCardTutorialDialog InstantiateTutorialActionSelectStrategyCardDialog(SpriteAtlas atlas, int bossCharaId)
        {
            var dialog = InstantiateDialog<StrategyCardTutorialDialog>(MasterDialogConst.ROW.TutorialActionSelectStrategyCard, strategyCardTutorialDialog, root);
            // Called after ApplyDialogID, which InstantiateDialog has already done, so the image
            // is attached to a dialog that already has its row.
            dialog.AttachCardImage(atlas, bossCharaId);
            return dialog;
        }

        /// <summary>
        /// Action-select tutorial for the TutorialActionSelectStrategySelect row.
        /// </summary>
        public TutorialDialog InstantiateTutorialActionSelectStrategySelectDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialActionSelectStrategySelect, tutorialDialog, root);
        }

        /// <summary>
        /// Action-select tutorial for the TutorialActionSelectStrategyCardList row.
        /// </summary>
        public TutorialDialog InstantiateTutorialActionSelectStrategyCardListDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialActionSelectStrategyCardList, tutorialDialog, root);
        }

        /// <summary>
        /// Action-select tutorial for the TutorialActionSelectProfile row.
        /// </summary>
        public TutorialDialog InstantiateTutorialActionSelectProfileDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialActionSelectProfile, tutorialDialog, root);
        }

        /// <summary>
        /// Method name omits Select, but the row used is TutorialActionSelectPrincessLevel.
        /// </summary>
        public TutorialDialog InstantiateTutorialActionPrincessLevelDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialActionSelectPrincessLevel, tutorialDialog, root);
        }

        /// <summary>
        /// Action-select tutorial for the TutorialActionSelectBattleDeck row.
        /// </summary>
        public TutorialDialog InstantiateTutorialActionSelectBattleDeckDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialActionSelectBattleDeck, tutorialDialog, root);
        }

        /// <summary>
        /// Last action-select tutorial, for the TutorialActionSelectFinish row.
        /// </summary>
        public TutorialDialog InstantiateTutorialActionSelectFinishDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialActionSelectFinish, tutorialDialog, root);
        }

        /// <summary>
        /// Battle tutorial rows begin here. Two rows swap the template:
        /// TutorialBattleUnitTypeAffinity and TutorialBattleOverrideDescript.
        /// </summary>
        public TutorialDialog InstantiateTutorialBattleStartDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialBattleStart, tutorialDialog, root);
        }

        /// <summary>
        /// Battle tutorial for the TutorialBattleWinCondition row.
        /// </summary>
        public TutorialDialog InstantiateTutorialBattleWinConditionDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialBattleWinCondition, tutorialDialog, root);
        }

        /// <summary>
        /// Battle tutorial for the TutorialBattleLoseCondition row.
        /// </summary>
        public TutorialDialog InstantiateTutorialBattleLoseConditionDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialBattleLoseCondition, tutorialDialog, root);
        }

        /// <summary>
        /// Battle tutorial for the TutorialBattleHandCard row.
        /// </summary>
        public TutorialDialog InstantiateTutorialBattleHandCardDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialBattleHandCard, tutorialDialog, root);
        }

        /// <summary>
        /// Battle tutorial for the TutorialBattleMana row.
        /// </summary>
        public TutorialDialog InstantiateTutorialBattleManaDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialBattleMana, tutorialDialog, root);
        }

        /// <summary>
        /// Battle tutorial for the TutorialBattleSummon row.
        /// </summary>
        public TutorialDialog InstantiateTutorialBattleSummonDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialBattleSummon, tutorialDialog, root);
        }

        /// <summary>
        /// Battle tutorial for the TutorialBattleBowUnitSummon row; the success dialog below is a
        /// separate row.
        /// </summary>
        public TutorialDialog InstantiateTutorialBattleBowUnitSummonDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialBattleBowUnitSummon, tutorialDialog, root);
        }

        /// <summary>
        /// Battle tutorial for the TutorialBattleBowUnitSummonSuccess row.
        /// </summary>
        public TutorialDialog InstantiateTutorialBattleBowUnitSummonSuccessDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialBattleBowUnitSummonSuccess, tutorialDialog, root);
        }

        /// <summary>
        /// Battle tutorial for the TutorialBattleUnitType row, built from the default tutorial
        /// template.
        /// </summary>
        public TutorialDialog InstantiateTutorialBattleUnitTypeDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialBattleUnitType, tutorialDialog, root);
        }

        /// <summary>
        /// The only factory returning UnitRangeTypeTutorialDialog, built from its own template with
        /// no extra call.
        /// </summary>
        public UnitRangeTypeTutorialDialog InstantiateTutorialBattleUnitTypeAffinityDialog()
        {
            return InstantiateDialog<UnitRangeTypeTutorialDialog>(MasterDialogConst.ROW.TutorialBattleUnitTypeAffinity, unitRangeTypeTutorialDialog, root);
        }

        /// <summary>
        /// Battle tutorial for the TutorialBattleOverride row, using the default template.
        /// </summary>
        public TutorialDialog InstantiateTutorialBattleOverrideDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialBattleOverride, tutorialDialog, root);
        }

        /// <summary>
        /// Same row family as the previous method, but cloned from overrideDescriptDialog.
        /// </summary>
        public TutorialDialog InstantiateTutorialBattleOverrideDescriptDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialBattleOverrideDescript, overrideDescriptDialog, root);
        }

        /// <summary>
        /// Battle tutorial for the TutorialBattleSpearUnitSummon row.
        /// </summary>
        public TutorialDialog InstantiateTutorialBattleSpearUnitSummonDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialBattleSpearUnitSummon, tutorialDialog, root);
        }

        /// <summary>
        /// Battle tutorial for the TutorialBattleSpearUnitSummonSuccess row.
        /// </summary>
        public TutorialDialog InstantiateTutorialBattleSpearUnitSummonSuccessDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialBattleSpearUnitSummonSuccess, tutorialDialog, root);
        }

        /// <summary>
        /// Battle tutorial for the TutorialBattleSkill row.
        /// </summary>
        public TutorialDialog InstantiateTutorialBattleSkillDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialBattleSkill, tutorialDialog, root);
        }

        /// <summary>
        /// Battle tutorial for the TutorialBattleSkillUse row.
        /// </summary>
        public TutorialDialog InstantiateTutorialBattleSkillUseDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialBattleSkillUse, tutorialDialog, root);
        }

        /// <summary>
        /// Battle tutorial for the TutorialBattleSkillUseSuccess row.
        /// </summary>
        public TutorialDialog InstantiateTutorialBattleSkillUseSuccessDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialBattleSkillUseSuccess, tutorialDialog, root);
        }

        /// <summary>
        /// Battle tutorial for the TutorialBattleSkillEffect row.
        /// </summary>
        public TutorialDialog InstantiateTutorialBattleSkillEffectDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialBattleSkillEffect, tutorialDialog, root);
        }

        /// <summary>
        /// Battle tutorial for the TutorialBattleGameSpeed row.
        /// </summary>
        public TutorialDialog InstantiateTutorialBattleGameSpeedDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialBattleGameSpeed, tutorialDialog, root);
        }

        /// <summary>
        /// Last battle tutorial, for the TutorialBattleFinish row.
        /// </summary>
        public TutorialDialog InstantiateTutorialBattleFinishDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialBattleFinish, tutorialDialog, root);
        }

        /// <summary>
        /// Shop tutorial rows do not map name-for-name: this method uses TutorialShop, and
        /// InstantiateTutorialShopDialog uses TutorialShopBuy.
        /// </summary>
        public TutorialDialog InstantiateTutorialShopBasicInfomationDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialShop, tutorialDialog, root);
        }

        /// <summary>
        /// Uses the TutorialShopBuy row despite the shorter method name.
        /// </summary>
        public TutorialDialog InstantiateTutorialShopDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialShopBuy, tutorialDialog, root);
        }

        /// <summary>
        /// Shop tutorial for the TutorialShopReload row.
        /// </summary>
        public TutorialDialog InstantiateTutorialShopReloadDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialShopReload, tutorialDialog, root);
        }

        /// <summary>
        /// Shop tutorial for the TutorialShopUpgrade row.
        /// </summary>
        public TutorialDialog InstantiateTutorialShopUpgradeDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialShopUpgrade, tutorialDialog, root);
        }

        /// <summary>
        /// Shop tutorial for the TutorialShopDelete row.
        /// </summary>
        public TutorialDialog InstantiateTutorialShopDeleteDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialShopDelete, tutorialDialog, root);
        }

        /// <summary>
        /// Last shop tutorial, for the TutorialShopTutorialFinish row.
        /// </summary>
        public TutorialDialog InstantiateTutorialShopTutorialFinishDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialShopTutorialFinish, tutorialDialog, root);
        }

        /// <summary>
        /// Camp tutorial rows, all on tutorialDialog under root. As with the shop, the
        /// basic-information method maps to the bare TutorialCamp row.
        /// </summary>
        public TutorialDialog InstantiateTutorialCampBasicInfomationDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialCamp, tutorialDialog, root);
        }

        /// <summary>
        /// Camp tutorial for the TutorialCampSearch row.
        /// </summary>
        public TutorialDialog InstantiateTutorialCampSearchDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialCampSearch, tutorialDialog, root);
        }

        /// <summary>
        /// Camp tutorial for the TutorialCampUpgrade row; the lower-case u is in the method name
        /// only.
        /// </summary>
        public TutorialDialog InstantiateTutorialCampupgradeDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialCampUpgrade, tutorialDialog, root);
        }

        /// <summary>
        /// Camp tutorial for the TutorialCampDelete row.
        /// </summary>
        public TutorialDialog InstantiateTutorialCampDeleteDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialCampDelete, tutorialDialog, root);
        }

        /// <summary>
        /// Punishment tutorial rows run through to InstantiateTutorialPunishmentFinishDialog, all
        /// from the default template under root.
        /// </summary>
        public TutorialDialog InstantiateTutorialPunishmentStartDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialPunishmentStart, tutorialDialog, root);
        }

        /// <summary>
        /// Punishment tutorial for the TutorialPunishmentCrest row; the crest-show row further down
        /// is separate.
        /// </summary>
        public TutorialDialog InstantiateTutorialPunishmentCrestDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialPunishmentCrest, tutorialDialog, root);
        }

        /// <summary>
        /// Punishment tutorial for the TutorialPunishmentCard row.
        /// </summary>
        public TutorialDialog InstantiateTutorialPunishmentCardDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialPunishmentCard, tutorialDialog, root);
        }

        /// <summary>
        /// Punishment tutorial for the TutorialPunishmentCardSelect row.
        /// </summary>
        public TutorialDialog InstantiateTutorialPunishmentCardSelectDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialPunishmentCardSelect, tutorialDialog, root);
        }

        /// <summary>
        /// Punishment tutorial for the TutorialPunishmentParts row.
        /// </summary>
        public TutorialDialog InstantiateTutorialPunishmentPartsDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialPunishmentParts, tutorialDialog, root);
        }

        /// <summary>
        /// Punishment tutorial for the TutorialPunishmentGaugeAddValue row.
        /// </summary>
        public TutorialDialog InstantiateTutorialPunishmentGaugeAddValueDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialPunishmentGaugeAddValue, tutorialDialog, root);
        }

        /// <summary>
        /// Punishment tutorial for the TutorialPunishmentCardUse row.
        /// </summary>
        public TutorialDialog InstantiateTutorialPunishmentCardUseDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialPunishmentCardUse, tutorialDialog, root);
        }

        /// <summary>
        /// Punishment tutorial for the TutorialPunishmentCrestShow row.
        /// </summary>
        public TutorialDialog InstantiateTutorialPunishmentCrestShowDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialPunishmentCrestShow, tutorialDialog, root);
        }

        /// <summary>
        /// Punishment tutorial for the TutorialPunishmentGauge row.
        /// </summary>
        public TutorialDialog InstantiateTutorialPunishmentGaugeDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialPunishmentGauge, tutorialDialog, root);
        }

        /// <summary>
        /// Punishment tutorial for the TutorialPunishmentStatus row.
        /// </summary>
        public TutorialDialog InstantiateTutorialPunishmentStatusDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialPunishmentStatus, tutorialDialog, root);
        }

        /// <summary>
        /// Punishment tutorial for the TutorialPunishmentLike row.
        /// </summary>
        public TutorialDialog InstantiateTutorialPunishmentLikeDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialPunishmentLike, tutorialDialog, root);
        }

        /// <summary>
        /// Punishment tutorial for the TutorialPunishmentRemainTurn row.
        /// </summary>
        public TutorialDialog InstantiateTutorialPunishmentRemainTurnDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialPunishmentRemainTurn, tutorialDialog, root);
        }

        /// <summary>
        /// Punishment tutorial for the TutorialPunishmentResult row.
        /// </summary>
        public TutorialDialog InstantiateTutorialPunishmentResultDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialPunishmentResult, tutorialDialog, root);
        }

        /// <summary>
        /// Punishment tutorial for the TutorialPunishmentFinishBefore row.
        /// </summary>
        public TutorialDialog InstantiateTutorialPunishmentFinishBeforeDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialPunishmentFinishBefore, tutorialDialog, root);
        }

        /// <summary>
        /// Punishment tutorial for the TutorialPunishmentFreeTouch row.
        /// </summary>
        public TutorialDialog InstantiateTutorialPunishmentFreeTouchDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialPunishmentFreeTouch, tutorialDialog, root);
        }

        /// <summary>
        /// Last punishment tutorial, for the TutorialPunishmentFinish row.
        /// </summary>
        public TutorialDialog InstantiateTutorialPunishmentFinishDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialPunishmentFinish, tutorialDialog, root);
        }

        /// <summary>
        /// Result-screen tutorial rows. This one maps to the bare TutorialResult row.
        /// </summary>
        public TutorialDialog InstantiateTutorialResultBasicInfomationDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialResult, tutorialDialog, root);
        }

        /// <summary>
        /// Result tutorial for the TutorialResultScore row.
        /// </summary>
        public TutorialDialog InstantiateTutorialResultScoreDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialResultScore, tutorialDialog, root);
        }

        /// <summary>
        /// Result tutorial for the TutorialResultPlayEvaluation row.
        /// </summary>
        public TutorialDialog InstantiateTutorialResultPlayEvaluationDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialResultPlayEvaluation, tutorialDialog, root);
        }

        /// <summary>
        /// Last result tutorial, for the TutorialResultPlayerRank row.
        /// </summary>
        public TutorialDialog InstantiateTutorialResultPlayerRankDialog()
        {
            return InstantiateDialog<TutorialDialog>(MasterDialogConst.ROW.TutorialResultPlayerRank, tutorialDialog, root);
        }

        /// <summary>
        /// Shared creation path. It clones the template's GameObject under target, fetches the T
        /// component, applies the row, prunes destroyed entries and registers the new dialog. The
        /// template must carry a component of type T, because the GetComponent result is used
        /// directly. For example, pairing GameMenuDialog with gameMenuDialog satisfies this.
        /// </summary>
        T InstantiateDialog<T>(MasterDialogConst.ROW id, BaseDialog prefab, Transform target) where T : BaseDialog
        {
            // Instantiate with a parent argument places the clone under target immediately, so
            // root or overlayRoot decides where it sits from the start.
            var dialog = GameObject.Instantiate(prefab.gameObject, target).GetComponent<T>();
            // The row is applied before the dialog is registered or returned, so any follow-up
            // call a factory makes, such as Init or AttachContent, sees a dialog that already has
            // its ID.
            dialog.ApplyDialogID(id);

            // null 要素を削除
            dialogList.RemoveAll(x => x == null);

            // 新規生成分を追加
            dialogList.Add(dialog);
            // Pruning before Add keeps the list from accumulating destroyed dialogs across many
            // creations. For example, two destroyed entries plus this call leave exactly the live
            // dialogs plus the new one.
            return dialog;
        }
    }
}
