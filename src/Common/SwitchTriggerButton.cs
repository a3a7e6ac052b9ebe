/*
 * Presents one stick axis as a button. The constructor stores which stick, axis and direction to
 * watch, and the three queries read only the stored state.
 */
namespace Project.Common
{
	/// <summary>
	/// switchのトリガーボタン。
	/// </summary>
	public sealed class SwitchTriggerButton : BaseButton
	{
		enum State
		{
			None,
			Push,
			Hold,
			Release
		}

		SwitchInputController input;
		SwitchInputController.Analog analog;
		bool isVertical;
		bool isNegative;

		/// <summary>
		/// GetKey is true on Push or Hold, GetKeyDown only on Push, and GetKeyUp only on Release,
		/// so a press and a release each show as a single edge state.
		/// </summary>
		State state;


		public SwitchTriggerButton(SwitchInputController input, SwitchInputController.Analog analog, bool isVertical, bool isNegative)
		{
			this.input = input;
			this.analog = analog;
			this.isVertical = isVertical;
			this.isNegative = isNegative;
		}

		public override void Update()
		{
		}

		public override bool GetKey()
		{
			return state == State.Push || state == State.Hold;
		}
		public override bool GetKeyDown()
		{
			return state == State.Push;
		}
		public override bool GetKeyUp()
		{
			return state == State.Release;
		}
	}
}
