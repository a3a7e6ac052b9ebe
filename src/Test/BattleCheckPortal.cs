/*
 * A debug portal scene where a tester picks a character, level and battle, edits the battle deck
 * and unit parameters, and then starts a battle or switches to a unit animation test view. Start
 * first wires the button listeners. It then creates any manager singletons that are missing, so
 * the scene also works when opened on its own. After that it fills the battle dropdown from master
 * data, initializes the list views and fades in. Choices are copied into static fields when a
 * battle starts and are put back into the dropdowns on the next Start. Canvases and pages are
 * swapped by alpha and position rather than by deactivating them.
 */
using Framework;
using System;
using System.Collections.Generic;
using Project.Scene;
using Project.Data;
using UnityEngine;
using UnityEngine.UI;
using Project.Common;
using Project.Define;
using Project.App.Battle;

namespace Project.Test {
  public sealed class BattleCheckPortal:MainScene 
  {
    public override BaseScene.SceneID ID => BaseScene.SceneID.__Test__BattleCheckPortal;

    // 値を保持しておくためのもの
    static int selectCharacterId = 1;
    static int selectLevel = 1;
    static int selectBattleIdx = 0;

    [SerializeField]
    private Dropdown characterDropdown;

    [SerializeField]
    private Dropdown levelDropDown;

    [SerializeField]
    private Dropdown battleDropdown;

    [SerializeField]
    private Button battleStartButton;

    [SerializeField]
    private Button battleCheckButton;

    [SerializeField]
    private Button unitTestButton;

    [SerializeField]
    private CanvasGroup battleCheckCanvas;

    [SerializeField]
    private CanvasGroup unitAnimeCanvas;

    [SerializeField]
    private CanvasGroup battleDeckEditView;

    [SerializeField]
    private CanvasGroup unitParamEditView;

    [SerializeField]
    private CanvasGroup unitLifeEditView;

    [SerializeField]
    private CanvasGroup unitPowerEditView;

    [SerializeField]
    private BattleCheckDeckEditListView deckEditListView;

    [SerializeField]
    private BattleCheckDeckView deckView;

    [SerializeField]
    private BattleCheckUnitParamListView unitParamListView;

    [SerializeField]
    private BattleCheckUnitLifeListView unitLifeListView;

    [SerializeField]
    private BattleCheckUnitPowerListView unitPowerListView;

    [SerializeField]
    private UnitAnimeTestView unitAnimeTestView;
    
    [SerializeField]
    private Button[] battleDeckEditButton;

    [SerializeField]
    private Button[] unitParamEditButton;

    [SerializeField]
    private Button[] unitLifeEditButton;

    [SerializeField]
    private Button[] unitPowerEditButton;

    /// <summary>
    /// Inside this class this private enum hides UnityEngine.Canvas, so Canvas here means the
    /// BattleCheck/UnitAnime choice.
    /// </summary>
    private enum Canvas {
      BattleCheck,
      UnitAnime
    }

    private enum Page {
      BattleDeckEdit,
      UnitParamEdit,
      UnitLife,
      UnitPower
    }

    /// <summary>
    /// Loaded in Start, separately from DataManager, and the same instances are handed to the
    /// param, life and power list views and to UpdateUnit.
    /// </summary>
    private MasterUnit masterUnit;
    private MasterUnitLife masterUnitLife;
    private MasterUnitPower masterUnitPower;

