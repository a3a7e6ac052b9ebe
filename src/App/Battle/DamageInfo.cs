namespace Project.App.Battle
{
	/// <summary>
	/// ダメージ情報クラス
	/// </summary>
	public struct DamageInfo
	{
		/// <summary>
		/// ダメージ量
		/// </summary>
		public int DamageVal { get; private set; }

		/// <summary>
		/// クリティカルか
		/// </summary>
		public bool IsCritical { get; private set; }

		/// <summary>
		/// ダメージを受けているか
		/// </summary>
		public bool IsDamaged => DamageVal > 0;

		/// <summary>
		/// DamageVal &gt; 0 is what IsDamaged checks, so 0 counts as no hit.
		/// </summary>
		public DamageInfo(int damage, bool isCritical)
		{
			DamageVal = damage;
			IsCritical = isCritical;
		}
	}
}
