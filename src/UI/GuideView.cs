/*
 * Builds footer guide items from a master guide-footer row, destroying the previous items each
 * time so only the current row's entries exist. Up to three items are made, one per text and icon
 * pair, and the list is kept so input-interface changes can be passed to each item.
 */
using System.Collections.Generic;
using Project.Common;
using Project.Db;
using UnityEngine;

namespace Project.UI
{
	public sealed class GuideView : BaseAnimationView<MasterGuideFooterConst.ROW>
	{
		[SerializeField]
		private Transform root = default;

		[SerializeField]
		private GuideListItem listItemPrefab = default;

		[SerializeField]
		private CanvasGroup gridCanvasGroup = default;
		
		private List<GuideListItem> guideList = new List<GuideListItem>();

		protected override void OnInit()
		{
			this.listItemPrefab.gameObject.SetActive(false);
		}

		public override void ApplyParam(MasterGuideFooterConst.ROW param)
		{
			foreach (GuideListItem guide in this.guideList)
			{
				Destroy(guide.gameObject);
			}
			this.guideList.Clear();
			
			var data = DataManager.I.MasterGuideFooter.Get(param);
			
			this.InstantiateGuide(data.Guide1TextID, data.Guide1IconID);
			this.InstantiateGuide(data.Guide2TextID, data.Guide2IconID);
			this.InstantiateGuide(data.Guide3TextID, data.Guide3IconID);
		}

		public override void OnChangeInputInterface()
		{
			foreach (GuideListItem guide in this.guideList)
			{
				guide.OnChangeInputInterface();
			}
		}
		
		public void SetVisible(bool isVisible)
		{
			// Only the alpha changes; the items stay active.
			this.gridCanvasGroup.alpha = isVisible ? 1 : 0;
		}

		private void InstantiateGuide(int textId, int iconId)
		{
			// A text ID of zero or less marks an unused slot, so a row with only two guides yields
			// two items.
			if (textId <= 0)
				return;
			
			GameObject go = Instantiate(this.listItemPrefab.gameObject, this.root);
			go.SetActive(true);

			GuideListItem item = go.GetComponent<GuideListItem>();
			
			item.ApplyParam(textId, iconId);
			this.guideList.Add(item);
		}
	}
}
