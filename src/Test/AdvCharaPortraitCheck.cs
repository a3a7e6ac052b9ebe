/*
 * Lets a tester preview adventure character portraits. Dropdown callbacks pick a portrait prefab
 * from Resources, instantiate it under target and forward face, lip and sign values to its
 * CharacterPortrait. Only one portrait is tracked at a time. Choosing a character destroys the
 * previous one and reapplies the current face, lip and sign selections to the new one.
 */
namespace Project.Test
{
	using Project.App.Adventure;
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// キャラ立ち絵確認
	/// </summary>
	public class AdvCharaPortraitCheck : MonoBehaviour
	{
		[SerializeField]
		private Dropdown characterDropdown;
		[SerializeField]
		private Dropdown faceDropdown;
		[SerializeField]
		private Dropdown lipDropdown;
		[SerializeField]
		private Dropdown signDropdown;

		[SerializeField]
		private Transform target;
		[SerializeField]
		private GameObject gameUIObj;

		/// <summary>
		/// 立ち絵キャラクター
		/// </summary>
		private CharacterPortrait characterPortrait;

		/// <summary>
		/// キャラクター表示
		/// </summary>
		/// <param name="id">キャラクターID</param>
		private void InstantiateCharacter(int id)
		{
			if (this.characterPortrait != null)
			{
				Destroy(this.characterPortrait.gameObject);
			}

			// A value of zero or below only removes the current portrait.
			if (id <= 0)
			{
				return;
			}

			// The ID is zero-padded to two digits, so 3 loads "character_portrait_03" and 12 loads
			// "character_portrait_12".
			var resource = Resources.Load<GameObject>(string.Format("Adventure/Character/Portrait/character_portrait_{0:D2}", id));
			var go = Instantiate(resource, this.target);
			this.characterPortrait = go.GetComponent<CharacterPortrait>();
			this.characterPortrait.FadeIn(0.5f);
		}

		/// <summary>
		/// 顔表情の変更
		/// </summary>
		/// <param name="id">表情ID</param>
		private void ChangeFace(int id)
		{
			// Changes made before any character is chosen are ignored. OnChangeCharacterDropdown
			// applies the current dropdown values later.
			if (this.characterPortrait == null)
			{
				return;
			}

			this.characterPortrait.ChangeFace(id);
		}

		/// <summary>
		/// 口表情の変更
		/// </summary>
		/// <param name="id">口表情ID</param>
		private void ChangeLip(int id)
		{
			if (this.characterPortrait == null)
			{
				return;
			}

			this.characterPortrait.ChangeLip(id);
		}

		/// <summary>
		/// 記号変更
		/// </summary>
		/// <param name="id">記号ID</param>
		private void ChangeSign(int id)
		{
			if (this.characterPortrait == null)
			{
				return;
			}

			// The dropdown index is cast directly to SignType, so the option order must follow the
			// enum's values.
			this.characterPortrait.SetSign((CharacterPortrait.SignType)id);
		}

		/// <summary>
		/// キャラクター変更
		/// </summary>
		/// <param name="value">キャラクターID</param>
		public void OnChangeCharacterDropdown(int value)
		{
			this.InstantiateCharacter(value);
			this.ChangeFace(this.faceDropdown.value);
			this.ChangeLip(this.lipDropdown.value);
			this.ChangeSign(this.signDropdown.value);
		}

		/// <summary>
		/// 顔表情変更
		/// </summary>
		/// <param name="value">表情ID</param>
		public void OnChangeFaceDropdown(int value)
		{
			this.ChangeFace(value);
		}

		/// <summary>
		/// 口表情変更
		/// </summary>
		/// <param name="value">口表情ID</param>
		public void OnChangeLipDropdown(int value)
		{
			this.ChangeLip(value);
		}

		/// <summary>
		/// 記号変更
		/// </summary>
		/// <param name="value">記号ID</param>
		public void OnChangeSignDropdown(int value)
		{
			this.ChangeSign(value);
		}

		/// <summary>
		/// ゲームUI表示変更
		/// </summary>
		/// <param name="isActive">表示状態</param>
		public void OnChangeGameUIToggle(bool isActive)
		{
			this.gameUIObj.SetActive(isActive);
		}
	}
}
