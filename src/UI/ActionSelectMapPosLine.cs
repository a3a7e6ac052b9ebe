/*
 * Connector drawn between two map stages. SetWidth resizes its RectTransform to the stage gap,
 * SetState shows either the before object or the after object, and ExtendCurrentLine sets the fill
 * of a progress image. Awake empties that fill so progress starts at zero.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI
{
	public sealed class ActionSelectMapPosLine : MonoBehaviour
	{
		public enum State{
			None,
			Before,
			After
		}

		public GameObject beforeObj;
		
		[SerializeField] private GameObject afterObj = null;

		[SerializeField] private Image currentImage = null;


		void Awake()
		{
			this.currentImage.fillAmount = 0.0f;
		}


		public void SetWidth(float width)
		{
			// The line object must carry a RectTransform; otherwise rt is null and the next line
			// throws.
			RectTransform rt = this.transform as RectTransform;
			var size = rt.sizeDelta;
			size.x = width;
			rt.sizeDelta = size;
		}


		public void SetState(State state)
		{
			this.beforeObj.SetActive(state == State.Before);
			this.afterObj.SetActive(state == State.After);
		}


		public void ExtendCurrentLine(float rate)
		{
			this.currentImage.fillAmount = rate;
		}
	}
}
