/*
 * Marker for one map stage. SetState shows the one child object that matches the state and hides
 * the other three. Blink only switches the effect object on; nothing here switches it off.
 */
using UnityEngine;

namespace Project.UI
{
	public sealed class ActionSelectMapPosIcon : MonoBehaviour
	{
		public enum State{
			None,
			Selected,
			Unselect,
			Finished,
			Boss
		}


		[SerializeField] private GameObject selectedObj = null;
		
		[SerializeField] private GameObject unselectObj = null;

		[SerializeField] private GameObject finishedObj = null;

		[SerializeField] private GameObject bossObj = null;

		[SerializeField] private GameObject effectObj = null;


		public void SetState(State state)
		{
			// State.None hides all four objects.
			this.selectedObj.SetActive(state == State.Selected);
			this.unselectObj.SetActive(state == State.Unselect);
			this.finishedObj.SetActive(state == State.Finished);
			this.bossObj.SetActive(state == State.Boss);
		}


		public void Blink()
		{
			this.effectObj.SetActive(true);
		}
	}
}
