/*
 * Runs the character-select tutorial as a linear sequence of steps, most of them a dialog whose
 * confirmation closes it and then advances. StartTutorial disables the cards and back button,
 * spawns two arrow markers and a background view through TutorialManager, then enters the first
 * step. ChangeStep records the step and runs its handler; NextStep adds one to the enum value, so
 * advancing depends on Step's declaration order. Handlers reparent the background and arrows under
 * inspector-assigned anchors and toggle black-outs on the scene's views. The last step records
 * completion and saves tutorial data.
 */
using UnityEngine;
using Framework;
using Project.Common;
using Project.Data;
using Project.Db;
using Project.Scene;

namespace Project.App.CharacterSelect
{
	/// <summary>
	/// キャラクター選択シーンチュートリアル演出コントローラ
	/// </summary>
	public sealed class CharacterSelectTutorialController : MonoBehaviour
	{
		/// <summary>
		/// チュートリアルステップ
		/// </summary>
		public enum Step
		{
			/// <summary>
			/// 無効.
			/// </summary>
			None = 0,
			/// <summary>
			/// デュエル姫ダイアログ
			/// </summary>
			DuelPrincessDialog,
			/// <summary>
			/// キャラクター選択シーンダイアログ
			/// </summary>
			CharacterSelectDialog,
			/// <summary>
			/// キャラクターの説明ダイアログ
			/// </summary>
			SelectableCharacterDialog,
			/// <summary>
			/// 未解禁キャラクターの説明ダイアログ
			/// </summary>
			LockedCharacterDialog,
			/// <summary>
			/// プレイヤーランクの説明ダイアログ
			/// </summary>
			PlayertRankDialog,
			/// <summary>
			/// おすすめプレイヤーランクの説明ダイアログ
			/// </summary>
			RecommendPlayerRankDialog,
			/// <summary>
			/// 姫情報の説明ダイアログ
			/// </summary>
			PrincessInfomationDialog,
			/// <summary>
			/// 最初に選択するキャラクターの説明ダイアログ
			/// </summary>
			SelectFirstCharacterDialog,
			/// <summary>
			/// キャラクターカード選択中
			/// </summary>
			CharacterSelect,
			/// <summary>
			/// チュートリアル終了
			/// </summary>
			Finish,
		}

		/// <summary>
		/// 矢印の座標
		/// </summary>
		public enum ArrowPos
		{
			/// <summary>
			/// 可能なカードの画面内容説明の矢印の位置
			/// </summary>
			HandCard,
			/// <summary>
			/// プレイヤーランクの画面欄説明の矢印の位置
			/// </summary>
			PlayerRank,
			/// <summary>
			/// おすすめプレイヤーランクの画面説明の矢印の位置
			/// </summary>
			RecommendRank,
			/// <summary>
			/// 姫の情報の画面内容説明の矢印の位置
			/// </summary>
			PrincessInfomation,
			/// <summary>
			/// 単話画面に遷移か出来ない姫選択の矢印の位置
			/// </summary>
			CharacterCardRightUp,
			/// <summary>
			/// 1話画面に遷移か出来る姫選択の矢印の位置
			/// </summary>
			CharacterCardUp,
		}

		/// <summary>
		/// Bgの座標
		/// </summary>
		public enum BgPos
		{
			/// <summary>
			/// These values index bgRootList, so that array must list its anchors in this order.
			/// </summary>
			AllFront = 0,
			CardViewBack,
			HeaderViewBack,
			DetailViewBack,
		}

		/// <summary>
		/// At most two arrows are visible together, during the recommended-rank step.
		/// </summary>
		private const int ArrowNumMax = 2;
	
		[SerializeField]
		private CharacterSelectScene scene;

		/// <summary>
		/// Indexed by ArrowPos, so it needs one anchor per ArrowPos value, in declaration order.
		/// </summary>
		[SerializeField]
		private Transform[] arrowRootList;

		[SerializeField]
		private Transform[] bgRootList;

		/// <summary>
		/// Element 0 (ArrowPos.HandCard cast to int) is the arrow that most steps reuse and move.
		/// Element 1 is used only in the recommended-rank step.
		/// </summary>
		private GameObject[] arrowObjList = new GameObject[ArrowNumMax];

