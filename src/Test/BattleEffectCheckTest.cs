/*
 * A test harness for previewing battle effect prefabs. The arrow keys cycle a selection index
 * through a serialized effect list, and the selection label is refreshed on each change. Space
 * spawns the selected effect and Delete destroys every copy spawned so far, which are tracked in a
 * list. UI callbacks set the global time scale from a slider and show one unit from a unit list
 * per dropdown choice. The mouse wheel zooms an orthographic camera within fixed bounds on every
 * frame.
 */
using Framework;
using Project.App.Battle;
using Project.Common;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Project.Test
{
  public class BattleEffectCheckTest : MonoBehaviour
  {
    [SerializeField] private List<GameObject> effectList = null;
    [SerializeField] private List<GameObject> unitList = null;
    [SerializeField] private Text selectEffectText = null;
    [SerializeField] private Text errorText = null;
    [SerializeField] private Slider timeScaleSlider = null;
    [SerializeField] private Text timeScaleText = null;
    [SerializeField] private Dropdown unitDropdown = null;
    [SerializeField] private Camera gameCamera = null;

    /// <summary>
    /// Index into effectList of the effect that Space spawns; the wrap-around in SelectNextEffect
    /// and SelectPrevEffect keeps it between 0 and Count-1.
    /// </summary>
    private int selectIdx = 0;
    /// <summary>
    /// Every instance created by InstantiateEffect, kept until DeleteEffect destroys them.
    /// </summary>
    private List<GameObject> instantiateEffectList = new List<GameObject>();

    private void Awake()
    {
      this.SetErrorMessage("");
      // Passing -1 blanks the selection label before the empty-list check, so no stale text
      // remains when no effects are registered.
      this.SelectEffect(-1);

      if (this.effectList.Count <= 0)
      {
        this.SetErrorMessage("エフェクトが登録されていません。");
        return;
      }

      this.SelectEffect(0);
      // A slider value of 10 maps to a time scale of 1.0 in OnChangeTimeScaleSlider.
      this.timeScaleSlider.value = 10.0f;
      this.unitDropdown.value = 0;
    }

    private void Update()
    {
      // The else-if chain handles at most one of these keys per frame, while the camera zoom below
      // runs every frame.
      if (Input.GetKeyDown(KeyCode.Space) == true)
      {
        this.InstantiateEffect();
      }
      else if (Input.GetKeyDown(KeyCode.RightArrow) == true)
      {
        this.SelectNextEffect();
      }
      else if (Input.GetKeyDown(KeyCode.LeftArrow) == true)
      {
        this.SelectPrevEffect();
      }
      else if (Input.GetKeyDown(KeyCode.Delete) == true)
      {
        this.DeleteEffect();
      }
      this.UpdateCamera();
    }

    private void UpdateCamera()
    {
      var scroll = Input.GetAxis("Mouse ScrollWheel") * 2.0f;
      // Unscaled delta time keeps the zoom speed independent of the time scale set by the slider.
      // Subtracting the scroll value makes scrolling up (a positive axis value) shrink the size,
      // which zooms in.
      var size = gameCamera.orthographicSize + (-scroll * Time.unscaledDeltaTime);
      // For example, a computed size of 6.0 is stored as 5.4 and 2.0 is stored as 2.7.
      gameCamera.orthographicSize = Mathf.Clamp(size,2.7f, 5.4f);
    }

    /// <summary>
    /// エラーメッセージの設定
    /// </summary>
    /// <param name="text">Text.</param>
    private void SetErrorMessage(string text)
    {
      // Null or empty text clears the error label; any other message is shown with the error
      // prefix.
      this.errorText.text = (string.IsNullOrEmpty(text) == true) ? "" : "エラー：" + text;
    }

    /// <summary>
    /// 現在選択中のエフェクトの変更
    /// </summary>
    /// <param name="idx">Index.</param>
    private void SelectEffect(int idx)
    {
      if (idx < 0)
      {
        this.selectEffectText.text = "";
      }
      else
      {
        var effect = this.effectList[idx];
        // Shows a 1-based position, so index 0 of 5 effects reads "1/5".
        this.selectEffectText.text = string.Format("{0}/{1}\n選択中のエフェクト：{2}", idx + 1, this.effectList.Count, effect.name);
      }
    }

    /// <summary>
    /// 次のエフェクトを選択
    /// </summary>
    private void SelectNextEffect()
    {
      ++this.selectIdx;
      // Stepping past the last effect wraps back to index 0.
      if (this.effectList.Count <= this.selectIdx){
        this.selectIdx = 0;
      }
      this.SelectEffect(this.selectIdx);
    }

    /// <summary>
    /// 前のエフェクトを選択
    /// </summary>
    private void SelectPrevEffect()
    {
      --this.selectIdx;
      if (this.selectIdx < 0)
      {
        // Stepping below 0 wraps to the last effect.
        this.selectIdx = this.effectList.Count - 1;
      }
      this.SelectEffect(this.selectIdx);
    }

    /// <summary>
    /// 現在選択中のエフェクトを表示
    /// </summary>
    private void InstantiateEffect()
    {
      var effect = this.effectList[this.selectIdx];
      var obj = Object.Instantiate(effect);
     
      // A missing component is only reported; the instance is still created and tracked.
      if (obj.GetComponent<BattleAnimationEffect>() == null)
      {
        this.SetErrorMessage(effect.name + "にBattleAnimationEffectコンポーネントが付属していません。");
      }

      this.instantiateEffectList.Add(obj);
    }

    /// <summary>
    /// 出したエフェクトを消去
    /// </summary>
    private void DeleteEffect()
    {
      // Objects already destroyed elsewhere compare equal to null under Unity's equality operator,
      // so they are dropped before Destroy is called.
      this.instantiateEffectList.RemoveAll(x => x == null);

      for (int i = 0; i < this.instantiateEffectList.Count; ++i)
      {
        Object.Destroy(this.instantiateEffectList[i]);
      }
      this.instantiateEffectList.Clear();
    }

    /// <summary>
    /// TimeScaleスライダー
    /// </summary>
    /// <param name="step">Step.</param>
    public void OnChangeTimeScaleSlider(float step)
    {
      // The slider value is divided by 10, so a step of 5 gives 0.5 and a step of 10 gives 1.0.
      Time.timeScale = step / 10.0f;
      this.timeScaleText.text = string.Format("TimeScale:{0:F1}", Time.timeScale);
    }

    /// <summary>
    /// ユニット変更
    /// </summary>
    /// <param name="value">Value.</param>
    public void OnChangeUnitDropdown(int value)
    {
      for(int i = 0; i < this.unitList.Count; ++i)
      {
        var unitObj = this.unitList[i];
        if(unitObj == null) { continue; }
        // Only the unit at the chosen index stays active, and null entries are skipped.
        unitObj.SetActive(i == value);
      }
    }
  }
}
