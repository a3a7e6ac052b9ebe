/*
 * Blinks a Text by blending between two colours every frame. The blend weight comes from the
 * curve, evaluated at an elapsed time in unscaled seconds that wraps every duration.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI
{
	public sealed class TextBlinker : MonoBehaviour
	{
		[SerializeField] private float duration = 1f;
		
		[SerializeField] private Text text = null;
		
		[SerializeField] private Color color1 = default(Color);
		
		[SerializeField] private Color color2 = default(Color);

		[SerializeField] private AnimationCurve curve = null;

		private float elapsed = 0;

		void Update()
		{
			this.elapsed += Time.unscaledDeltaTime;
			// The curve is read before the wrap, so its input can pass duration slightly. With
			// duration 1, 0.9 plus a 0.2 frame is evaluated at 1.1 and then wraps to 0.1.
			this.text.color = Color.Lerp(this.color1, this.color2, this.curve.Evaluate(this.elapsed));
			this.elapsed %= this.duration;
		}
	}
}