		/// <summary>
		/// Created once in StartTutorial and reparented by the steps; it is opened only in the
		/// first step.
		/// </summary>
		private UI.TutorialBgView bgView;

		/// <summary>
		/// 現在のステップ
		/// </summary>
		public Step CurrentStep { get; private set; }

		/// <summary>
		/// チュートリアル実行中ならtrue
		/// </summary>
		public bool IsPlayingTutorial
		{
			get
			{
				// Both None (before StartTutorial) and Finish count as not playing.
				return this.CurrentStep != Step.None && this.CurrentStep != Step.Finish;
			}
		}

		/// <summary>
		/// チュートリアル終了済みならtrue
		/// </summary>
		public bool IsFinished
		{
			// Reads the completion state held by TutorialManager rather than CurrentStep.
			get { return SingletonMonoBehaviour<TutorialManager>.I.IsFinished(TutorialManager.TutorialType.CharacterSelect); }
		}
		
		/// <summary>
		/// チュートリアル開始
		/// </summary>
		public void StartTutorial()
		{
			// カード無効化(scene.CardViewのAwake呼び出し後に処理したいので個別で行う)
			scene.CardView.InteractableCard(false);
			// 戻るボタン無効化(scene.HeaderViewのAwake呼び出し後に処理したいので個別で行う)
			scene.HeaderView.Interactable = false;

			// Each arrow is created with no parent and stays hidden until a step places it under
			// an anchor.
			for (int i = 0; i < arrowObjList.Length; i++)
			{
				arrowObjList[i] = SingletonMonoBehaviour<TutorialManager>.I.InstantiateArrowObject(null);
				arrowObjList[i].SetActive(false);
			}
			this.bgView = SingletonMonoBehaviour<TutorialManager>.I.InstantiateBgView(null);
			// 最初のステップを開始
			ChangeStep(Step.DuelPrincessDialog);
		}

		/// <summary>
		/// Every handler uses the arrows or the background view, so this must only run after
		/// StartTutorial has created them.
		/// </summary>
		private void ChangeStep(Step step)
		{
			this.CurrentStep = step;

			// A value with no case, such as None, just becomes CurrentStep and runs nothing.
			switch (step)
			{
			case Step.DuelPrincessDialog:
				ProcDuelPrincessDialogStep();
				break;

			case Step.CharacterSelectDialog:
				ProcCharacterSelectDialogStep();
				break;

			case Step.SelectableCharacterDialog:
				ProcSelectableCharacterDialogStep();
				break;

			case Step.LockedCharacterDialog:
				ProcLockedCharacterDialogStep();
				break;

			case Step.PlayertRankDialog:
				ProcPlayertRankDialogStep();
				break;

			case Step.RecommendPlayerRankDialog:
				ProcRecommendPlayerRankDialogStep();
				break;

			case Step.PrincessInfomationDialog:
				ProcPrincessInfomationDialogStep();
				break;

			case Step.SelectFirstCharacterDialog:
				ProcSelectFirstCharacterDialogStep();
				break;

			case Step.CharacterSelect:
				ProcCharacterSelecStep();
				break;

			case Step.Finish:
				ProcFinishStep();
				break;
			}
		}

		public void NextStep()
		{
			// For example, from CharacterSelect (9) this yields Finish (10).
			var nextStep = (Step)((int)CurrentStep + 1);
			ChangeStep(nextStep);
		}

		private void ProcDuelPrincessDialogStep()
		{
			// The background starts under the all-front anchor and is opened here only; later
			// steps just move it under a different anchor.
			this.bgView.SetParent(this.bgRootList[(int)BgPos.AllFront]);
			this.bgView.Open();

			// デュエル姫の説明ダイアログ
			var dialog = SingletonMonoBehaviour<DialogManager>.I.InstantiateTutorialCharaSelectDuelPrincessDialog();
			// The step advances only in the close callback, so the next dialog is created after
			// this one has finished closing.
			dialog.OnPositive(() =>
			{
				SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
				dialog.Close(() =>
				{
					NextStep();
				});
			});
		}