    private System.Collections.IEnumerator Start() {
      masterUnit = new MasterUnit();
      masterUnit.Load();

      masterUnitLife = new MasterUnitLife();
      masterUnitLife.Load();

      masterUnitPower = new MasterUnitPower();
      masterUnitPower.Load();
      //ちらつき防止
      battleDeckEditView.gameObject.SetActive(true);
      unitParamEditView.gameObject.SetActive(true);
      unitLifeEditView.gameObject.SetActive(true);
      unitPowerEditView.gameObject.SetActive(true);

      // Restores the previous choice; for example, selectLevel 3 shows dropdown index 2. The
      // battle dropdown is restored further down, only after its options have been added.
      characterDropdown.value = BattleCheckPortal.selectCharacterId-1;
      levelDropDown.value = BattleCheckPortal.selectLevel-1;

      this.battleStartButton.onClick.AddListener(() => {
        // Level N sets level-up flags 1 to N-1. For example, level 3 resets the flags and then
        // adds flags 1 and 2, while level 1 adds none.
        BattleCheckPortal.selectCharacterId = this.characterDropdown.value+1;
        BattleCheckPortal.selectLevel = this.levelDropDown.value+1;
        BattleCheckPortal.selectBattleIdx = this.battleDropdown.value;

        Project.Common.DataManager.I.Cache.Game.SetCharacterID(BattleCheckPortal.selectCharacterId);
        CharacterStatusCacheData characterStatusCacheData = Project.Common.DataManager.I.Cache.System.GetCharacterStatusCacheData(BattleCheckPortal.selectCharacterId);
        characterStatusCacheData.ResetLevelUpFlag();
        for(int i = 0; i < BattleCheckPortal.selectLevel-1; i++){
          characterStatusCacheData.AddLevelUpFlag(i+1);
        }
        // The option text is the battle ID string added further down, so parsing it gives back the
        // ID; only the dropdown index is remembered.
        var selectedBattle = this.battleDropdown.options[this.battleDropdown.value];
        Project.Common.DataManager.I.Cache.Local.SetBattleID(System.Convert.ToInt32(selectedBattle.text));
        Project.Common.GameFlowManager.I.ChangeFlow(Project.Common.GameFlowManager.FlowType.Test_BattleCheckPortal);
        Project.Common.GameFlowManager.I.Exec();
      });

      this.battleCheckButton.onClick.AddListener(() => {
        // The animation test view is reset before the battle check canvas is shown again.
        unitAnimeTestView.Reset();
        ChangeCanvas(Canvas.BattleCheck);
      });

      this.unitTestButton.onClick.AddListener(() => {
        ChangeCanvas(Canvas.UnitAnime);
      });
      
      // Every button in each array switches to the same page, so any number of buttons can open
      // one page.
      foreach (Button button in battleDeckEditButton) {
        button.onClick.AddListener(() => {
          ChangePage(Page.BattleDeckEdit);
        });
      }
      
      foreach (Button button in unitParamEditButton) {
        button.onClick.AddListener(() => {
          ChangePage(Page.UnitParamEdit);
        });
      }

      foreach (Button button in unitLifeEditButton) {
        button.onClick.AddListener(() => {
          ChangePage(Page.UnitLife);
        });
      }

      foreach (Button button in unitPowerEditButton) {
        button.onClick.AddListener(() => {
          ChangePage(Page.UnitPower);
        });
      }

      // The transition scene is loaded additively, and the end of a frame is awaited before
      // Get<TransitionScene> is called.
      yield return StartCoroutine(SceneManager.I.AddSceneAsync(SceneName[BaseScene.SceneID.Transition]));
      yield return new WaitForEndOfFrame();
      TransitionScene transitionScene = SceneManager.I.Get<TransitionScene>();
      // 画面遷移タイプ
      transitionScene.ChangeTransition(TransitionScene.TransitionType.SingleColor);

      // When no earlier flow has created these singletons, each missing one is made here.
      // DataManager comes first because the SoundManager block reads volume and language settings
      // from its cache; its start data uses the remembered character ID.
      if( DataManager.I == null ) {
        var obj = new GameObject();
        obj.AddComponent<DataManager>();
        DataManager.I.LoadResourceMasterData();
        DataManager.I.LoadMasterData();
        DataManager.I.LoadDefaultSaveData();
        DataManager.I.Cache.Game.SetupStartData(BattleCheckPortal.selectCharacterId);
      }
      if( InputManager.I == null ) {
        var obj = new GameObject();
        obj.AddComponent<InputManager>();
      }
      if( AssetLoader.I == null ) {
        var obj = new GameObject();
        obj.AddComponent<AssetLoader>();
      }
      if( GameFlowManager.I == null ) {
        var obj = new GameObject();
        obj.AddComponent<GameFlowManager>();
      }
      if( SoundManager.I == null) {
        GameObject obj = Resources.Load<GameObject>("System/SoundManager");
        GameObject.Instantiate(obj);
        SoundManager.I.SetMasterVolume(DataManager.I.Cache.Config.Sound.MasterVolumeRate);
        SoundManager.I.SetBgmVolume(DataManager.I.Cache.Config.Sound.BgmVolumeRate);
        SoundManager.I.SetSeVolume(DataManager.I.Cache.Config.Sound.SeVolumeRate);
        SoundManager.I.SetVoiceVolume(DataManager.I.Cache.Config.Sound.VoiceVolumeRate);

        SystemConfigCacheData systemConfig = DataManager.I.Cache.Config.System;
        // 自動で言語変更
        if(systemConfig.LanguageType == GameConfig.LanguageType.None) {
          systemConfig.SetLaunguageType(GameConfig.LanguageType.Ja);
        }
      }

      if( TextManager.I == null ) {
        GameObject obj = Resources.Load<GameObject>("System/TextManager");
        GameObject.Instantiate(obj);
      }

      if( VoiceManager.I == null ) {
        var obj = new GameObject();
        obj.AddComponent<VoiceManager>();
      }

      if( TutorialManager.I == null ) {
        GameObject obj = Resources.Load<GameObject>("System/TutorialManager");
        GameObject.Instantiate(obj);

        // The battle tutorial is marked finished only when TutorialManager is newly created here.
        TutorialManager.I.Finish(TutorialManager.TutorialType.Battle);
      }

      // Options are the battle IDs in GetAll order, and the stored index is applied only after
      // they are added, so it points into this list.
      List<string> battleList = new List<string>();
      foreach(MasterBattleTable.Data battleData in DataManager.I.MasterBattleTable.GetAll()) {
        battleList.Add(battleData.ID.ToString());
      }
      battleDropdown.AddOptions(battleList);
      battleDropdown.value = selectBattleIdx;

      this.InitDeckEditListView();
      this.InitDeckView();
      this.InitUnitParamListView();
      this.InitUnitLifeListView();
      this.InitUnitPowerListView();
      this.unitAnimeTestView.Init();

      // Each start shows the deck edit page inside the battle check canvas, then fades in over 0.5
      // seconds.
      ChangePage(Page.BattleDeckEdit);
      ChangeCanvas(Canvas.BattleCheck);

      yield return StartCoroutine(transitionScene.SingleColorTransition.FadeIn(0.5f));
    }

