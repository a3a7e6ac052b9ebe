/*
 * Shows the level as "Lv" plus the number, so 5 gives "Lv5", mirrored into the effect text that
 * the balloon animation recolors for gains or losses.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI
{
	public sealed class HeaderProfileBalloonView : BaseHeaderBalloonView
	{
		[SerializeField]
		private Text levelText = default;
		
		[SerializeField]
		private Text effectLevelText = default;
		
		public void ApplyLevel(int level)
		{
			this.levelText.text = $"Lv{level}";
			this.effectLevelText.text = this.levelText.text;
		}
		
		protected override void ChangeEffectTextColor(bool isAdd)
		{
			this.effectLevelText.color = isAdd ? this.addColor : this.subColor;
		}
	}
}
