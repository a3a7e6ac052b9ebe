/*
 * Spawns tap and judgment effect prefabs at screen positions and toggles the smoke object and blur
 * sprite. Positions arrive in canvas pixel units and are divided by the CanvasScaler's
 * referencePixelsPerUnit to get world units.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Spine;
using Framework;
using Project.Data;
using Project.Common;
namespace Project.App.Punishment {
	public sealed class EffectManager : MonoBehaviour {

		[SerializeField] private PunishmentTouchEffect touchEffect = null;
        [SerializeField] private PunishmentTouchEffect badEffect = null;
		[SerializeField] private PunishmentTouchEffect goodEffect = null;
		[SerializeField] private PunishmentTouchEffect excellentEffect = null;
		[SerializeField] private CanvasScaler canvasScaler = null;

		[SerializeField] private GameObject smokeObject = null;
		[SerializeField] private SpriteRenderer blurRenderer = null;



		/// <summary>
		/// Smoke and blur start hidden whatever their scene state, so callers must turn them on.
		/// </summary>
		private void Awake(){
			SetActiveSmoke(false);
			SetActiveBlur(false);
		}

		public void SetActiveSmoke(bool isActive) { smokeObject.SetActive(isActive); }
		public void AttachBlurSprite(Sprite sprite) { blurRenderer.sprite = sprite; }
		public void SetActiveBlur(bool isActive) { blurRenderer.gameObject.SetActive(isActive); }

		/// <summary>
		/// Each call creates a new unparented instance; e.g. with 100 pixels per unit, pos (640,
		/// 360) lands at (6.4, 3.6) with z 0.
		/// </summary>
		public void InstantiateTouchEffect(Vector2 pos) {
			var effect = Instantiate(touchEffect);
			effect.transform.position = pos / canvasScaler.referencePixelsPerUnit;
		}

		/// <summary>
		/// Only VeryLike, Like and Dislike map to a prefab; any other reaction leaves effect null,
		/// so nothing is spawned or moved.
		/// </summary>
		public void InstantiateJudgeEffect(PunishmentReactionScriptData.ReactionType reaction , Vector2 pos) {
			PunishmentTouchEffect effect = null;
			switch(reaction) {
                case PunishmentReactionScriptData.ReactionType.VeryLike:
                    effect = Instantiate(excellentEffect);
                    break;

                case PunishmentReactionScriptData.ReactionType.Like:
                    effect = Instantiate(goodEffect);
                    break;

                case PunishmentReactionScriptData.ReactionType.Dislike:
                    effect = Instantiate(badEffect);
                    break;
            }

			if (effect) {
                effect.transform.position = pos / canvasScaler.referencePixelsPerUnit;
            }
				
		}

	} // class EffectManager

} // namespace Project.App.Punishment
