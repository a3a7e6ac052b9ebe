/*
 * Main punishment screen view holding a menu button. Setting Interactable also toggles the button.
 * Its black-out objects are switched on or off together, and a click forwards to the callback set
 * by OnClickMenuButton. ViewData carries no fields.
 */
using UnityEngine;
using UnityEngine.UI;
using Project.Common;
using Project.Db;

namespace Project.UI
{
	public sealed class PunishmentMainView : BaseAnimationView<PunishmentMainView.ViewData>
	{
		public sealed class ViewData
		{

		}

		[SerializeField] private Button menuButton = default;
		[SerializeField] private GameObject[] menuButtonBlackOutObj = default;

		private System.Action onClickMenuButton;

		public override bool Interactable
		{
			get { return base.Interactable;  }
			set
			{
				base.Interactable = value;
				menuButton.interactable = value;
			}
		}

		protected override void OnInit()
		{
			BlackOutMenuButton(false);
		}

		public override void Setup()
		{
			// Added once in Setup and reading the field at click time, so OnClickMenuButton can
			// swap the callback without stacking listeners.
			menuButton.onClick.AddListener(() => onClickMenuButton?.Invoke());
		}

		public void BlackOutMenuButton(bool isBlackOut)
		{
			foreach (var obj in menuButtonBlackOutObj)
			{
				// Every black-out object gets the same state.
				obj.SetActive(isBlackOut);
			}
		}

		public void OnClickMenuButton(System.Action action)
		{
			onClickMenuButton = action;
		}
	}
} //Project.UI
