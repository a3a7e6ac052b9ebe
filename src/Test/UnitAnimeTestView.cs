/*
 * A test view for previewing battle units. Its dropdown lists a none entry followed by every
 * master unit's localized name. Choosing an entry destroys the current test unit and clones a new
 * one from the template that matches the unit's type. The input fields hold integers in
 * thousandths: their listeners divide by 1000 into local playback values, and LoadUnit writes the
 * loaded unit's values back into them multiplied by 1000. The Apply methods instead write a
 * field's value into the master record for unitId and then call the callback registered with
 * OnChangeUnitParam. Init must run first, because it fills the dropdown and attaches the input
 * listeners.
 */
using Framework;
using Project.Common;
using Project.Define;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Project.Test
{
  /// <summary>
  /// ユニット確認用クラス
  /// </summary>
  public sealed class UnitAnimeTestView : MonoBehaviour
  {
    [SerializeField] private Dropdown unitDropdown = null;
    [SerializeField] private Project.App.Battle.BattleField battleField = null;
    [SerializeField] private Transform fieldRoot = null;
    [SerializeField] private Text scaleText = null;
    [SerializeField] private InputField attackDurationInput = null;
    [SerializeField] private InputField attackBeforeIntervalInput = null;
    [SerializeField] private InputField attackAfterIntervalInput = null;
    [SerializeField] private InputField moveSpeedInput = null;
    [SerializeField] private InputField seekRangeInput = null;
    [SerializeField] private InputField attackRangeInput = null;
    [SerializeField] private Toggle seekRangeToggle = null;
    [SerializeField] private Toggle attackRangeToggle = null;
    [SerializeField] private GameObject loadingObj = null;
    /// <summary>
    /// Template units, one per unit type. Init hides them, and LoadUnit clones them under the same
    /// parent.
    /// </summary>
    [SerializeField] private TestUnit walkUnit = null;
    [SerializeField] private TestUnit flyUnit = null;
    [SerializeField] private TestUnit riderUnit = null;
    [SerializeField] private TestUnit heavyUnit = null;
    /// <summary>
    /// The clone made by LoadUnit, or null while no unit is loaded.
    /// </summary>
    private TestUnit currentUnit = null;
    /// <summary>
    /// The dropdown index is used directly as the master unit ID, and index 0 is the none entry.
    /// </summary>
    private int unitId = 0;
    private float attackDuration = 0;
    private float attackBeforeInterval = 0;
    private float attackAfterInterval = 0;
    private float moveSpeed = 0;
    private float seekRange = 0;
    private float attackRange = 0;
    /// <summary>
    /// Set by OnChangeUnitParam and invoked with unitId after each Apply method changes master
    /// data.
    /// </summary>
    private Action<int> onChangeUnitParam = null;

    public void Init()
    {
      List<string> options = new List<string>();
      // Placeholder at index 0, which LoadUnit treats as no unit.
      options.Add("なし");

      var list = SingletonMonoBehaviour<DataManager>.I.MasterUnit.GetAll();
      foreach (var data in list)
      {
        options.Add(SingletonMonoBehaviour<DataManager>.I.MasterText.Get(data.NameTextID));
      }

      this.unitDropdown.AddOptions(options);
      this.unitDropdown.value = 0;

      this.loadingObj.SetActive(false);
      this.walkUnit.gameObject.SetActive(false);
      this.flyUnit.gameObject.SetActive(false);
      this.riderUnit.gameObject.SetActive(false);
      this.heavyUnit.gameObject.SetActive(false);

      // Each listener ignores empty text and converts the integer text to thousandths, so "1500"
      // becomes 1.5f. These listeners change only the local playback values, not master data.
      this.attackDurationInput.onValueChanged.AddListener((val) =>
      {
        if (string.IsNullOrEmpty(val) == true) { return; }
        this.attackDuration = System.Convert.ToInt32(val) * 0.001f;
      });

      this.attackBeforeIntervalInput.onValueChanged.AddListener((val) =>
      {
        if (string.IsNullOrEmpty(val) == true) { return; }
        this.attackBeforeInterval = System.Convert.ToInt32(val) * 0.001f;
      });

      this.attackAfterIntervalInput.onValueChanged.AddListener((val) =>
      {
        if (string.IsNullOrEmpty(val) == true) { return; }
        this.attackAfterInterval = System.Convert.ToInt32(val) * 0.001f;
      });

      this.moveSpeedInput.onValueChanged.AddListener((val) =>
      {
        if (string.IsNullOrEmpty(val) == true) { return; }
        this.moveSpeed = System.Convert.ToInt32(val) * 0.001f;
      });

      this.seekRangeInput.onValueChanged.AddListener((val) =>
      {
        if (string.IsNullOrEmpty(val) == true) { return; }
        this.seekRange = System.Convert.ToInt32(val) * 0.001f;
        // The seek range and attack range listeners also push the new value to the loaded unit
        // right away.
        if (this.currentUnit == null) { return; }
        this.currentUnit.ApplySeekRange(this.seekRange);
      });

      this.attackRangeInput.onValueChanged.AddListener((val) =>
      {
        if (string.IsNullOrEmpty(val) == true) { return; }
        this.attackRange = System.Convert.ToInt32(val) * 0.001f;
        if (this.currentUnit == null) { return; }
        this.currentUnit.ApplyAttackRange(this.attackRange);
      });
    }

    /// <summary>
    /// ユニット変更
    /// </summary>
    /// <param name="value">Value.</param>
    public void OnChangeUnit(int value)
    {
      if (this.currentUnit != null)
      {
        // The previous unit is destroyed before the new load starts, so choosing 0 leaves no unit
        // shown.
        GameObject.Destroy(this.currentUnit.gameObject);
      }

      StartCoroutine(LoadUnit(value));
    }

    /// <summary>
    /// スケール変更
    /// </summary>
    /// <param name="val">Value.</param>
    public void OnChangeScale(float val)
    {
      this.scaleText.text = "スケール：" + val;
      // The whole field root is scaled uniformly by the slider value.
      this.fieldRoot.transform.localScale = new Vector3(val, val, val);
    }

    /// <summary>
    /// 攻撃アニメ再生
    /// </summary>
    public void OnPlayAttackAnime()
    {
      if (this.currentUnit == null) { return; }
      this.currentUnit.PlayWaitAnime();
      this.currentUnit.PlayAttackAnime(this.attackDuration);
    }

    /// <summary>
    /// コンボ攻撃アニメ再生
    /// </summary>
    public void OnPlayComboAttackAnime()
    {
      if (this.currentUnit == null) { return; }
      // The combo uses all three timing values from the input fields.
      this.currentUnit.PlayComboAttackAnime(this.attackBeforeInterval, this.attackDuration, this.attackAfterInterval);
    }

    /// <summary>
    /// オーバーヒートアニメ再生
    /// </summary>
    public void OnPlayOverHeatAnime()
    {
      if (this.currentUnit == null) { return; }
      this.currentUnit.PlayOverHeatAnime();
    }

    /// <summary>
    /// 移動再生
    /// </summary>
    public void OnPlayMove()
    {
      if (this.currentUnit == null) { return; }
      this.currentUnit.StartMove(this.moveSpeed);
    }

    /// <summary>
    /// 攻撃時間
    /// </summary>
    public void OnApplyAttackDuration()
    {
      var text = attackDurationInput.text;
      if (string.IsNullOrEmpty(text) == true) { return; }

      var param = SingletonMonoBehaviour<DataManager>.I.MasterUnit.Get(this.unitId);
      // Nothing changes when the master table returns no entry for unitId.
      if (param == null) { return; }

      // Unlike the input listener, this changes the master record for unitId rather than the local
      // playback value.
      param.AttackDuration = System.Convert.ToInt32(text) * 0.001f;

      this.onChangeUnitParam?.Invoke(this.unitId);
      MonoBehaviour.print("攻撃時間を更新");
    }

    /// <summary>
    /// 攻撃前の間隔
    /// </summary>
    public void OnApplyAttackBeforeInterval()
    {
      var text = attackBeforeIntervalInput.text;
      if (string.IsNullOrEmpty(text) == true) { return; }

      var param = SingletonMonoBehaviour<DataManager>.I.MasterUnit.Get(this.unitId);
      if (param == null) { return; }

      param.AttackBeforeInterval = System.Convert.ToInt32(text) * 0.001f;

      this.onChangeUnitParam?.Invoke(this.unitId);
      MonoBehaviour.print("攻撃前の間隔を更新");
    }

    /// <summary>
    /// 攻撃後の間隔
    /// </summary>
    public void OnApplyAttackAfterInterval()
    {
      var text = attackAfterIntervalInput.text;
      if (string.IsNullOrEmpty(text) == true) { return; }

      var param = SingletonMonoBehaviour<DataManager>.I.MasterUnit.Get(this.unitId);
      if (param == null) { return; }

      param.AttackAfterInterval = System.Convert.ToInt32(text) * 0.001f;

      this.onChangeUnitParam?.Invoke(this.unitId);
      MonoBehaviour.print("攻撃後の間隔を更新");
    }

    /// <summary>
    /// 移動速度
    /// </summary>
    public void OnApplyMoveSpeed()
    {
      var text = moveSpeedInput.text;
      if (string.IsNullOrEmpty(text) == true) { return; }

      var param = SingletonMonoBehaviour<DataManager>.I.MasterUnit.Get(this.unitId);
      if (param == null) { return; }

      param.MoveSpeed = System.Convert.ToInt32(text) * 0.001f;

      this.onChangeUnitParam?.Invoke(this.unitId);
      MonoBehaviour.print("移動速度を更新");
    }

    /// <summary>
    /// 射程
    /// </summary>
    public void OnApplySeekRange()
    {
      var text = seekRangeInput.text;
      if (string.IsNullOrEmpty(text) == true) { return; }

      var param = SingletonMonoBehaviour<DataManager>.I.MasterUnit.Get(this.unitId);
      if (param == null) { return; }

      param.SeekRange = System.Convert.ToInt32(text) * 0.001f;

      this.onChangeUnitParam?.Invoke(this.unitId);
      MonoBehaviour.print("射程を更新");
    }

    /// <summary>
    /// 攻撃範囲
    /// </summary>
    public void OnApplyAttackRange()
    {
      var text = attackRangeInput.text;
      if (string.IsNullOrEmpty(text) == true) { return; }

      var param = SingletonMonoBehaviour<DataManager>.I.MasterUnit.Get(this.unitId);
      if (param == null) { return; }

      param.AttackRange = System.Convert.ToInt32(text) * 0.001f;

      this.onChangeUnitParam?.Invoke(this.unitId);
      MonoBehaviour.print("攻撃範囲を更新");
    }

    /// <summary>
    /// 射程表示切替
    /// </summary>
    /// <param name="isActive">A active.</param>
    public void OnActiveSeekRange(bool isActive)
    {
      if (this.currentUnit == null) { return; }
      this.currentUnit.SetActiveSeekRange(isActive);
    }

    /// <summary>
    /// 攻撃範囲表示切替
    /// </summary>
    /// <param name="isActive">A active.</param>
    public void OnActiveAttackRange(bool isActive)
    {
      if (this.currentUnit == null) { return; }
      this.currentUnit.SetActiveAttackRange(isActive);
    }

    private IEnumerator LoadUnit(int id)
    {
      this.unitId = id;
      // unitId is updated before the early exit, so choosing none also changes the record that the
      // Apply methods target.
      if (id <= 0) { yield break; }
      this.loadingObj.SetActive(true);

      var unitData = SingletonMonoBehaviour<DataManager>.I.MasterUnit.Get(id);
      var battleUnitData = new Project.App.Battle.BattleUnitData(id, 1, 1, false);
      SingletonMonoBehaviour<AssetLoader>.I.LoadAsset(battleUnitData.UnitTextureRID);
      // Polls once per frame until the loader's IsLoading flag clears, and only then fetches the
      // texture.
      while (SingletonMonoBehaviour<AssetLoader>.I.IsLoading == true)
      {
        yield return null;
      }
      // The template is picked by the unit type in the master record.
      var prefab = GetUnitPrefab(unitData.UnitTypeID);
      // The clone is placed under the template's parent, so it takes the same spot in the
      // hierarchy.
      var obj = GameObject.Instantiate(prefab.gameObject, prefab.transform.parent);
      obj.SetActive(true);
      this.currentUnit = obj.GetComponent<TestUnit>();
      // Range visibility follows the current toggle states, so a new unit matches the UI.
      this.currentUnit.SetActiveSeekRange(this.seekRangeToggle.isOn);
      this.currentUnit.SetActiveAttackRange(this.attackRangeToggle.isOn);
      this.currentUnit.Init(this.battleField.BattleLine);
      yield return StartCoroutine(this.currentUnit.AttachUnitTexture(SingletonMonoBehaviour<AssetLoader>.I.GetAsset<Texture>(battleUnitData.UnitTextureRID), battleUnitData));
      // This overwrites both the playback values and the input texts with the loaded unit's data.
      // The ranges are applied next, so the unit uses those loaded values.
      SetParam(battleUnitData);
      this.currentUnit.ApplySeekRange(this.seekRange);
      this.currentUnit.ApplyAttackRange(this.attackRange);
      this.currentUnit.PlayWaitAnime();

      // The loading indicator is shown only between the start of a real load and this point.
      this.loadingObj.SetActive(false);
    }

    /// <summary>
    /// リセット
    /// </summary>
    public void Reset()
    {
      // Returns the dropdown to the none entry and removes any loaded unit through the same path
      // as a user choice.
      this.unitDropdown.value = 0;
      this.OnChangeUnit(0);
    }

    /// <summary>
    /// ユニットのプレハブ取得
    /// </summary>
    private TestUnit GetUnitPrefab(int unitTypeId)
    {
      // The int is cast to UnitType; any value other than the four handled types returns null.
      switch ((GameConfig.UnitType)unitTypeId)
      {
        case GameConfig.UnitType.Walker:
          return this.walkUnit;
        case GameConfig.UnitType.Flyer:
          return this.flyUnit;
        case GameConfig.UnitType.Rider:
          return this.riderUnit;
        case GameConfig.UnitType.Heavy:
          return this.heavyUnit;
      }
      return null;
    }

    /// <summary>
    /// ユニットパラメータ
    /// </summary>
    private void SetParam(Project.Data.UnitData data)
    {
      this.attackDuration = data.AttackDuration;
      // Seconds become thousandths for display, so 0.75 becomes "750". FloorToInt drops anything
      // finer, so 0.0125 becomes "12".
      this.attackDurationInput.text = Mathf.FloorToInt(this.attackDuration * 1000).ToString();
      this.attackBeforeInterval = data.AttackBeforeInterval;
      this.attackBeforeIntervalInput.text = Mathf.FloorToInt(this.attackBeforeInterval * 1000).ToString();
      this.attackAfterInterval = data.AttackAfterInterval;
      this.attackAfterIntervalInput.text = Mathf.FloorToInt(this.attackAfterInterval * 1000).ToString();
      this.moveSpeed = data.MoveSpeed;
      this.moveSpeedInput.text = Mathf.FloorToInt(this.moveSpeed * 1000).ToString();
      this.seekRange = data.SeekRange;
      this.seekRangeInput.text = Mathf.FloorToInt(this.seekRange * 1000).ToString();
      this.attackRange = data.AttackRange;
      this.attackRangeInput.text = Mathf.FloorToInt(this.attackRange * 1000).ToString();
    }

    /// <summary>
    /// ユニットパラメータ変更時に呼ぶ
    /// </summary>
    public void OnChangeUnitParam(Action<int> action)
    {
      // Replaces any earlier callback, so only one action is held at a time.
      this.onChangeUnitParam = action;
    }
  }
}
