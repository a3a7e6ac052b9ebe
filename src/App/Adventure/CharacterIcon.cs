/*
 * Wraps a serialized SpriteRendererFader so the icon starts fully transparent after Awake and can
 * then be faded in or out, with IsPlaying reporting whether a fade is running.
 */
using Project.Component;
using System;
using UnityEngine;

namespace Project.App.Adventure {

    public sealed class CharacterIcon : MonoBehaviour {

        public bool IsPlaying {
            get { return fader.IsPlaying; }
        }


        private void Awake () {
            fader.Init();
            fader.SetAlpha(0f);
        }


        public void FadeIn (float duration) {
            fader.FadeIn(duration, null);
        }


        public void FadeOut (float duration ,Action onFinish) {
            fader.FadeOut(duration, onFinish);
        }


        [SerializeField] private SpriteRendererFader fader = default;
    }
}
