/*
 * Names the unit power table's columns: ID at 0, then Lv1 to Lv40, each LvN holding the value N.
 */
namespace Project.Db
{
	/// <summary>MasterUnitPowerTable(ID)名定数</summary>
	public sealed class MasterUnitPowerConst
	{
		/// <summary>MasterUnitPowerTable(ID)変数名</summary>
		public enum COLUMN
		{
			ID,
			/// <summary>
			/// The level columns follow ID with no gap, so level 40 maps to Lv40, the last value.
			/// </summary>
			Lv1,
			Lv2,
			Lv3,
			Lv4,
			Lv5,
			Lv6,
			Lv7,
			Lv8,
			Lv9,
			Lv10,
			Lv11,
			Lv12,
			Lv13,
			Lv14,
			Lv15,
			Lv16,
			Lv17,
			Lv18,
			Lv19,
			Lv20,
			Lv21,
			Lv22,
			Lv23,
			Lv24,
			Lv25,
			Lv26,
			Lv27,
			Lv28,
			Lv29,
			Lv30,
			Lv31,
			Lv32,
			Lv33,
			Lv34,
			Lv35,
			Lv36,
			Lv37,
			Lv38,
			Lv39,
			Lv40
		}
	}
}
