namespace Project.UI
{
	using UnityEngine;

	/// <summary>
	/// デバッグの章/フェイズ選択画面
	/// </summary>
	public class DebugInGamePhaseSelectView : MonoBehaviour
	{
		// Start is called before the first frame update
		void Start()
		{

		}

		// Update is called once per frame
		void Update()
		{

		}
	}
}
