/*
 * Fills a profile text panel from master text IDs, showing a lock overlay with a level-based
 * release condition in place of the profile while locked.
 */
using Project.Common;
using Project.Db;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI
{
	public sealed class CharacterProfileInfoView : MonoBehaviour
	{
		[SerializeField]
		private Text profileTextTitle = default;
		
		[SerializeField]
		private Text profileText = default;

		[SerializeField]
		private GameObject lockObj = default;

		[SerializeField]
		private Text lockText = default;
		
		public void ApplyParam(int textId, bool isLock, int level = 1)
		{
			if (this.lockObj != null)
			{
				this.lockObj.SetActive(isLock);	
			}
			
			if (isLock)
			{
				if (this.lockText != null)
				{
					TextManager.I.AttachText(this.lockText, 
						DataManager.I.MasterExtraText.Get(MasterExtraTextConst.ROW.ProfileReleaseCondition), level);
				}
				// A locked profile clears the body so text from an earlier unlocked call is not
				// left showing; the lock label and title are optional and skipped when unassigned.
				this.profileText.text = "";
			}
			else
			{
				TextManager.I.AttachText(this.profileText, DataManager.I.MasterText.Get(textId));
			}
		}

		public void ApplyTitle(int textId)
		{
			if (this.profileTextTitle == null)
				return;
			
			TextManager.I.AttachText(this.profileTextTitle, DataManager.I.MasterText.Get(textId));
		}
	}
}
