/*
 * Viewer for a character portrait with face variants and camera zoom. ApplyParam loads the
 * portrait asset by ID, replacing any earlier one, freezes its face animation and resets the face
 * and camera. It must run before opening, since OnOpen fades the portrait in. The caller steps
 * through faces with PreviewNextFace while checking IsLastFace, toggles zoom with SwitchScale, and
 * calls Move to pan vertically, which acts only while zoomed.
 */
using System;
using Framework;
using Project.App.Adventure;
using Project.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI
{
    /// <summary>
    /// おまけ要素のキャラクター絵の画面
    /// </summary>
    public sealed class ExtraCharacterPortraitView : BaseAnimationView<int>
    {
        /// <summary>
        /// 全体画面に引いた形のサイズ
        /// </summary>
        [SerializeField] float zoomOutCameraSize = 9f;
        /// <summary>
        /// 拡大された時のサイズ
        /// </summary>
        [SerializeField] float zoomInCameraSize = 2.7f;
        /// <summary>
        /// 拡大中にカメラで移動する速さ
        /// </summary>
        [SerializeField] float moveSpeed = 1f;
        /// <summary>
        /// 全体画面の時のY座標
        /// </summary>
        [SerializeField] float cameraDefaultPosY = -4.12f;
        /// <summary>
        /// 拡大中にカメラで下に移動する最大値
        /// </summary>
        [SerializeField] float cameraMinY = -10f;
        /// <summary>
        /// 拡大中の時にカメラで上に移動する最大値
        /// </summary>
        [SerializeField] float cameraMaxY = 2f;

        /// <summary>
        /// 画面全体。表示切り替えボタンとしても使用
        /// </summary>
        [SerializeField] private Button screen;
        [SerializeField] private GameObject portraitFieldObj;
        [SerializeField] private Transform root;
        [SerializeField] private Camera camera;

        /// <summary>
        /// キャラクターの絵（人物本体）
        /// この画面で使い終わったものを削除するのに必要
        /// </summary>
        private CharacterPortrait portrait = null;
        /// <summary>
        /// Index of the face shown; it is reset to 0 by ApplyParam.
        /// </summary>
        private int currentFace = 0;
        /// <summary>
        /// Faces run from 0 to 11, so IsLastFace is true at 11.
        /// </summary>
        private const int FaceMax = 12;

        /// <summary>
        /// ズームしているか.
        /// </summary>
        public bool IsScaleUp { get; private set; } = false;

        /// <summary>
        /// 表情差分の最後か.
        /// </summary>
        public bool IsLastFace => currentFace == FaceMax - 1;

        protected override void OnInit()
        {
            // The portrait area stays hidden until the view opens.
            portraitFieldObj.SetActive(false);
        }

        public override void ApplyParam(int param)
        {
            //前回生成した人物本体があれば削除
            if (portrait != null)
            {
                // Only one portrait exists at a time; the previous one is destroyed before a new
                // one is created.
                Destroy(portrait.gameObject);
            }
            //人物本体の生成
            var obj=Instantiate(SingletonMonoBehaviour<AssetLoader>.I.GetAsset<GameObject>(param), root);
            // The loaded asset is expected to carry a CharacterPortrait component.
            portrait = obj.GetComponent<CharacterPortrait>();
            //表情のアニメーションはさせないように
            portrait.SetSpeed(0f);
            currentFace = 0;
            
            //カメラの初期化
            UpdateScale(false);
            // This runs after UpdateScale(false), so the camera ends at the origin; the
            // UpdateScale call in OnOpen then sets the default Y.
            camera.transform.localPosition = Vector3.zero;
        }

        protected override void OnOpen()
        {
            base.OnOpen();
            portraitFieldObj.SetActive(true);
            UpdateScale(false);
            portrait.FadeIn(0);
        }

        protected override void OnClose()
        {
            base.OnClose();
            portraitFieldObj.SetActive(false);
        }

        /// <summary>
        /// 次の表情差分を表示します
        /// </summary>
        public void PreviewNextFace()
        {
            // Nothing stops at the last face; callers use IsLastFace to avoid stepping past 11.
            currentFace++;
            portrait.ChangeFace(currentFace);
        }

        /// <summary>
        /// ズームの状態を切り替えます
        /// </summary>
        public void SwitchScale()
        {
            UpdateScale(!IsScaleUp);
        }

        private void UpdateScale(bool isScaleUp)
        {
            IsScaleUp = isScaleUp;

            // Zooming in uses the smaller orthographic size: 2.7 by default, against 9 for the
            // full view.
            camera.orthographicSize = isScaleUp ? zoomInCameraSize : zoomOutCameraSize;

            // Zooming out snaps Y back to the default; zooming in keeps the current position.
            if (!isScaleUp)
            {
                var pos = camera.transform.localPosition;
                pos.y = cameraDefaultPosY;
                camera.transform.localPosition = pos;
            }
        }

        public void Move()
        {            
            if (!IsScaleUp)
            {
                return;
            }
            var diff = SingletonMonoBehaviour<InputManager>.I.GetAxis(InputManager.Key.ExtraStillVertical);
            // With no axis input the camera stays where it is.
            if(diff == 0) return;

            var pos = camera.transform.localPosition;
            // Panning is clamped: at Y 1.5 with input 1 and speed 1, the result 2.5 is held at the
            // maximum of 2.
            pos.y = Mathf.Clamp(pos.y + diff * moveSpeed, cameraMinY, cameraMaxY);
            camera.transform.localPosition = pos;
        }

        /// <summary>
        /// 画面がクリックされた際のイベントを登録します
        /// </summary>
        /// <param name="action"></param>
        public void OnClickScreen(Action action)
        {
            // Each call adds another listener rather than replacing the earlier one.
            screen.onClick.AddListener(() => action?.Invoke());
        }
    }
}
