/*
 * Shows album stills for one album type by choosing one of five ExtraStillSet objects, loading the
 * given resource ids into it and paging through them. Paging, zoom and panning all act on
 * currentStillSet, which ApplyParam must set before any other method is used. Every page change
 * resets the zoom to DefaultZoomRate. SwitchScale toggles between that rate and zoomRateMax, and
 * IsScaleUp tracks which one is applied. MoveStill reads two input axes and pans the current set,
 * which clamps the offset itself.
 */
using System;
using System.Collections.Generic;
using Framework;
using Project.Common;
using Project.Component;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI
{
    /// <summary>
    /// エピローグ画面の一枚絵ビュー
    /// </summary>
    public sealed class ExtraStillView : BaseAnimationView<(Data.MasterExtraAlbum.AlbumType,List<int>)>
    {
        private const float DefaultZoomRate = 1.0f;
        
        /// <summary>
        /// 拡大率
        /// </summary>
        [SerializeField] private float zoomRateMax = 2.0f;

        /// <summary>
        /// 移動速度
        /// </summary>
        [SerializeField] private float moveSpeed = 1.0f;
        
        /// <summary>
        /// リアクションボタン
        /// </summary>
        [SerializeField] private Button screen;

        /// <summary>
        /// ADV一枚絵セット
        /// </summary>
        [SerializeField] private ExtraStillSet advStillSet;
        
        /// <summary>
        /// スキルカットイン一枚絵セット
        /// </summary>
        [SerializeField] private ExtraStillSet skillCutinStillSet;
        
        /// <summary>
        /// 中ダメージカットイン一枚絵セット
        /// </summary>
        [SerializeField] private ExtraStillSet MiddleDamageCutinStillSet;
        
        /// <summary>
        /// 大ダメージカットイン一枚絵セット
        /// </summary>
        [SerializeField] private ExtraStillSet LargedamageCutinStillSet;
        
        /// <summary>
        /// 城ダメージ一枚絵セット
        /// </summary>
        [SerializeField] private ExtraStillSet CastleUnitStillSet;
        
        /// <summary>
        /// 中ダメージカットイン画像のスケール調整
        /// </summary>
        [SerializeField] private ImageSizeFitter middleDamageImageSizeFitter;

        /// <summary>
        /// 大ダメージカットイン画像のスケール調整
        /// </summary>
        [SerializeField] private ImageSizeFitter largeDamageImageSizeFitter;

        /// <summary>
        /// One-based page number, matching ExtraStillSet.SetPage.
        /// </summary>
        private int currentPage = 1;

        private ExtraStillSet currentStillSet;
        
        /// <summary>
        /// 拡大中かどうか
        /// </summary>
        public bool IsScaleUp { get; private set; } = false;

        /// <summary>
        /// 最後のページ設定かどうか
        /// </summary>
        public bool IsLastPage => currentPage == currentStillSet.PageMax;

        public override void ApplyParam((Data.MasterExtraAlbum.AlbumType,List<int>) param)
        {
            // All sets are hidden first, so only the set picked below is visible.
            advStillSet.gameObject.SetActive(false);
            skillCutinStillSet.gameObject.SetActive(false);
            MiddleDamageCutinStillSet.gameObject.SetActive(false);
            LargedamageCutinStillSet.gameObject.SetActive(false);
            CastleUnitStillSet.gameObject.SetActive(false);

            // An album type without a case here leaves currentStillSet as it was.
            switch (param.Item1)
            {
                case Data.MasterExtraAlbum.AlbumType.AdvStill:
                    currentStillSet = advStillSet;
                    break;
                
                case Data.MasterExtraAlbum.AlbumType.SkillCutin:
                    currentStillSet = skillCutinStillSet;
                    break;
                
                case Data.MasterExtraAlbum.AlbumType.MiddleDamageCutin:
                    currentStillSet = MiddleDamageCutinStillSet;
                    
                    // 画像のスケールを調整する
                    if (middleDamageImageSizeFitter != null)
                    {
                        middleDamageImageSizeFitter.AdjustImageScale();
                    }
                    break;
                
                case Data.MasterExtraAlbum.AlbumType.LargeDamageCutin:
                    currentStillSet = LargedamageCutinStillSet;
                    
                    // 画像のスケールを調整する
                    if (largeDamageImageSizeFitter != null)
                    {
                        largeDamageImageSizeFitter.AdjustImageScale();
                    }
                    break;
                
                case Data.MasterExtraAlbum.AlbumType.CastleUnit:
                    currentStillSet = CastleUnitStillSet;
                    break;
            }
            
            currentStillSet.gameObject.SetActive(true);
            
            currentStillSet.ApplyRID(param.Item2);
            // Starting at page 1 also resets the zoom, so a newly opened album never starts zoomed
            // in.
            ChangePage(1);
        }

        public void AdjustStillHeight(Data.MasterExtraAlbum.AlbumType albumType, int stillPosY)
        {
            // Only the two damage cut-in types move anything: their fitter image gets the given y
            // and keeps its x, and other types are ignored.
            switch (albumType)
            {
                case Data.MasterExtraAlbum.AlbumType.MiddleDamageCutin:
                    var middleDamageImageTransform = middleDamageImageSizeFitter.gameObject.transform as RectTransform;
                    middleDamageImageTransform.localPosition = new Vector2(middleDamageImageTransform.localPosition.x, stillPosY);
                    break;
                
                case Data.MasterExtraAlbum.AlbumType.LargeDamageCutin:
                    var largeDamageImageTransform = largeDamageImageSizeFitter.gameObject.transform as RectTransform;
                    largeDamageImageTransform.localPosition = new Vector2(largeDamageImageTransform.localPosition.x, stillPosY);
                    break;
            }
        }

        /// <summary>
        /// 次のページへ変更しておく
        /// </summary>
        public void PreviewNextPage()
        {
            // There is no bound check here: on the last page this gives a page past PageMax, where
            // SetPage hides every image, so IsLastPage is the check to make first.
            ChangePage(currentPage + 1);
        }
        
        private void ChangePage(int page)
        {
            currentPage = page;
            currentStillSet.SetPage(currentPage);
            
            // Each page change drops back to the default zoom, which also recenters the still.
            UpdateStillScale(false);
        }
        
        /// <summary>
        /// スケールを切り替える
        /// </summary>
        public void SwitchScale()
        {
            UpdateStillScale(!IsScaleUp);
        }

        public void MoveStill()
        {
            var vec = new Vector2(SingletonMonoBehaviour<InputManager>.I.GetAxis(InputManager.Key.ExtraStillHorizontal),
                                  SingletonMonoBehaviour<InputManager>.I.GetAxis(InputManager.Key.ExtraStillVertical));
            if (vec == Vector2.zero) return;
            // The vector is negated so the still moves against the axis direction and scaled by
            // moveSpeed; the set then clamps the offset for the current zoom.
            currentStillSet.Move(-vec*moveSpeed);
        }
        
        private void UpdateStillScale(bool isScaleUp)
        {
            IsScaleUp = isScaleUp;
            currentStillSet.SetZoomRate(isScaleUp ? zoomRateMax : DefaultZoomRate);
        }

        public void OnClickScreen(Action action)
        {
            // Appends a listener per call rather than replacing one.
            screen.onClick.AddListener(() => action?.Invoke());
        }
    }
}
