/*
 * Shows the chapter map on the action-select screen. AttachMap instantiates a map prefab under
 * root and moves the player and boss icons onto it. ApplyParam then lays out the position markers
 * and the past-phase icons from the cache data and the chapter row. Phases are 1-based and index
 * map.PosList at phase - 1. Zoom scales root and pans the map in a coroutine, and it sets the
 * limit that Move clamps to. IsPlayingZoom and IsMovingCharacter stay true while their coroutines
 * run, so callers can wait on them. AttachMap must come first, because map is null until it runs.
 */
using Framework;
using System.Collections;
using System.Collections.Generic;
using Project.Db;
using Project.Common;
using Project.Data;
using Project.Define;
using Project.Utility;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI
{
    public sealed class ActionSelectMapView : BaseAnimationView<(GameCacheData, MasterChapterTable.Data)>
    {
        [SerializeField] private Transform root = default;
        [SerializeField] private ActionSelectMapIcon playerIcon = default;
        [SerializeField] private ActionSelectMapIcon bossIcon = default;
        [SerializeField] private ActionSelectMapIcon bossSideIcon = default;
        [SerializeField] private ActionSelectMapIcon pastIconPrefab = default;
        [SerializeField] private UnityEngine.U2D.SpriteAtlas iconAtlas = default;
        [SerializeField] private ActionSelectMapPosIcon posIconPrefab = default;
        [SerializeField] private ActionSelectMapPosLine posLinePrefab = default;
        /// <summary>
        /// Gap passed to the map when it builds the lines between position markers.
        /// </summary>
        [SerializeField] private float lineSpace = 80f;
        /// <summary>
        /// Applied to every icon in OnInit and passed to the map for its own markers, so all icons
        /// share one scale.
        /// </summary>
        [SerializeField] private Vector3 iconScale = Vector3.one;

        private ActionSelectMap map = null;
        /// <summary>
        /// Index i holds the icon for phase i + 1, in the order ApplyParam created them.
        /// </summary>
        private List<ActionSelectMapIcon> pastIconList = new List<ActionSelectMapIcon>();
        /// <summary>
        /// X position the zoom ended at; MoveToDefaultPos eases back to it. It is 0 until a zoom
        /// completes.
        /// </summary>
        private float defaultXPos = 0f;
        /// <summary>
        /// Horizontal pan limit, in map units, set by Zoom; Move keeps the map within plus or minus
        /// this value.
        /// </summary>
        private float moveMaxX = 0f;
        public bool IsPlayingZoom { get; private set; } = false;
        public bool IsMovingCharacter { get; private set; } = false;

        protected override void OnInit()
        {
            playerIcon.gameObject.SetActive(false);
            // The template is hidden so it stays out of view; each copy made in ApplyParam gets
            // its own active state.
            pastIconPrefab.gameObject.SetActive(false);
            bossSideIcon.gameObject.SetActive(false);
            playerIcon.transform.localScale = iconScale;
            bossIcon.transform.localScale = iconScale;
            bossSideIcon.transform.localScale = iconScale;
            pastIconPrefab.transform.localScale = iconScale;
        }

        public void AttachMap(GameObject mapPrefab, Sprite mapSprite)
        {
            var obj = Instantiate(mapPrefab, root);
            map = obj.GetComponent<ActionSelectMap>();
            map.AttachSprite(mapSprite);
            map.transform.SetParent(root);
            // The icons are reparented onto the map so they pan and scale with it, and their
            // localPositions can be copied straight from PosList entries.
            playerIcon.transform.SetParent(map.transform);
            bossIcon.transform.SetParent(map.transform);
            bossSideIcon.transform.SetParent(map.transform);
        }

        public void AttachPlayerIcon(Sprite icon)
        {
            playerIcon.AttachIcon(icon);
        }

        public void AttachBossIcon(Sprite icon)
        {
            bossIcon.AttachIcon(icon);
            bossSideIcon.AttachIcon(icon);
        }

        public override void ApplyParam((GameCacheData, MasterChapterTable.Data) param)
        {
            map.ApplyParam(posIconPrefab, posLinePrefab, param.Item1, param.Item2, lineSpace, iconScale);
            // The boss stands on the chapter's last phase; PhaseNum 5 places it at PosList[4].
            bossIcon.transform.localPosition = map.PosList[param.Item2.PhaseNum - 1].transform.localPosition;
            bossSideIcon.transform.localPosition = map.PosList[param.Item2.PhaseNum - 1].transform.localPosition;

            // Generate
            for (int i = 0; i < param.Item1.Phase - 1; i++)
            {
                // Makes one icon for each finished phase (Phase - 1 in total); at Phase 4, phases
                // 1 to 3 get icons showing the card used at each step.
                var obj = Instantiate(pastIconPrefab.gameObject, map.transform);
                obj.transform.localPosition = map.PosList[i].transform.localPosition;
                var icon = obj.GetComponent<ActionSelectMapIcon>();
                var cardId = param.Item1.StrategyDeck.UseCardIDList[i];
                icon.AttachIcon(iconAtlas.GetSprite(SingletonMonoBehaviour<DataManager>.I.MasterChapterStrategyCard.Get(cardId).MapIconRID));
                pastIconList.Add(icon);
                // All icons except the newest are shown at once; at Phase 4, i = 0 and 1 are
                // active and i = 2 stays hidden until SetActivePastIcon turns it on.
                obj.SetActive(i < param.Item1.Phase - 2);
            }
        }

        public void Zoom(int targetPhase, float duration, float zoomRate)
        {
            IsPlayingZoom = true;
            // Finds the target marker before scaling so the coroutine can centre it.
            var pos = map.PosList[targetPhase - 1].transform.localPosition;
            StartCoroutine(ProcZoom(pos, duration, zoomRate));
            // This is half of the scaled map's overflow past the screen width, converted back to
            // unscaled units, because Move shifts the map inside the scaled root. Example: Width
            // 2000, zoomRate 1.5 and screen width 1920 give (3000 - 1920) / 2 = 540, so moveMaxX
            // is 540 / 1.5 = 360. The limit takes effect right away, before the zoom animation
            // ends.
            var maxX = ((map.Width * zoomRate) - GameConfig.ScreenSize.x) / 2;
            moveMaxX = maxX * (1f / zoomRate);
        }

        /// <summary>
        /// x is a speed in units per second, scaled by the frame time. Before any Zoom, moveMaxX is
        /// 0, so the map stays pinned at x = 0.
        /// </summary>
        public void Move(float x)
        {
            var pos = map.transform.localPosition;
            pos.x += x * Time.deltaTime;

            if (pos.x < -moveMaxX)
            {
                pos.x = -moveMaxX;
            }
            else if (pos.x > moveMaxX)
            {
                pos.x = moveMaxX;
            }

            map.transform.localPosition = pos;
        }

        public void MoveToDefaultPos()
        {
            var pos = map.transform.localPosition;
            pos.x = defaultXPos;

            // Meant to be called every frame. Each call closes a share of the remaining gap
            // (deltaTime × 12, about 0.2 at 60 fps). This gives an ease-out that approaches
            // defaultXPos without landing on it exactly.
            map.transform.localPosition = Vector3.Lerp(map.transform.localPosition, pos, Time.deltaTime * 12.0f);
        }

        public void ChangeFinishedStateMapIcon(int phase)
        {
            map.ChangeIconState(phase, ActionSelectMapPosIcon.State.Finished);
        }

        public void ChangeSelectedStataMapIcon(int phase)
        {
            map.ChangeIconState(phase, ActionSelectMapPosIcon.State.Selected);
        }

        public void BlinkMapIcon(int phase)
        {
            map.BlinkIcon(phase);
        }

        public void SetActiveCharacterIcon(bool isActive, int phase)
        {
            // The position is set even when hiding, so a later show appears at this phase.
            playerIcon.transform.localPosition = map.PosList[phase - 1].transform.localPosition;
            playerIcon.gameObject.SetActive(isActive);
        }

        public void SetActiveBossSideIcon(bool isActive)
        {
            // The normal and side boss icons are mutually exclusive.
            bossIcon.gameObject.SetActive(!isActive);
            bossSideIcon.gameObject.SetActive(isActive);
        }

        public void SetActivePastIcon(bool isActive, int phase)
        {
            // phase is 1-based and must be below the Phase given to ApplyParam, because only those
            // icons exist.
            pastIconList[phase - 1].gameObject.SetActive(isActive);
        }

        public void MoveCharacterIcon(int startPhase, int endPhase, float duration)
        {
            // Cleared by ProcMoveCharacter when the move finishes.
            IsMovingCharacter = true;
            var start = map.PosList[startPhase - 1].transform.localPosition;
            var end = map.PosList[endPhase - 1].transform.localPosition;
            StartCoroutine(ProcMoveCharacter(start, end, duration));
        }

        public void ExtendsLine(int startPhase, float rate)
        {
            map.ExtendsLine(startPhase, rate);
        }

        private IEnumerator ProcZoom(Vector3 pos, float duration, float zoomRate)
        {
            float elapsed = 0f;
            var startScale = root.transform.localScale;
            var endScale = new Vector3(zoomRate, zoomRate, 1f);
            var startPos = map.transform.localPosition;
            // The marker position is negated so the chosen phase ends up at the root's origin, the
            // centre of the zoom.
            var endPos = -pos;

            while (elapsed < duration)
            {
                elapsed += Time.deltaTime;
                // t can pass 1 on the last frame; Vector3.Lerp clamps it.
                float t = elapsed / duration;
                root.transform.localScale = Vector3.Lerp(startScale, endScale, t);
                map.transform.localPosition = Vector3.Lerp(startPos, endPos, t);
                yield return null;
            }

            // Snaps to the exact end values, which also covers a duration of 0 where the loop
            // never runs.
            root.transform.localScale = endScale;
            map.transform.localPosition = endPos;
            // Stored only after the zoom, so MoveToDefaultPos returns to the zoomed centre.
            defaultXPos = endPos.x;
            IsPlayingZoom = false;
        }

        private IEnumerator ProcMoveCharacter(Vector3 start, Vector3 end, float duration)
        {
            float elapsed = 0f;
            while (elapsed < duration)
            {
                elapsed += Time.deltaTime;
                var t = elapsed / duration;
                playerIcon.transform.localPosition = Easing.EaseOutQuad(start, end, t);
                yield return null;
            }
            // Snaps to the end, because the last eased step may stop short of it or overshoot it.
            playerIcon.transform.localPosition = end;
            IsMovingCharacter = false;
        }

        public void SetActiveMapBlackOut(bool isBlackOut)
        {
            map.SetActiveMapBlackOutObject(isBlackOut);
        }
    }
}
