/*
 * Names the unit resource table's columns: an ID, RID columns for card, texture, bullet and
 * effects, plus skin and animation name columns.
 */
namespace Project.Db
{
	/// <summary>MasterUnitResourceTable(ユニットID)名定数</summary>
	public sealed class MasterUnitResourceConst
	{
		/// <summary>MasterUnitResourceTable(ユニットID)変数名</summary>
		public enum COLUMN
		{
			ID,
			CardImageRID,
			UnitTextureRID,
			SkinName,
			WaitAnimeName,
			MoveAnimeName,
			AttackAnimeName,
			DamageAnimeName,
			DeathAnimeName,
			OverHeatAnimeName,
			BulletPrefabRID,
			AttackEffectRID,
			BulletEffectRID,
			LandingEffectRID
		}
	}
}