		private void ProcCharacterSelectDialogStep()
		{
			// The background stays under the card-view anchor through this step and the next two,
			// until the player-rank step moves it.
			this.bgView.SetParent(this.bgRootList[(int)BgPos.CardViewBack]);

			// キャラクター選択の説明ダイアログ
			var dialog = SingletonMonoBehaviour<DialogManager>.I.InstantiateTutorialCharaSelectStartDialog();
			dialog.OnPositive(() =>
			{
				SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
				dialog.Close(() =>
				{
					NextStep();
				});
			});
		}

		/// <summary>
		/// Arrow 0 is placed under the hand-card anchor and stays there through the
		/// locked-character step, which hides it on confirmation.
		/// </summary>
		private void ProcSelectableCharacterDialogStep()
		{
			// 矢印をキャラクターカードの上に表示
			this.arrowObjList[(int)ArrowPos.HandCard].transform.SetParent(this.arrowRootList[(int)ArrowPos.HandCard], false);
			this.arrowObjList[(int)ArrowPos.HandCard].SetActive(true);

			// 選択可能キャラクターの説明ダイアログ
			var dialog = SingletonMonoBehaviour<DialogManager>.I.InstantiateTutorialCharaSelectSelectableCharaDialog();
			dialog.OnPositive(() =>
			{
				SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
				dialog.Close(() =>
				{
					NextStep();
				});
			});
		}

		private void ProcLockedCharacterDialogStep()
		{
			// 未解禁キャラクターの説明ダイアログ
			var dialog = SingletonMonoBehaviour<DialogManager>.I.InstantiateTutorialCharaSelectLockedCharaDialog();
			dialog.OnPositive(() =>
			{
				// 矢印を非表示
				this.arrowObjList[(int)ArrowPos.HandCard].SetActive(false);

				SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
				dialog.Close(() =>
				{
					NextStep();
				});
			});
		}

		private void ProcPlayertRankDialogStep()
		{
			// These black-outs persist across steps. The recommended-rank step lifts the profile,
			// the princess-info step releases the detail view and back button, and the
			// first-character step lifts one card.
			this.bgView.SetParent(this.bgRootList[(int)BgPos.HeaderViewBack]);

			// ヘッダーの戻るボタン選択不可
			scene.HeaderView.BlackOutBackButton(true);
			// 詳細表示プロフィール選択不可
			scene.DetailView.BlackOutProfile(true);
			// 詳細表示ランク選択不可
			scene.DetailView.BlackOutRank(true);
			// 詳細表示キャラクター選択不可
			scene.DetailView.BlackOutCharacter(true);
			// カード選択不可
			scene.CardView.BlackOutCard(true);
			// 矢印をプレイヤーランクの上へ移動させて表示
			this.arrowObjList[(int)ArrowPos.HandCard].transform.SetParent(this.arrowRootList[(int)ArrowPos.PlayerRank], false);
			this.arrowObjList[(int)ArrowPos.HandCard].SetActive(true);

			// プレイヤーランクの説明ダイアログ
			var dialog = SingletonMonoBehaviour<DialogManager>.I.InstantiateTutorialCharaSelectPlayerRankDialog();
			dialog.OnPositive(() =>
			{
				SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
				dialog.Close(() =>
				{
					NextStep();
				});
			});
		}

		/// <summary>
		/// Arrow 1 joins arrow 0, which still sits on the player-rank anchor, so both arrows show
		/// until this dialog is confirmed.
		/// </summary>
		private void ProcRecommendPlayerRankDialogStep()
		{
			// 矢印をおすすめのプレイヤーランクの上へ移動させて表示
			this.arrowObjList[1].transform.SetParent(this.arrowRootList[(int)ArrowPos.RecommendRank], false);
			this.arrowObjList[1].SetActive(true);
			// 詳細表示プロフィール選択可
			scene.DetailView.BlackOutProfile(false);
			// 詳細表示プロフィール背景選択不可
			scene.DetailView.BlackOutProfileBg(true);

			// おすすめプレイヤーランクの説明ダイアログ
			var dialog = SingletonMonoBehaviour<DialogManager>.I.InstantiateTutorialCharaSelectRecommentPlayerRankDialog();
			dialog.OnPositive(() =>
			{
				SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
				// 矢印を非表示
				this.arrowObjList[(int)ArrowPos.HandCard].SetActive(false);
				this.arrowObjList[1].SetActive(false);
				dialog.Close(() =>
				{
					NextStep();
				});
			});
		}

