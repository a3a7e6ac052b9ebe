/*
 * Manages still images on a back layer and a front layer, map icons, and a zoom of the front
 * layer. Adding a still instantiates it in front of the earlier ones and fades it in. When that
 * fade finishes, the oldest still in the layer is destroyed, so each cross-fade leaves the layer
 * with a single visible still. IsPlaying covers both layers' fades and the zoom coroutine. Map
 * icons are created once per resource id and only toggled after that.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


namespace Project.App.Adventure
{
    /// <summary>
    /// 静止画制御クラス
    /// </summary>
    public sealed class StillManager : MonoBehaviour
    {
        /// <summary>
        /// Sorting layer names given to each still's SpriteRenderer.
        /// </summary>
        const string LayerBackName = "Back";
        const string LayerFrontName = "Front";

        [SerializeField]
        private Transform backRoot;
        [SerializeField]
        private Transform frontRoot;

        [SerializeField]
        private Still stillPrefab;

        [SerializeField]
        private StillPointSet pointSet;

        List<Still> backStillList = new List<Still>();
        /// <summary>
        /// Counts stills created since the last Clear and sets each new still's depth offset. It is
        /// not lowered when a still is removed.
        /// </summary>
        int backCount;

        List<Still> frontStillList = new List<Still>();
        int frontCount;

        /// <summary>
        /// Set by the zoom coroutine while it runs and read by IsPlaying.
        /// </summary>
        bool isPlayingFocus;

        Coroutine zoomCoroutine;

        /// <summary>
        /// Map icons keyed by resource id; Clear leaves them in place.
        /// </summary>
        Dictionary<int, MapIcon> mapList = new Dictionary<int, MapIcon>();

        /// <summary>
        /// 動作中
        /// </summary>
        public bool IsPlaying
        {
            get
            {
                return (isPlayingFocus ||
                        backStillList.Any(x => x.IsPlayingFade) ||
                        frontStillList.Any(x => x.IsPlayingFade)
                    );
            }
        }

        /// <summary>
        /// 前景にスチルを生成
        /// </summary>
        public void InstantiateStillToFront(Sprite sprite, float fadeDuration)
        {
            var still = InstantiateStill(frontRoot, sprite, frontCount, LayerFrontName);
            frontCount++;

            frontStillList.Add(still);

            // The completion removes index 0, the oldest still, only when another still remains,
            // e.g. with [A, B], after B fades in, A is destroyed and the list becomes [B].
            still.FadeIn(fadeDuration, () =>
            {
                if (1 < frontStillList.Count)
                {
                    Destroy(frontStillList[0].gameObject);
                    frontStillList.RemoveAt(0);
                }
            });
        }

        /// <summary>
        /// 前景のスチルを強制表示
        /// </summary>
        public void ForceShowStillToFront()
        {
            // The check uses the list rather than the counter, because a fade out removes a still
            // without lowering the counter.
            if (frontStillList.Count <= 0) return;
            var still = frontStillList[frontStillList.Count - 1];
            if (!still.IsPlayingFade) return;

            // A zero-duration FadeIn completes the running fade at once, and its callback does the
            // same oldest-still cleanup as a normal fade-in.
            still.FadeIn(0f, () =>
            {
                if (1 < frontStillList.Count)
                {
                    Destroy(frontStillList[0].gameObject);
                    frontStillList.RemoveAt(0);
                }
            });
        }

        /// <summary>
        /// 背景にスチルを生成
        /// </summary>
        public void InstantiateStillToBack(Sprite sprite, float fadeDuration)
        {
            var still = InstantiateStill(backRoot, sprite, backCount, LayerBackName);
            backCount++;

            backStillList.Add(still);

            still.FadeIn(fadeDuration, () =>
            {
                if (1 < backStillList.Count)
                {
                    Destroy(backStillList[0].gameObject);
                    backStillList.RemoveAt(0);
                }
            });
        }

        /// <summary>
        /// 背景のスチルを強制表示
        /// </summary>
        public void ForceShowStillToBack()
        {
            if (backCount <= 0) return;
            var still = backStillList[backStillList.Count - 1];
            if (!still.IsPlayingFade) return;

            still.FadeIn(0f, () =>
            {
                if (1 < backStillList.Count)
                {
                    Destroy(backStillList[0].gameObject);
                    backStillList.RemoveAt(0);
                }
            });
        }

        /// <summary>
        ///  前景のスチルを削除
        /// </summary>
        public void FadeOutFrontStill(float fadeDuration)
        {
            if (frontStillList.Count <= 0) return;

            var lastStill = frontStillList[frontStillList.Count - 1];
            // The still leaves the list only after its fade ends, so during the fade it is still
            // counted and still the last entry.
            lastStill.FadeOut(fadeDuration, () =>
            {
                frontStillList.Remove(lastStill);
                Destroy(lastStill.gameObject);
            });
        }

        /// <summary>
        /// 前景のスチルをズーム
        /// </summary>
        public void ZoomFrontStill(float duration, int pointIdx, float zoomRate)
        {
            if (zoomCoroutine != null)
                StopCoroutine(zoomCoroutine);

            // pointIdx selects a point from the set. Its local position and zoomRate become the
            // target for the front root, with the z scale kept at 1.
            zoomCoroutine = StartCoroutine(ProcFocusFrontStill(duration, pointSet.PosList[pointIdx].localPosition, new Vector3(zoomRate, zoomRate, 1f)));
        }

        /// <summary>
        /// マップのアクティブ設定
        /// </summary>
        public void SetActiveMap(bool isActive, int rid)
        {
            // A repeated rid reuses the cached icon, so only its on state changes.
            var icon = InstantiateMap(frontRoot, rid);
            icon.SetOn(isActive);
        }

        /// <summary>
        /// 全削除
        /// </summary>
        public void Clear()
        {
            // Destroys every still in both layers and resets the depth counters. Map icons and the
            // front root's position and scale are kept.
            foreach (var still in frontStillList)
            {
                Destroy(still.gameObject);
            }

            frontStillList.Clear();
            frontCount = 0;

            foreach (var still in backStillList)
            {
                Destroy(still.gameObject);
            }

            backStillList.Clear();
            backCount = 0;
        }

        /// <summary>
        /// スチルを生成
        /// </summary>
        Still InstantiateStill(Transform root, Sprite sprite, int offset, string layer)
        {
            var still = Instantiate(stillPrefab, root);
            // Each new still sits 0.01 further along -z than the previous one, e.g. the third
            // still (offset 2) is at z = -0.02.
            still.transform.localPosition = new Vector3(0f, 0f, -offset * 0.01f);
            still.transform.localScale = Vector3.one;
            still.Setup(sprite, layer);

            return still;
        }

        /// <summary>
        /// マップを生成
        /// </summary>
        MapIcon InstantiateMap(Transform root, int rid)
        {
            if (mapList.ContainsKey(rid)) return mapList[rid];

            var obj = GameObject.Instantiate(Project.Common.AssetLoader.I.GetAsset<GameObject>(rid), root);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            mapList.Add(rid, obj.GetComponent<MapIcon>());

            return mapList[rid];
        }

        IEnumerator ProcFocusFrontStill(float duration, Vector3 pos, Vector3 scale)
        {
            isPlayingFocus = true;

            // Starting from the current root transform lets a new zoom continue from where an
            // interrupted one stopped.
            var startPos = frontRoot.transform.localPosition;
            var startScale = frontRoot.transform.localScale;

            // The point is scaled and then negated so that it lands on the parent's origin, e.g.
            // point (2, 1) with zoom 2 moves the root to (-4, -2, 0) at scale (2, 2, 1).
            pos.x *= scale.x;
            pos.y *= scale.y;
            pos.z = 0f;

            var elapsed = 0f;
            while (elapsed < duration)
            {
                elapsed += Time.deltaTime;
                var t = elapsed / duration;

                frontRoot.transform.localScale = Vector3.Lerp(startScale, scale, t);
                frontRoot.transform.localPosition = Vector3.Lerp(startPos, -pos, t);
                yield return null;
            }

            // Setting the final values covers a duration of 0 or less, where the loop does not
            // run.
            frontRoot.transform.localScale = scale;
            frontRoot.transform.localPosition = -pos;
            zoomCoroutine = null;
            isPlayingFocus = false;
        }
    }
}
