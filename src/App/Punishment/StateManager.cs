/*
 * Holds the punishment scene's current State and notifies one registered listener when it changes.
 */
using System;
using UnityEngine;
using Project.Common;
using Project.Data;
namespace Project.App.Punishment {

	public sealed class StateManager : MonoBehaviour {

		public enum State {
			None,                  // 無し
			PunishmentBeforeAdv,   // 調教前アドベンチャー
			PunishmentStartEvent,  // 開始演出
			PunishmentCardSelect,  // カード選択
			PunishmentUseItem,     // アイテム使用
			PunishmentFreeTouch,   // 通常のおさわり
			PunishmentEvent,
			PunishmentFinishEvent, // 終了演出
			PunishmentAfterAdv,    // 調教後アドベンチャー
			ExtraFreeTouch,        // 周回モードのおさわり
		} // State
		public State CurrentState { get; private set; }
		private Action<State> onChangeState;

		
		public void ChangeState(State state) {
			// Setting the same state again is a no-op, so the listener sees only real changes.
			if(CurrentState == state)
				return;

			CurrentState = state;
			onChangeState?.Invoke(CurrentState);
		}

		public void OnChangeState(Action<State> action) {
			// Replaces any earlier listener; only one is kept.
			onChangeState = action;
		}



	} // class StateManager

} // namespace Project.App.Punishment