    private void InitDeckEditListView() {
      this.deckEditListView.Init();
      // Adding from the list puts the unit into the cached battle deck, with 1 as AddUnit's second
      // argument, and redraws the deck view.
      this.deckEditListView.OnAddUnit((int id) => {
        var deck = DataManager.I.Cache.Game.BattleDeck;
        deck.AddUnit(id, 1);
        this.deckView.ApplyDeck(deck);
      });
    }

    private void InitDeckView() {
      deckView.ApplyDeck(DataManager.I.Cache.Game.BattleDeck);
      // Replaces the deck with the character's master deck, passing PlayerRank as AddUnit's second
      // argument.
      deckView.OnClickApplyInitDeckButton((int characterId) => {
        var deck = DataManager.I.Cache.Game.BattleDeck;
        deck.Reset();
        foreach (MasterDeck.Data data in DataManager.I.MasterDeck.Get(characterId)) {
          deck.AddUnit(data.UnitID, DataManager.I.Cache.System.PlayerRank);
        }
        this.deckView.ApplyDeck(deck);
      });
      deckView.OnChangeLevel((UnitData unit, int level) => {
        // Changes the unit in place; the deck view is not redrawn here.
        unit.SetLevel(level);
      });
      deckView.OnDeleteUnit((UnitData unit) => {
        var deck = DataManager.I.Cache.Game.BattleDeck;
        // The view is redrawn only when the delete reports success.
        if (!deck.DeleteUnit(unit)) return;
        this.deckView.ApplyDeck(deck);
      });
    }

    private void InitUnitParamListView() {
      this.unitParamListView.Init(this.masterUnit);
      // When the animation test view changes a unit's parameters, that unit's row in the param
      // list is refreshed from the same masterUnit.
      this.unitAnimeTestView.OnChangeUnitParam((int unitId) => {
        this.unitParamListView.UpdateUnit(unitId, this.masterUnit);
      });
    }

    private void InitUnitLifeListView() {
      this.unitLifeListView.Init(this.masterUnit, this.masterUnitLife);
    }

    private void InitUnitPowerListView() {
      this.unitPowerListView.Init(this.masterUnit, this.masterUnitPower);
    }

    private void ChangeCanvas(Canvas canvas) {
      // Alpha alone leaves a CanvasGroup able to receive raycasts, so the hidden group is also
      // shifted 3960 units along x, and only the chosen one sits at the origin.
      this.battleCheckCanvas.alpha = canvas == Canvas.BattleCheck ? 1 : 0;
      this.unitAnimeCanvas.alpha = canvas == Canvas.UnitAnime ? 1 : 0;

      this.battleCheckCanvas.transform.localPosition = canvas == Canvas.BattleCheck ? Vector3.zero : new Vector3(3960f, 0, 0);
      this.unitAnimeCanvas.transform.localPosition = canvas == Canvas.UnitAnime ? Vector3.zero : new Vector3(3960f, 0, 0);
    }

    private void ChangePage(Page page) {
      // Same scheme as ChangeCanvas: exactly one page gets alpha 1 and the origin, and the other
      // three are made transparent and moved aside.
      this.battleDeckEditView.alpha = page == Page.BattleDeckEdit ? 1f : 0f;
      this.unitParamEditView.alpha = page == Page.UnitParamEdit ? 1f : 0f;
      this.unitLifeEditView.alpha = page == Page.UnitLife ? 1f : 0f;
      this.unitPowerEditView.alpha = page == Page.UnitPower ? 1f : 0f;

      this.battleDeckEditView.transform.localPosition = page == Page.BattleDeckEdit ? Vector3.zero : new Vector3(3960f, 0, 0);
      this.unitParamEditView.transform.localPosition = page == Page.UnitParamEdit ? Vector3.zero : new Vector3(3960f, 0, 0);
      this.unitLifeEditView.transform.localPosition = page == Page.UnitLife ? Vector3.zero : new Vector3(3960f, 0, 0);
      this.unitPowerEditView.transform.localPosition = page == Page.UnitPower ? Vector3.zero : new Vector3(3960f, 0, 0);
    }
  }
}
