/*
 * A test unit that plays wait, attack, combo-attack, overheat and move animations through its
 * skeleton controller and shows its seek and attack ranges. Init must run before StartMove, since
 * moving uses the battle line. Timed animations share one coroutine slot, so starting one stops
 * the previous one. Update drives movement each frame while IsMoving is set.
 */
using Framework;
using Project.App.Battle;
using Project.Data;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Project.Test {
  public class TestUnit : MonoBehaviour {
    public bool IsMoving { get; private set; }

    /// <summary>
    /// The world position at Awake; ResetPos returns here before each attack.
    /// </summary>
    private Vector3 initPos = Vector3.zero;

    [SerializeField]
    private UnitSkeletonController skeletonController;

    [SerializeField]
    private UnitMover mover;

    [SerializeField]
    private RangeVisualizer seekRangeVisualizer;

    [SerializeField]
    private RangeVisualizer attackRangeVisualizer;

    /// <summary>
    /// ProcAttackAnime clears this slot when it ends, but the combo loop never ends by itself. It
    /// halts only when a later attack, overheat or StartMove call stops it.
    /// </summary>
    private Coroutine coroutine;

    private float moveSpeed;

    private BattleLine battleLine;

    void Awake() {
      initPos = transform.position;
    }

    void Update() {
      UpdateMove();
    }

    public void Init(BattleLine battleLine) {
      this.battleLine = battleLine;
      this.mover.Init(false, battleLine);
    }

    public IEnumerator AttachUnitTexture(Texture texture, BattleUnitData data) {
      yield return StartCoroutine(this.skeletonController.AttachUnitTexture(texture));
      // The texture is attached before Init, and the unit is then set up as the player team and
      // flipped horizontally.
      this.skeletonController.Init(TeamType.Player, data);
      this.skeletonController.SetFlipX(true);
    }

    public void PlayWaitAnime() {
      StopMove();
      this.skeletonController.PlayWaitAnime();
    }

    public void PlayAttackAnime(float duration) {
      StopMove();
      ResetPos();
      if (this.coroutine != null) {
        StopCoroutine(this.coroutine);
      }
      this.coroutine = StartCoroutine(ProcAttackAnime(duration));
    }

    public void PlayComboAttackAnime(float beforeInterval, float duration, float afterInterval) {
      StopMove();
      ResetPos();
      if (this.coroutine != null) {
        StopCoroutine(this.coroutine);
      }
      this.coroutine = StartCoroutine(ProcComboAttackAnime(beforeInterval, duration, afterInterval));
    }

    public void PlayOverHeatAnime() {
      if (this.coroutine != null) {
        StopCoroutine(this.coroutine);
      }
      StopMove();
      this.skeletonController.PlayOverHeatAnime();
    }

    public void StartMove(float moveSpeed) {
      print("移動開始：" + moveSpeed);
      if (this.coroutine != null) StopCoroutine(this.coroutine);
      var pos = transform.position;
      // Movement always begins at the battle line's left end, keeping the current y and z.
      pos.x = this.battleLine.Left;
      transform.position = pos;
      this.moveSpeed = moveSpeed;
      this.IsMoving = true;
      this.skeletonController.PlayMoveAnime();
    }

    public void StopMove() {
      if (!this.IsMoving) return;

      print("移動停止");
      // IsMoving is cleared before PlayWaitAnime, so the StopMove call inside it returns at once
      // instead of recursing.
      this.IsMoving = false;
      PlayWaitAnime();
    }

    public void ResetPos() {
      transform.position = initPos;
    }

    public void ApplySeekRange(float range) {
      this.seekRangeVisualizer.SetRange(range, RangeVisualizer.Pivot.Right);
    }

    public void SetActiveSeekRange(bool isActive) {
      this.seekRangeVisualizer.gameObject.SetActive(isActive);
    }

    public void ApplyAttackRange(float range) {
      this.attackRangeVisualizer.SetRange(range, RangeVisualizer.Pivot.Center);
    }

    public void SetActiveAttackRange(bool isActive) {
      this.attackRangeVisualizer.gameObject.SetActive(isActive);
    }

    private void UpdateMove() {
      if (!this.IsMoving) return;
      float x = transform.position.x;
      mover.MoveFront(this.moveSpeed);
      // Ends the move when a frame's MoveFront leaves x unchanged or lower; for example, 5.0
      // before and 5.0 after stops it.
      if (transform.position.x <= x) StopMove();
    }

    private IEnumerator ProcAttackAnime(float duration) {
      print("攻撃：" + duration + "秒");
      this.skeletonController.PlayAttackAnime(duration, 1f);
      yield return new WaitForSeconds(duration);
      PlayWaitAnime();
      this.coroutine = null;
    }

    private IEnumerator ProcComboAttackAnime(float beforeInterval, float duration, float afterInterval) {
      print("攻撃前待機：" + beforeInterval + "秒");
      PlayWaitAnime();
      yield return new WaitForSeconds(beforeInterval);
      // Loops until stopped from outside: attack for duration, wait afterInterval, then repeat.
      while (true) {
        print("攻撃：" + duration + "秒");
        this.skeletonController.PlayAttackAnime(duration, 1f);
        yield return new WaitForSeconds(duration);
        print("攻撃後待機：" + afterInterval + "秒");
        PlayWaitAnime();
        yield return new WaitForSeconds(afterInterval);
      }
    }
  }
}
