/*
 * Runs the extra unit card gallery, which shows a grid of unit cards and a detail panel for one
 * unit. Selecting a unit the system cache reports as unlocked loads its texture and spawns its
 * prefab into the shared unit controller. It also fills the detail panel and opens it. In detail
 * mode the player can step to the next or previous card, cycle the unit's animation, or close back
 * to the grid. Around every asynchronous step the input controller is set to None, and it is
 * restored to CardSelect or UnitDetail only in the completion callback. Prefabs are loaded once
 * per name and kept in prefabList.
 */
using System.Collections;
using System.Collections.Generic;
using Framework;
using Project.App.Battle;
using Project.App.Extra;
using Project.Common;
using Project.Data;
using Project.Db;
using Project.UI;
using UnityEngine;

namespace Project.Scene {
    /// <summary>
    /// エクストラユニットカードシーン
    /// </summary>
    public sealed class ExtraUnitCardScene : MainScene {
        public override BaseScene.SceneID ID => SceneID.ExtraUnitCard;

        public ExtraUnitCardView CardView => cardView;

        public ExtraUnitDetaiView DetailView => detailView;

        [SerializeField] ExtraUnitCardView cardView;
        [SerializeField] ExtraUnitDetaiView detailView;
        [SerializeField] GuideView guideView;
        [SerializeField] ExtraUnitController unitController;
        [SerializeField] Transform unitRoot;
        [SerializeField] ExtraUnitCardInputController input;

        protected override void OnAwake() {
            this.cardView.Init();
            this.detailView.Init();
            this.guideView.Init();
            // The detail panel starts hidden and is shown only through detailView.Open after a
            // unit is selected.
            this.detailView.gameObject.SetActive(false);

            this.input.ChangeState(ExtraUnitCardInputController.State.None);
        }

        public override IEnumerator OnPreLoad() {
            // Every unit's card image is requested, and the loop below waits for all of them
            // before the scene goes on.
            foreach (var resData in DataManager.I.MasterUnitResource.GetAll()) {
                AssetLoader.I.LoadAsset(resData.CardImageRID);
            }

            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMove1));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.Cancel));
            AssetLoader.I.LoadAsset(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMoveOnCard2));

            while (AssetLoader.I.IsLoading) {
                yield return null;
            }
        }

        protected override void OnSetup() {
            this.cardView.Setup();
            this.input.Setup();

            this.input.OnBack(() => {
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.Cancel));
                SceneManager.I.TransitionScene(SceneID.Extra, 0.5f, 0.5f);
            });

            // The decide sound plays even for locked units. The lock check passes 0 as its second
            // argument.
            this.input.OnSelectedUnit(unit => {
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));

                var isLocked = !DataManager.I.Cache.System.IsUnlockUnit(unit.ID, 0);

                // A locked unit gets only the decide sound; the grid stays in CardSelect.
                if (isLocked) {
                    return;
                }

                // Input stays in None through the load and the panel's opening. UnitDetail is set
                // only in detailView.Open's callback.
                this.input.ChangeState(ExtraUnitCardInputController.State.None);

                StartCoroutine(ChangeUnit(unit, () => {
                    this.guideView.ApplyParam(MasterGuideFooterConst.ROW.SelectLeftRightAndCancel);
                    this.detailView.Open(() => {
                        this.input.ChangeState(ExtraUnitCardInputController.State.UnitDetail);
                    });
                }));
            });

            // Closing blocks input until the panel's close callback, then restores the grid guide
            // and CardSelect.
            this.input.OnCloseDetail(() => {
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.Cancel));

                this.input.ChangeState(ExtraUnitCardInputController.State.None);
                this.detailView.Close(() => {
                    this.guideView.ApplyParam(MasterGuideFooterConst.ROW.SelectAndDecision);
                    this.input.ChangeState(ExtraUnitCardInputController.State.CardSelect);
                });
            });

            // Cycles the displayed unit's animation without changing the input state.
            this.input.OnChangeUnitAnime(() => {
                this.unitController.PlayNextAnime();
            });

            this.input.OnDetailNextUnit(() => {
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMoveOnCard2));

                this.input.ChangeState(ExtraUnitCardInputController.State.None);

                // The grid selection moves first, so SelectUnitData already returns the next unit.
                // The panel stays open and only its contents are replaced.
                this.cardView.SelectNextUnit();
                StartCoroutine(ChangeUnit(this.cardView.SelectUnitData, () => {
                    this.input.ChangeState(ExtraUnitCardInputController.State.UnitDetail);
                }));
            });

            this.input.OnDetailPrevUnit(() => {
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMoveOnCard2));

                this.input.ChangeState(ExtraUnitCardInputController.State.None);

                // Same order as the next-unit handler, but moving backward.
                this.cardView.SelectPrevUnit();
                StartCoroutine(ChangeUnit(this.cardView.SelectUnitData, () => {
                    this.input.ChangeState(ExtraUnitCardInputController.State.UnitDetail);
                }));
            });
        }

        public override void OnApply() {
            guideView.ApplyParam(MasterGuideFooterConst.ROW.SelectAndDecision);
        }

        protected override void OnInit() {
            this.cardView.Open();
            this.guideView.Open();
        }

        public override void OnStart() {
            // Each start places the cursor on the first card.
            cardView.SetSelectIdx(0);
            this.input.ChangeState(ExtraUnitCardInputController.State.CardSelect);
        }

        public override void OnClose() {
            this.input.ChangeState(ExtraUnitCardInputController.State.None);
        }

        public override void OnChangeInputInterface() {
            this.guideView.OnChangeInputInterface();
            this.cardView.OnChangeInputInterface();
            this.detailView.OnChangeInputInterface();
        }

        /// <summary>
        /// Loads the unit texture, instantiates its prefab, and attaches it to the shared
        /// controller with unique id 1 and the data's level. Then it fills the detail panel.
        /// </summary>
        private IEnumerator ChangeUnit(UnitData data, System.Action onFinish = null) {
            // The texture must finish loading before the prefab is created and shown.
            AssetLoader.I.LoadAsset(data.UnitTextureRID);
            while (AssetLoader.I.IsLoading) {
                yield return null;
            }

            // Each call creates a new instance. Only the prefab asset is reused through the cache.
            var go = GameObject.Instantiate(GetUnitPrefab(data.PrefabName));
            // The arguments are passed as they stand: unit ID, 1, the unit's level, and false.
            var battleUnitData = new BattleUnitData(data.ID, 1, data.Level, false);
            this.unitController.AttachUnit(go.GetComponent<BattleUnit>(), battleUnitData);

            // The panel is filled after the unit is attached, so text and model show the same unit
            // when onFinish runs.
            this.detailView.ApplyParam(data);

            onFinish?.Invoke();
        }

        /// <summary>
        /// Loads from Resources under Battle/Unit/Prefab on the first request for a name and caches
        /// the result, found or not. Later calls for that name skip Resources.
        /// </summary>
        private GameObject GetUnitPrefab(string prefabName) {
            if (!prefabList.ContainsKey(prefabName)) {
                var unitGO = Resources.Load<GameObject>($"Battle/Unit/Prefab/{prefabName}");
                prefabList.Add(prefabName, unitGO);
            }

            return prefabList[prefabName];
        }

        /// <summary>
        /// Maps prefab names to loaded prefab assets for the life of this scene object, and is
        /// filled only through GetUnitPrefab.
        /// </summary>
        private Dictionary<string, GameObject> prefabList = new Dictionary<string, GameObject>();
    }
}
