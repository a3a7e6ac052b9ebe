/*
 * One entry of the control guide. ApplyParam sets the localized text, looks up the guide-icon
 * master row, and loads its Switch, keyboard and Xbox sprites from the atlas into the three
 * images. OnChangeInputInterface passes an input-device change on to the PlatformButtonIcon
 * component's SwitchIcon.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

using Framework;

using Project.Common;
using Project.Data;


namespace Project.UI
{
	public sealed class GuideListItem : MonoBehaviour
	{
		#region Field inspector
		[SerializeField] private Text guideText = null;

		[SerializeField] private SpriteAtlas iconAtlas = null;
		
		[SerializeField] private Image switchIconImage = null;

		[SerializeField] private Image keyboardIconImage = null;

		[SerializeField] private Image xboxIconImage = null;

		[SerializeField] private PlatformButtonIcon icon = null;
		#endregion Field inspector


		public void ApplyParam(int textId, int iconId)
		{
			TextManager.I.AttachText(this.guideText, textId, TextManager.FontType.Common);
			MasterGuideIcon.Data iconData = DataManager.I.MasterGuideIcon.Get(iconId);
			this.switchIconImage.sprite = this.iconAtlas.GetSprite(iconData.SwitchIcon);
			this.keyboardIconImage.sprite = this.iconAtlas.GetSprite(iconData.PCIcon);
			this.xboxIconImage.sprite = this.iconAtlas.GetSprite(iconData.XboxIcon);
			// Native size is set after the sprites are assigned, so each image takes the pixel
			// size of its new sprite.
			this.switchIconImage.SetNativeSize();
			this.keyboardIconImage.SetNativeSize();
			this.xboxIconImage.SetNativeSize();
		}


		public void OnChangeInputInterface()
		{
			this.icon.SwitchIcon();
		}
	}
}
