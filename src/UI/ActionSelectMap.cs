/*
 * Builds a chapter's stage map. ApplyParam places one icon under each position transform and one
 * line between each neighbouring pair, then sets their states from the cached phase and the
 * chapter's phase count. Afterwards the other methods reach icons and lines by 1-based phase
 * through the lists that ApplyParam fills, so ApplyParam must run first. Stage index i (0-based)
 * is phase i+1, and the line that starts at phase p is lineList[p-1].
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

using Project.Data;


namespace Project.UI
{
	public sealed class ActionSelectMap : MonoBehaviour
	{
		[SerializeField] private Image mapImage = null;

		[SerializeField] private GameObject blackOutObject = null;

		[SerializeField] private List<Transform> posList = null;

		[SerializeField] private Transform lineRoot = null;


		private List<ActionSelectMapPosIcon> iconList = new List<ActionSelectMapPosIcon>();

		private List<ActionSelectMapPosLine> lineList = new List<ActionSelectMapPosLine>();


		#region Property
		public List<Transform> PosList{
			get{ return this.posList; }
		}


		/// <summary>
		/// The map's width is read from the map image's sizeDelta.x.
		/// </summary>
		public float Width{
			get{ return this.mapImage.rectTransform.sizeDelta.x; }
		}
		#endregion Property


		#region Method
		/// <summary>
		/// 画面に反映するパラメータを適応する
		/// </summary>
		public void ApplyParam(
			ActionSelectMapPosIcon posIconPrefab,
			ActionSelectMapPosLine posLinePrefab,
			GameCacheData cache,
			MasterChapterTable.Data chapterData,
			float lineSpace,
			Vector3 iconScale)
		{
			for(int i=0; i<this.posList.Count; i++)
			{
				Transform pos = this.posList[i];
				ActionSelectMapPosIcon icon = GameObject.Instantiate(posIconPrefab, pos);
				icon.transform.localScale = iconScale;
				this.iconList.Add(icon);
				int phase = i + 1;
				// The last phase (PhaseNum) shows Boss whatever the progress is.
				if(phase == chapterData.PhaseNum)
				{
					icon.SetState(ActionSelectMapPosIcon.State.Boss);
				}
				else
				{
					// When cache.Phase is 1 or less, only phase 1 is Selected and every other
					// non-boss stage is Unselect.
					if(cache.Phase <= 1)
					{
						if(phase <= 1)
						{
							icon.SetState(ActionSelectMapPosIcon.State.Selected);
						}
						else
						{
							icon.SetState(ActionSelectMapPosIcon.State.Unselect);
						}
					}
					else
					{
						// cache.Phase minus one is the marked stage. For example, cache.Phase 4
						// marks phases 1 and 2 Finished, phase 3 Selected, and phase 4 onward
						// Unselect.
						if(phase < cache.Phase - 1)
						{
							icon.SetState(ActionSelectMapPosIcon.State.Finished);
						}
						else if(cache.Phase - 1 < phase)
						{
							icon.SetState(ActionSelectMapPosIcon.State.Unselect);
						}
						else
						{
							icon.SetState(ActionSelectMapPosIcon.State.Selected);
						}
					}
				}
			}

			for(int i=0; i<this.posList.Count-1; i++)
			{
				Transform start = this.posList[i];
				Transform end = this.posList[i+1];
				ActionSelectMapPosLine line = GameObject.Instantiate(posLinePrefab, this.lineRoot);
				this.lineList.Add(line);
				// The line is centred between the two points, and its width is their distance
				// minus lineSpace, so half of lineSpace is left at each end. For example, points
				// 100 apart with lineSpace 20 give width 80 and a gap of 10 at each end.
				line.transform.localPosition = (start.localPosition + end.localPosition) / 2;
				Vector3 diff = end.localPosition - start.localPosition;
				line.SetWidth(diff.magnitude - lineSpace);
				// Atan of the slope gives -90 to 90 degrees, which is enough for a segment that
				// looks the same from either end. A vertical pair, where diff.x is zero, divides
				// to ±Infinity and so gives ±90.
				float rot = Mathf.Atan(diff.y / diff.x) * Mathf.Rad2Deg;
				line.transform.localEulerAngles = new Vector3(0, 0, rot);
				// The line out of stage i+1 counts as done once stage i+1 is before the marked
				// stage, so the line into the marked stage is done and the one out of it is left
				// for the progress event to fill.
				if(i+1 < cache.Phase-1)
				{
					line.SetState(ActionSelectMapPosLine.State.After);
				}
				else
				{
					line.SetState(ActionSelectMapPosLine.State.Before);
				}
			}
		}


		public void AttachSprite(Sprite sprite)
		{
			this.mapImage.sprite = sprite;
		}


		public void ChangeIconState(int phase, ActionSelectMapPosIcon.State state)
		{
			// phase is 1-based; 0, or a value above the number of positions, is out of range for
			// iconList.
			iconList[phase-1].SetState(state);
		}


		public void BlinkIcon(int phase)
		{
			iconList[phase-1].Blink();
		}


		public void ExtendsLine(int startPhase, float rate)
		{
			// Lines are keyed by their starting phase, so startPhase runs from 1 to one less than
			// the number of positions. rate becomes the fill amount of that line's progress image.
			lineList[startPhase-1].ExtendCurrentLine(rate);
		}


		public void SetActiveMapBlackOutObject(bool isBlackOut)
		{
			// The black-out object is optional; without it the call does nothing.
			if(blackOutObject == null){
				return;
			}
			this.blackOutObject.SetActive(isBlackOut);
		}
		#endregion Method
	}
}
