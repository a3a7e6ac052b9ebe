/*
 * Creates and controls character portraits and icons for adventure scenes, one instance per
 * character id. Portraits and icons are instantiated from master-data asset ids on first use and
 * cached in two dictionaries. Later calls reuse the cached object, and hiding only fades or
 * deactivates it, so entries are never removed from the caches. Show, hide and move calls pass
 * durations on to the portrait's or icon's own fade and move routines. IsPlaying reports whether
 * any cached portrait or icon is still animating.
 */
using Project.Common;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Project.App.Adventure
{
    /// <summary>
    /// キャラクター演出の管理
    /// </summary>
    public sealed class CharacterManager : MonoBehaviour
    {
        /// <summary>
        /// 立ち絵リスト
        /// </summary>
        [SerializeField]
        private Transform root = default;

        /// <summary>
        /// アイコンリスト
        /// </summary>
        [SerializeField]
        private Transform iconRoot = default;

        /// <summary>
        /// アイコン座標
        /// </summary>
        [SerializeField]
        private StillPointSet pointSet = default;

        /// <summary>
        /// Keyed by character id. Entries are added by LoadPortrait and LoadIcon and stay for the
        /// life of this component.
        /// </summary>
        Dictionary<int, CharacterPortrait> portraitList = new Dictionary<int, CharacterPortrait>();
        Dictionary<int, CharacterIcon> iconList = new Dictionary<int, CharacterIcon>();

        /// <summary>
        /// 再生中
        /// </summary>
        public bool IsPlaying
        {
            get
            {
                // True while at least one cached portrait or icon is playing; false when both
                // dictionaries are empty.
                return portraitList.Any(x => x.Value.IsPlaying) || iconList.Any(x => x.Value.IsPlaying);
            }
        }

        /// <summary>
        /// 指定したキャラクターの立ち絵生成
        /// </summary>
        public CharacterPortrait LoadPortrait(int characterId)
        {
            // A cached portrait is returned as it is, without calling Hide, so its current
            // visibility is kept.
            var obj = GetCharacterPortrait(characterId);
            if (obj != null)
                return obj;

            var data = DataManager.I.MasterAdventureCharacter.Get(characterId);
            obj = GameObject.Instantiate(AssetLoader.I.GetAsset<GameObject>(data.PortraitRID), root).GetComponent<CharacterPortrait>();
            // Add cannot hit a duplicate key here, because the cache lookup above already returned
            // for known ids.
            portraitList.Add(characterId, obj);
            // A new portrait starts hidden until a show call brings it in.
            obj.Hide();
            return obj;
        }

        /// <summary>
        /// 指定したキャラクターのアイコン生成
        /// </summary>
        CharacterIcon LoadIcon(int characterId)
        {
            var obj = GetCharacterIcon(characterId);
            if (obj != null)
                return obj;

            var data = DataManager.I.MasterAdventureCharacter.Get(characterId);
            obj = GameObject.Instantiate(AssetLoader.I.GetAsset<GameObject>(data.IconRID), iconRoot).GetComponent<CharacterIcon>();
            iconList.Add(characterId, obj);
            return obj;
        }

        /// <summary>
        /// キャラクターの立ち絵表示
        /// </summary>
        public void ShowCharacterPortrait(int characterId, float x, float fadeDuration)
        {
            var obj = LoadPortrait(characterId);
            // Activation comes before the fade because HideAll may have deactivated the object.
            obj.gameObject.SetActive(true);
            obj.PosX = x;
            obj.FadeIn(fadeDuration);
        }

        /// <summary>
        /// キャラクターの立ち絵非表示
        /// </summary>
        public void HideCharacterPortrait(int characterId, float fadeDuration)
        {
            var obj = GetCharacterPortrait(characterId);
            if (obj == null) return;

            // The portrait stays cached, and its GameObject is not deactivated here.
            obj.FadeOut(fadeDuration, () =>
            {
            });
        }

        /// <summary>
        /// Deactivates every cached portrait at once, with no fade. Icons are not touched and the
        /// cache is kept.
        /// </summary>
        public void HideAll()
        {
            foreach(var x in portraitList)
            {
                x.Value.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 指定したキャラクターの立ち絵移動
        /// </summary>
        public void MoveCharacterPortrait(int characterId, float duration, Vector3 move)
        {
            var obj = GetCharacterPortrait(characterId);
            if (obj == null) return;

            // move is an offset added to the current world position, e.g. a portrait at (1, 0, 0)
            // with move (2, 0, 0) heads to (3, 0, 0).
            var p = obj.transform.position + move;
            obj.MoveTo(duration, p);
        }

        /// <summary>
        /// 指定したキャラクターの立ち絵移動と表示
        /// </summary>
        public void MoveAndShowCharacterPortrait(int characterId, float duration, Vector3 move)
        {
            // Unlike ShowCharacterPortrait this does not load, so the portrait must already exist
            // through LoadPortrait; otherwise nothing happens.
            var obj = GetCharacterPortrait(characterId);
            if (obj == null) return;

            obj.gameObject.SetActive(true);
            var p = obj.transform.position + move;
            obj.MoveTo(duration, p);
            obj.FadeIn(duration);
        }

        /// <summary>
        /// 指定したキャラクターの立ち絵移動と非表示
        /// </summary>
        public void MoveAndHideCharacterPortrait(int characterId, float duration, Vector3 move)
        {
            var obj = GetCharacterPortrait(characterId);
            if (obj == null) return;

            var p = obj.transform.position + move;
            obj.MoveTo(duration, p);
            // Move and fade share one duration, and the move is stopped when the fade-out
            // finishes.
            obj.FadeOut(duration, () =>
            {
                obj.StopMove();
            });
        }

        /// <summary>
        /// 指定したキャラクターのアイコン表示
        /// </summary>
        public void ShowCharacterIcon(int characterId, float duration, int pointIdx)
        {
            var obj = LoadIcon(characterId);
            // pointIdx indexes the shared point set; an index outside the array throws
            // IndexOutOfRangeException.
            obj.transform.localPosition = pointSet.PosList[pointIdx].localPosition;
            obj.FadeIn(duration);
        }

        /// <summary>
        /// 指定したキャラクターのアイコン非表示
        /// </summary>
        public void HideCharacterIcon(int characterId, float duration)
        {
            var obj = GetCharacterIcon(characterId);
            if (obj == null) return;

            obj.FadeOut(duration, () =>
            {
            });
        }

        /// <summary>
        /// 指定したキャラクターの立ち絵を取得
        /// </summary>
        public CharacterPortrait GetCharacterPortrait(int characterId)
        {
            // Returns null for an unknown id, which the hide and move methods use to ignore
            // characters that were never loaded.
            if (!portraitList.ContainsKey(characterId))
                return null;
            return portraitList[characterId];
        }

        /// <summary>
        /// ボイスとのアタッチを解除
        /// </summary>
        public void DetachVoiceChannel()
        {
            // Only portraits are detached; icons are not included.
            foreach (var x in portraitList)
            {
                x.Value.DetachVoiceChannel();
            }
        }

        /// <summary>
        /// 指定したキャラクターのアイコンを取得
        /// </summary>
        public CharacterIcon GetCharacterIcon(int characterId)
        {
            if (!iconList.ContainsKey(characterId))
                return null;
            return iconList[characterId];
        }
    }
}
