/*
 * One row of the config menu. It runs in one of three modes, set by whichever setter was called
 * last: a slider, a toggle, or a 1-based choice among textIdList entries. Setup wires the slider
 * and the sub/add buttons to the same step methods that other input can call with isRepeat. Each
 * setter stores its value, records the mode and invokes the callback given to OnChangedValue.
 * Toggle and value display read textIdList, so SetTextID must come before SetToggle or SetValue.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Framework;

using Project.Common;


namespace Project.UI
{
	public sealed class ConfigListItem : MonoBehaviour
	{
		#region Define
		private enum ParamType{
			Slider,
			Toggle,
			Value
		}
		#endregion Define


		#region Field inspector
		[SerializeField] Text titleText = null;

		[SerializeField] Text sliderLeftText = null;

		[SerializeField] Text sliderRightText = null;

		[SerializeField] Text messageText = null;

		[SerializeField]
		private Slider slider = null;

		[SerializeField] Button subButton = null;

		[SerializeField] Button addButton = null;

		[SerializeField]
		private Image[] colorChangeImageList = null;
		#endregion Field inspector


		#region Property
		
		/// <summary>
		/// スライダーの値を取得します
		/// </summary>
		public float SliderValue{ get { return slider.value; } }

		public bool IsOn{ get; private set; }
		public int Value{ get; private set; }
		
		/// <summary>
		/// 選択状態をセットします
		/// </summary>
		public bool IsSelect
		{
			set
			{
				// A selected row is drawn white and any other row black; colorChangeImageList has
				// no null check, so it must be assigned.
				Color col = value ? Color.white : Color.black;
				if(titleText != null)
				{
					titleText.color = col;
				}
				if(sliderLeftText != null)
				{
					sliderLeftText.color = col;
				}
				if(sliderRightText != null)
				{
					sliderRightText.color = col;
				}
				if(messageText != null)
				{
					messageText.color = col;
				}
				foreach(var image in this.colorChangeImageList)
				{
					image.color = col;
				}
			}
		}
		#endregion Property


		#region Field
		private int titleTextId;
		private List<int> textIdList;

		private ParamType type;

		private Action onChangedValue;
		#endregion Field


		/// <summary>
		/// セットアップを行います
		/// </summary>
		public void Setup()
		{
			if(this.slider != null)
			{
				// Slider changes reach the callback through this event; SetSliderValue also
				// invokes it directly, so a change made there reaches it by both paths.
				this.slider.onValueChanged.AddListener(
					(value) => {
						this.onChangedValue?.Invoke();
					} );
			}
			if(this.subButton != null)
			{
				this.subButton.onClick.AddListener(
					() => {
						this.SubValue(false);
					} );
			}
			if(this.addButton != null)
			{
				this.addButton.onClick.AddListener(
					() => {
						this.AddValue(false);
					} );
			}
		}


		public void SetTextID(int titleTextId, List<int> textIdList)
		{
			this.titleTextId = titleTextId;
			this.textIdList = textIdList;
		}


		public void SetSliderValue(int value)
		{
			this.slider.value = value;

			this.type = ParamType.Slider;

			onChangedValue?.Invoke();
		}


		public void SetToggle(bool isOn)
		{
			this.IsOn = isOn;

			this.type = ParamType.Toggle;

			this.UpdateMessageText();

			onChangedValue?.Invoke();
		}


		public void SetValue(int value)
		{
			this.Value = value;

			this.type = ParamType.Value;

			this.UpdateMessageText();

			onChangedValue?.Invoke();
		}


		public void AddValue(bool isRepeat)
		{
			switch (this.type)
			{
				case ParamType.Slider:
					// The slider steps by whole units, and the Slider component keeps the value
					// within its own min and max.
					this.SetSliderValue((int)this.slider.value + 1);
					break;
				
				case ParamType.Toggle:
					// isRepeat marks held input. Toggle and value modes ignore it so a held key
					// changes them only once, while the slider keeps stepping.
					if(isRepeat) return;
					this.SetToggle(!this.IsOn);
					break;
				
				case ParamType.Value:
					if(isRepeat) return;
					this.Value++;
					// Wraps past the end: with 3 texts, 3 + 1 = 4 exceeds the count and becomes 1.
					if(this.textIdList.Count < this.Value){
						this.Value = 1;
					}
					this.SetValue(this.Value);
					break;
			}
		}


		public void SubValue(bool isRepeat)
		{
			switch (this.type)
			{
				case ParamType.Slider:
					this.SetSliderValue((int)this.slider.value - 1);
					break;
				
				case ParamType.Toggle:
					if(isRepeat) return;
					this.SetToggle(!this.IsOn);
					break;
				
				case ParamType.Value:
					if(isRepeat) return;
					this.Value--;
					// Wraps below the start: with 3 texts, 1 - 1 = 0 becomes 3.
					if(this.Value <= 0){
						this.Value = this.textIdList.Count;
					}
					this.SetValue(this.Value);
					break;
			}
		}


		public void UpdateMessageText()
		{
			// Refreshes the title before the mode text, so each mode shows its title.
			TextManager.I.AttachText(this.titleText, this.titleTextId, TextManager.FontType.Common);
			switch (this.type)
			{
				case ParamType.Toggle:
					TextManager.I.AttachText(
						this.messageText,
						DataManager.I.MasterText.Get(this.textIdList[this.IsOn ? 1 : 0]),
						TextManager.FontType.Common);
					break;
				case ParamType.Value:
					TextManager.I.AttachText(
						this.messageText,
						DataManager.I.MasterText.Get(this.textIdList[this.Value - 1]),
						TextManager.FontType.Common);
					break;
			}
		}


		public void OnChangedValue(Action action)
		{
			this.onChangedValue = action;
		}
	}
}
