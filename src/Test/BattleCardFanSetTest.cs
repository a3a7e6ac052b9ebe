namespace Project.Test
{
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// カードをファン状に配置する
	/// </summary>
	public class BattleCardFanSetTest : MonoBehaviour
	{
		/// <summary>
		/// 中心からの配置角度
		/// </summary>
		[SerializeField]
		private float angle = 180.0f;

		/// <summary>
		/// Xの半径
		/// </summary>
		[SerializeField]
		private float lengthX = 100.0f;

		/// <summary>
		/// Yの半径
		/// </summary>
		[SerializeField]
		private float lengthY = 100.0f;

		/// <summary>
		/// ストラップの角度の分母
		/// </summary>
		[SerializeField]
		private float div = 3.0f;

		/// <summary>
		/// アイテムのリスト
		/// </summary>
		[SerializeField]
		private List<GameObject> item;

		/// <summary>
		/// 親オブジェクト
		/// </summary>
		[SerializeField]
		private Transform root;

		/// <summary>
		/// 毎フレームの更新
		/// </summary>
		void Update()
		{
			// 一つあたりの角度
			var once_angle = angle / (item.Count - 1);

			// 中央寄せにするため、半分の角度を算出
			var half_angle = angle / 2.0f;

			// Example: 5 items over 180 degrees are 45 degrees apart, at -90, -45, 0, 45 and 90,
			// with sine on x and cosine on y so 0 is straight up. With div 3 the item at 90
			// degrees is tilted -30. With one item, angle divided by 0 gives infinity (NaN when
			// angle is 0), so at least two items are needed.
			for (int i = 0; i < item.Count; i++)
			{
				// アイテムの配置角度を求める
				var rad = once_angle * i * Mathf.Deg2Rad;

				// 中央寄せになるように半分を引く
				rad -= half_angle * Mathf.Deg2Rad;

				// Circleを多角形で作成するのを少し参考にした

				// x座標を算出
				var x = Mathf.Sin(rad) * lengthX;

				// y座標を算出
				var y = Mathf.Cos(rad) * lengthY;

				// アイテムを取得
				var itemObj = item[i];

				// 親に設定
				itemObj.transform.SetParent(root);

				// 座標を算出したx, yにして動かす
				itemObj.transform.localPosition = new Vector3(x, y);

				// アイテムを円状に配置する
				itemObj.transform.localEulerAngles = new Vector3(0f, 0f, rad * Mathf.Rad2Deg / this.div * -1f);
			}
		}
	}
}
