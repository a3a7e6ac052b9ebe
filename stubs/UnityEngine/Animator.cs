// Stand-in for Unity's Animator and its state/clip info: parameters are held; a state that is entered (Play, or the entry state when the Animator is enabled) reports itself finished (normalizedTime >= 1) from the next frame on. There is no controller asset, so no tags and no transitions.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public enum AnimatorUpdateMode
    {
        Normal = 0,
        UnscaledTime = 2,
    }

    public sealed class AnimationClip : Object { }

    public struct AnimatorStateInfo
    {
        internal string stateName;
        internal int enteredFrame;
        internal float startNormalizedTime;

        // No controller asset: every state is untagged (the hash of "" is 0) and its clip length is unknown.
        public int tagHash => 0;
        public float length => 0f;
        public float normalizedTime => Time.frameCount > enteredFrame ? System.MathF.Max(startNormalizedTime, 1f) : startNormalizedTime;
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    public sealed class Animator : Behaviour
    {
        // Arrays and lists, not dictionaries, so that Instantiate gives a clone its own copy.
        AnimatorStateInfo[] layers = new AnimatorStateInfo[0];
        List<KeyValuePair<int, object>> parameters = new List<KeyValuePair<int, object>>();
        int entryFrame = Time.frameCount;
        bool enabledOnce;

        public float speed { get; set; } = 1f;
        public AnimatorUpdateMode updateMode { get; set; }
        public bool keepAnimatorControllerStateOnDisable { get; set; }

        // Enabling starts the entry state again, unless the state is kept over a disable.
        void OnEnable()
        {
            if (keepAnimatorControllerStateOnDisable && enabledOnce) return;
            enabledOnce = true;
            entryFrame = Time.frameCount;
            layers = new AnimatorStateInfo[0];
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if (layer < 0) layer = 0;
            if (layer >= layers.Length) System.Array.Resize(ref layers, layer + 1);
            layers[layer] = new AnimatorStateInfo
            {
                stateName = stateName ?? "",
                enteredFrame = Time.frameCount,
                startNormalizedTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime,
            };
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            layerIndex >= 0 && layerIndex < layers.Length && layers[layerIndex].stateName != null
                ? layers[layerIndex]
                : new AnimatorStateInfo { stateName = "", enteredFrame = entryFrame };

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) =>
            new[] { new AnimatorClipInfo { clip = new AnimationClip { name = GetCurrentAnimatorStateInfo(layerIndex).stateName } } };

        // No controller, so no transition is ever under way.
        public bool IsInTransition(int layerIndex) => false;

        public void SetTrigger(string name) => Set(StringToHash(name), true);
        public void SetTrigger(int id) => Set(id, true);
        public void SetBool(string name, bool value) => Set(StringToHash(name), value);
        public void SetBool(int id, bool value) => Set(id, value);
        public void SetInteger(string name, int value) => Set(StringToHash(name), value);
        public void SetFloat(string name, float value) => Set(StringToHash(name), value);

        void Set(int id, object value)
        {
            parameters.RemoveAll(p => p.Key == id);
            parameters.Add(new KeyValuePair<int, object>(id, value));
        }

        // Evaluating the state machine is a no-op: no controller, so no transition can fire.
        public void Update(float deltaTime) { }

        // Unity hashes names with CRC-32.
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
            }
            return (int)~crc;
        }
    }
}
