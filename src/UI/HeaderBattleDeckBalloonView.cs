/*
 * Shows the battle deck count and maximum in a header balloon, copying the count into the effect
 * text that the balloon animation recolors with the add or sub color.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI
{
	public sealed class HeaderBattleDeckBalloonView : BaseHeaderBalloonView
	{
		[SerializeField]
		private Text deckNumText = default;
		
		[SerializeField]
		private Text deckMaxText = default;
		
		[SerializeField]
		private Text effectDeckNumText = default;
		
		public void ApplyDeckNum(int num)
		{
			this.deckNumText.text = num.ToString();
			this.effectDeckNumText.text = this.deckNumText.text;
		}
		
		public void ApplyDeckMaxNum(int num)
		{
			this.deckMaxText.text = num.ToString();
		}

		protected override void ChangeEffectTextColor(bool isAdd)
		{
			this.effectDeckNumText.color = isAdd ? this.addColor : this.subColor;
		}
	}
}
