/*
 * Lists the contents unlocked on the result screen. It clones a hidden template item for each
 * entry under the template's parent, registers each clone with a looping button group, then fades
 * the items in one at a time from a coroutine. The finish callback runs after the last item stops
 * playing. The OK button's parent is hidden on init until SetActiveContentUnlockOkButton shows it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using Project.Define;
using Project.Common;
using Project.Data;
using Project.Db;

namespace Project.UI
{
	public sealed class ResultContentUnlockView : BaseAnimationView<List<UnlockContentData>>
	{
		[SerializeField] private RewardListItem listItemPrefab = default;
		[SerializeField] private LoopSelectableButtonGroup buttonGroup = default;
		[SerializeField] private SpriteAtlas iconAtlas = default;

		[SerializeField] private GameObject okButtonParentObject = default;
		[SerializeField] private Button okButton = default;

		[SerializeField] private Text titleText = default;

		private List<RewardListItem> rewardItemList = new List<RewardListItem>();

		protected override void OnInit()
		{
			//モデルとして親子化するプレハブは非アクティブで運用する
			listItemPrefab.gameObject.SetActive(false);
			//フォーカス変え無制限ボタングループの設定
			buttonGroup.Init();
			// The OK button stays hidden until a caller enables it.
			okButtonParentObject.SetActive(false);
		}

		public override void Setup()
		{
			buttonGroup.Setup();
			TextManager.I.AttachText(titleText, DataManager.I.MasterResultText.Get(MasterResultTextConst.ROW.ContentRelease), TextManager.FontType.Common);
		}

		public override void ApplyParam(List<UnlockContentData> param)
		{
			foreach (var v in param)
			{
				// Clones go under the template's own parent and are activated, since the template
				// itself stays inactive.
				var obj = GameObject.Instantiate(listItemPrefab.gameObject, listItemPrefab.transform.parent);
				obj.SetActive(true);

				var item = obj.GetComponent<RewardListItem>();
				// The icon sprite comes from the atlas by RID, and 0 is passed as the third
				// argument.
				item.ApplyParam(iconAtlas.GetSprite(v.RID), v.Message, 0);
				buttonGroup.AddButton(item.Button);
				rewardItemList.Add(item);
			}
			// The group is set non-selectable once it is filled.
			buttonGroup.Selectable = false;
		}

		public void PlayRewardMenuFadeIn(System.Action onFinish)
		{
			StartCoroutine(PlayMenuFadeIn(onFinish));
		}

		/// <summary>
		/// Seconds between the starts of successive item fades.
		/// </summary>
		[SerializeField] private float fadeInDelayDuration = 0.2f;

		//リストの上から追加して演出
		private IEnumerator PlayMenuFadeIn(System.Action onFinish)
		{
			for (int i = 0; i < rewardItemList.Count; i++)
			{
				var item = rewardItemList[i];
				item.PlayFadeIn();
				yield return new WaitForSeconds(fadeInDelayDuration);
			}

			// Waits only on the last item, so the list needs at least one item. Example: 3 items
			// with a 0.2 s delay start fading at 0, 0.2 and 0.4 s.
			while (rewardItemList[rewardItemList.Count - 1].IsPlaying)
			{
				yield return null;
			}

			onFinish?.Invoke();
		}

		public void SetActiveContentUnlockOkButton(bool isActive)
		{
			okButtonParentObject.SetActive(isActive);
		}

		public void OnClickOkButton(System.Action action)
		{
			// Each call adds one more listener.
			okButton.onClick.AddListener(() => action?.Invoke());
		}
	}
} //Project.UI
