/*
 * Stretches its transform to a width of range along x and shifts it by half that width. For
 * example, range 4 with Left sits at x -2, so a one-unit, centered visual spans -4 to 0.
 */
using UnityEngine;

namespace Project.Test {
  public sealed class RangeVisualizer : MonoBehaviour {
    public enum Pivot {
      Center,
      Left,
      Right,
    }

    public void SetRange(float range, Pivot pivot) {
      transform.localScale = new Vector3(range, 1f, 1f);
      switch(pivot) {
        case Pivot.Center: {
          transform.localPosition = Vector3.zero;
          break;
        }
        case Pivot.Left: {
          transform.localPosition = new Vector3(- range * 0.5f, 0f, 0f);
          break;
        }
        case Pivot.Right: {
          transform.localPosition = new Vector3(range * 0.5f, 0f, 0f);
          break;
        }
      }
    }
  }
}
