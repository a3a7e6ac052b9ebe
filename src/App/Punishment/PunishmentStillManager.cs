/*
 * Loads one punishment still prefab by resource id under root on first request and forwards phase,
 * animation and slime calls to it. Every forwarding method returns without effect while no still
 * is loaded.
 */
using System;
using UnityEngine;
using Framework;
using Project.Common;
using Project.Data;
namespace Project.App.Punishment {
	public sealed class PunishmentStillManager : MonoBehaviour {

		[SerializeField] private Transform root = null;
		public CharacterPunishmentStill Still { get; private set; }



		public void LoadStill(int rid) {
			// A loaded still is reused and only reshown, so the rid of later calls is ignored.
			if(Still != null) {
				ShowStill();
				return;
			}

			// If the asset is missing, Still stays null and all later calls do nothing.
			if(!SingletonMonoBehaviour<AssetLoader>.I.ExistsAsset(rid))
				return;

			var asset = SingletonMonoBehaviour<AssetLoader>.I.GetAsset<GameObject>(rid);
			Still = Instantiate(asset , root).GetComponent<CharacterPunishmentStill>();
			// Each newly loaded still starts at game phase 1.
			Still.SetGamePhase(1);
		}

		public void ShowStill() {
			if(Still == null)
				return;
			Still.gameObject.SetActive(true);
		} // ShowStill

		public void HideStill() {
			if(Still == null)
				return;
			Still.gameObject.SetActive(false);
		} // HideStill

		public void ApplyGamePhase(int phase) {
			if(Still == null)
				return;
			Still.SetGamePhase(phase);
		} // ApplyGamePhase

		public void PlayWait() {
			if(Still == null)
				return;
			Still.PlayWait();
		} // PlayWait

		public void PlayReaction(PunishmentReactionScriptData.ReactionType reactionType) {
			if(Still == null)
				return;
			// Integer Random.Range excludes its upper bound, so the second argument is 1 or 2.
			Still.PlayReaction(reactionType , UnityEngine.Random.Range(0 , 2) + 1);
		} // PlayReaction

		public void PlayFinish() {
			if(Still == null)
				return;
			Still.PlayFinish();
		} // PlayFinish

		public void SetEnabledSlime(bool isEnabled) {
			if(Still == null)
				return;
			Still.SetEnabledSlime(isEnabled);
		}

	} // class PunishmentStillManager

} // namespace Project.App.Punishment
