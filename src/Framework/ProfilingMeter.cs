/*
 * Draws bars end to end. Each Update sets bar i's width to its parameter × 100 and starts it where
 * the earlier bars end, so parameters 0.2 and 0.5 give widths 20 and 50 at x 0 and 20.
 */
using UnityEngine;

namespace Framework {
    public sealed class ProfilingMeter : MonoBehaviour {

        public RectTransform[] meters;
        private int meterLength;
        private float[] parameters;

        void Awake () {
            meterLength = meters.Length;
            parameters = new float[meterLength];
        }

        void Update () {
            float pos = 0.0f;
            for(int i = 0; i < meterLength; ++i) 
            {
                meters[i].sizeDelta = new Vector2(parameters[i] * 100.0f, meters[i].sizeDelta.y);
                meters[i].anchoredPosition = new Vector2(pos * 100.0f,meters[i].anchoredPosition.y);
                pos += parameters[i];
            }
        }

        public void SetParameter(int idx, float param) {
            parameters[idx] = param;
        }
    }
}