		private void ProcPrincessInfomationDialogStep()
		{
			// The background moves under the detail-view anchor. The card black-out from the
			// player-rank step stays in place while the detail view and back button are released.
			this.bgView.SetParent(this.bgRootList[(int)BgPos.DetailViewBack]);

			// 矢印を姫の情報の上へ移動させて表示
			this.arrowObjList[(int)ArrowPos.HandCard].transform.SetParent(this.arrowRootList[(int)ArrowPos.PrincessInfomation], false);
			this.arrowObjList[(int)ArrowPos.HandCard].SetActive(true);
			// 詳細表示全て選択可
			scene.DetailView.BlackOutAll(false);
			// ヘッダーの戻るボタン選択可
			scene.HeaderView.BlackOutBackButton(false);

			// 姫の情報の説明ダイアログ
			var dialog = SingletonMonoBehaviour<DialogManager>.I.InstantiateTutorialCharaSelectPrincessInfomationDialog();
			dialog.OnPositive(() =>
			{
				SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
				// 矢印を非表示
				this.arrowObjList[(int)ArrowPos.HandCard].SetActive(false);
				dialog.Close(() =>
				{
					NextStep();
				});
			});
		}

		private void ProcSelectFirstCharacterDialogStep()
		{
			// The background returns under the card-view anchor, and only the card for
			// MasterTutorial.CharacterID is un-blacked.
			this.bgView.SetParent(this.bgRootList[(int)BgPos.CardViewBack]);

			// 詳細表示背景選択可
			scene.DetailView.BlackOutProfileBg(false);
			// 矢印を最初に選択が可能なキャラの上へ移動させて表示
			this.arrowObjList[(int)ArrowPos.HandCard].transform.SetParent(this.arrowRootList[(int)ArrowPos.CharacterCardRightUp], false);
			this.arrowObjList[(int)ArrowPos.HandCard].SetActive(true);

			// 詳細表示キャラクター選択可
			scene.DetailView.BlackOutCharacter(false);
			// 最初に選択できるキャラのカード選択可
			scene.CardView.BlackOutCard(SingletonMonoBehaviour<DataManager>.I.MasterTutorial.CharacterID, false);
 
			// チュートリアルキャラを選択を促す説明ダイアログ
			var dialog = SingletonMonoBehaviour<DialogManager>.I.InstantiateTutorialCharaSelectFirstCharaSelectDialog();
			dialog.OnPositive(() =>
			{
				SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
				// 矢印を非表示
				this.arrowObjList[(int)ArrowPos.HandCard].SetActive(false);
				dialog.Close(() =>
				{
					NextStep();
				});
			});
		}

		/// <summary>
		/// This step has no dialog. It makes the tutorial card interactable again after
		/// StartTutorial disabled all cards, and switches input to the tutorial's pre-selection
		/// state. Nothing here advances the step, so leaving it relies on an outside NextStep call.
		/// </summary>
		private void ProcCharacterSelecStep()
		{
			// 矢印を最初に選択が可能なキャラの上へ移動させて表示
			this.arrowObjList[(int)ArrowPos.HandCard].transform.SetParent(this.arrowRootList[(int)ArrowPos.CharacterCardUp], false);
			this.arrowObjList[(int)ArrowPos.HandCard].SetActive(true);

			// 最初に選択できるキャラのカード選択可
			scene.CardView.InteractableCard(SingletonMonoBehaviour<DataManager>.I.MasterTutorial.CharacterID, true);

			scene.Input.ChangeState(CharacterSelectInputController.State.TutorialCharacterSelectBefore);
		}

		private void ProcFinishStep()
		{
			// 矢印を非表示
			this.arrowObjList[(int)ArrowPos.HandCard].SetActive(false);
			// Completion of the character-select tutorial is recorded with TutorialManager, which
			// IsFinished reads, and then tutorial data is saved.
			SingletonMonoBehaviour<TutorialManager>.I.Finish(TutorialManager.TutorialType.CharacterSelect);
			SingletonMonoBehaviour<DataManager>.I.SaveTutorialData();
		}
	}
}
