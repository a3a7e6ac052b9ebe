/*
 * Profile screen that fills a CharacterProfileView and a ShadowCharacter from cached character
 * status. When it starts, it plays the character fade-in and balloon entry animations. It also
 * lets a caller attach a back-button action.
 */
using UnityEngine;
using UnityEngine.UI;
using Project.Component;
using Project.Common;
using Project.Data;
using Project.Db;
using Project.Define;

namespace Project.UI
{
	public sealed class ProfileMainView : BaseAnimationView<CharacterStatusCacheData>
	{
		[SerializeField] private CharacterProfileView profileView = default;
		[SerializeField] private ShadowCharacter character = default;
		[SerializeField] private Button backButton = default;

		[SerializeField] private Animator characterFadeInAnimator = default;
		[SerializeField] private Animator balloonAnimator = default;

		public override void ApplyParam(CharacterStatusCacheData param)
		{
			// The unlock flag is always true here, so rows are gated only by the character's
			// level.
			profileView.ApplyParam(param.CharacterID, param.Level, true);
			character.ApplyParam(param.CharacterID);
		}

		protected override void OnStart()
		{

			// Playing at layer 0, normalized time 0 restarts fade_in from its first frame on every
			// start.
			characterFadeInAnimator.Play("fade_in", 0, 0);
			balloonAnimator.SetTrigger("IsEntry");

		}

		public void OnClickBackButton(System.Action action)
		{
			// Each call adds one more listener, and earlier listeners stay attached.
			backButton.onClick.AddListener(() => { action?.Invoke(); });
		}
	}
} //Project.UI
